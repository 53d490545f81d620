namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// The editor's parse verdict: either an error message with its line, or the script's line
/// count — and any diagnostics the parser gathered.
/// </summary>
public sealed record ScriptParseResult(
    ScriptParseVerdict Verdict,
    int LineCount,
    string? ErrorMessage,
    int ErrorLine,
    IReadOnlyList<ScriptDiagnostic>? Diagnostics = null)
{
    /// <summary>
    /// A success carries no error message, and 0 as its error line.
    /// </summary>
    public static ScriptParseResult Ok(int lineCount) =>
        new(ScriptParseVerdict.Success, lineCount, null, 0);

    /// <summary>
    /// An error reports a line count of 0, so LineCount is meaningful only on success.
    /// </summary>
    public static ScriptParseResult Error(string message, int line) =>
        new(ScriptParseVerdict.Error, 0, message, line);
}
