namespace Input.Observer.Config.Core.Profiles;

/// <summary>The tray's side of the active profile.</summary>
public interface IActiveProfileChannel
{
    /// <summary>The active profile and the profiles there are.</summary>
    Task<(string Active, IReadOnlyList<string> Profiles)> GetAsync();

    /// <summary>Makes a profile the active one.</summary>
    Task<ActiveProfileSwitchOutcome> SwitchAsync(string profileId);
}
