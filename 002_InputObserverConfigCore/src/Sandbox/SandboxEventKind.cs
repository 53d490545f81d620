/*
 * Kinds of event a sandbox run reports, stored as a byte and numbered from 1, so the default value
 * 0 matches no member.
 */
namespace Input.Observer.Config.Core.Sandbox;

/// <summary>What happened in the sandbox during a run.</summary>
public enum SandboxEventKind : byte
{
    WindowUpdated = 1,
    TitleChanged = 2,
    TextChanged = 3,
    ZOrderChanged = 4,
    Activated = 5,
    CursorMoved = 6,
    MouseButton = 7,
    Scrolled = 8,
    KeyPressed = 9,
    ComboPressed = 10,
    Printed = 11,
    Waited = 12,
    ClipboardChanged = 13,
    MessageBoxShown = 14,
    MenuShown = 15,
    InputBoxShown = 16,
}
