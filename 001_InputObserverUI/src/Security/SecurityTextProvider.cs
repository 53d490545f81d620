using System.Globalization;
using Input.Observer.Config.Core.Security;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Security;

/// <summary>
/// The production <see cref="ISecurityTextProvider"/>: pulls each string from
/// <see cref="Strings"/>; the dynamic <c>ConnectError</c> message is formatted
/// in <see cref="CultureInfo.CurrentCulture"/>.
/// </summary>
public sealed class SecurityTextProvider : ISecurityTextProvider
{
    public string ConnectError(string message)
        => string.Format(CultureInfo.CurrentCulture, Strings.SecurityConnectErrorFormat, message);

    public string SetPasswordFailure(SetPasswordOutcome outcome) => outcome switch
    {
        // Tested before the general case: a main-thread-busy timeout reads as
        // its own message rather than the generic failure.
        SetPasswordOutcome.MainThreadCallTimedOut => Strings.SecuritySetPasswordTimedOutText,
        _ => Strings.SecuritySetPasswordFailedText,
    };

    /// <summary>
    /// isRemove only chooses between the two wrong-password texts; every other outcome gets the
    /// same text for change and remove.
    /// </summary>
    public string PasswordActionFailure(PasswordVerifiedActionOutcome outcome, bool isRemove) => outcome switch
    {
        PasswordVerifiedActionOutcome.WrongPassword => isRemove
            ? Strings.SecurityWrongPasswordRemoveText
            : Strings.SecurityWrongPasswordChangeText,
        _ => Strings.SecurityActionFailedText,
    };

    /// <summary>
    /// Every outcome except WrongPassword, NoDisparity included, falls to the generic reconcile
    /// text.
    /// </summary>
    public string ReconcileFailure(ReconcileDisparityOutcome outcome) => outcome switch
    {
        ReconcileDisparityOutcome.WrongPassword => Strings.SecurityReconcileWrongPasswordText,
        _ => Strings.SecurityReconcileFailedText,
    };

    /// <summary>
    /// Only the timeout and the encrypted-without-password cases have their own texts; everything
    /// else is generic.
    /// </summary>
    public string SetPasswordCacheSecondsFailure(SetPasswordCacheSecondsOutcome outcome) => outcome switch
    {
        SetPasswordCacheSecondsOutcome.MainThreadCallTimedOut => Strings.SecuritySetPasswordCacheSecondsTimedOutText,
        SetPasswordCacheSecondsOutcome.EncryptedAndNoPasswordAvailable => Strings.SecuritySetPasswordCacheSecondsEncryptedText,
        _ => Strings.SecuritySetPasswordCacheSecondsFailedText,
    };
}
