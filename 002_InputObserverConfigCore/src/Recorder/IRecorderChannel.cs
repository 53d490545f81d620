namespace Input.Observer.Config.Core.Recorder;

/// <summary>The engine's side of recording.</summary>
public interface IRecorderChannel
{
    /// <summary>
    /// Start and stop are separate round trips; the engine may already be recording.
    /// </summary>
    Task<RecorderStartOutcome> StartAsync();

    /// <summary>
    /// The saved recording's path comes back with the outcome, read as part of the stop reply.
    /// </summary>
    Task<(RecorderStopOutcome Outcome, string Path)> StopAsync();

    /// <summary>
    /// The engine's own state, which may differ from what this app started.
    /// </summary>
    Task<RecorderEngineState> GetStateAsync();

    Task<EngineInfo> GetEngineInfoAsync();
}
