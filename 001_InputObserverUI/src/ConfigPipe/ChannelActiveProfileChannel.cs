/*
 * Forwards active-profile reads and switches to the static ConfigPipeClient through one shared
 * wrapper. The wrapper rethrows channel failures as ConfigChannelUnavailableException and keeps
 * the original message and inner exception. Any other exception passes through unchanged.
 */
using System.Threading.Tasks;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Profiles;

namespace Input.Observer.UI.ConfigPipe;

/// <summary>
/// <see cref="IActiveProfileChannel"/> backed by the daemon's
/// ConfigPipe active-profile endpoints. Channel failures surface as
/// <see cref="ConfigChannelUnavailableException"/>.
/// </summary>
public sealed class ChannelActiveProfileChannel : IActiveProfileChannel
{
    public Task<(string Active, IReadOnlyList<string> Profiles)> GetAsync()
        => Turn(() => ConfigPipeClient.GetActiveProfileAsync());

    public Task<ActiveProfileSwitchOutcome> SwitchAsync(string profileId)
        => Turn(() => ConfigPipeClient.SwitchActiveProfileAsync(profileId));

    private static async Task<T> Turn<T>(Func<Task<T>> call)
    {
        // The filter catches only exceptions that ConfigPipeClient.IsChannelFailure accepts. Any
        // other exception is not caught here at all and propagates as it was thrown.
        try { return await call(); }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex))
        { throw new ConfigChannelUnavailableException(ex.Message, ex); }
    }
}
