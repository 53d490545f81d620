namespace Input.Observer.Config.Core.Scripts.AutoHotkey;

/// <summary>The context an AutoHotkey body runs in.</summary>
public enum AhkContextGroup
{
    /// <summary>
    /// Which trigger kind the body runs for; Common applies to all of them.
    /// </summary>
    Common = 0,
    Gesture = 1,
    Hotkey = 2,
    TextExpansion = 3,
    MouseButton = 4,
    Wheel = 5,
    PluginEvent = 6,
}
