namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// The local syntax check behind the fake parse service: comments and strings must be closed, and
/// brackets must pair up. The first problem found is reported with its 1-based line.
/// </summary>
public static class ScriptSyntaxChecker
{
    private const string Openers = "([{";
    private const string Closers = ")]}";

    public static ScriptParseResult Check(string body)
    {
        body ??= string.Empty;
        var open = new Stack<(char Bracket, int Line)>();
        var state = ScriptLexicalState.Code;
        var line = 1;
        // The line the current comment or string opened on, for the unterminated messages.
        var constructLine = 1;
        for (var i = 0; i < body.Length; i++)
        {
            var before = state;
            var c = body[i];
            if (state == ScriptLexicalState.Code)
            {
                var opener = Openers.IndexOf(c);
                var closer = Closers.IndexOf(c);
                if (opener >= 0)
                {
                    open.Push((c, line));
                }
                else if (closer >= 0)
                {
                    if (open.Count == 0)
                        return Error(ScriptSyntaxMessages.UnexpectedClosingBracketFormat, line, c, line);

                    var (bracket, openLine) = open.Pop();
                    // A closer of another kind leaves the innermost bracket without its own.
                    if (Openers.IndexOf(bracket) != closer)
                        return Error(ScriptSyntaxMessages.MissingClosingBracketFormat, openLine, Closers[Openers.IndexOf(bracket)], openLine);
                }
            }

            var last = ScriptLexicalScanner.Step(body, i, ref state);
            if (before == ScriptLexicalState.Code && state != ScriptLexicalState.Code)
                constructLine = line;
            for (var j = i; j <= last; j++)
            {
                if (body[j] == '\n')
                    line++;
            }

            i = last;
        }

        switch (state)
        {
            case ScriptLexicalState.BlockComment:
                return Error(ScriptSyntaxMessages.UnterminatedCommentFormat, constructLine, constructLine);
            case ScriptLexicalState.String:
                return Error(ScriptSyntaxMessages.UnterminatedStringFormat, constructLine, constructLine);
        }

        if (open.Count > 0)
        {
            // The innermost bracket still open is the one reported.
            var (bracket, openLine) = open.Peek();
            return Error(ScriptSyntaxMessages.MissingClosingBracketFormat, openLine, Closers[Openers.IndexOf(bracket)], openLine);
        }

        // An empty body counts as 0 lines; otherwise newlines plus one.
        return ScriptParseResult.Ok(body.Length == 0 ? 0 : body.Count(ch => ch == '\n') + 1);
    }

    private static ScriptParseResult Error(string format, int line, params object[] args) =>
        ScriptParseResult.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args), line);
}
