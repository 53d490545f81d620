/*
 * Turns security outcomes into the page's sentences: one method for each command's failure, plus
 * one for a connection error.
 */
namespace Input.Observer.Config.Core.Security;

/// <summary>The sentences of the security page.</summary>
public interface ISecurityTextProvider
{
    string ConnectError(string message);

    string SetPasswordFailure(SetPasswordOutcome outcome);

    /// <summary>
    /// isRemove tells remove apart from change, because the two share one outcome type.
    /// </summary>
    string PasswordActionFailure(PasswordVerifiedActionOutcome outcome, bool isRemove);

    string ReconcileFailure(ReconcileDisparityOutcome outcome);

    string SetPasswordCacheSecondsFailure(SetPasswordCacheSecondsOutcome outcome);
}
