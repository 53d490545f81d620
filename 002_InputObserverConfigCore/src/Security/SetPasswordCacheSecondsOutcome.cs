namespace Input.Observer.Config.Core.Security;

/// <summary>What setting how long the password is kept came to.</summary>
public enum SetPasswordCacheSecondsOutcome
{
    /// <summary>
    /// A new setting that cannot be saved unless the password is available.
    /// </summary>
    Ok = 0,
    MainThreadCallTimedOut = 1,
    EncryptedAndNoPasswordAvailable = 2,
    SaveFailed = 3,
}
