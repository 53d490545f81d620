namespace Input.Observer.Config.Core.Triggers;

/// <summary>The hotkeys the engine could not register.</summary>
public interface IHotkeyRegistrationChannel
{
    /// <summary>
    /// Each entry pairs the modifiers with the virtual key.
    /// </summary>
    Task<IReadOnlyList<(ModifierKey Modifiers, uint VirtualKey)>> GetFailedAsync();
}
