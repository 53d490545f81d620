namespace Input.Observer.Config.Core.Profiles;

/// <summary>What switching the active profile came to.</summary>
public enum ActiveProfileSwitchOutcome : byte
{
    /// <summary>
    /// Stored as a byte; a timeout means the switch may or may not have happened.
    /// </summary>
    Ok = 0,
    UnknownProfile = 1,
    MainThreadCallTimedOut = 2,
}
