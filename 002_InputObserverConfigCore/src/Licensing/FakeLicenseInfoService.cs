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
    /// The canned answer: an email containing <c>@</c> with a shape-valid key activates;
    /// anything else is reported as an invalid key.
    /// </summary>
    public Task<LicenseActivationResult> ActivateAsync(
        string email, string licenseKey, string? password = null)
    {
        // A null or whitespace email fails before Contains is reached; an empty or whitespace key
        // is left to LicenseKeyShape.Matches.
        if (string.IsNullOrWhiteSpace(email) || !email.Contains('@')
            || !LicenseKeyShape.Matches(licenseKey))
        {
            return Task.FromResult(LicenseActivationResult.KeyInvalid);
        }

        // The email and key are stored trimmed, so padded input activates with the same stored
        // values as unpadded input.
        _current = new LicenseInfo(
            LicenseStatus.Licensed, TrialDaysRemaining: null, email.Trim(), licenseKey.Trim());
        // Changed is raised only on success, after Current already holds the new licence, so
        // handlers read the updated status.
        Changed?.Invoke(this, EventArgs.Empty);
        return Task.FromResult(LicenseActivationResult.Success);
    }

    /// <summary>A no-op: the canned status is the whole world here, so there is no entitlement to refresh from.</summary>
    public Task RefreshAsync(CancellationToken cancellationToken = default)
        => Task.CompletedTask;
}
