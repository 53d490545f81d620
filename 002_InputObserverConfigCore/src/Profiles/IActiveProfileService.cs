namespace Input.Observer.Config.Core.Profiles;

/// <summary>Which profile is active, for the pages.</summary>
public interface IActiveProfileService
{
    /// <summary>The active profile.</summary>
    string ActiveProfileId { get; }

    /// <summary>Raised when the active profile changed.</summary>
    event EventHandler Changed;

    /// <summary>Whether a profile can be made the active one.</summary>
    bool CanActivate(string profileId);

    /// <summary>Makes a profile the active one; null or empty leaves no profile active.</summary>
    Task<bool> SetActiveAsync(string? profileId);

    /// <summary>Reads the active profile again.</summary>
    Task RefreshAsync();
}
