/*
 * Each test builds its own service container through AddConfigCoreServices and resolves the
 * security, about or plugins page view model from it. The dialog and confirmation delegates on
 * each page are set to lambdas that return fixed answers, so the commands run without any UI. The
 * tests then check page state such as IsPasswordSet, License, Rows and Notice. Expected messages
 * come from the registered text providers, so the assertions follow those providers' wording
 * rather than fixed strings.
 */
using Input.Observer.Config.Core.About;
using Input.Observer.Config.Core.Licensing;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Security;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class SecurityAboutPluginsTests
{
    /// <summary>
    /// Each call builds a separate provider, so nothing resolved in one test is shared with
    /// another; callers dispose it with using.
    /// </summary>
    private static ServiceProvider Services() => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();

    [Fact]
    public async Task ChangingThePasswordWithAWrongCurrentPasswordIsRefused()
    {
        using var services = Services();
        var page = services.GetRequiredService<SecurityPageViewModel>();
        await page.RefreshAsync();
        Assert.False(page.IsPasswordSet);

        // The delegate supplies the text the set-password dialog returns, and the command stores
        // it as the new password.
        page.ShowSetPasswordDialog = () => "first secret";
        await page.SetPasswordCommand.ExecuteAsync(null);
        Assert.True(page.IsPasswordSet);
        Assert.False(page.HasError);

        // The tuple is read as (current password, new password); "not it" does not match the
        // stored "first secret", so the change must be refused.
        page.ShowChangeOrRemovePasswordDialog = () => ("not it", "second secret");
        await page.ChangeOrRemovePasswordCommand.ExecuteAsync(null);
        var text = services.GetRequiredService<ISecurityTextProvider>();
        // The expected text is asked from the same provider for WrongPassword with isRemove false,
        // so this checks which failure was reported, not its wording.
        Assert.Equal(text.PasswordActionFailure(PasswordVerifiedActionOutcome.WrongPassword, isRemove: false), page.ErrorMessage);

        // The password is still the first one: removing with it goes through.
        page.ShowChangeOrRemovePasswordDialog = () => ("first secret", string.Empty);
        // An empty new password together with the right current one removes the password, which
        // also proves the failed change above left it untouched.
        await page.ChangeOrRemovePasswordCommand.ExecuteAsync(null);
        Assert.False(page.IsPasswordSet);
        Assert.False(page.HasError);
    }

    [Fact]
    public async Task ACancelledDialogChangesNothing()
    {
        using var services = Services();
        var page = services.GetRequiredService<SecurityPageViewModel>();
        await page.RefreshAsync();

        // A null from the dialog is treated as a cancel, so no password gets stored.
        page.ShowSetPasswordDialog = () => null;
        await page.SetPasswordCommand.ExecuteAsync(null);

        Assert.False(page.IsPasswordSet);
    }

    [Fact]
    public async Task ThePasswordCacheInputShowsTheSecondsTheServiceKept()
    {
        using var services = Services();
        var page = services.GetRequiredService<SecurityPageViewModel>();
        await page.RefreshAsync();

        // After applying, both the status read back from the service and the input box must show
        // 300; Status is nullable, hence the null-forgiving operator.
        page.PasswordCacheSecondsInput = 300;
        await page.ApplyPasswordCacheSecondsCommand.ExecuteAsync(null);

        Assert.Equal(300u, page.Status!.PasswordCacheSeconds);
        Assert.Equal(300u, page.PasswordCacheSecondsInput);
    }

    [Fact]
    public async Task TheAboutPageShowsTheVersionAndLicenceAndAWrongKeyIsRefused()
    {
        using var services = Services();
        var page = services.GetRequiredService<AboutPageViewModel>();
        Assert.StartsWith(page.VersionInfo.ProductName, page.VersionDisplay);
        // Only the part before '+' is checked, because the build hash after it is shortened for
        // display, e.g. "1.2.3+abcdef0123" is checked as "1.2.3".
        Assert.Contains(page.VersionInfo.DisplayVersion.Split('+')[0], page.VersionDisplay);
        Assert.Equal(LicenseStatus.Trial, page.License.Status);

        var shown = new List<LicenseActivationResult?>();
        // The third argument is the previous activation result; the first call gets null and
        // returns an invalid key, the second gets KeyInvalid and returns null, which ends the
        // dialog loop.
        page.ShowActivationDialog = (_, _, last) =>
        {
            shown.Add(last);
            return shown.Count == 1 ? ("someone@example.com", "NOT-A-KEY") : null;
        };
        await page.ActivateLicenseCommand.ExecuteAsync(null);

        Assert.Equal(new LicenseActivationResult?[] { null, LicenseActivationResult.KeyInvalid }, shown);
        Assert.Equal(LicenseStatus.Trial, page.License.Status);
    }

    /// <summary>
    /// A hash after '+' longer than seven characters is cut to seven ("abcdef0123" becomes
    /// "abcdef0"); a shorter hash or no '+' leaves the text unchanged.
    /// </summary>
    [Theory]
    [InlineData("1.2.3+abcdef0123", "1.2.3+abcdef0")]
    [InlineData("1.2.3+abc", "1.2.3+abc")]
    [InlineData("1.2.3", "1.2.3")]
    public void TheBuildHashIsShortenedToSevenCharacters(string version, string shown)
        => Assert.Equal(shown, AboutPageViewModel.ShortenBuildHash(version));

    [Fact]
    public async Task ThePluginsPageListsPluginsAndDisablingOneUpdatesItsRow()
    {
        using var services = Services();
        var page = services.GetRequiredService<PluginsPageViewModel>();
        await page.RefreshAsync();
        Assert.Equal(3, page.Rows.Count);
        // The default plugin data holds three plugins, at least one of them enabled and Healthy.
        var row = page.Rows.First(r => r.IsEnabled && r.Status == PluginStatus.Healthy);
        page.ConfirmDisable = (_, _) => true;

        await page.ToggleEnabledCommand.ExecuteAsync(row);

        // The row is looked up again by Id, so the check holds whether the page updates the row
        // object or replaces it.
        var updated = page.Rows.Single(r => r.Id == row.Id);
        Assert.False(updated.IsEnabled);
        Assert.Equal(PluginStatus.Disabled, updated.Status);
        Assert.Equal(services.GetRequiredService<IPluginTextProvider>().Status(PluginStatus.Disabled), updated.StatusText);
    }

    [Fact]
    public async Task ThePluginsSearchAndStatusFilterNarrowTheRows()
    {
        using var services = Services();
        var page = services.GetRequiredService<PluginsPageViewModel>();
        await page.RefreshAsync();

        // Only Sample Renderer counts as needing attention in the default plugin data.
        page.StatusFilter = PluginStatusFilter.NeedsAttention;
        Assert.Equal(new[] { "Sample Renderer" }, page.Rows.Select(r => r.DisplayName));

        page.StatusFilter = PluginStatusFilter.All;
        // The lower-case search "trail" matches "Trail Recorder", so the search ignores case.
        page.SearchText = "trail";
        Assert.Equal(new[] { "Trail Recorder" }, page.Rows.Select(r => r.DisplayName));

        // The search and the status filter apply together, and Trail Recorder is not Healthy, so
        // no row is left.
        page.StatusFilter = PluginStatusFilter.Healthy;
        Assert.Empty(page.Rows);
    }

    [Fact]
    public async Task AnUnconfirmedDisableLeavesThePluginEnabled()
    {
        using var services = Services();
        var page = services.GetRequiredService<PluginsPageViewModel>();
        await page.RefreshAsync();
        var row = page.Rows.First(r => r.IsEnabled && r.Status == PluginStatus.Healthy);
        // Declining the confirmation must stop the toggle before the service is asked to disable
        // anything.
        page.ConfirmDisable = (_, _) => false;

        await page.ToggleEnabledCommand.ExecuteAsync(row);

        Assert.True(page.Rows.Single(r => r.Id == row.Id).IsEnabled);
    }

    [Fact]
    public async Task APluginAddThatFailsShowsWhyAndAddsNoRow()
    {
        using var services = Services();
        // The registered IPluginService is the fake, and the cast gives access to FailNextAdd.
        var fake = (FakePluginService)services.GetRequiredService<IPluginService>();
        var page = services.GetRequiredService<PluginsPageViewModel>();
        await page.RefreshAsync();
        // The next add is made to fail with ExeNotFound, whatever path is picked.
        fake.FailNextAdd = PluginAddOutcome.ExeNotFound;
        page.PickExecutable = () => @"C:\missing\plugin.exe";

        await page.AddCommand.ExecuteAsync(null);

        // The notice must match the provider's text for that failure, and the row count stays at
        // the three loaded rows.
        Assert.Equal(services.GetRequiredService<IPluginTextProvider>().AddFailure(new PluginAddResult(PluginAddOutcome.ExeNotFound)), page.Notice);
        Assert.Equal(3, page.Rows.Count);
    }
}
