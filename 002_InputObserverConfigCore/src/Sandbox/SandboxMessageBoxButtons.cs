namespace Input.Observer.Config.Core.Sandbox;

/// <summary>The buttons a sandbox message box shows.</summary>
public enum SandboxMessageBoxButtons : byte
{
    /// <summary>
    /// Each value fixes which SandboxMessageBoxAnswer values a box can return.
    /// </summary>
    Ok = 0,
    OkCancel = 1,
    YesNo = 2,
    YesNoCancel = 3,
    RetryCancel = 4,
    AbortRetryIgnore = 5,
}
