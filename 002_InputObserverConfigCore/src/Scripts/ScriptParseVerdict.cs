namespace Input.Observer.Config.Core.Scripts;

/// <summary>Whether a script parsed.</summary>
public enum ScriptParseVerdict
{
    /// <summary>
    /// Success is zero.
    /// </summary>
    Success = 0,
    Error = 1,
}
