using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.UI.Controls;
using Input.Observer.UI.General;
using Input.Observer.UI.Plugins;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;

namespace Input.Observer.UI.Appearance;

/// <summary>Appearance page content.</summary>
public partial class AppearancePageView : UserControl, IPageEscapeHandler
{
    private readonly LanguageDisplayConverter _languageDisplay;
    private readonly DispatcherTimer _ownersTimer;
    private readonly DispatcherTimer _previewTimer;
    private bool _pollingPreview;
    private bool _refreshingOwners;

    /// <summary>Initializes the view.</summary>
    /// <param name="viewModel">The page view model.</param>
    public AppearancePageView(AppearancePageViewModel viewModel)
    {
        // The view model is attached before InitializeComponent so the options it is handed are
        // set when the XAML is built; DataContext is assigned only at the end of this constructor.
        ViewModel = viewModel;

        // The view owns these presentation policies; the ViewModel stays UI-free.
        viewModel.FieldLabel = AppearancePageOptions.HiddenFieldLabel;
        viewModel.ShippedCultureNames = AppearancePageOptions.ShippedCultureNames;
        InitializeComponent();

        // Languages show their native names; the display converter lives on the page's
        // resources and learns the system display language here.
        _languageDisplay = (LanguageDisplayConverter)Resources["LanguageDisplayConverter"];
        // SectionSummary reads the page's converter instance, so the system culture set here also
        // reaches the Theme summary.
        _languageDisplay.SystemCulture = viewModel.ShellState.SystemUICulture;

        // Section titles render from resources keyed by the section enum.
        viewModel.SectionTitle = SectionTitle;
        viewModel.SectionSummary = SectionSummary;
        DataContext = viewModel;

        // Plugin pointers open the Advanced Plugins section: the shell switches to
        // Advanced mode and the page asks its host to navigate there.
        OpenPluginsCommand = new RelayCommand(OpenPlugins);

        // While a preview runs, its state is polled once a second.
        _previewTimer = new DispatcherTimer { Interval = PreviewPollInterval };
        // DispatcherTimer ticks on the UI thread; an exception from this async handler surfaces on
        // the dispatcher.
        _previewTimer.Tick += async (_, _) => await PollPreviewAsync();

        // Owner names are live: monitoring can flip under this page, so poll the
        // label while it shows (stopped when hidden).
        _ownersTimer = new DispatcherTimer { Interval = OwnersRefreshInterval };
        // Both this tick and the visibility handler go through the same reentrancy guard, so they
        // never overlap.
        _ownersTimer.Tick += async (_, _) => await RefreshOwnersOnceAsync();
        IsVisibleChanged += async (_, e) =>
        {
            if ((bool)e.NewValue)
            {
                // Refresh at once on show rather than waiting up to three seconds for the first
                // tick.
                await RefreshOwnersOnceAsync();
                _ownersTimer.Start();

                // Settle the preview state on return.
                await viewModel.Gallery.RefreshPreviewStateAsync();
            }
            else
            {
                // Both clocks stop before the preview is stopped, so no poll starts while it winds
                // down.
                _ownersTimer.Stop();
                _previewTimer.Stop();
                if (viewModel.Gallery.IsPreviewActive)
                    await viewModel.Gallery.StopPreviewAsync();
            }
        };

        // The preview clock runs only while a preview is active and the page shows.
        viewModel.Gallery.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName != nameof(StyleGalleryViewModel.IsPreviewActive))
                return;
            // A preview that becomes active while the page is hidden does not start the clock.
            if (viewModel.Gallery.IsPreviewActive && IsVisible)
                _previewTimer.Start();
            else
                _previewTimer.Stop();
        };

        // Leaving the trail section, or switching it to its advanced tab, stops the preview at once.
        viewModel.PropertyChanged += async (_, e) =>
        {
            // Only these two properties matter, and only while a preview runs; the stop fires for
            // any section other than Trail, or for Trail on its Advanced tab.
            if ((e.PropertyName == nameof(AppearancePageViewModel.SelectedSection)
                || e.PropertyName == nameof(AppearancePageViewModel.SelectedTrailTab))
                && viewModel.Gallery.IsPreviewActive
                && (viewModel.SelectedSection.Section != AppearanceSection.GestureTrail
                    || viewModel.SelectedTrailTab == TrailTab.Options))
                await viewModel.Gallery.StopPreviewAsync();
        };

        // A tile's settings open in a hosted settings window.
        viewModel.Gallery.SettingsRequested += (_, settings) =>
        {
            HostedSettingsWindow.Open(settings, this);
        };

        // Decode a whole group's images in the background when it finishes loading,
        // so sibling tiles appear already rendered instead of scanning in one by one.
        viewModel.Gallery.Groups.CollectionChanged += (_, _) =>
            StyleThumbnailConverter.Preload(
                viewModel.Gallery.Groups.SelectMany(g => g.Tiles)
                    .Concat(viewModel.Gallery.ArchivedTiles)
                    .Select(t => t.ThumbnailKey)
                    .OfType<string>());
    }

    /// <summary>Paints a busy cursor through every category switch.</summary>
    private void OnGalleryCategoryChanged(object sender, SelectionChangedEventArgs e)
    {
        // AddedItems is empty on a pure deselection.
        if (e.AddedItems.Count == 0 || Mouse.OverrideCursor is not null)
            return; // deselect echo; a stacked cursor would never pop

        // Clearing the cursor at context-idle priority pops it after the gallery has rendered.
        Mouse.OverrideCursor = Cursors.Wait;
        Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
            new Func<Cursor?>(() => Mouse.OverrideCursor = null));
    }

    /// <summary>A tile's More button opens its action menu.</summary>
    private void OnTileMoreClick(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { DataContext: StyleTileViewModel tile } button)
            return;

        // The menu takes the page's FlowDirection so it mirrors with right-to-left layouts.
        var menu = new ContextMenu { PlacementTarget = button, FlowDirection = FlowDirection };
        var converter = new MouseButtonDisplayConverter();
        foreach (var choice in ViewModel.Gallery.ButtonChoices(tile))
        {
            // The label comes from the same converter the XAML uses, so menu and page name buttons
            // alike.
            var name = (string)converter.Convert(choice.Button, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture)!;

            var assign = new MenuItem
            {
                Header = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture, Strings.AppearancePageGalleryUseForButtonFormat, name),
                IsCheckable = true,
                IsChecked = choice.IsAssigned,
            };
            // Each item captures its own button for its click handler.
            var target = choice.Button;
            // IsCheckable flips the check mark on click by itself; the menu is rebuilt on every
            // open, so the next open shows the state the gallery holds then.
            assign.Click += async (_, _) =>
                await ViewModel.Gallery.ToggleButtonAsync(tile, target);
            menu.Items.Add(assign);
        }

        // Only styles archive; a drawing is the user's own, with nothing to shelve.
        if (tile.IsStyle)
        {
            // The separator appears only when button items precede it.
            if (menu.Items.Count > 0)
                menu.Items.Add(new Separator());

            // Archive or restore is decided when the menu opens, from membership in ArchivedTiles.
            var archived = ViewModel.Gallery.ArchivedTiles.Contains(tile);
            menu.Items.Add(new MenuItem
            {
                Header = archived
                    ? Strings.AppearancePageGalleryRestore
                    : Strings.AppearancePageGalleryArchive,
                Command = archived ? ViewModel.Gallery.RestoreCommand : ViewModel.Gallery.ArchiveCommand,
                CommandParameter = tile,
            });
        }

        // No button choices and no archive action: disabled note.
        if (menu.Items.Count == 0)
            menu.Items.Add(new MenuItem { Header = Strings.AppearancePageGalleryNoDrawButtons, IsEnabled = false });
        menu.IsOpen = true;
    }

    /// <summary>Opens a gallery tile's purchase page in the system browser.</summary>
    /// <param name="sender">The Buy button; its Tag holds a tile's https URL.</param>
    private void OnBuyClick(object sender, RoutedEventArgs e)
    {
        // Only absolute https URLs launch; anything else, including a missing Tag, is ignored.
        if (sender is not FrameworkElement { Tag: string url } || !Uri.TryCreate(url, UriKind.Absolute, out var target) ||
            target.Scheme != Uri.UriSchemeHttps)
            return;
        // UseShellExecute must be true for a URL to open in the default browser; on .NET it
        // defaults to false.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(target.AbsoluteUri) { UseShellExecute = true });
    }

    /// <summary>Adds a purchased style file chosen by the user, then refreshes the owner labels.</summary>
    private async void OnAddPurchaseClick(object sender, RoutedEventArgs e)
    {
        var dialog = new OpenFileDialog
        {
            Filter = Strings.AppearancePageGalleryAddPurchaseFilter,
            CheckFileExists = true,
        };
        // ShowDialog returns null or false on cancel; only true continues.
        if (dialog.ShowDialog(Window.GetWindow(this)) != true)
            return;

        await ViewModel.Gallery.AddStylePurchaseAsync(dialog.FileName);
        // Owner labels refresh once, half a second after the import, rather than waiting for the
        // next three-second tick.
        await Task.Delay(PurchaseRefreshDelay);
        await RefreshOwnersOnceAsync();
    }

    private static readonly TimeSpan PurchaseRefreshDelay = TimeSpan.FromMilliseconds(500);
    private static readonly TimeSpan OwnersRefreshInterval = TimeSpan.FromSeconds(3);
    private static readonly TimeSpan PreviewPollInterval = TimeSpan.FromSeconds(1);

    /// <summary>One iteration of the preview poll; reentrancy guarded.</summary>
    private async Task PollPreviewAsync()
    {
        // All callers run on the UI thread, so a plain flag is enough; a tick that arrives
        // mid-poll is dropped, not queued.
        if (_pollingPreview)
            return;
        _pollingPreview = true;
        try { await ViewModel.Gallery.RefreshPreviewStateAsync(); }
        finally { _pollingPreview = false; }
    }

    /// <summary>One iteration of the owner refresh; reentrancy guarded.</summary>
    private async Task RefreshOwnersOnceAsync()
    {
        // Called from the timer, from the visibility handler and after a purchase; overlapping
        // calls are dropped.
        if (_refreshingOwners)
            return;
        _refreshingOwners = true;
        try
        {
            await ViewModel.RefreshOwnersAsync();
        }
        finally
        {
            _refreshingOwners = false;
        }
    }

    /// <summary>
    /// Escape while a preview runs stops it rather than leaving Appearance.
    /// </summary>
    public bool HandleEscape()
    {
        // Returning false lets Escape leave the page as usual.
        if (!ViewModel.Gallery.IsPreviewActive)
            return false;

        // The stop is not awaited: Escape is reported handled before the preview has stopped.
        _ = ViewModel.Gallery.StopPreviewAsync();
        return true;
    }

    /// <summary>Asks the shell to switch to the Advanced Plugins section.</summary>
    public event Action? OpenPluginsRequested;

    /// <summary>Routes to Advanced Plugins.</summary>
    public ICommand OpenPluginsCommand { get; }

    private void OpenPlugins()
    {
        // Advanced mode is set before the event is raised, so the shell's handler already sees it.
        ViewModel.ShellState.IsAdvancedMode = true;
        OpenPluginsRequested?.Invoke();
    }

    /// <summary>
    /// Referenced only from XAML, hence the suppression.
    /// </summary>
    [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "Handles effective owner link in XAML.")]
    private void OnChangeOwnerClick(object sender, RoutedEventArgs e) => OpenPlugins();

    /// <summary>Designer/testing convenience: resolves dependencies from the host.</summary>
    public AppearancePageView()
        : this(((App)System.Windows.Application.Current).Services.GetRequiredService<AppearancePageViewModel>())
    {
    }

    /// <summary>Gets the view model.</summary>
    public AppearancePageViewModel ViewModel { get; }

    /// <summary>Card title per section.</summary>
    private static string SectionTitle(AppearanceSection section) => section switch
    {
        AppearanceSection.ThemeAndLanguage => Strings.AppearancePageThemeCardTitle,
        AppearanceSection.GestureTrail => Strings.AppearancePageTrailCardTitle,
        AppearanceSection.HintWindow => Strings.AppearancePageHintCardTitle,
        AppearanceSection.HintText => Strings.AppearancePageHintTextCardTitle,
        AppearanceSection.Messages => Strings.AppearancePageMessagesCardTitle,
        _ => section.ToString(),
    };

    /// <summary>Small summary line per section, shown in the index cards.</summary>
    private string SectionSummary(AppearanceSection section)
    {
        var t = ViewModel;
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        switch (section)
        {
            case AppearanceSection.ThemeAndLanguage:
                {
                    // A failed conversion yields an empty name. Non-breaking spaces keep a
                    // multi-word language name from wrapping inside the summary.
                    var language = _languageDisplay.Convert(t.CultureOverride, typeof(string), null, culture) as string ?? string.Empty;
                    return string.Format(culture, Strings.AppearanceSummaryThemeFormat,
                        ThemeName(t.ShellState.Theme), Bidi.Name(language.Replace(' ', '\u00A0')));
                }
            case AppearanceSection.GestureTrail:
                // With the trail off, the owner text alone is the summary.
                return t.IsTrailOff
                    ? t.TrailOwnerText
                    : string.Format(culture, Strings.AppearanceSummaryTrailFormat,
                        Bidi.Name(t.TrailOwnerText), t.Trail.LineWidthPx, t.TrailOpacityPercent);
            case AppearanceSection.HintWindow:
                // Either switch being off shows the hint as off.
                return t.IsHintOff || !t.HintWindow.Enabled
                    ? Strings.AppearanceSummaryHintOff
                    : string.Format(culture, Strings.AppearanceSummaryHintFormat,
                        Bidi.Name(t.HintOwnerText), PositionName(t.HintWindow.Position), t.HintOpacityPercent);
            case AppearanceSection.HintText:
                {
                    var labels = new[] { t.HintWindow.GroupLabel, t.HintWindow.ActionLabel, t.HintWindow.NoteLabel };
                    // Example: Segoe UI, Segoe UI, Consolas gives two distinct fonts, so the
                    // mixed-fonts label shows. The sizes are always listed in group, action, note
                    // order.
                    var fonts = labels.Select(l => l.FontFamily).Distinct().ToArray();
                    var font = fonts.Length == 1 ? fonts[0] : Strings.AppearanceSummaryMixedFonts;
                    return string.Format(culture, Strings.AppearanceSummaryHintTextFormat,
                        Bidi.Name(font),
                        labels[0].FontSizePt, labels[1].FontSizePt, labels[2].FontSizePt);
                }
            case AppearanceSection.Messages:
                return t.MessageOwnerText;
            // Sections without a summary show an empty line.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Any mode other than Light or Dark shows as System.
    /// </summary>
    private static string ThemeName(Input.Observer.Config.Core.Shell.AppThemeMode mode) => mode switch
    {
        Input.Observer.Config.Core.Shell.AppThemeMode.Light => Strings.ThemeToggleLightLabel,
        Input.Observer.Config.Core.Shell.AppThemeMode.Dark => Strings.ThemeToggleDarkLabel,
        _ => Strings.ThemeToggleSystemLabel,
    };

    /// <summary>
    /// A position missing from the options falls back to its enum name.
    /// </summary>
    private static string PositionName(HintWindowPosition position) =>
        AppearancePageOptions.PositionOptions.FirstOrDefault(o => o.Value == position)?.DisplayName ?? position.ToString();
}
