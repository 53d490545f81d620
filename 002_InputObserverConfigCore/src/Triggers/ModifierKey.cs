namespace Input.Observer.Config.Core.Triggers;

/// <summary>The keys and buttons held with a trigger.</summary>
[Flags]
public enum ModifierKey : ushort
{
    /// <summary>
    /// Single bits; keyboard modifiers and mouse buttons or wheel share one mask.
    /// </summary>
    None = 0,
    Ctrl = 1,
    Shift = 2,
    Alt = 4,
    Win = 8,
    WheelUp = 16,
    WheelDown = 32,
    MouseLeft = 64,
    MouseMiddle = 128,
    MouseRight = 256,
    MouseX1 = 512,
    MouseX2 = 1024,
}
