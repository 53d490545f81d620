using System.Collections.ObjectModel;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.SettingsPages;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// View model for the Appearance page: gesture trail, hint window and message style.
/// </summary>
public sealed partial class AppearancePageViewModel : ObservableObject, IDisposable, IRememberedSelection
{
    /// <summary>Slider bounds (5-100%), matching each widget's own normalization.</summary>
    public const double MinOpacityPercent = 5.0;

    /// <summary>Upper bound of the percentage sliders.</summary>
    public const double MaxOpacityPercent = 100.0;

    /// <summary>The last owner-connection snapshot: <see langword="null"/> hides all owner UI.</summary>
    [ObservableProperty]
    private PluginList? _liveOwners;

    /// <summary>Cached renderer capability snapshot for the active renderer instance.</summary>
    public StyleList? RendererStyles { get; private set; }

    /// <summary>
    /// Plugin, text and monitor seams are optional; every use checks for null and falls back to
    /// local behaviour or plain enum names.
    /// </summary>
    private readonly IConfigStore _store;
    private readonly AppShellState _shellState;
    private readonly IMonitorLayoutService? _monitorLayout;
    private readonly IPluginService? _plugins;
    private readonly IPluginTextProvider? _pluginText;
    private AppearanceSectionItem _selectedSection;

    /// <summary>Which trail options the navigation shows.</summary>
    [ObservableProperty]
    private TrailTab _selectedTrailTab;

    /// <summary>The renderer's saved selection, handed to the gallery.</summary>
    private uint _rendererSavedSelection;

    /// <summary>The hint presenter the mode switch restores after a Hint-off choice.</summary>
    private PresentationOwner _hintChoice;

    /// <summary>How many times a style switch waits for the renderer's style list.</summary>
    private const int StyleListWaitSteps = 20;

    /// <summary>The pause between two of those waits, in milliseconds.</summary>
    private const int StyleListWaitStepMs = 250;

    /// <summary>
    /// The capabilities RendererGap checks, in the order shown.
    /// </summary>
    private static readonly PluginCapability[] PresentationCapabilities =
        [PluginCapability.Drawing, PluginCapability.Hint, PluginCapability.DisplayMessage];

    /// <summary>Which fields hold non-default values.</summary>
    public FieldChangeMap<AppearanceField> Changed { get; } = new();

    public AppearancePageViewModel(
        IConfigStore store,
        AppShellState shellState,
        IMonitorLayoutService? monitorLayout = null,
        IPluginService? plugins = null,
        IPluginTextProvider? pluginText = null,
        IUserRegion? userRegion = null)
    {
        _store = store;
        _shellState = shellState;
        _monitorLayout = monitorLayout;
        _plugins = plugins;
        _pluginText = pluginText;
        Gallery = new StyleGalleryViewModel(plugins, pluginText, shellState.ArchivedStyles, StyleCatalogManifest.FirstParty,
            tile => tile.Kind switch
            {
                StyleTileKind.ClassicLine => SetModeAsync(PluginCapability.Drawing, PresentationOwner.Internal),
                StyleTileKind.None => SetModeAsync(PluginCapability.Drawing, PresentationOwner.Disabled),
                StyleTileKind.Renderer => SetModeAsync(PluginCapability.Drawing, PresentationOwner.Plugin),
                StyleTileKind.Shuffle => ChooseRendererStyleAsync(uint.MaxValue),
                _ => tile.StyleId is { } styleId ? ChooseRendererStyleAsync(styleId) : Task.CompletedTask,
            },
            shellState, tab => SelectedTrailTab = tab, userRegion);
        // The handlers attach to shared, longer-lived objects and must be detached in Dispose.
        _shellState.PropertyChanged += OnShellStatePropertyChanged;
        _store.Document.General.General.PropertyChanged += OnGeneralPropertyChanged;
        _store.Document.General.General.DrawButtons.CollectionChanged += OnTrailButtonsChanged;
        _store.Document.General.General.CombinationOnlyButtons.CollectionChanged += OnTrailButtonsChanged;
        Trail.ColorsByButton.CollectionChanged += OnTrailButtonsChanged;
        Trail.WidthsByButton.CollectionChanged += OnTrailButtonsChanged;
        Trail.PropertyChanged += OnTrackedPropertyChanged;
        HintWindow.PropertyChanged += OnTrackedPropertyChanged;
        HintWindow.GroupLabel.PropertyChanged += OnTrackedPropertyChanged;
        HintWindow.ActionLabel.PropertyChanged += OnTrackedPropertyChanged;
        HintWindow.NoteLabel.PropertyChanged += OnTrackedPropertyChanged;
        DisplayMessage.PropertyChanged += OnTrackedPropertyChanged;
        // Rows and sections are built before the first field-state pass, which counts changes per
        // section.
        SyncTrailButtonRows();
        SyncSections();
        // SyncSections has filled Sections by now; the first visible tile is the initial
        // selection.
        _selectedSection = Sections[0];
        RefreshFieldState();
    }

    /// <summary>Visible section tiles in page order; hidden ones stay off the rail.</summary>
    public ObservableCollection<AppearanceSectionItem> Sections { get; } = new();

    /// <summary>Localized tile titles supplied by the presentation; identity default.</summary>
    public System.Func<AppearanceSection, string> SectionTitle
    {
        get => _sectionTitle;
        set
        {
            _sectionTitle = value;
            RefreshFieldState();
        }
    }

    private System.Func<AppearanceSection, string> _sectionTitle = section => section.ToString();

    /// <summary>Localized one-line section summaries under the tile titles.</summary>
    public System.Func<AppearanceSection, string> SectionSummary
    {
        get => _sectionSummary;
        set
        {
            _sectionSummary = value;
            RefreshFieldState();
        }
    }

    private System.Func<AppearanceSection, string> _sectionSummary = _ => string.Empty;

    private readonly Dictionary<AppearanceSection, AppearanceSectionItem> _sectionItems =
        Enum.GetValues<AppearanceSection>().ToDictionary(s => s, s => new AppearanceSectionItem(s));

    /// <summary>The owner's per-modifier choice rows, one per drawing button it ships.</summary>
    public ObservableCollection<TrailButtonOverrideRow> TrailButtonRows { get; } = new();

    /// <summary>The live colour/width vocabulary, if the seam is injected.</summary>
    public TrailChoices TrailChoices { get; private set; } = TrailChoices.Empty;

    /// <summary>The trail presentation mode choice the page renders.</summary>
    public PresentationModeRowViewModel TrailMode { get; } = new(PluginCapability.Drawing);

    /// <summary>The hint presentation mode choice the page renders.</summary>
    public PresentationModeRowViewModel HintMode { get; } = new(PluginCapability.Hint);

    /// <summary>The message presentation mode choice the page renders.</summary>
    public PresentationModeRowViewModel MessageMode { get; } = new(PluginCapability.DisplayMessage);

    /// <summary>The last owner operation's outcome, prettified; empty when it needs no attention.</summary>
    [ObservableProperty]
    private string _modeNotice = string.Empty;

    /// <summary>True when the per-button overrides table has rows.</summary>
    public bool HasTrailButtonRows => TrailButtonRows.Count > 0;

    /// <summary>Host-local view preferences (advanced mode), shared across pages.</summary>
    public AppShellState ShellState => _shellState;

    /// <summary>The gesture trail the page edits (the host's shared document).</summary>
    public GestureTrailSettings Trail => _store.Document.GestureTrail;

    /// <summary>The hint window the page edits (the host's shared document).</summary>
    public HintWindowSettings HintWindow => _store.Document.HintWindow;

    /// <summary>The message presenter the page edits (the host's shared document).</summary>
    public DisplayMessageSettings DisplayMessage => _store.Document.DisplayMessage;

    /// <summary>Trail opacity as a 5-100% percentage (the file stores the 0.05-1 fraction).</summary>
    public double TrailOpacityPercent
    {
        get => ToPercent(Trail.Opacity);
        set => Trail.Opacity = FromPercent(value);
    }

    /// <summary>Hint opacity as a 5-100% percentage (the file stores the 0.05-1 fraction).</summary>
    public double HintOpacityPercent
    {
        get => ToPercent(HintWindow.Opacity);
        set => HintWindow.Opacity = FromPercent(value);
    }

    /// <summary>True when the hint window uses the typed custom offset position.</summary>
    public bool IsHintPositionCustom => HintWindow.Position == HintWindowPosition.Custom;

    /// <summary>True when the hint window follows the cursor instead of an anchor or offset.</summary>
    public bool IsHintPositionFollowCursor => HintWindow.Position == HintWindowPosition.FollowCursor;

    /// <summary>True when a custom offset is outside every detected monitor bound.</summary>
    public bool IsHintCustomOffscreen
    {
        get
        {
            if (!IsHintPositionCustom || _monitorLayout is not { } layout)
            {
                return false;
            }

            var monitors = layout.GetMonitors();
            return monitors.Count > 0
                && !monitors.Any(m => m.Bounds.Contains(HintWindow.CustomOffsetX, HintWindow.CustomOffsetY));
        }
    }

    /// <summary>True when the configured trail colour is the transparency key (opacity-only colouring).</summary>
    public bool IsTrailColorTransparencyKey =>
        GestureTrailSettings.IsTransparencyKey(Trail.DefaultColorArgb);

    /// <summary>The viewmodel layer's two-tier renderer style presentation.</summary>
    public StyleGalleryViewModel Gallery { get; }

    /// <summary>Rebuilds the renderer-style tile from the current list and trail modes.</summary>
    private void UpdateGallery(PluginList list)
    {
        Gallery.Update(list, RendererStyles, Modes, _rendererSavedSelection, TrailChoices,
            DrawingButtons().ToList());
    }

    /// <summary>The owner's visible drawing buttons (shipped minus combination-only), in declared order.</summary>
    private IEnumerable<General.MouseButton> DrawingButtons()
    {
        var general = _store.Document.General.General;
        return general.DrawButtons.Where(b => !general.CombinationOnlyButtons.Contains(b));
    }

    /// <summary>True while an owner connection exposes the presentation modes.</summary>
    public bool HasLiveModes => LiveOwners is not null;

    /// <summary>The presentation modes as the edits left them — owner choices before saving.</summary>
    private PresentationModes Modes => LiveOwners is { } live
        ? live.Modes with
        {
            // Hint refuses Disabled; the switch shows a hint choice in flight until it lands.
            Hint = HintWindow.Enabled
                ? live.Modes.Hint is not PresentationOwner.Disabled ? live.Modes.Hint : _hintChoice
                : PresentationOwner.Disabled,
        }
        : new PresentationModes(Trail.DrawOwner,
            HintWindow.Enabled ? Trail.HintOwner : PresentationOwner.Disabled, DisplayMessage.Owner);

    /// <summary>True while the hint switch shows a choice the backend has not applied.</summary>
    public bool IsHintChoicePending => LiveOwners is { } live &&
        HintWindow.Enabled == (live.Modes.Hint == PresentationOwner.Disabled);

    /// <summary>The page's three presentation rows, in display order.</summary>
    private IEnumerable<PresentationModeRowViewModel> ModeRows => [TrailMode, HintMode, MessageMode];

    /// <summary>Re-reads the owner connection and renderer styles.</summary>
    public async Task RefreshOwnersAsync()
    {
        if (_plugins is not { } plugins)
        {
            return;
        }

        try
        {
            var list = await plugins.ListAsync();
            var renderer = list.Renderer;
            // A renderer with styled trails advertises its list.
            var reportsStyles = renderer is not null
                && (renderer.KnownClaims & (uint)PluginCapability.Styles) != 0;
            var styles = reportsStyles
                ? await StyleList.ReadAsync(plugins, renderer!.Id)
                : null;
            RendererStyles = styles;
            // No list means no current selection, so the saved one is what applies.
            _rendererSavedSelection = styles?.SelectedStyleId
                ?? (reportsStyles ? (await plugins.GetStylesPageAsync(list.Renderer!.Id, 0)).SelectedStyleId : 0u);
            // An absent renderer asks for trail choices with an empty id.
            TrailChoices = await plugins.GetTrailChoicesAsync(list.Renderer?.Id ?? string.Empty);
            // LiveOwners is assigned after RendererStyles, the saved selection and TrailChoices,
            // because its change handler rebuilds the gallery and switches from them.
            LiveOwners = list;
            UpdateGallery(list);
        }
        catch (System.Exception)
        {
            // The connection is a convenience; the page stays usable without it.
        }
    }

    /// <summary>The trail presentation options the renderer style choice produces: the unlocked styles and shuffle, or the plain choice when the catalog is not readable.</summary>
    private IEnumerable<PresentationModeOption> RendererTrailOptions()
    {
        var styles = RendererStyles?.Styles.Where(s => !s.IsLocked).ToList();
        return styles is { Count: > 0 }
            ? styles.Select(s =>
                    new PresentationModeOption(Gallery.DisplayName(s), PresentationOwner.Plugin, s.Id))
                .Append(new PresentationModeOption(ShuffleName, PresentationOwner.Plugin, uint.MaxValue))
            : [new PresentationModeOption(ModeLabel(PluginCapability.Drawing, PresentationOwner.Plugin),
                PresentationOwner.Plugin)];
    }

    /// <summary>Asks the renderer to draw in a style (automatic when shuffling); the owner's mode notice reports refusals and the page refreshes on the result.</summary>
    public async Task ChooseRendererStyleAsync(uint styleId)
    {
        if (_plugins is not { } plugins || LiveOwners?.Renderer is not { } renderer)
        {
            return;
        }

        try
        {
            // Drawing goes to the plugin first; the style is only asked for once it draws.
            // Try the whole selection even from an unreadable catalog: older owners have none.
            var accepted = Modes.Trail == PresentationOwner.Plugin ||
                await plugins.SetModeAsync(PluginCapability.Drawing, PresentationOwner.Plugin);
            if (accepted)
            {
                var styles = RendererStyles;
                // Waits only while no style list has been read, for at most 20 × 250 ms = 5 s;
                // each step re-reads the list only once the renderer reports itself healthy.
                for (var i = 0; styles is null && i < StyleListWaitSteps; i++)
                {
                    await Task.Delay(StyleListWaitStepMs);
                    if (await plugins.ListAsync() is { Renderer.CurrentlyHealthy: true })
                    {
                        styles = await StyleList.ReadAsync(plugins, renderer.Id);
                    }
                }

                // The style request is skipped when the renderer already draws the wanted style;
                // with no list after the wait, it is always sent.
                if (styles is not { } read || read.Effective?.Id != styleId)
                {
                    accepted = await plugins.SetStyleAsync(renderer.Id, styleId);
                }
            }

            // A refusal clears the notice instead of setting one when no text provider is wired.
            ModeNotice = accepted || _pluginText is null ? string.Empty : _pluginText.ChangeRefused();
        }
        catch (System.Exception ex)
        {
            ModeNotice = _pluginText?.ConnectError(ex.Message) ?? ex.Message;
        }

        await RefreshOwnersAsync();
    }

    /// <summary>Asks the owner to present a capability elsewhere (or the plugin back); a refusal shows the owner's reason.</summary>
    public async Task SetModeAsync(PluginCapability capability, PresentationOwner mode)
    {
        // Asking for the mode already in effect is skipped entirely: no backend call, no notice
        // change and no refresh.
        if (Modes.For(capability) == mode)
        {
            return;
        }

        if (capability == PluginCapability.Hint)
        {
            // Internal and Plugin are only complete presenters: either selection enables
            // the presenter and asks the backend; Off only disables it locally.
            if (mode == PresentationOwner.Disabled)
            {
                // Off never reaches the backend: only the local Enabled flag changes, and
                // _hintChoice keeps the last presenter for the next On.
                HintWindow.Enabled = false;
                return;
            }

            // Recorded before the backend call so Modes shows the chosen presenter while the
            // request is in flight.
            _hintChoice = mode;
            HintWindow.Enabled = true;
            // Compared against the live snapshot, not Modes: Modes already reflects _hintChoice
            // and would always match.
            if (LiveOwners?.Modes.Hint == mode)
            {
                // The backend already presents the hint: asking again is a no-op it
                // refuses, so the choice stands on the client alone.
                return;
            }
        }

        if (_plugins is not { } plugins)
        {
            return;
        }

        try
        {
            ModeNotice = await plugins.SetModeAsync(capability, mode) || _pluginText is null
                ? string.Empty
                : _pluginText.ChangeRefused();
        }
        catch (System.Exception ex)
        {
            ModeNotice = _pluginText?.ConnectError(ex.Message) ?? ex.Message;
        }

        await RefreshOwnersAsync();
    }

    /// <summary>Rebuilds each switch: its recommended-first options and owner-labelled selection.</summary>
    private void UpdateModeRows()
    {
        if (LiveOwners is not { } live)
        {
            return;
        }

        var modes = Modes;

        foreach (var row in ModeRows)
        {
            // Set once per row; later rebuilds keep the first handler, which captures this
            // instance.
            row.ModeChosen ??= (r, option) =>
            {
                if (option.StyleId is { } styleId)
                {
                    // Fire-and-forget: the task's own catch turns failures into the mode notice.
                    _ = ChooseRendererStyleAsync(styleId);
                }
                else
                {
                    _ = SetModeAsync(r.Capability, option.Mode);
                }
            };
            // The offered set: the plugin stop only while it presents this capability or
            // the connected renderer claims it; the internal and off stops always.
            var current = modes.For(row.Capability);
            var options = new List<PresentationModeOption>();
            // The plugin stop stays while the plugin presents this capability even when the
            // renderer no longer claims it, so the current selection is always among the options.
            if (current == PresentationOwner.Plugin
                || live.Renderer is { } ownerInfo && (ownerInfo.KnownClaims & (uint)row.Capability) != 0)
            {
                // Trail offers the renderer's own styles instead of the bare choice, but
                // only with a readable catalog: an unreadable one keeps the plain choice, so
                // no shuffle is offered on guesswork.
                if (row.Capability == PluginCapability.Drawing)
                {
                    options.AddRange(RendererTrailOptions());
                }
                else
                {
                    options.Add(new PresentationModeOption(
                        ModeLabel(row.Capability, PresentationOwner.Plugin), PresentationOwner.Plugin));
                }
            }

            options.Add(new PresentationModeOption(ModeLabel(row.Capability, PresentationOwner.Internal), PresentationOwner.Internal));
            options.Add(new PresentationModeOption(ModeLabel(row.Capability, PresentationOwner.Disabled), PresentationOwner.Disabled));

            // Updating marks the option and selection writes below as programmatic, for the row to
            // tell them from user picks.
            row.Updating = true;
            try
            {
                // Options are replaced only when they differ, so an unchanged list keeps its items
                // and the bound selection.
                if (!options.SequenceEqual(row.Options))
                {
                    row.Options.Clear();
                    foreach (var option in options)
                    {
                        row.Options.Add(option);
                    }
                }

                // The connected style: Shuffle while shuffling, else the effective one.
                var effectiveStyle = row.Capability == PluginCapability.Drawing
                    ? RendererStyles?.IsShuffle == true
                        ? uint.MaxValue
                        : RendererStyles?.Effective?.Id
                    : null;
                // The styled trail this widget was left on, else the plain choice: bare
                // and styled Plugin options are distinct objects and never match by equals.
                var selected = row.Options.FirstOrDefault(o => o.Mode == current
                        && (o.StyleId is null || o.StyleId == effectiveStyle))
                    ?? row.Options.FirstOrDefault(o => o.Mode == current);
                // Avoids re-raising the selection when it is already equal.
                if (!Equals(row.Selected, selected))
                {
                    row.Selected = selected;
                }
            }
            finally
            {
                row.Updating = false;
            }
        }
    }

    /// <summary>The switch label for one stop, named after its target.</summary>
    private string ModeLabel(PluginCapability capability, PresentationOwner mode) =>
        _pluginText?.ModeOption(capability, mode, LiveOwners?.Renderer?.DisplayName) ?? mode.ToString();

    /// <summary>The shuffle tile's conventional English name, localized when the seam is wired.</summary>
    private string ShuffleName =>
        _pluginText?.StyleName("shuffle") ?? "shuffle";

    /// <summary>Trail panel sentence: who presents it; the style mismatch is shown separately.</summary>
    public string TrailOwnerText => Modes.Trail == PresentationOwner.Plugin
        ? RendererStyles?.IsShuffle == true
            ? ShuffleName
            : RendererStyles?.Effective is { } style
                ? Gallery.DisplayName(style)
                : ModeLabel(PluginCapability.Drawing, Modes.Trail)
        : ModeLabel(PluginCapability.Drawing, Modes.Trail);

    /// <summary>Names the trail style when it ignores the configured colour; <see langword="null"/> otherwise.</summary>
    public string? StyleIgnoringTrailColor => IgnoringStyle(StyleFlags.HonorsTrailColor);

    /// <summary>Names the trail style when it ignores the configured width; see <see cref="StyleIgnoringTrailColor"/>.</summary>
    public string? StyleIgnoringTrailWidth => IgnoringStyle(StyleFlags.HonorsTrailWidth);

    private string? IgnoringStyle(StyleFlags honors)
    {
        // A shuffling list, a missing effective style or a Meta style never names a mismatch.
        if (Modes.Trail != PresentationOwner.Plugin
            || RendererStyles is not { IsShuffle: false } list
            || list.Effective is not { } style
            || (style.Flags & StyleFlags.Meta) != 0
            || (style.Flags & honors) != 0)
        {
            return null;
        }

        return Gallery.DisplayName(style);
    }

    /// <summary>Hint panel sentence: who presents it.</summary>
    public string HintOwnerText => ModeLabel(PluginCapability.Hint, Modes.Hint);

    /// <summary>Message panel sentence: who presents the message banner.</summary>
    public string MessageOwnerText => ModeLabel(PluginCapability.DisplayMessage, Modes.Message);

    /// <summary>True when the owner serves the trail and the local trail settings no longer drive it.</summary>
    public bool IsTrailDrawnByPlugin => Modes.Trail == PresentationOwner.Plugin;

    /// <summary>True when drawing is off entirely.</summary>
    public bool IsTrailOff => Modes.Trail == PresentationOwner.Disabled;

    /// <summary>True when drawing is on by any owner.</summary>
    public bool IsTrailOn => !IsTrailOff;

    /// <summary>True when the built-in trail is in charge.</summary>
    public bool IsTrailClassic => Modes.Trail == PresentationOwner.Internal;

    /// <summary>True when the renderer shows the hint address.</summary>
    public bool IsHintDrawnByPlugin => Modes.Hint == PresentationOwner.Plugin;

    /// <summary>True when the hint address is hidden entirely: nobody presents it.</summary>
    public bool IsHintOff => Modes.Hint == PresentationOwner.Disabled;

    /// <summary>True when the hint address shows in any form.</summary>
    public bool IsHintOn => !IsHintOff;

    /// <summary>True when the built-in presenter shows the address.</summary>
    public bool IsHintClassic => Modes.Hint == PresentationOwner.Internal;

    /// <summary>True when the renderer draws the message banner.</summary>
    public bool IsMessageDrawnByPlugin => Modes.Message == PresentationOwner.Plugin;

    /// <summary>Why the serving renderer leaves a requested presentation undrawn; <see langword="null"/> when all needed are drawn.</summary>
    public RendererGapReason? RendererGap
    {
        get
        {
            if (LiveOwners is not { } owners)
            {
                return null;
            }

            var renderer = owners.Renderer;
            // Only capabilities the backend assigns to the plugin count; a hint the page has
            // switched off is ignored even when the plugin holds it.
            var gap = PresentationCapabilities.Any(c => owners.Modes.For(c) == PresentationOwner.Plugin
                && (c != PluginCapability.Hint || HintWindow.Enabled)
                && (renderer is null || (renderer.OwnedCapabilities & (uint)c) == 0));
            return !gap
                ? null
                : renderer?.Status switch
                {
                    null => RendererGapReason.NoRenderer,
                    PluginStatus.Healthy => RendererGapReason.NotDrawing,
                    PluginStatus.Disabled => RendererGapReason.SwitchedOff,
                    PluginStatus.Starting or PluginStatus.NotInUse => RendererGapReason.Starting,
                    _ => RendererGapReason.NotRunning,
                };
        }
    }

    /// <summary>True when <see cref="RendererGap"/> names a reason, so the advisory shows.</summary>
    public bool HasRendererGap => RendererGap is not null;

    /// <summary>The advisory's lead sentence, naming the serving renderer; empty when none.</summary>
    public string RendererGapTitle => !HasRendererGap
        ? string.Empty
        : _pluginText?.RendererGapTitle(LiveOwners?.Renderer?.DisplayName) ?? string.Empty;

    /// <summary>The prettified reason sentence of <see cref="RendererGap"/>; empty when none.</summary>
    public string RendererGapDetail => RendererGap is { } reason
        ? _pluginText?.RendererGap(reason) ?? reason.ToString()
        : string.Empty;

    /// <summary>True when a stopped renderer is what idles the capabilities, so restart is the one cure.</summary>
    public bool CanRestartRenderer => RendererGap == RendererGapReason.NotRunning;

    /// <summary>True when the fix is a click on the plugins entry.</summary>
    public bool ShowsRendererPluginsLink => RendererGap is RendererGapReason.NotDrawing
        or RendererGapReason.SwitchedOff;

    /// <summary>Retries the connected renderer, reported like any owner operation.</summary>
    [RelayCommand]
    private async Task RestartRendererAsync()
    {
        if (_plugins is not { } plugins || LiveOwners?.Renderer is not { } info)
        {
            return;
        }

        try
        {
            ModeNotice = await plugins.RetryAsync(info.Id) || _pluginText is null
                ? string.Empty
                : _pluginText.ChangeRefused();
        }
        catch (System.Exception ex)
        {
            ModeNotice = _pluginText?.ConnectError(ex.Message) ?? ex.Message;
        }

        // The refresh runs whether the retry succeeded, was refused or threw.
        await RefreshOwnersAsync();
    }

    /// <summary>True when the renderer advertises styles or customization.</summary>
    public bool CanCustomize => LiveOwners?.Renderer is { } renderer
        && (renderer.KnownClaims & (uint)(PluginCapability.Styles | PluginCapability.Settings)) != 0;

    /// <summary>Opens the renderer's settings: the gallery's shared window when it has one, else the targeted request.</summary>
    [RelayCommand]
    private async Task CustomizeAsync()
    {
        if (_plugins is not { } plugins || LiveOwners?.Renderer is not { } info)
        {
            return;
        }

        // Style and customization live on one window. Plugins without a window take
        // the targeted settings request below.
        if (Gallery.OpenSharedSettings())
        {
            return;
        }

        try
        {
            ModeNotice = await plugins.OpenSettingsAsync(info.Id) || _pluginText is null
                ? string.Empty
                : _pluginText.OpenSettingsFailure();
        }
        catch (System.Exception ex)
        {
            ModeNotice = _pluginText?.ConnectError(ex.Message) ?? ex.Message;
        }
    }

    /// <summary>Raises every presentation-derived property; the switches themselves update through <see cref="UpdateModeRows"/>.</summary>
    private void RaiseModeProperties()
    {
        foreach (var name in new[]
        {
            nameof(HasLiveModes), nameof(IsHintChoicePending),
            nameof(TrailOwnerText), nameof(HintOwnerText), nameof(MessageOwnerText),
            nameof(IsTrailDrawnByPlugin), nameof(IsTrailOff), nameof(IsTrailOn), nameof(IsTrailClassic),
            nameof(IsHintDrawnByPlugin), nameof(IsHintOff), nameof(IsHintOn), nameof(IsHintClassic),
            nameof(IsMessageDrawnByPlugin), nameof(RendererGap), nameof(HasRendererGap),
            nameof(RendererGapTitle), nameof(RendererGapDetail), nameof(CanRestartRenderer), nameof(ShowsRendererPluginsLink),
            nameof(CanCustomize), nameof(StyleIgnoringTrailColor), nameof(StyleIgnoringTrailWidth),
        })
        {
            OnPropertyChanged(name);
        }
    }

    /// <summary>
    /// Only a non-Disabled hint updates the remembered choice, so a backend hint of Disabled keeps
    /// the last presenter for re-enabling.
    /// </summary>
    partial void OnLiveOwnersChanged(PluginList? value)
    {
        if (value is not null && value.Modes.Hint != PresentationOwner.Disabled)
        {
            _hintChoice = value.Modes.Hint;
        }

        if (value is not null)
        {
            UpdateGallery(value);
        }

        // Derived properties are raised before the switches rebuild, and field state last because
        // it reads Modes.
        RaiseModeProperties();
        UpdateModeRows();
        RefreshFieldState();
    }

    [RelayCommand]
    private void ShowAdvanced() => _shellState.IsAdvancedMode = true;

    private static readonly GestureTrailSettings TrailDefaults = new();
    private static readonly HintWindowSettings HintDefaults = new();

    /// <summary>Advanced controls the page is currently hiding.</summary>
    public int HiddenCount => _shellState.IsAdvancedMode ? 0 : AppearanceFields.AdvancedOnly.Count;

    /// <summary>True when any advanced control holds a non-default value (so the banner has an example to offer).</summary>
    public bool HasNonDefaultValues => !_shellState.IsAdvancedMode
        && GetAdvancedFields().Any(f => f.NonDefault);

    /// <summary>The non-default advanced controls to name in the basic-mode banner; the first three advanced ones when none is set.</summary>
    public IEnumerable<AppearanceField> ExampleFields
    {
        get
        {
            if (_shellState.IsAdvancedMode)
            {
                return [];
            }

            var advanced = GetAdvancedFields();
            var nonDefault = advanced.Where(f => f.NonDefault).Select(f => f.Field).ToList();
            // Falls back to the first three advanced fields in GetFields order so the banner
            // always has examples.
            return nonDefault.Count > 0
                ? nonDefault
                : advanced.Take(3).Select(f => f.Field);
        }
    }

    /// <summary>Display labels of <see cref="ExampleFields"/>, in that order.</summary>
    public IEnumerable<string> Examples => ExampleFields.Select(FieldLabel).ToList();

    /// <summary>The localized label for a field; identity by default (the presentation supplies the resource lookup).</summary>
    public Func<AppearanceField, string> FieldLabel { get; set; } = f => f.ToString();

    /// <summary>The host's explicit override; empty follows the system language.</summary>
    public string CultureOverride
    {
        get => _store.Document.General.General.CultureOverride;
        // A null value is stored as empty, the follow-system choice.
        set => _store.Document.General.General.CultureOverride = value ?? string.Empty;
    }

    private IReadOnlyList<string> _shippedCultureNames = Array.Empty<string>();

    /// <summary>The shipped culture names; set by the host at startup.</summary>
    public IReadOnlyList<string> ShippedCultureNames
    {
        get => _shippedCultureNames;
        set
        {
            _shippedCultureNames = value;
            OnPropertyChanged(nameof(LanguageChoices));
            OnPropertyChanged(nameof(IsLanguageChangePending));
        }
    }

    /// <summary>The language picker's choices: the override when it is not shipped (so it always displays), the follow-system option, then the shipped cultures.</summary>
    public IReadOnlyList<string> LanguageChoices =>
        Input.Observer.Config.Core.General.CultureOverride.Choices(_shippedCultureNames, CultureOverride);

    /// <summary>Draft-vs-applied: true once the configured language resolves to a different applied culture, until the next start.</summary>
    public bool IsLanguageChangePending =>
        !string.Equals(
            Input.Observer.Config.Core.General.CultureOverride
                .ResolveApplied(CultureOverride, _shellState.SystemUICulture, _shippedCultureNames)
                .Name,
            _shellState.AppliedUICulture.Name,
            StringComparison.OrdinalIgnoreCase);

    /// <summary>A stored 0.05-1 opacity fraction as a rounded 5-100 percentage.</summary>
    private static double ToPercent(double opacity) =>
        System.Math.Round(System.Math.Clamp(opacity, 0.05, 1.0) * MaxOpacityPercent);

    /// <summary>
    /// Inverse of ToPercent, clamped to 5-100; 50 gives 0.5 and 2 gives 0.05.
    /// </summary>
    private static double FromPercent(double percent) =>
        System.Math.Clamp(percent, MinOpacityPercent, MaxOpacityPercent) / MaxOpacityPercent;

    /// <summary>All <see cref="AppearanceFields.AdvancedOnly"/> fields with their non-default flag.</summary>
    private List<(AppearanceField Field, bool NonDefault)> GetAdvancedFields() =>
        [.. GetFields().Where(f => AppearanceFields.AdvancedOnly.Contains(f.Field))];

    /// <summary>
    /// One entry per field, each with whether it differs from its default. Hint monitor, offsets
    /// and cursor padding only count in the position mode that uses them.
    /// </summary>
    private List<(AppearanceField Field, bool NonDefault)> GetFields() =>
    [
        (AppearanceField.Theme, _shellState.Theme != AppThemeMode.System),
        (AppearanceField.Language, !string.IsNullOrEmpty(CultureOverride)),
        (AppearanceField.TrailMode, Modes.Trail != PresentationOwner.Internal),
        (AppearanceField.TrailColor, Trail.DefaultColorArgb != TrailDefaults.DefaultColorArgb),
        (AppearanceField.TrailWidth, Trail.LineWidthPx != TrailDefaults.LineWidthPx),
        (
            AppearanceField.TrailButtonOverrides,
            Trail.ColorsByButton.Count > 0 || Trail.WidthsByButton.Count > 0
        ),
        (AppearanceField.TrailOpacity, ToPercent(Trail.Opacity) != ToPercent(TrailDefaults.Opacity)),
        (AppearanceField.TrailMinDrawDistance, Trail.MinDrawDistancePx != TrailDefaults.MinDrawDistancePx),
        (AppearanceField.TrailMaxVisibleLength, Trail.MaxVisibleLengthPx != TrailDefaults.MaxVisibleLengthPx),
        (AppearanceField.TrailLowerSurface, Trail.LowerSurfaceWhenIdle != TrailDefaults.LowerSurfaceWhenIdle),
        (AppearanceField.HintMode, Modes.Hint != PresentationOwner.Internal),
        (AppearanceField.HintPosition, HintWindow.Position != HintDefaults.Position),
        (AppearanceField.HintMonitor, !IsHintPositionFollowCursor && HintWindow.Monitor != HintDefaults.Monitor),
        (AppearanceField.HintOffsetX, IsHintPositionCustom && HintWindow.CustomOffsetX != HintDefaults.CustomOffsetX),
        (AppearanceField.HintOffsetY, IsHintPositionCustom && HintWindow.CustomOffsetY != HintDefaults.CustomOffsetY),
        (AppearanceField.HintCursorPadding, IsHintPositionFollowCursor
            && HintWindow.FollowCursorPaddingPx != HintDefaults.FollowCursorPaddingPx),
        (AppearanceField.HintOpacity, ToPercent(HintWindow.Opacity) != ToPercent(HintDefaults.Opacity)),
        (AppearanceField.HintBackground, HintWindow.BackgroundColorArgb != HintDefaults.BackgroundColorArgb),
        (AppearanceField.HintKeepAfterRelease, HintWindow.KeepAfterReleaseMs != HintDefaults.KeepAfterReleaseMs),
        (AppearanceField.HintMinEvaluationTime, HintWindow.MinEvaluationTimeMs != HintDefaults.MinEvaluationTimeMs),
        (AppearanceField.HintMinEvaluationDistance, HintWindow.MinEvaluationDistancePx != HintDefaults.MinEvaluationDistancePx),
        (AppearanceField.HintMinPoints, HintWindow.MinPointsBeforeShow != HintDefaults.MinPointsBeforeShow),
        (AppearanceField.HintShowDelay, HintWindow.ShowDelayMs != HintDefaults.ShowDelayMs),
        (AppearanceField.HintGroupText, !IsSameStyle(HintWindow.GroupLabel, HintDefaults.GroupLabel)),
        (AppearanceField.HintActionText, !IsSameStyle(HintWindow.ActionLabel, HintDefaults.ActionLabel)),
        (AppearanceField.HintNoteText, !IsSameStyle(HintWindow.NoteLabel, HintDefaults.NoteLabel)),
        (AppearanceField.MessageMode, Modes.Message != PresentationOwner.Internal),
    ];

    /// <summary>
    /// Compares font and colour only.
    /// </summary>
    private static bool IsSameStyle(HintLabelStyle a, HintLabelStyle b) =>
        a.FontFamily == b.FontFamily && a.FontSizePt == b.FontSizePt && a.FontBold == b.FontBold &&
        a.FontItalic == b.FontItalic && a.TextColorArgb == b.TextColorArgb;

    /// <summary>Live re-update when any tracked model property changes under the page (e.g. from an other's reset).</summary>
    private void OnTrackedPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Per-button pickers derive their defaults from the shared colour and width.
        if (sender == Trail && e.PropertyName is nameof(GestureTrailSettings.DefaultColorArgb)
            or nameof(GestureTrailSettings.LineWidthPx))
        {
            // Row pickers show the shared colour and width as their fallback, so they refresh when
            // those change.
            foreach (var choice in TrailButtonRows)
            {
                choice.Refresh();
            }
        }

        // Any tracked change may affect every derived value, so all are raised without looking at
        // the property name.
        OnPropertyChanged(nameof(TrailOpacityPercent));
        OnPropertyChanged(nameof(HintOpacityPercent));
        OnPropertyChanged(nameof(IsHintPositionCustom));
        OnPropertyChanged(nameof(IsHintPositionFollowCursor));
        OnPropertyChanged(nameof(IsHintCustomOffscreen));
        OnPropertyChanged(nameof(IsTrailColorTransparencyKey));
        RaiseModeProperties();
        UpdateModeRows();
        RaiseBannerProperties();
        RefreshFieldState();
    }

    private void OnTrailButtonsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        SyncTrailButtonRows();
        if (LiveOwners is { } owners)
        {
            UpdateGallery(owners);
        }

        RaiseBannerProperties();
        RefreshFieldState();
    }

    /// <summary>Rebuilds the overrides table from button membership (rows survive an unchanged set).</summary>
    private void SyncTrailButtonRows()
    {
        // Rows follow enum order and include buttons that are no longer drawing buttons but still
        // have a stored colour or width override, so those stay editable.
        var buttons = System.Enum.GetValues<Input.Observer.Config.Core.General.MouseButton>()
            .Where(b => DrawingButtons().Contains(b)
                || Trail.ColorsByButton.Any(c => c.Button == b)
                || Trail.WidthsByButton.Any(w => w.Button == b)).ToList();
        // Same set in the same order: rows are kept and only refreshed, keeping their bindings.
        if (buttons.SequenceEqual(TrailButtonRows.Select(r => r.Button)))
        {
            foreach (var row in TrailButtonRows)
            {
                row.Refresh();
            }

            return;
        }

        TrailButtonRows.Clear();
        foreach (var button in buttons)
        {
            TrailButtonRows.Add(new TrailButtonOverrideRow(button, Trail));
        }

        // Raised only when the rows are rebuilt; on an unchanged set the count stays the same.
        OnPropertyChanged(nameof(HasTrailButtonRows));
    }

    private void OnGeneralPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(General.GeneralSettings.CultureOverride))
        {
            OnPropertyChanged(nameof(CultureOverride));
            OnPropertyChanged(nameof(LanguageChoices));
            OnPropertyChanged(nameof(IsLanguageChangePending));
            RefreshFieldState();
        }
    }

    private void OnShellStatePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Section membership depends on the advanced switch.
        if (e.PropertyName == nameof(AppShellState.IsAdvancedMode))
        {
            // Section membership changes with the switch, so the rail is rebuilt before the
            // counts.
            SyncSections();
            RaiseBannerProperties();
            RefreshFieldState();
            return;
        }

        if (e.PropertyName == nameof(AppShellState.Theme))
        {
            // The document carries the theme into the saved configuration.
            _store.Document.General.General.Theme = _shellState.Theme;
            RefreshFieldState();
        }
    }

    private void RaiseBannerProperties()
    {
        OnPropertyChanged(nameof(HiddenCount));
        OnPropertyChanged(nameof(HasNonDefaultValues));
        OnPropertyChanged(nameof(ExampleFields));
        OnPropertyChanged(nameof(Examples));
    }

    private void SyncSections()
    {
        var visible = System.Enum.GetValues<AppearanceSection>().Where(IsSectionShown).ToList();
        var current = visible.Select(s => _sectionItems[s]).ToList();
        // An equal list keeps the collection and the current selection untouched.
        if (current.SequenceEqual(Sections))
        {
            return;
        }

        Sections.Clear();
        foreach (var item in current)
        {
            Sections.Add(item);
        }

        // Null only during the constructor's first call, before the first section is assigned;
        // later calls move an invisible selection to the first tile.
        if (_selectedSection is not null)
        {
            // Assumes at least one section is visible; Sections[0] throws on an empty rail.
            SelectedSection = Sections.Contains(_selectedSection) ? _selectedSection : Sections[0];
        }
    }

    /// <summary>
    /// In basic mode a section shows only if it holds at least one field not reserved for advanced
    /// mode.
    /// </summary>
    private bool IsSectionShown(AppearanceSection section) =>
        _shellState.IsAdvancedMode
        || System.Enum.GetValues<AppearanceField>()
            .Any(f => AppearanceFields.SectionOf(f) == section && !AppearanceFields.AdvancedOnly.Contains(f));

    private void RefreshFieldState()
    {
        Changed.Update(GetFields());
        foreach (var item in _sectionItems.Values)
        {
            item.Title = _sectionTitle(item.Section);
            item.Summary = _sectionSummary(item.Section);
            // Basic mode counts no advanced-only field, matching what the section shows.
            item.ChangedCount = Changed.ChangedFields.Count(f =>
                AppearanceFields.SectionOf(f) == item.Section
                && (_shellState.IsAdvancedMode || !AppearanceFields.AdvancedOnly.Contains(f)));
        }
    }

    public AppearanceSectionItem SelectedSection
    {
        get => _selectedSection;
        set
        {
            // A null assignment, as a list control may send while it rebuilds, keeps the selection
            // and re-raises it so the view rebinds to the kept item.
            if (value is not null)
            {
                SetProperty(ref _selectedSection, value);
                return;
            }

            OnPropertyChanged(nameof(SelectedSection));
        }
    }

    public Input.Observer.Config.Core.Shell.PageSelection CaptureSelection() => new(
        SelectedSection.Section.ToString(),
        Gallery.RememberedCategoryKey,
        TabId: SelectedTrailTab.ToString());

    public void RestoreSelection(Input.Observer.Config.Core.Shell.PageSelection selection)
    {
        if (System.Enum.TryParse<AppearanceSection>(selection.ItemId, out var section))
        {
            // Only a visible section is restored; an unknown or hidden one leaves the selection as
            // is.
            var item = Sections.FirstOrDefault(s => s.Section == section);
            if (item is not null)
            {
                SelectedSection = item;
            }
        }

        // IsDefined rejects numeric strings that parse to values outside the enum.
        if (System.Enum.TryParse<TrailTab>(selection.TabId, out var tab) && System.Enum.IsDefined(tab))
        {
            SelectedTrailTab = tab;
        }

        // The category itself keeps its name though the section is invisible: the group
        // opens there on the way back.
        Gallery.RememberedCategoryKey = selection.GroupId;
    }

    /// <summary>Releases the gallery's and the page's observers when the view tears down.</summary>
    public void Dispose()
    {
        // Every handler added in the constructor is removed here; a new subscription needs a
        // matching line to keep the shared document from holding this page.
        Gallery.Detach();
        _store.Document.General.General.PropertyChanged -= OnGeneralPropertyChanged;
        _store.Document.General.General.DrawButtons.CollectionChanged -= OnTrailButtonsChanged;
        _store.Document.General.General.CombinationOnlyButtons.CollectionChanged -= OnTrailButtonsChanged;
        Trail.ColorsByButton.CollectionChanged -= OnTrailButtonsChanged;
        Trail.WidthsByButton.CollectionChanged -= OnTrailButtonsChanged;
        _shellState.PropertyChanged -= OnShellStatePropertyChanged;
        Trail.PropertyChanged -= OnTrackedPropertyChanged;
        HintWindow.PropertyChanged -= OnTrackedPropertyChanged;
        HintWindow.GroupLabel.PropertyChanged -= OnTrackedPropertyChanged;
        HintWindow.ActionLabel.PropertyChanged -= OnTrackedPropertyChanged;
        HintWindow.NoteLabel.PropertyChanged -= OnTrackedPropertyChanged;
        DisplayMessage.PropertyChanged -= OnTrackedPropertyChanged;
    }
}
