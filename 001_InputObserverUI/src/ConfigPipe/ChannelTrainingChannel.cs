/*
 * Switches training mode, reads its state and fetches the last captured stroke by forwarding each
 * call to the static pipe client. All three go through Turn, so a pipe failure reaches callers as
 * ConfigChannelUnavailableException, while any other exception passes through unchanged.
 */
using System.Collections.Generic;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.UI.ConfigPipe;

public sealed class ChannelTrainingChannel : ITrainingChannel
{
    /// <summary>
    /// The outcome is cast through uint into TrainingSwitchOutcome, and the reply's CurrentState is
    /// dropped.
    /// </summary>
    public Task<TrainingSwitchOutcome> SetActiveAsync(bool active)
        => Turn(async () => (TrainingSwitchOutcome)(uint)(await ConfigPipeClient.SetTrainingModeAsync(active)).Outcome);

    public Task<bool> GetActiveAsync()
        => Turn(() => ConfigPipeClient.GetTrainingModeStateAsync());

    public Task<(long CaptureId, IReadOnlyList<GesturePoint> Points)> GetLastStrokeAsync()
        => Turn(() => ConfigPipeClient.GetLastTrainingStrokeAsync());

    // Maps a raw pipe failure to the channel-unavailable exception.
    private static async Task<T> Turn<T>(Func<Task<T>> call)
    {
        try {
            return await call();
        } catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex)) {
            throw new ConfigChannelUnavailableException(ex.Message, ex);
        }
    }
}
