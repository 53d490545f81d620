namespace Input.Observer.Config.Core.Triggers;

/// <summary>Tells whether a hotkey is free.</summary>
public interface IHotkeyAvailabilityService
{
    /// <summary>
    /// Checks the modifiers together with a virtual key code.
    /// </summary>
    HotkeyAvailability Probe(ModifierKey modifiers, uint virtualKey);
}
