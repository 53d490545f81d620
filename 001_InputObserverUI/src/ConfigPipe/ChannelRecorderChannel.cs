using System.Threading.Tasks;
using Input.Observer.Config.Core.Recorder;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.UI.ConfigPipe;

/// <summary>
/// <see cref="IRecorderChannel"/> backed by the daemon's ConfigPipe
/// macro-recording endpoints. Channel failures surface as
/// <see cref="ConfigChannelUnavailableException"/>.
/// </summary>
public sealed class ChannelRecorderChannel : IRecorderChannel
{
    public Task<RecorderStartOutcome> StartAsync()
        => Turn(() => ConfigPipeClient.StartMacroRecordingAsync());

    /// <summary>Returns the stop outcome together with the path of the
    /// recording the daemon saved.</summary>
    public Task<(RecorderStopOutcome Outcome, string Path)> StopAsync()
        => Turn(() => ConfigPipeClient.StopMacroRecordingAsync());

    /// <summary>
    /// Same failure conversion as the other calls, through Turn.
    /// </summary>
    public Task<RecorderEngineState> GetStateAsync()
        => Turn(() => ConfigPipeClient.GetMacroRecordingStateAsync());

    public Task<EngineInfo> GetEngineInfoAsync()
        => Turn(() => ConfigPipeClient.GetEngineInfoAsync());

    /// <summary>
    /// Only channel failures are converted, with the original as the inner exception; other
    /// exceptions propagate unchanged.
    /// </summary>
    private static async Task<T> Turn<T>(Func<Task<T>> call)
    {
        try { return await call(); }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex))
        { throw new ConfigChannelUnavailableException(ex.Message, ex); }
    }
}
