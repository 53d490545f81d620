namespace Input.Observer.Config.Core.Sandbox;

/// <summary>The icon a sandbox message box shows.</summary>
public enum SandboxMessageBoxIcon : byte
{
    /// <summary>
    /// None is zero, a box with no icon.
    /// </summary>
    None = 0,
    Information = 1,
    Warning = 2,
    Error = 3,
    Question = 4,
}
