namespace Input.Observer.Config.Core.Sandbox;

/// <summary>The answer a sandbox message box gets.</summary>
public enum SandboxMessageBoxAnswer : byte
{
    /// <summary>
    /// Numbered from 1, so zero is never a valid answer.
    /// </summary>
    Ok = 1,
    Cancel = 2,
    Abort = 3,
    Retry = 4,
    Ignore = 5,
    Yes = 6,
    No = 7,
}
