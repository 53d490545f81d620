namespace Input.Observer.Config.Core.Licensing;

/// <summary>
/// A stand-in implementation of <see cref="ILicenseInfoService"/> that answers with
/// canned statuses instead of contacting any licensing backend.
/// </summary>
public sealed class FakeLicenseInfoService : ILicenseInfoService
{
    private LicenseInfo _current =
        new(LicenseStatus.Trial, TrialDaysRemaining: 23, LicensedEmail: string.Empty, LicenseKey: null);

    public LicenseInfo Current => _current;

    public event EventHandler? Changed;

    /// <summary>
    /// Stands in for the licensing backend, which it cannot reach, so no key activates: every
    /// activation is reported as an invalid key.
    /// </summary>
    public Task<LicenseActivationResult> ActivateAsync(
        string email, string licenseKey, string? password = null)
        => Task.FromResult(LicenseActivationResult.KeyInvalid);

    /// <summary>A no-op: the canned status is the whole world here, so there is no entitlement to refresh from.</summary>
    public Task RefreshAsync(CancellationToken cancellationToken = default)
        => Task.CompletedTask;
}
