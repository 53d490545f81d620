/*
 * Checks that the core registration can build each listed page view model, each test using its own
 * provider. GetRequiredService throws when a view model or any of its dependencies is not
 * registered, so a missing registration fails the matching case.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class ShellTests
{
    /// <summary>
    /// A new provider per case keeps one view model's resolution from affecting another.
    /// </summary>
    private static ServiceProvider Services() => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();

    // Every page view model the shell maps to a nav id, as the program's core registration joins them.
    [Theory]
    [InlineData(typeof(Actions.ActionEditorViewModel))]
    [InlineData(typeof(TextExpansion.TextExpansionPageViewModel))]
    [InlineData(typeof(Autocorrect.AutocorrectPageViewModel))]
    [InlineData(typeof(Snippets.SnippetsPageViewModel))]
    [InlineData(typeof(Recorder.RecorderPageViewModel))]
    [InlineData(typeof(Sandbox.SandboxPageViewModel))]
    [InlineData(typeof(AppGroups.AppGroupsPageViewModel))]
    [InlineData(typeof(IgnoreGroups.IgnoreGroupsPageViewModel))]
    [InlineData(typeof(Gestures.GesturesPageViewModel))]
    [InlineData(typeof(GlobalEvents.GlobalEventsPageViewModel))]
    [InlineData(typeof(ExclusionZones.ExclusionZonesPageViewModel))]
    [InlineData(typeof(ScriptSettings.ScriptsPageViewModel))]
    [InlineData(typeof(Plugins.PluginsPageViewModel))]
    [InlineData(typeof(General.GeneralPageViewModel))]
    [InlineData(typeof(Appearance.AppearancePageViewModel))]
    [InlineData(typeof(Profiles.ProfilesPageViewModel))]
    [InlineData(typeof(DiagnosticConsole.ConsolePageViewModel))]
    [InlineData(typeof(Security.SecurityPageViewModel))]
    [InlineData(typeof(About.AboutPageViewModel))]
    public void EveryMappedPageViewModelResolves(Type viewModel)
    {
        using var services = Services();

        // The non-generic GetRequiredService resolves by Type, so one theory can cover every
        // InlineData entry.
        Assert.NotNull(services.GetRequiredService(viewModel));
    }
}
