namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// One squiggle: a line, a column and a character length within the script.
/// </summary>
public sealed record ScriptDiagnostic(
    int Line,
    int Column,
    int Length,
    ScriptDiagnosticSeverity Severity,
    string Message);
