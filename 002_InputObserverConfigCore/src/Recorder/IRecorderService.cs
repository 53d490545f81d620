/*
 * Gives the pages control of recording and access to the saved recordings: start and stop, state
 * flags with change events, and list, count, read, rename and delete by id.
 */
namespace Input.Observer.Config.Core.Recorder;

/// <summary>Recording and the saved recordings, for the pages.</summary>
public interface IRecorderService
{
    event EventHandler RecordingsChanged;

    event EventHandler StateChanged;

    event EventHandler RecordingEndedElsewhere;

    bool IsRecording { get; }

    bool IsStarting { get; }

    bool IsRecordingElsewhere { get; }

    TimeSpan Elapsed { get; }

    string FolderPath { get; }

    IReadOnlyList<RecordingSummary> List();

    int CountRecordings();

    string ReadStepsBody(string id);

    void Delete(string id);

    RecordingSummary Rename(string id, string requestedName);

    Task RefreshAsync();

    Task<RecorderStartOutcome> StartAsync();

    /// <summary>
    /// Returns a RecordingStopResult, unlike the channel's stop, which pairs an outcome with a
    /// path.
    /// </summary>
    Task<RecordingStopResult> StopAsync();
}
