namespace Input.Observer.Config.Core.Recorder;

/// <summary>What starting a recording came to.</summary>
public enum RecorderStartOutcome : byte
{
    /// <summary>
    /// Unavailable is 255, apart from the engine's own outcomes, for no reply at all.
    /// </summary>
    Started = 0,
    AlreadyActive = 1,
    MainThreadCallTimedOut = 2,
    Unavailable = 255,
}
