namespace Input.Observer.Config.Core.Recorder;

/// <summary>What stopping a recording came to.</summary>
public enum RecorderStopOutcome : byte
{
    /// <summary>
    /// Only Saved wrote a recording; Unavailable 255 means no reply from the engine.
    /// </summary>
    Saved = 0,
    NothingRecorded = 1,
    WriteFailed = 2,
    NotRecording = 3,
    Temporary = 4,
    MainThreadCallTimedOut = 5,
    Unavailable = 255,
}
