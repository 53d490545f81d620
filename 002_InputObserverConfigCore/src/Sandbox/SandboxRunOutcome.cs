namespace Input.Observer.Config.Core.Sandbox;

/// <summary>What a sandbox run came to.</summary>
public enum SandboxRunOutcome : byte
{
    /// <summary>
    /// Unavailable is 255, for no reply rather than a run result.
    /// </summary>
    Ok = 0,
    CompileErrors = 1,
    RuntimeError = 2,
    LimitReached = 3,
    TooLarge = 4,
    Unavailable = 255,
}
