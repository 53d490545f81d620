namespace Input.Observer.Config.Core.Triggers;

/// <summary>Whether a hotkey is free.</summary>
public enum HotkeyAvailability
{
    /// <summary>
    /// Unknown means the check could not tell.
    /// </summary>
    Available = 0,
    Taken = 1,
    Unknown = 2,
}
