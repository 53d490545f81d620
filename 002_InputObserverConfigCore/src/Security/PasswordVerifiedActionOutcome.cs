namespace Input.Observer.Config.Core.Security;

/// <summary>What an action that checks the password came to.</summary>
public enum PasswordVerifiedActionOutcome
{
    /// <summary>
    /// WrongPassword means the check failed before anything changed.
    /// </summary>
    Ok = 0,
    WrongPassword = 1,
    Failed = 2,
}
