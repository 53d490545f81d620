namespace Input.Observer.Config.Core.Sandbox;

/// <summary>A screen as the desktop canvas draws it, with the taskbar strip at its bottom.</summary>
public sealed record SandboxScreenItem(int X, int Y, int Width, int Height, int TaskbarHeight);
