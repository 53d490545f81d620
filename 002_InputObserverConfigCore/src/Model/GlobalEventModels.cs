using System.Collections.Generic;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Model;

/// <summary>
/// Identifies one kind of global event — an event that can be delivered without
/// being tied to a specific app or window: mouse buttons and the wheel, platform
/// notifications, the process lifecycle, and gesture outcomes.
/// </summary>
public enum GlobalEventKind
{
    // Application-input group.

    /// <summary>The left mouse button.</summary>
    MouseLeft,

    /// <summary>The middle mouse button.</summary>
    MouseMiddle,

    /// <summary>The right mouse button.</summary>
    MouseRight,

    /// <summary>The first extra mouse button.</summary>
    MouseX1,

    /// <summary>The second extra mouse button.</summary>
    MouseX2,

    /// <summary>A vertical mouse wheel event.</summary>
    WheelVertical,

    /// <summary>A horizontal mouse wheel event.</summary>
    WheelHorizontal,

    // System/lifecycle group.

    Load,

    Unload,

    /// <summary>Monitors or their DPI scales changed.</summary>
    HardwareChanged,

    /// <summary>The system foreground process changed.</summary>
    ForegroundChanged,

    // Gesture-outcomes group.

    Release,

    /// <summary>A gesture situation that didn't match any enabled definition or binding.</summary>
    NoMatch,
}

/// <summary>The configuration window's grouping for a global event.</summary>
public enum GlobalEventGroup
{
    /// <summary>
    /// These members are ordered differently from GlobalEventKind. Here gesture outcomes come
    /// second, but GlobalEventKind declares them last.
    /// </summary>
    MouseAndWheel,
    GestureOutcomes,
    SystemAndLifecycle,
}

/// <summary>Helpers describing each <see cref="GlobalEventKind"/>.</summary>
public static class GlobalEventKinds
{
    /// <summary>Every kind, in the one canonical order the config grid walks.</summary>
    public static IReadOnlyList<GlobalEventKind> All { get; } =
    [
        GlobalEventKind.MouseLeft,
        GlobalEventKind.MouseMiddle,
        GlobalEventKind.MouseRight,
        GlobalEventKind.MouseX1,
        GlobalEventKind.MouseX2,
        GlobalEventKind.WheelVertical,
        GlobalEventKind.WheelHorizontal,
        GlobalEventKind.Load,
        GlobalEventKind.Unload,
        GlobalEventKind.HardwareChanged,
        GlobalEventKind.ForegroundChanged,
        GlobalEventKind.Release,
        GlobalEventKind.NoMatch,
    ];

    /// <summary>
    /// Whether a handler for this event can stop its delivery
    /// (<see cref="GlobalEventModel.ConsumeEvent"/>).
    /// </summary>
    public static bool IsConsumable(GlobalEventKind kind) => kind <= GlobalEventKind.WheelHorizontal;

    /// <summary>Whether this is a wheel event (as opposed to a mouse button) — has a throttle instead.</summary>
    public static bool IsWheel(GlobalEventKind kind) =>
        kind is GlobalEventKind.WheelVertical or GlobalEventKind.WheelHorizontal;

    /// <summary>The MouseButton a mouse-button event represents, or null otherwise.</summary>
    public static MouseButton? ButtonFor(GlobalEventKind kind) => kind switch
    {
        GlobalEventKind.MouseLeft => MouseButton.Left,
        GlobalEventKind.MouseMiddle => MouseButton.Middle,
        GlobalEventKind.MouseRight => MouseButton.Right,
        GlobalEventKind.MouseX1 => MouseButton.X1,
        GlobalEventKind.MouseX2 => MouseButton.X2,
        _ => null,
    };

    /// <summary>Which window grouping holds this kind's fields.</summary>
    public static GlobalEventGroup GroupOf(GlobalEventKind kind)
    {
        // The first arm, like IsConsumable, relies on declaration order: every kind declared up to
        // WheelHorizontal is a mouse button or the wheel. A new kind inserted before
        // WheelHorizontal would land in MouseAndWheel and also count as consumable. Other kinds
        // must be declared after it.
        return kind switch
        {
            <= GlobalEventKind.WheelHorizontal => GlobalEventGroup.MouseAndWheel,
            GlobalEventKind.Release or GlobalEventKind.NoMatch => GlobalEventGroup.GestureOutcomes,
            _ => GlobalEventGroup.SystemAndLifecycle,
        };
    }

    /// <summary>The kind's config.toml id.</summary>
    public static string IdOf(GlobalEventKind kind)
    {
        // These strings are the ids stored in config.toml. Renaming one would stop existing files
        // from matching that kind. An undefined value, such as a cast integer, falls to the last
        // arm and shares NoMatch's id.
        return kind switch
        {
            GlobalEventKind.MouseLeft => "mouse_left",
            GlobalEventKind.MouseMiddle => "mouse_middle",
            GlobalEventKind.MouseRight => "mouse_right",
            GlobalEventKind.MouseX1 => "mouse_x1",
            GlobalEventKind.MouseX2 => "mouse_x2",
            GlobalEventKind.WheelVertical => "wheel_vertical",
            GlobalEventKind.WheelHorizontal => "wheel_horizontal",
            GlobalEventKind.Load => "load",
            GlobalEventKind.Unload => "unload",
            GlobalEventKind.HardwareChanged => "hardware_changed",
            GlobalEventKind.ForegroundChanged => "foreground_changed",
            GlobalEventKind.Release => "release",
            GlobalEventKind.NoMatch => "no_match",
            _ => "no_match",
        };
    }
}
