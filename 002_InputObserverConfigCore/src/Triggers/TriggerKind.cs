/*
 * The seven kinds of trigger that can start an action, numbered 0 to 6.
 */
namespace Input.Observer.Config.Core.Triggers;

/// <summary>What starts an action.</summary>
public enum TriggerKind
{
    Gesture = 0,
    Hotkey = 1,
    Expansion = 2,
    Wheel = 3,
    Chord = 4,
    MouseSequence = 5,
    PluginEvent = 6,
}
