namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// A linear scan of the script's lexical states.
/// </summary>
public static class ScriptLexicalScanner
{
    /// <summary>
    /// Returns the state at offset; a caret right after an opening marker is still reported as the
    /// state before it.
    /// </summary>
    public static ScriptLexicalState StateAt(string text, int offset)
    {
        var state = ScriptLexicalState.Code;
        var end = Math.Min(offset, text.Length);
        for (var i = 0; i < end; i++)
        {
            var before = state;
            i = Step(text, i, ref state);
            // When a two-character construct, such as "//", straddles the end, the prior state is
            // returned, so a caret between the slashes is still in code.
            if (i >= end)
            {
                return before;
            }
        }

        return state;
    }

    /// <summary>
    /// Advances the scan past the construct starting at <paramref name="i"/> — a comment's
    /// marker or a string's quote does not close or feed its own construct — and returns the
    /// last index consumed.
    /// </summary>
    internal static int Step(string text, int i, ref ScriptLexicalState state)
    {
        var c = text[i];
        var next = i + 1 < text.Length ? text[i + 1] : '\0';
        switch (state)
        {
            case ScriptLexicalState.Code:
                if (c == '/' && next == '/')
                {
                    state = ScriptLexicalState.LineComment;
                    return i + 1;
                }

                if (c == '/' && next == '*')
                {
                    state = ScriptLexicalState.BlockComment;
                    return i + 1;
                }

                if (c == '"')
                {
                    state = ScriptLexicalState.String;
                }

                return i;
            case ScriptLexicalState.LineComment:
                // Only '\n' ends a line comment; with "\r\n" the '\r' stays inside the comment.
                if (c == '\n')
                {
                    state = ScriptLexicalState.Code;
                }

                return i;
            case ScriptLexicalState.BlockComment:
                if (c == '*' && next == '/')
                {
                    state = ScriptLexicalState.Code;
                    return i + 1;
                }

                return i;
            // The default case handles the String state.
            default:
                // Skipping the character after a backslash also covers "\\" before a closing
                // quote.
                if (c == '\\' && i + 1 < text.Length)
                {
                    // An escaped quote does not end the literal.
                    return i + 1;
                }

                if (c == '"')
                {
                    state = ScriptLexicalState.Code;
                }

                return i;
        }
    }
}
