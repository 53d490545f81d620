namespace Input.Observer.Config.Core.Sandbox;

/// <summary>What the sandbox clipboard holds.</summary>
public enum SandboxClipboardFormat : byte
{
    /// <summary>
    /// Empty is zero, a clipboard with nothing on it.
    /// </summary>
    Empty = 0,
    Text = 1,
    Rtf = 2,
    Html = 3,
}
