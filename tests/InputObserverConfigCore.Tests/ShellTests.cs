using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class ShellTests
{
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
    public void Every_mapped_page_view_model_resolves(Type viewModel)
    {
        using var services = Services();

        Assert.NotNull(services.GetRequiredService(viewModel));
    }

    [Fact]
    public async Task Save_clears_the_unsaved_count_and_discard_brings_back_the_opened_document()
    {
        using var services = Services();
        var store = services.GetRequiredService<IConfigStore>();
        var groups = store.Document.ApplicationGroups;
        var openedName = groups[0].Name;

        groups[0].Name = "Renamed";
        Assert.Equal(1, store.UnsavedChangeCount);
        await store.SaveAsync();
        Assert.Equal(0, store.UnsavedChangeCount);
        Assert.True(store.HasAppliedChanges);

        await store.DiscardAsync();
        Assert.Equal(openedName, store.Document.ApplicationGroups[0].Name);
        Assert.False(store.HasAppliedChanges);
    }

    [Fact]
    public void Collapsed_sections_and_archived_styles_round_trip_through_their_saved_form()
    {
        var state = new AppShellState();
        var changes = 0;
        state.CollapsedListSections.For("actions").Changed += (_, _) => changes++;
        state.CollapsedListSections.For("actions").SetCollapsed(["a", "b"], true);
        state.CollapsedListSections.For("actions").SetCollapsed("a", true);
        state.ArchivedStyles.Archive("trail", 7);

        var restored = new AppShellState();
        restored.CollapsedListSections.Load(state.CollapsedListSections.ToSaved());
        restored.ArchivedStyles.Load(state.ArchivedStyles.ToSaved());

        Assert.Equal(1, changes);
        Assert.True(restored.CollapsedListSections.For("actions").IsCollapsed("b"));
        Assert.True(restored.ArchivedStyles.IsArchived("trail", 7));
        Assert.False(restored.ArchivedStyles.IsArchived("other", 7));
    }
}
