namespace Input.Observer.Config.Core.Recorder;

/// <summary>Where the engine's recorder stands.</summary>
public enum RecorderEngineStateKind : byte
{
    /// <summary>
    /// Starting lies between Idle and Recording, so a second start must wait.
    /// </summary>
    Idle = 0,
    Starting = 1,
    Recording = 2,
}
