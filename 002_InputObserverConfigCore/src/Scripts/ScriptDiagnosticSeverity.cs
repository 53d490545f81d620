namespace Input.Observer.Config.Core.Scripts;

/// <summary>How serious a script diagnostic is.</summary>
public enum ScriptDiagnosticSeverity
{
    /// <summary>
    /// Warning is zero; only errors stop a script from running.
    /// </summary>
    Warning = 0,
    Error = 1,
}
