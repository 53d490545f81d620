using System.Collections.Generic;

namespace Input.Observer.Config.Core.Sandbox;

/// <summary>A window the emulated env describes — an id plus its properties.</summary>
public sealed record SandboxWindowSpec(
    uint Id,
    string Title,
    string ClassName,
    string ExeName,
    SandboxRect Rect,
    SandboxWindowState State,
    bool Topmost);

/// <summary>
/// One sandbox run's inputs bundled together — the body plus the environment it runs against.
/// </summary>
public sealed record SandboxRunRequest(
    string Body,
    IReadOnlyList<SandboxMonitorSpec> Monitors,
    IReadOnlyList<SandboxWindowSpec> Windows,
    uint TriggerId,
    uint ActiveId,
    int CursorX,
    int CursorY,
    string ClipboardText = "",
    IReadOnlyList<SandboxMessageBoxAnswer>? MessageBoxAnswers = null,
    SandboxEngine Engine = SandboxEngine.Steps);
