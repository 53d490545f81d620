using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Profiles;

/// <summary>
/// In-memory active profile with no engine behind it: any profile of the configuration can be made
/// active, and null or empty deactivates.
/// </summary>
public sealed class FakeActiveProfileService(IConfigStore store) : IActiveProfileService
{
    public string ActiveProfileId { get; private set; } = string.Empty;

    public event EventHandler? Changed;

    public bool CanActivate(string profileId) =>
        !string.IsNullOrEmpty(profileId) && store.Document.GestureProfiles.Any(p => p.Id == profileId);

    public Task<bool> SetActiveAsync(string? profileId)
    {
        var id = profileId ?? string.Empty;
        if (id.Length > 0 && !CanActivate(id)) return Task.FromResult(false);
        if (id != ActiveProfileId)
        {
            ActiveProfileId = id;
            Changed?.Invoke(this, EventArgs.Empty);
        }
        return Task.FromResult(true);
    }

    /// <summary>An active profile deleted from the configuration is no longer active.</summary>
    public Task RefreshAsync()
    {
        if (ActiveProfileId.Length > 0 && !CanActivate(ActiveProfileId))
        {
            ActiveProfileId = string.Empty;
            Changed?.Invoke(this, EventArgs.Empty);
        }
        return Task.CompletedTask;
    }
}
