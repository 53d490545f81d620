namespace Input.Observer.Config.Core.Security;

/// <summary>What setting a password came to.</summary>
public enum SetPasswordOutcome
{
    /// <summary>
    /// A timeout leaves it unknown whether the password was set.
    /// </summary>
    Ok = 0,
    Failed = 1,
    MainThreadCallTimedOut = 2,
}
