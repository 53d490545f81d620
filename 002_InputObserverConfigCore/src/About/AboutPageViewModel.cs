using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Licensing;

namespace Input.Observer.Config.Core.About;

/// <summary>The about page's state: the running version, and the details of the installed license.</summary>
public partial class AboutPageViewModel : ObservableObject
{
    private readonly ILicenseInfoService _licenseInfoService;

    public AboutPageViewModel(IAppVersionProvider versionProvider, ILicenseInfoService licenseInfoService)
    {
        _licenseInfoService = licenseInfoService;
        VersionInfo = versionProvider.GetVersion();

        // Every change the service reports re-reads License, since the page holds no copy of it.
        _licenseInfoService.Changed += (_, _) => OnPropertyChanged(nameof(License));
    }

    /// <summary>The product name, version, and build this copy reports.</summary>
    public AppVersionInfo VersionInfo { get; }

    /// <summary>The version as the page shows it, with the build hash shortened to seven characters like a Git short hash.</summary>
    public string VersionDisplay => $"{VersionInfo.ProductName} {ShortenBuildHash(VersionInfo.DisplayVersion)}";

    /// <summary>The version and build in full, with the whole build hash.</summary>
    public string FullVersionText => $"{VersionInfo.ProductName} {VersionInfo.DisplayVersion}";

    /// <summary>Shortens a version's build hash, the part after the '+', to seven characters like a Git short hash; a version with no build hash, or a hash already that short, is returned unchanged.</summary>
    public static string ShortenBuildHash(string version)
    {
        // Seven characters, so "1.2.3+abcdef0123" becomes "1.2.3+abcdef0"; "1.2.3+abc" and "1.2.3"
        // are returned as they are.
        const int shortHash = 7;
        var separator = version.IndexOf('+');
        // version.Length - separator - 1 is the length of the hash after the '+'.
        return separator < 0 || version.Length - separator - 1 <= shortHash
            ? version
            : version.Substring(0, separator + 1 + shortHash);
    }

    /// <summary>The license the installed copy holds.</summary>
    public LicenseInfo License => _licenseInfoService.Current;

    /// <summary>Asks the license service for the installed license's current state.</summary>
    public Task RefreshLicenseInfoAsync() => _licenseInfoService.RefreshAsync();

    /// <summary>The third-party libraries the app bundles, with their licences.</summary>
    public IReadOnlyList<ThirdPartyLibrary> ThirdPartyLibraries => Licensing.ThirdPartyLibraries.All;

    /// <summary>The product's home page.</summary>
    public string WebsiteUrl { get; } = "https://product.example";

    /// <summary>The pricing page, the destination of a purchase link.</summary>
    public string PurchaseUrl { get; } = "https://product.example/pricing";

    /// <summary>Shows the activation dialog, pre-filled with the license on file, and any error
    /// the previous attempt returned; returns the email and key the user submitted, or
    /// <see langword="null" /> when the dialog was cancelled.</summary>
    public Func<string? /* email */, string? /* key */, LicenseActivationResult? /* lastResult */, (string Email, string Key)?>? ShowActivationDialog { get; set; }

    /// <summary>Asks for the password an activation needs and returns it, or <see langword="null" />
    /// when the dialog was cancelled.</summary>
    public Func<bool /* previousAttemptFailed */, string?>? PromptLicensePassword { get; set; }

    /// <summary>Validates a submitted email and license key with the license service, and re-asks
    /// while a dialog is available and the activation does not succeed.</summary>
    [RelayCommand]
    private async Task ActivateLicenseAsync()
    {
        // The dialog opens pre-filled with the license on file; later rounds carry what the user
        // last submitted.
        var email = _licenseInfoService.Current.LicensedEmail;
        var key = _licenseInfoService.Current.LicenseKey;
        LicenseActivationResult? lastResult = null;

        while (true)
        {
            // A dialog that is not available leaves the current saved license in place, so the
            // command simply returns.
            var submitted = ShowActivationDialog?.Invoke(email, key, lastResult);
            // A null result, from cancelling or from no dialog being set, ends the command without
            // touching the saved license.
            if (submitted is not { } values)
                return;

            email = values.Email;
            key = values.Key;
            var result = await _licenseInfoService.ActivateAsync(email, key);
            lastResult = result;

            // While the service asks for a password, prompt for it; a further prompt is told that
            // the previous attempt failed.
            var passwordAttemptFailed = false;
            while (lastResult == LicenseActivationResult.NeedsPassword)
            {
                // A cancelled prompt, or no prompt delegate, leaves lastResult at NeedsPassword,
                // so the activation dialog opens again with that result.
                var password = PromptLicensePassword?.Invoke(passwordAttemptFailed);
                if (password is null)
                    break;
                result = await _licenseInfoService.ActivateAsync(email, key, password);
                lastResult = result;
                // Set after the first password attempt, so only the second and later prompts are
                // told the previous one failed.
                passwordAttemptFailed = true;
            }

            // Any outcome other than success shows the dialog again with a message, so the user can
            // correct the email, paste the key again, or cancel.
            if (lastResult == LicenseActivationResult.Success)
                return;
        }
    }
}
