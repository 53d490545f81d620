/*
 * Resolves page view models from the real core service container and checks that their setters
 * reach the configuration document, the shell state or the startup draft. General-page tests run
 * the load command first, because Settings stays null until then. Style-gallery tests build the
 * appearance page by hand with a fake plugin service, so a renderer with known styles is present.
 * Each test disposes its own provider, so no state carries over from one test to the next.
 */
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Triggers;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class GeneralAppearanceTests
{
    /// <summary>
    /// Builds a fresh provider on each call; services resolved from that one provider see the same
    /// store and shell state.
    /// </summary>
    private static ServiceProvider Services() => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();

    private static async Task<GeneralPageViewModel> LoadedGeneral(ServiceProvider services)
    {
        var page = services.GetRequiredService<GeneralPageViewModel>();
        await page.LoadCommand.ExecuteAsync(null);
        Assert.NotNull(page.Settings);
        return page;
    }

    [Fact]
    public async Task GeneralSettingsLoadAndTwoChangedValuesAreSavedToTheDocument()
    {
        using var services = Services();
        var store = services.GetRequiredService<IConfigStore>();
        var page = await LoadedGeneral(services);

        page.FallBackToGlobal = false;
        // Fractional milliseconds are truncated, not rounded: 250.9 is expected to be stored as
        // 250.
        page.CancelTimeoutMs = 250.9;
        var result = await store.SaveAsync();

        Assert.Equal(ConfigSaveResult.Saved, result);
        Assert.Equal(0, store.UnsavedChangeCount);
        // The page's FallBackToGlobal is the inverse of the document's
        // DisableGlobalActionBubbling, so setting false stores true.
        Assert.True(store.Document.General.General.DisableGlobalActionBubbling);
        Assert.Equal(250u, store.Document.General.General.CancelTimeoutMs);
        // Changed still reports the field after the save has cleared the store's unsaved count.
        Assert.True(page.Changed[GeneralField.FallBackToGlobal]);
    }

    [Fact]
    public async Task TheCancelTimeoutToggleRemembersTheLastNumber()
    {
        using var services = Services();
        var page = await LoadedGeneral(services);
        page.CancelTimeoutMs = 800;

        // Turning the toggle off sets the stored timeout to null, while the page keeps the last
        // number it was given.
        page.IsCancelTimeoutEnabled = false;
        Assert.Null(page.Settings!.General.CancelTimeoutMs);
        Assert.False(page.IsCancelTimeoutEnabled);
        // Edits while off only update the remembered number.
        page.CancelTimeoutMs = 900;
        Assert.Null(page.Settings.General.CancelTimeoutMs);

        // Turning the toggle back on writes the remembered 900, not the 800 typed before it was
        // switched off.
        page.IsCancelTimeoutEnabled = true;
        Assert.Equal(900u, page.Settings.General.CancelTimeoutMs);
    }

    [Fact]
    public async Task RemovingADrawButtonAlsoDropsItFromTheCombinationOnlyButtons()
    {
        using var services = Services();
        var page = await LoadedGeneral(services);
        var general = page.Settings!.General;

        page.DrawButtonSelection.Add(MouseButton.Middle);
        page.CombinationOnlyButtonSelection.Add(MouseButton.Middle);
        Assert.Contains(MouseButton.Middle, general.DrawButtons);
        Assert.Contains(MouseButton.Middle, general.CombinationOnlyButtons);

        // Removing a draw button cascades into the combination-only list; both lists are read from
        // the same General object captured above.
        page.DrawButtonSelection.Remove(MouseButton.Middle);

        Assert.DoesNotContain(MouseButton.Middle, general.DrawButtons);
        Assert.DoesNotContain(MouseButton.Middle, general.CombinationOnlyButtons);
    }

    [Theory]
    [InlineData("^{F9}", true)]
    [InlineData("+{F9}", false)]
    [InlineData("not a combo", false)]
    public async Task TheStopAllHotkeyNeedsACommandModifier(string combo, bool accepted)
    {
        using var services = Services();
        var page = await LoadedGeneral(services);
        var before = page.StopAllActionsHotkeyCombo;

        // A rejected combo leaves the previous text in place and does not set the Ctrl modifier;
        // here only the caret-prefixed form is accepted.
        page.StopAllActionsHotkeyCombo = combo;

        Assert.Equal(accepted ? combo : before, page.StopAllActionsHotkeyCombo);
        Assert.Equal(accepted, page.Settings!.General.StopAllActionsHotkeyModifiers == ModifierKey.Ctrl);
    }

    [Fact]
    public void StartWithWindowsReachesTheRegistrationOnlyWhenApplied()
    {
        using var services = Services();
        var registration = services.GetRequiredService<IStartupRegistration>();
        var draft = services.GetRequiredService<StartupRegistrationDraft>();
        var page = services.GetRequiredService<GeneralPageViewModel>();

        // The setter only stages the change in the shared draft; the registration itself stays off
        // until Apply runs.
        page.StartWithWindows = true;
        Assert.False(registration.IsEnabled);
        Assert.True(draft.HasPendingChange);

        // Apply returns true when it writes the pending change, and the page still reads true
        // afterwards.
        Assert.True(draft.Apply());
        Assert.True(registration.IsEnabled);
        Assert.True(page.StartWithWindows);
    }
    [Fact]
    public async Task AThemeChangeReachesTheShellStateAndTheSavedSettings()
    {
        using var services = Services();
        var store = services.GetRequiredService<IConfigStore>();
        var page = services.GetRequiredService<AppearancePageViewModel>();

        // The page's theme switch is bound to the shared shell state.
        page.ShellState.Theme = AppThemeMode.Dark;

        Assert.Equal(AppThemeMode.Dark, services.GetRequiredService<AppShellState>().Theme);
        // Besides updating the shell state, the change marks the theme field as changed and flags
        // an unsaved theme on the store.
        Assert.True(page.Changed[AppearanceField.Theme]);
        Assert.True(store.HasUnsavedTheme);
        await store.SaveAsync();
        Assert.False(store.HasUnsavedTheme);
        // Round-trips the saved document through the TOML codec to show the theme is written out
        // as text, not just held in memory.
        Assert.Equal(AppThemeMode.Dark, ConfigTomlCodec.Read(ConfigTomlCodec.WriteText(store.Document)).General.General.Theme);
    }

    /// <summary>
    /// Built by hand instead of resolved, so that the fake plugin service supplies the renderer and
    /// its styles.
    /// </summary>
    private static AppearancePageViewModel AppearanceWithRenderer(ServiceProvider services) =>
        new(services.GetRequiredService<IConfigStore>(), services.GetRequiredService<AppShellState>(), plugins: new FakePluginService());

    /// <summary>
    /// Searches every group and the archived list; Single throws if the style is missing or appears
    /// twice, so each tile sits in exactly one place.
    /// </summary>
    private static StyleTileViewModel Tile(StyleGalleryViewModel gallery, uint styleId) =>
        gallery.Groups.SelectMany(g => g.Tiles).Concat(gallery.ArchivedTiles).Single(t => t.StyleId == styleId);

    [Fact]
    public async Task SelectingAndArchivingAStyleInTheGallery()
    {
        using var services = Services();
        var shell = services.GetRequiredService<AppShellState>();
        var page = AppearanceWithRenderer(services);
        await page.RefreshOwnersAsync();
        var gallery = page.Gallery;

        await gallery.SelectCommand.ExecuteAsync(Tile(gallery, 1));
        Assert.Equal(1u, gallery.Selected?.StyleId);

        // Archiving records the style under the fake plugin's styles id in the shell state and
        // moves its tile from its group to the archived list.
        gallery.ArchiveCommand.Execute(gallery.Selected);
        Assert.True(shell.ArchivedStyles.IsArchived(FakePluginService.StylesId, 1));
        Assert.Contains(gallery.ArchivedTiles, t => t.StyleId == 1);
        Assert.DoesNotContain(gallery.Groups.SelectMany(g => g.Tiles), t => t.StyleId == 1);
        Assert.True(gallery.HasArchived);

        // The tile is looked up again because it now sits in the archived list.
        gallery.RestoreCommand.Execute(Tile(gallery, 1));
        Assert.False(shell.ArchivedStyles.IsArchived(FakePluginService.StylesId, 1));
        Assert.Empty(gallery.ArchivedTiles);
    }

    [Fact]
    public async Task ALockedStyleStaysLockedAndIsNeverChosen()
    {
        using var services = Services();
        var page = AppearanceWithRenderer(services);
        await page.RefreshOwnersAsync();
        var gallery = page.Gallery;
        var locked = Tile(gallery, 6);
        var before = gallery.Selected?.StyleId;

        Assert.True(locked.IsLocked);
        Assert.False(locked.CanSelect);
        // The command is run even though CanSelect is false, to show that the gallery itself
        // ignores a locked tile.
        await gallery.SelectCommand.ExecuteAsync(locked);
        // Asked directly, the engine refuses it too.
        await page.ChooseRendererStyleAsync(6);

        // The selection is compared with its value before the attempts, and that value may be
        // null.
        Assert.Equal(before, gallery.Selected?.StyleId);
        Assert.True(Tile(gallery, 6).IsLocked);
    }

    [Fact]
    public void TheStyleCatalogManifestIsEmbeddedAndDescribesTheFirstPartyRenderer()
    {
        var manifest = StyleCatalogManifest.FirstParty;

        Assert.NotEmpty(manifest.Styles);
        Assert.True(manifest.Describes("Input.Observer.Styles.exe"));
        // Every style id listed under a category must resolve through Find.
        Assert.All(manifest.Categories.SelectMany(c => c.Styles), id => Assert.NotNull(manifest.Find(id)));
    }
}
