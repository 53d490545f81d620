/*
 * Checks that settings edited through ScriptsPageViewModel and ConsolePageViewModel persist. Each
 * test edits the loaded page's General settings, saves, changes a value after saving, reloads the
 * store, and loads a page resolved again to see the saved values. The last test shows the consume
 * time held to its range when the store is reloaded.
 */
using Input.Observer.Config.Core.DiagnosticConsole;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.ScriptSettings;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class ScriptSettingsTests
{
    [Fact]
    public async Task TheScriptsPageLoadsAndSavesItsSettings()
    {
        var services = new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();
        var store = services.GetRequiredService<IConfigStore>();
        var page = services.GetRequiredService<ScriptsPageViewModel>();

        await page.LoadCommand.ExecuteAsync(null);
        var general = page.Settings!.General;
        general.ConsumePhysicalInputMaxSeconds = 300;
        general.PluginCallTimeoutMs = 2500;
        general.MaxPluginCallsInFlight = 4;
        await store.SaveAsync();
        // The value changed after saving must be undone by ReloadAsync, proving the check reads
        // saved data and not the edited object.
        general.PluginCallTimeoutMs = 1;
        await store.ReloadAsync();

        // A page resolved again and loaded reads the reloaded document.
        var reopened = services.GetRequiredService<ScriptsPageViewModel>();
        await reopened.LoadCommand.ExecuteAsync(null);
        Assert.Equal((300u, 2500, 4), (reopened.Settings!.General.ConsumePhysicalInputMaxSeconds,
            reopened.Settings.General.PluginCallTimeoutMs, reopened.Settings.General.MaxPluginCallsInFlight));
    }

    [Fact]
    public async Task TheConsolePageLoadsAndSavesItsSettings()
    {
        var services = new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();
        var store = services.GetRequiredService<IConfigStore>();
        var page = services.GetRequiredService<ConsolePageViewModel>();

        await page.LoadCommand.ExecuteAsync(null);
        var general = page.Settings!.General;
        general.DiagnosticConsoleMaxLines = 750;
        general.UserMessageAction = ConsoleMessageAction.OpenConsole;
        await store.SaveAsync();
        // Changed after the save, so the assert proves the reload restored the saved 750.
        general.DiagnosticConsoleMaxLines = 1;
        await store.ReloadAsync();

        var reopened = services.GetRequiredService<ConsolePageViewModel>();
        await reopened.LoadCommand.ExecuteAsync(null);
        Assert.Equal(750u, reopened.Settings!.General.DiagnosticConsoleMaxLines);
        Assert.Equal(ConsoleMessageAction.OpenConsole, reopened.Settings.General.UserMessageAction);
    }

    [Theory]
    [InlineData(0u, 1u)]
    [InlineData(100_000u, 86_400u)]
    public async Task AnOutOfRangeConsumeTimeIsHeldToItsRangeOnReload(uint stored, uint read)
    {
        var services = new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();
        var store = services.GetRequiredService<IConfigStore>();
        // The out-of-range value is written straight into the document and saved unchanged.
        store.Document.General.General.ConsumePhysicalInputMaxSeconds = stored;
        await store.SaveAsync();

        await store.ReloadAsync();

        // Reloading holds the value to 1–86,400 seconds: 0 becomes 1 and 100,000 becomes 86,400.
        Assert.Equal(read, store.Document.General.General.ConsumePhysicalInputMaxSeconds);
    }
}
