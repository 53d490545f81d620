namespace Input.Observer.Config.Core.Sandbox;

/// <summary>A screen of the sandbox desktop: its bounds, the work area the taskbar leaves, its
/// name and its DPI (96 at 100%).</summary>
public sealed record SandboxMonitorSpec(SandboxRect Bounds, SandboxRect WorkArea, string FriendlyName, int Dpi);
