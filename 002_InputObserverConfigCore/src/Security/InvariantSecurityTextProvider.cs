namespace Input.Observer.Config.Core.Security;

/// <summary>
/// The core's <see cref="ISecurityTextProvider"/>: plain invariant sentences naming the outcome.
/// The app registers its localized provider in place of this one.
/// </summary>
public sealed class InvariantSecurityTextProvider : ISecurityTextProvider
{
    public string ConnectError(string message) => $"The engine could not be reached: {message}";

    public string SetPasswordFailure(SetPasswordOutcome outcome) => $"The password was not set ({outcome}).";

    public string PasswordActionFailure(PasswordVerifiedActionOutcome outcome, bool isRemove) =>
        $"The password was not {(isRemove ? "removed" : "changed")} ({outcome}).";

    public string ReconcileFailure(ReconcileDisparityOutcome outcome) => $"The files were not made alike ({outcome}).";

    public string SetPasswordCacheSecondsFailure(SetPasswordCacheSecondsOutcome outcome) =>
        $"The password cache time was not changed ({outcome}).";
}
