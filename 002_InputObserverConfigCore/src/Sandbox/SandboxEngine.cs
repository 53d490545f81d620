namespace Input.Observer.Config.Core.Sandbox;

/// <summary>Which engine a sandbox run uses.</summary>
public enum SandboxEngine : byte
{
    /// <summary>
    /// Steps is zero, the default engine for a run.
    /// </summary>
    Steps = 0,
    Script = 1,
}
