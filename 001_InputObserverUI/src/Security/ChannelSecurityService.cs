/*
 * Adapts the config pipe client's security calls to the view model's ISecurityService. Each public
 * method awaits a static ConfigPipeClient call and converts the channel result enum into the
 * matching view-model enum through a private Map overload. The class keeps no state of its own.
 * Cancellation tokens pass straight through, and exceptions from the pipe propagate to the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Security;
using Input.Observer.UI.ConfigPipe;

namespace Input.Observer.UI.Security;

/// <summary>
/// The production <see cref="ISecurityService"/>: it forwards every call to
/// the config channel and reshapes the <c>Input.Observer.UI.ConfigPipe</c>
/// result types into the <c>Input.Observer.Config.Core.Security</c> ones the
/// view model speaks. Every call goes through the async pipe client.
/// </summary>
public sealed class ChannelSecurityService : ISecurityService
{
    /// <summary>
    /// Builds the status from two round trips, made one after the other. A null autocorrect reply
    /// leaves Autocorrect null rather than filling in a default.
    /// </summary>
    public async Task<Input.Observer.Config.Core.Security.SecurityStatus> GetStatusAsync(CancellationToken cancellationToken = default)
    {
        // The autocorrect query below starts only after this one completes, so a failure here
        // means the second call is never made.
        var status = await ConfigPipeClient.GetSecurityStatusAsync(cancellationToken);
        var autocorrect = await ConfigPipeClient.GetAutocorrectListStatusAsync(cancellationToken);
        // The constructor arguments are positional and are copied from the channel status in
        // order, so a reordered parameter list would silently swap these flags.
        return new Input.Observer.Config.Core.Security.SecurityStatus(
            status.ConfigExists,
            status.LicenseExists,
            status.ConsoleExists,
            status.ConfigEncrypted,
            status.LicenseEncrypted,
            status.ConsoleEncrypted,
            status.HasDisparity,
            status.PasswordCacheSeconds)
        {
            Autocorrect = autocorrect is null
                ? null
                : new AutocorrectFileStatus(autocorrect.Exists, autocorrect.Encrypted),
        };
    }

    /// <summary>
    /// Ok and MainThreadCallTimedOut keep their meaning. Any other channel outcome becomes Failed,
    /// which SecurityTextProvider shows as the generic failure message.
    /// </summary>
    public async Task<Input.Observer.Config.Core.Security.SetPasswordOutcome> SetPasswordAsync(
        string newPassword, CancellationToken cancellationToken = default)
        => Map(await ConfigPipeClient.SetPasswordAsync(newPassword, cancellationToken));

    /// <summary>
    /// Change and remove share one outcome type. WrongPassword is kept distinct so the text
    /// provider can pick a change-specific or remove-specific message.
    /// </summary>
    public async Task<Input.Observer.Config.Core.Security.PasswordVerifiedActionOutcome> ChangePasswordAsync(
        string currentPassword, string newPassword, CancellationToken cancellationToken = default)
        => Map(await ConfigPipeClient.ChangePasswordAsync(currentPassword, newPassword, cancellationToken));

    public async Task<Input.Observer.Config.Core.Security.PasswordVerifiedActionOutcome> RemovePasswordAsync(
        string currentPassword, CancellationToken cancellationToken = default)
        => Map(await ConfigPipeClient.RemovePasswordAsync(currentPassword, cancellationToken));

    /// <summary>
    /// The choice is translated outbound before the call, and the reply is translated inbound after
    /// it.
    /// </summary>
    public async Task<Input.Observer.Config.Core.Security.ReconcileDisparityOutcome> ReconcileDisparityAsync(
        Input.Observer.Config.Core.Security.DisparityChoice choice, string password, CancellationToken cancellationToken = default)
        => Map(await ConfigPipeClient.ReconcileDisparityAsync(MapChoice(choice), password, cancellationToken));

    /// <summary>
    /// Returns the channel's CurrentValue unchanged alongside the mapped outcome.
    /// </summary>
    public async Task<(Input.Observer.Config.Core.Security.SetPasswordCacheSecondsOutcome Outcome, uint CurrentValue)> SetPasswordCacheSecondsAsync(
        uint seconds, CancellationToken cancellationToken = default)
    {
        // Only the Outcome field goes through Map. CurrentValue comes back exactly as the channel
        // sent it, even when the outcome is a failure.
        var result = await ConfigPipeClient.SetPasswordCacheSecondsAsync(seconds, cancellationToken);
        return (Map(result.Outcome), result.CurrentValue);
    }

    // ----- Mapping (channel result types → view-model result types) -----

    private static Input.Observer.Config.Core.Security.SetPasswordCacheSecondsOutcome Map(Input.Observer.UI.ConfigPipe.SetPasswordCacheSecondsOutcome outcome) => outcome switch
    {
        Input.Observer.UI.ConfigPipe.SetPasswordCacheSecondsOutcome.Ok => Input.Observer.Config.Core.Security.SetPasswordCacheSecondsOutcome.Ok,
        Input.Observer.UI.ConfigPipe.SetPasswordCacheSecondsOutcome.MainThreadCallTimedOut =>
            Input.Observer.Config.Core.Security.SetPasswordCacheSecondsOutcome.MainThreadCallTimedOut,
        Input.Observer.UI.ConfigPipe.SetPasswordCacheSecondsOutcome.EncryptedAndNoPasswordAvailable =>
            Input.Observer.Config.Core.Security.SetPasswordCacheSecondsOutcome.EncryptedAndNoPasswordAvailable,
        _ => Input.Observer.Config.Core.Security.SetPasswordCacheSecondsOutcome.SaveFailed,
    };

    /// <summary>
    /// Every Map here turns any channel value it does not name into its failure value, so a new
    /// channel outcome shows as a generic failure instead of throwing.
    /// </summary>
    private static Input.Observer.Config.Core.Security.SetPasswordOutcome Map(Input.Observer.UI.ConfigPipe.SetPasswordOutcome outcome) => outcome switch
    {
        Input.Observer.UI.ConfigPipe.SetPasswordOutcome.Ok => Input.Observer.Config.Core.Security.SetPasswordOutcome.Ok,
        Input.Observer.UI.ConfigPipe.SetPasswordOutcome.MainThreadCallTimedOut => Input.Observer.Config.Core.Security.SetPasswordOutcome.MainThreadCallTimedOut,
        _ => Input.Observer.Config.Core.Security.SetPasswordOutcome.Failed,
    };

    /// <summary>
    /// For example, a channel WrongPassword maps to the view-model WrongPassword, while any unnamed
    /// channel value maps to Failed.
    /// </summary>
    private static Input.Observer.Config.Core.Security.PasswordVerifiedActionOutcome Map(Input.Observer.UI.ConfigPipe.PasswordVerifiedActionOutcome outcome) => outcome switch
    {
        Input.Observer.UI.ConfigPipe.PasswordVerifiedActionOutcome.Ok => Input.Observer.Config.Core.Security.PasswordVerifiedActionOutcome.Ok,
        Input.Observer.UI.ConfigPipe.PasswordVerifiedActionOutcome.WrongPassword => Input.Observer.Config.Core.Security.PasswordVerifiedActionOutcome.WrongPassword,
        _ => Input.Observer.Config.Core.Security.PasswordVerifiedActionOutcome.Failed,
    };

    /// <summary>
    /// NoDisparity is kept separate from failure so the caller can tell "nothing to reconcile"
    /// apart from an error.
    /// </summary>
    private static Input.Observer.Config.Core.Security.ReconcileDisparityOutcome Map(Input.Observer.UI.ConfigPipe.ReconcileDisparityOutcome outcome) => outcome switch
    {
        Input.Observer.UI.ConfigPipe.ReconcileDisparityOutcome.Ok => Input.Observer.Config.Core.Security.ReconcileDisparityOutcome.Ok,
        Input.Observer.UI.ConfigPipe.ReconcileDisparityOutcome.NoDisparity => Input.Observer.Config.Core.Security.ReconcileDisparityOutcome.NoDisparity,
        Input.Observer.UI.ConfigPipe.ReconcileDisparityOutcome.WrongPassword => Input.Observer.Config.Core.Security.ReconcileDisparityOutcome.WrongPassword,
        _ => Input.Observer.Config.Core.Security.ReconcileDisparityOutcome.Failed,
    };

    /// <summary>
    /// The outbound mapping names only EncryptAll. DecryptAll, and any other value including an
    /// undefined cast, is sent as DecryptAll.
    /// </summary>
    private static Input.Observer.UI.ConfigPipe.DisparityChoice MapChoice(Input.Observer.Config.Core.Security.DisparityChoice choice) => choice switch
    {
        Input.Observer.Config.Core.Security.DisparityChoice.EncryptAll => Input.Observer.UI.ConfigPipe.DisparityChoice.EncryptAll,
        _ => Input.Observer.UI.ConfigPipe.DisparityChoice.DecryptAll,
    };
}
