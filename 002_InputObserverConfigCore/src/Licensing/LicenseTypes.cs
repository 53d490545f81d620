namespace Input.Observer.Config.Core.Licensing;

/// <summary>
/// How a license activation came back.
/// </summary>
public enum LicenseActivationResult
{
    /// <summary>
    /// Success is the zero value, so a default result reads as success.
    /// </summary>
    Success,

    /// <summary>The key is not valid.</summary>
    KeyInvalid,

    /// <summary>The key is valid but not accepted for this version.</summary>
    VersionNotAccepted,

    /// <summary>A password is needed; the caller asks for it and calls again.</summary>
    NeedsPassword,

    /// <summary>The file could not be read.</summary>
    FileUnreadable,

    /// <summary>The file could not be saved.</summary>
    SaveFailed,
}

/// <summary>
/// The license state.
/// </summary>
public enum LicenseStatus
{
    /// <summary>
    /// Trial is zero and so the default status.
    /// </summary>
    Trial,
    Licensed,
    Expired,
}

/// <summary>
/// The current license and its activation.
/// </summary>
public interface ILicenseInfoService
{
    LicenseInfo Current { get; }

    event EventHandler? Changed;

    /// <summary>
    /// The password is optional so the first attempt can go without one.
    /// </summary>
    Task<LicenseActivationResult> ActivateAsync(string email, string licenseKey, string? password = null);

    Task RefreshAsync(CancellationToken cancellationToken = default);
}
