/*
 * Result and choice enums used in messages over the config pipe; each outcome type lists Ok as its
 * first member.
 */
namespace Input.Observer.UI.ConfigPipe;

/// <summary>
/// Ok is declared first in every outcome enum here, so a default value of 0 reads as success.
/// </summary>
public enum ActivateLicenseOutcome
{
    Ok,
    KeyInvalid,
    VersionNotAccepted,
    NeedsPassword,
    FileUnreadable,
    SaveFailed,
}

public enum AddPluginOutcome
{
    Ok,
    ExeNotFound,
    GetChannelNameFailed,
    GetChannelNameTimedOut,
    GetChannelNameMalformed,
    ChannelNameCollision,
    ProtocolTooOld,
    HandshakeOrPingTimedOut,
    BuiltinCatalogInvalid,
    BuiltinPrefixCollision,
    EngineKeyCollision,
}

public enum CancelSessionOutcome
{
    Ok,
    NoSessionOpen,
    RestoreFailed,
}

public enum CloseSessionOutcome
{
    Ok,
    NoSessionOpen,
    UnsavedChanges,
}

/// <summary>
/// This has no neutral member, so a default value means EncryptAll.
/// </summary>
public enum DisparityChoice
{
    EncryptAll,
    DecryptAll,
}

public enum HeartbeatOutcome
{
    Ok,
    NoSessionOpen,
}

/// <summary>
/// Trial is the zero value, so an unset status reads as Trial.
/// </summary>
public enum LicenseStatus
{
    Trial,
    Licensed,
    Expired,
}

public enum MainThreadCallOutcome
{
    Ok,
    LoadFailed,
    MainThreadCallTimedOut,
    NoSessionOpen,
}

public enum PasswordVerifiedActionOutcome
{
    Ok,
    WrongPassword,
    Failed,
}

public enum ReconcileDisparityOutcome
{
    Ok,
    NoDisparity,
    WrongPassword,
    Failed,
}

public enum SetPasswordCacheSecondsOutcome
{
    Ok,
    MainThreadCallTimedOut,
    EncryptedAndNoPasswordAvailable,
    SaveFailed,
}

public enum SetPasswordOutcome
{
    Ok,
    Failed,
    MainThreadCallTimedOut,
}
