namespace Input.Observer.Config.Core.Sandbox;

/// <summary>How a sandbox window is shown.</summary>
public enum SandboxWindowState : byte
{
    /// <summary>
    /// Stored as a byte; Normal is zero.
    /// </summary>
    Normal = 0,
    Minimized = 1,
    Maximized = 2,
}
