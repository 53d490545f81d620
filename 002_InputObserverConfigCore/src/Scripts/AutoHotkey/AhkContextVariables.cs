/*
 * Declares the fixed set of IO_* variables that the engine injects, each tagged with the trigger
 * group that provides it, and picks the subset that applies to a script. ForAction maps each
 * trigger of an action to a group, and ForGlobalEvent maps a global event kind to groups. Both
 * pass their groups to For, which always adds Common and filters All. The result keeps the order
 * of All, and each variable appears once, however many triggers share a group.
 */
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Scripts.AutoHotkey;

/// AHK engine-injected context variables: the IO_* variables (spec §5.4, §8.6).
public sealed record AhkContextVariable(string Name, AhkContextGroup Group);

public static class AhkContextVariables {
    /// <summary>
    /// The order here is the order callers receive, with the Common variables first.
    /// </summary>
    public static readonly IReadOnlyList<AhkContextVariable> All = [
        new("IO_ActionName", AhkContextGroup.Common),
        new("IO_AppGroupName", AhkContextGroup.Common),
        new("IO_TriggerKind", AhkContextGroup.Common),
        new("IO_GestureButton", AhkContextGroup.Gesture),
        new("IO_GestureStartX", AhkContextGroup.Gesture),
        new("IO_GestureStartY", AhkContextGroup.Gesture),
        new("IO_GestureEndX", AhkContextGroup.Gesture),
        new("IO_GestureEndY", AhkContextGroup.Gesture),
        new("IO_GestureBoundsLeft", AhkContextGroup.Gesture),
        new("IO_GestureBoundsTop", AhkContextGroup.Gesture),
        new("IO_GestureBoundsRight", AhkContextGroup.Gesture),
        new("IO_GestureBoundsBottom", AhkContextGroup.Gesture),
        new("IO_GestureWindow", AhkContextGroup.Gesture),
        new("IO_GesturePoints", AhkContextGroup.Gesture),
        new("IO_HotkeyVkCode", AhkContextGroup.Hotkey),
        new("IO_HotkeyModifiers", AhkContextGroup.Hotkey),
        new("IO_HotkeyWindow", AhkContextGroup.Hotkey),
        new("IO_TextExpansionPattern", AhkContextGroup.TextExpansion),
        new("IO_TextExpansionWindow", AhkContextGroup.TextExpansion),
        new("IO_MouseButton", AhkContextGroup.MouseButton),
        new("IO_MouseX", AhkContextGroup.MouseButton),
        new("IO_MouseY", AhkContextGroup.MouseButton),
        new("IO_MouseWindow", AhkContextGroup.MouseButton),
        new("IO_WheelHorizontal", AhkContextGroup.Wheel),
        new("IO_WheelDelta", AhkContextGroup.Wheel),
        new("IO_WheelX", AhkContextGroup.Wheel),
        new("IO_WheelY", AhkContextGroup.Wheel),
        new("IO_WheelWindow", AhkContextGroup.Wheel),
        new("IO_WheelButton", AhkContextGroup.Wheel),
        new("IO_PluginEventSource", AhkContextGroup.PluginEvent),
        new("IO_PluginEventName", AhkContextGroup.PluginEvent),
        new("IO_PluginEventWindow", AhkContextGroup.PluginEvent),
        new("IO_PluginEventValues", AhkContextGroup.PluginEvent)
    ];

    /// Common plus the groups for the given kinds.
    public static IReadOnlyList<AhkContextVariable> For(IEnumerable<AhkContextGroup> groups) {
        // Common is always added, and repeated groups collapse in the set. For example, an empty
        // group list yields just the three Common variables, and two Hotkey triggers yield the
        // Hotkey variables once.
        var wanted = new HashSet<AhkContextGroup>(groups) { AhkContextGroup.Common };
        return All.Where(v => wanted.Contains(v.Group)).ToList();
    }

    /// Context variables exposed for a rule action.
    public static IReadOnlyList<AhkContextVariable> ForAction(ActionModel action) =>
        For(action.Triggers.Select(t => t.Kind switch {
            TriggerKind.Gesture => AhkContextGroup.Gesture,
            TriggerKind.Hotkey => AhkContextGroup.Hotkey,
            TriggerKind.Wheel => AhkContextGroup.Wheel,
            TriggerKind.Chord when t.IsKeyChord => AhkContextGroup.Hotkey,
            TriggerKind.Chord or TriggerKind.MouseSequence => AhkContextGroup.MouseButton,
            TriggerKind.PluginEvent => AhkContextGroup.PluginEvent,
            _ => AhkContextGroup.TextExpansion
        }));

    /// Context variables exposed for a quick-action global event.
    public static IReadOnlyList<AhkContextVariable> ForGlobalEvent(GlobalEventKind kind) =>
        For(kind switch {
            GlobalEventKind.WheelVertical or GlobalEventKind.WheelHorizontal => new[] { AhkContextGroup.Wheel },
            GlobalEventKind.MouseLeft or GlobalEventKind.MouseMiddle or GlobalEventKind.MouseRight
                or GlobalEventKind.MouseX1 or GlobalEventKind.MouseX2 or GlobalEventKind.Release =>
                [AhkContextGroup.MouseButton],
            _ => []
        });
}
