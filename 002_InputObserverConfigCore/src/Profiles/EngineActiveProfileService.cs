using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Profiles;

/// <summary>
/// The engine's active profile over <see cref="IActiveProfileChannel"/>. Only profiles the engine
/// lists can be made active; null or empty deactivates. An unreachable engine reads as no change.
/// </summary>
public sealed class EngineActiveProfileService(IActiveProfileChannel channel) : IActiveProfileService
{
    private IReadOnlyList<string> _profiles = [];

    public string ActiveProfileId { get; private set; } = string.Empty;

    public event EventHandler? Changed;

    public bool CanActivate(string profileId) => !string.IsNullOrEmpty(profileId) && _profiles.Contains(profileId);

    public async Task<bool> SetActiveAsync(string? profileId)
    {
        var id = profileId ?? string.Empty;
        if (id.Length > 0 && !CanActivate(id)) return false;
        ActiveProfileSwitchOutcome outcome;
        try
        {
            outcome = await channel.SwitchAsync(id).ConfigureAwait(true);
        }
        catch (ConfigChannelUnavailableException)
        {
            return false;
        }
        // A timeout may or may not have switched, so the engine is asked again.
        if (outcome != ActiveProfileSwitchOutcome.Ok)
        {
            await RefreshAsync().ConfigureAwait(true);
            return false;
        }
        if (id != ActiveProfileId)
        {
            ActiveProfileId = id;
            Changed?.Invoke(this, EventArgs.Empty);
        }
        return true;
    }

    public async Task RefreshAsync()
    {
        (string Active, IReadOnlyList<string> Profiles) reply;
        try
        {
            reply = await channel.GetAsync().ConfigureAwait(true);
        }
        catch (ConfigChannelUnavailableException)
        {
            return;
        }
        var changed = reply.Active != ActiveProfileId || !reply.Profiles.SequenceEqual(_profiles);
        _profiles = reply.Profiles;
        ActiveProfileId = reply.Active ?? string.Empty;
        if (changed) Changed?.Invoke(this, EventArgs.Empty);
    }
}
