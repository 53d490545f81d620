namespace Input.Observer.Config.Core.Triggers;

/// <summary>Which way the wheel turns.</summary>
public enum WheelDirection
{
    /// <summary>
    /// Left and Right are the horizontal wheel.
    /// </summary>
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3,
}
