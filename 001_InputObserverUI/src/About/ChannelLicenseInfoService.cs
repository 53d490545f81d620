using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Licensing;
using Input.Observer.UI.ConfigPipe;
using LicenseStatus = Input.Observer.Config.Core.Licensing.LicenseStatus;

namespace Input.Observer.UI.About;

/// <summary>
/// The production <see cref="ILicenseInfoService"/>: the engine holds the license and checks every
/// activation; this only asks it and reports its answer. Until the first refresh the license reads
/// as a trial with no days known.
/// </summary>
public sealed class ChannelLicenseInfoService : ILicenseInfoService
{
    public LicenseInfo Current { get; private set; } = new(LicenseStatus.Trial, null, string.Empty);

    public event EventHandler? Changed;

    /// <summary>
    /// A successful activation reads the license again, which raises <see cref="Changed"/>. An
    /// engine that cannot be reached saves nothing.
    /// </summary>
    public async Task<LicenseActivationResult> ActivateAsync(string email, string licenseKey, string? password = null)
    {
        ActivateLicenseResult result;
        try
        {
            result = await ConfigPipeClient.ActivateLicenseAsync(email, licenseKey, password ?? string.Empty);
        }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex))
        {
            return LicenseActivationResult.SaveFailed;
        }
        var outcome = result.Outcome switch
        {
            ActivateLicenseOutcome.Ok => LicenseActivationResult.Success,
            ActivateLicenseOutcome.VersionNotAccepted => LicenseActivationResult.VersionNotAccepted,
            ActivateLicenseOutcome.NeedsPassword => LicenseActivationResult.NeedsPassword,
            ActivateLicenseOutcome.FileUnreadable => LicenseActivationResult.FileUnreadable,
            ActivateLicenseOutcome.SaveFailed => LicenseActivationResult.SaveFailed,
            // KeyInvalid and any outcome this client does not know refuse the key.
            _ => LicenseActivationResult.KeyInvalid,
        };
        if (outcome == LicenseActivationResult.Success)
        {
            await RefreshAsync();
        }
        return outcome;
    }

    /// <summary>An engine that cannot be reached leaves the license last read in place.</summary>
    public async Task RefreshAsync(CancellationToken cancellationToken = default)
    {
        LicenseInfoResult info;
        try
        {
            info = await ConfigPipeClient.GetLicenseInfoAsync(cancellationToken);
        }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex))
        {
            return;
        }
        var status = info.Status switch
        {
            Input.Observer.UI.ConfigPipe.LicenseStatus.Licensed => LicenseStatus.Licensed,
            Input.Observer.UI.ConfigPipe.LicenseStatus.Expired => LicenseStatus.Expired,
            _ => LicenseStatus.Trial,
        };
        var current = new LicenseInfo(status,
            status == LicenseStatus.Trial ? info.TrialDaysRemaining : null,
            info.LicensedEmail, info.LicenseKey.Length > 0 ? info.LicenseKey : null);
        if (current != Current)
        {
            Current = current;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
