/*
 * Async commands for the password and for file encryption: read the status, set, change or remove
 * the password, make mixed files alike, and set how long the password is kept. Each command takes
 * a cancellation token.
 */
namespace Input.Observer.Config.Core.Security;

/// <summary>The password and encryption commands.</summary>
public interface ISecurityService
{
    Task<SecurityStatus> GetStatusAsync(CancellationToken cancellationToken = default);

    Task<SetPasswordOutcome> SetPasswordAsync(string newPassword, CancellationToken cancellationToken = default);

    /// <summary>
    /// Change and remove both take the current password and share one outcome type, which has a
    /// WrongPassword case.
    /// </summary>
    Task<PasswordVerifiedActionOutcome> ChangePasswordAsync(string currentPassword, string newPassword, CancellationToken cancellationToken = default);

    Task<PasswordVerifiedActionOutcome> RemovePasswordAsync(string currentPassword, CancellationToken cancellationToken = default);

    Task<ReconcileDisparityOutcome> ReconcileDisparityAsync(DisparityChoice choice, string password, CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the outcome paired with a CurrentValue, so the caller gets a number back whatever
    /// the outcome.
    /// </summary>
    Task<(SetPasswordCacheSecondsOutcome Outcome, uint CurrentValue)> SetPasswordCacheSecondsAsync(uint seconds, CancellationToken cancellationToken = default);
}
