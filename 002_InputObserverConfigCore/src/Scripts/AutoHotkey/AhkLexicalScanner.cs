namespace Input.Observer.Config.Core.Scripts.AutoHotkey;

/// <summary>Where in an AutoHotkey text the lexer stands.</summary>
public enum LexState
{
    Normal = 0,
    LineComment = 1,
    BlockComment = 2,
    String = 3,
}

/// <summary>
/// A linear scan of an AutoHotkey text's lexical states, by the rules the editor highlights with:
/// a <c>;</c> comment needs the line start or a space or tab before it, a <c>/*</c> comment opens
/// only after indentation and ends at <c>*/</c>, and a string in double or single quotes ends at
/// its quote or the line end, a backtick escaping the next character.
/// </summary>
public static class AhkLexicalScanner
{
    /// <summary>
    /// The state at <paramref name="offset"/>; a caret inside a two-character marker such as
    /// <c>/*</c> is still in the state before it.
    /// </summary>
    public static LexState StateAt(string text, int offset)
    {
        var state = LexState.Normal;
        var quote = '\0';
        var lineHasCode = false;
        var end = Math.Min(offset, text.Length);
        for (var i = 0; i < end; i++)
        {
            var c = text[i];
            var next = i + 1 < text.Length ? text[i + 1] : '\0';
            var isLineBreak = c is '\n' or '\r';
            switch (state)
            {
                case LexState.Normal:
                    if (isLineBreak)
                    {
                        lineHasCode = false;
                    }
                    else if (c == ';' && (i == 0 || text[i - 1] is ' ' or '\t' or '\n' or '\r'))
                    {
                        state = LexState.LineComment;
                    }
                    else if (c == '/' && next == '*' && !lineHasCode)
                    {
                        if (i + 1 >= end)
                            return state;
                        state = LexState.BlockComment;
                        i++;
                    }
                    else if (c is '"' or '\'')
                    {
                        state = LexState.String;
                        quote = c;
                    }
                    else if (c is not (' ' or '\t'))
                    {
                        lineHasCode = true;
                    }

                    break;
                case LexState.LineComment:
                    if (isLineBreak)
                    {
                        state = LexState.Normal;
                        lineHasCode = false;
                    }

                    break;
                case LexState.BlockComment:
                    if (c == '*' && next == '/')
                    {
                        if (i + 1 >= end)
                            return state;
                        state = LexState.Normal;
                        lineHasCode = true;
                        i++;
                    }

                    break;
                default:
                    if (isLineBreak)
                    {
                        // An unclosed string ends with its line.
                        state = LexState.Normal;
                        lineHasCode = false;
                    }
                    else if (c == '`' && next is not ('\0' or '\n' or '\r'))
                    {
                        if (i + 1 >= end)
                            return state;
                        i++;
                    }
                    else if (c == quote)
                    {
                        state = LexState.Normal;
                        lineHasCode = true;
                    }

                    break;
            }
        }

        return state;
    }
}
