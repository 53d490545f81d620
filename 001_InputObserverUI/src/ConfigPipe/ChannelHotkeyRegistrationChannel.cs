using System.Threading.Tasks;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.UI.ConfigPipe;

/// <summary>
/// <see cref="IHotkeyRegistrationChannel"/> backed by the daemon's
/// ConfigPipe — reads which configured hotkeys failed to register
/// with the OS. Read-only.
/// </summary>
public sealed class ChannelHotkeyRegistrationChannel : IHotkeyRegistrationChannel
{
    public async Task<IReadOnlyList<(ModifierKey Modifiers, uint VirtualKey)>> GetFailedAsync()
    {
        // Only channel failures become ConfigChannelUnavailableException; other exceptions
        // propagate as thrown.
        try { return await ConfigPipeClient.GetFailedRegisteredHotkeysAsync(); }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex))
        { throw new ConfigChannelUnavailableException(ex.Message, ex); }
    }
}
