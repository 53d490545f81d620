/*
 * Hosts one page at a time, built from the navigation rail's selection, and routes save, apply,
 * discard, close and import through the shared ChannelConfigStore. A change of the rail's
 * selection calls ShowPage. ShowPage first runs LeavePage, which stores the old page's selection
 * in _pages and disposes its view model, then builds the new view and wires its cross-page
 * requests. Store events are marshalled to the window's thread to refresh the status strip and the
 * warnings bar. Closing is cancelled once, settled asynchronously through the unsaved-changes
 * dialog, then started again with _closeConfirmed set. Saves that reload, conflict reloads,
 * discards and applied imports rebuild the current page through ReloadPage.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.ImportExport;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Shell;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Help;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;

namespace Input.Observer.UI;

/// <summary>
/// The main window: the navigation rail, the page of the chosen nav id, save / apply / discard,
/// import / export, the status strip and the engine's warnings. Pages keep their selection across
/// visits (<see cref="IRememberedSelection"/>); the placement and the shell state are saved on close.
/// </summary>
public partial class ShellWindow : Window
{
    private readonly IServiceProvider _services;
    private readonly ChannelConfigStore _store;
    private readonly AppShellState _shellState;
    private readonly UiSettingsStore _settingsStore = new();
    /// <summary>
    /// Remembered page selections keyed by nav id, seeded from the settings; this same dictionary
    /// is written back by SaveUiSettings, so what LeavePage captures here is persisted on close.
    /// </summary>
    private readonly Dictionary<string, PageSelection> _pages;
    private readonly List<NavRailSection> _sections = ShellNavSections.Build();
    /// <summary>
    /// The nav id of the page in PageHost. It is null between LeavePage and the next ShowPage,
    /// which lets ShowPage rebuild a page with the same id after ReloadPage.
    /// </summary>
    private string? _pageId;
    /// <summary>
    /// Set only after the asynchronous close work has finished, so that the second Close call
    /// passes through OnClosing instead of being cancelled again.
    /// </summary>
    private bool _closeConfirmed;

    public ShellWindow(IServiceProvider services, UiSettings settings)
    {
        InitializeComponent();
        _services = services;
        _store = services.GetRequiredService<ChannelConfigStore>();
        _shellState = services.GetRequiredService<AppShellState>();
        _pages = settings.Pages ?? [];
        // A placement is restored only when IsOnScreen accepts it; otherwise the window keeps the
        // start-up location set in XAML. Manual start-up location stops WPF from moving the
        // restored Left and Top.
        if (settings.Placement is { } placement && IsOnScreen(placement))
        {
            (Left, Top, Width, Height) = (placement.Left, placement.Top, placement.Width, placement.Height);
            WindowState = placement.IsMaximized ? WindowState.Maximized : WindowState.Normal;
            WindowStartupLocation = WindowStartupLocation.Manual;
        }

        Rail.IsCollapsed = settings.NavRailCollapsed;
        Rail.IsAdvancedMode = _shellState.IsAdvancedMode;
        // The rail's action area binds the shell state (the mode switch).
        ((FrameworkElement)Rail.ActionContent!).DataContext = _shellState;
        _shellState.PropertyChanged += OnShellStateChanged;
        Rail.Sections = _sections;
        // Only enabled items that show a page are candidates: a saved id that is unknown, disabled
        // or opens a window falls back to the first candidate.
        var items = _sections.SelectMany(s => s.Items).Where(i => i.IsEnabled && !i.OpensWindow).ToList();
        Rail.SelectedItem = items.FirstOrDefault(i => i.Id == settings.NavItemId) ?? items[0];
        // A value-changed handler on the rail's SelectedItem property calls ShowPage for every
        // change of selection, including those made by Navigate.
        DependencyPropertyDescriptor.FromProperty(Controls.NavRail.SelectedItemProperty, typeof(Controls.NavRail))
            .AddValueChanged(Rail, (_, _) => ShowPage(Rail.SelectedItem));
        // The selection above was set before the handler was attached, so the first page is shown
        // explicitly.
        ShowPage(Rail.SelectedItem);

        // Dispatcher.Invoke runs UpdateStatus on the window's thread whichever thread raised the
        // event, and the raising thread waits until it returns.
        _store.Changed += (_, _) => Dispatcher.Invoke(UpdateStatus);
        _store.ConnectionStateChanged += (_, _) => Dispatcher.Invoke(UpdateStatus);
        _store.EngineIssuesChanged += (_, _) => Dispatcher.Invoke(UpdateStatus);
        UpdateStatus();
    }

    /// <summary>Whether a saved placement still lies on a screen, with its top-left inside the virtual screen.</summary>
    public static bool IsOnScreen(UiWindowPlacement placement) =>
        placement.Width > 0 && placement.Height > 0
        && placement.Left >= SystemParameters.VirtualScreenLeft
        && placement.Top >= SystemParameters.VirtualScreenTop
        && placement.Left < SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth
        && placement.Top < SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight;

    /// <summary>Shows the welcome text.</summary>
    public void ShowWelcome() => MessageDialog.Show(this, Strings.WelcomeDialogTitle, Strings.WelcomeDialogIntro);

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        // The native handle first exists in OnSourceInitialized, so this is the earliest point the
        // window property named by ConfigUiWindowIdentity can be set on it.
        NativeMethods.SetProp(new WindowInteropHelper(this).Handle, ConfigUiWindowIdentity.MainWindowPropertyName, new(1));
    }

    /// <summary>
    /// Each call builds a fresh view, so a revisited page starts from new state plus its remembered
    /// selection; an id with no case here throws.
    /// </summary>
    private static FrameworkElement CreatePage(string id) => id switch
    {
        "actions" => new Actions.ActionEditorView(),
        "text-expansion" => new TextExpansion.TextExpansionView(),
        "autocorrect" => new Autocorrect.AutocorrectPageView(),
        "snippets" => new Snippets.SnippetsView(),
        "recorder" => new Recorder.RecorderView(),
        "sandbox" => new Sandbox.SandboxView(),
        "app-groups" => new AppGroups.AppGroupsView(),
        "ignore-groups" => new IgnoreGroups.IgnoreGroupsView(),
        "gestures" => new Gestures.GesturesView(),
        "global-events" => new GlobalEvents.GlobalEventsView(),
        "exclusion-zones" => new ExclusionZones.ExclusionZonesView(),
        "scripts" => new ScriptSettings.ScriptsPageView(),
        "plugins" => new Plugins.PluginsView(),
        "general" => new General.GeneralPageView(),
        "appearance" => new Appearance.AppearancePageView(),
        "profiles" => new Profiles.ProfilesView(),
        "console" => new DiagnosticConsole.ConsolePageView(),
        "security" => new Security.SecurityPageView(),
        "about" => new About.AboutPageView(),
        _ => throw new ArgumentOutOfRangeException(nameof(id), id, null),
    };

    private void ShowPage(NavRailItem? item)
    {
        // Choosing the page already shown does nothing, which keeps its view and view model alive.
        if (item is null || item.Id == _pageId)
        {
            return;
        }

        // LeavePage stores the old page's selection under _pageId, so it has to run before _pageId
        // takes the new id.
        LeavePage();
        _pageId = item.Id;
        var page = CreatePage(item.Id);
        switch (page)
        {
            // These page events lead to Navigate, whose rail change shows the other page; the
            // handlers live on the view and go away with it.
            case Actions.ActionEditorView actions: actions.OpenGeneralRequested += () => Navigate("general"); break;
            case Appearance.AppearancePageView appearance: appearance.OpenPluginsRequested += () => Navigate("plugins"); break;
            case Gestures.GesturesView gestures: gestures.OpenActionRequested += OpenAction; break;
        }

        // Recorder and sandbox view models receive CreateSnippet as a callback, so their results
        // open on the snippets page.
        switch (page.DataContext)
        {
            case Config.Core.Recorder.RecorderPageViewModel recorder: recorder.CreateSnippetFromRecording = CreateSnippet; break;
            case Config.Core.Sandbox.SandboxPageViewModel sandbox: sandbox.CreateSnippet = CreateSnippet; break;
        }

        // A selection is restored only when one was captured earlier or loaded from the settings
        // for this id, and it is applied before the page is put in the host.
        if (page.DataContext is IRememberedSelection remembered && _pages.TryGetValue(item.Id, out var selection))
        {
            remembered.RestoreSelection(selection);
        }

        PageHost.Content = page;
    }

    /// <summary>Keeps the page's selection and disposes its view model.</summary>
    private void LeavePage()
    {
        // There is nothing to keep or dispose when the host is empty, its view has no DataContext,
        // or no page id is set.
        if (PageHost.Content is not FrameworkElement { DataContext: { } viewModel } || _pageId is null)
        {
            return;
        }

        if (viewModel is IRememberedSelection remembered)
        {
            // The latest capture replaces any earlier selection for this id.
            _pages[_pageId] = remembered.CaptureSelection();
        }

        // The view is removed from the host first, then the sandbox view model persists its state,
        // and only then is the view model disposed.
        PageHost.Content = null;
        (viewModel as Config.Core.Sandbox.SandboxPageViewModel)?.Persist();
        (viewModel as IDisposable)?.Dispose();
        // With _pageId cleared, a following ShowPage of the same id builds the page again instead
        // of returning early.
        _pageId = null;
    }

    /// <summary>
    /// Setting the rail's selection runs ShowPage through the value-changed handler, so the target
    /// page is in PageHost as soon as this returns; if it is already shown the existing page stays.
    /// First throws for an id not in any section.
    /// </summary>
    private void Navigate(string id) => Rail.SelectedItem = _sections.SelectMany(s => s.Items).First(i => i.Id == id);

    private void OpenAction(ApplicationGroupModel group, ActionModel action)
    {
        // Navigate has already put the actions page in the host, so its view model can be reached
        // through PageHost.Content.
        Navigate("actions");
        ((PageHost.Content as FrameworkElement)?.DataContext as ActionEditorViewModel)?.Reveal(group, action);
    }

    /// <summary>Turns a recording or a sandbox run into a new snippet on the snippets page.</summary>
    private void CreateSnippet(string name, string body, string engine)
    {
        // As in OpenAction, the snippets page is in the host once Navigate returns, so the new
        // snippet is created on the live view model.
        Navigate("snippets");
        ((PageHost.Content as FrameworkElement)?.DataContext as Config.Core.Snippets.SnippetsPageViewModel)?.CreateFromRecording(name, body, engine);
    }

    /// <summary>Builds the page again from the store (after a reload or a discard), keeping its selection.</summary>
    private void ReloadPage()
    {
        // The id is read before LeavePage clears it. Because _pageId is then null, ShowPage
        // rebuilds the same page and restores the selection LeavePage just captured.
        var id = _pageId;
        LeavePage();
        ShowPage(_sections.SelectMany(s => s.Items).First(i => i.Id == id));
    }

    private void OnWindowItemInvoked(object? sender, NavRailItem item)
    {
        if (item.Id == ShellNavSections.HelpNavItemId)
        {
            // Help opens on the topic of the page shown, or on the help item's own topic when no
            // page id is set.
            HelpLauncher.Open(HelpTopics.ForNavItem(_pageId ?? ShellNavSections.HelpNavItemId), _shellState);
        }
    }

    private void OnShellStateChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AppShellState.IsAdvancedMode))
        {
            Rail.IsAdvancedMode = _shellState.IsAdvancedMode;
        }
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // The page view gets Escape first and keeps it only when HandleEscape returns true;
        // otherwise the key continues as usual.
        if (e.Key == Key.Escape && PageHost.Content is IPageEscapeHandler handler && handler.HandleEscape())
        {
            e.Handled = true;
        }
    }

    private void UpdateStatus()
    {
        // Any state other than Connected counts as disconnected and is shown as a warning.
        var connected = _store.ConnectionState == ConfigConnectionState.Connected;
        Status.EngineState = connected ? Strings.ShellWindowEngineConnected : Strings.ShellWindowEngineDisconnected;
        Status.IsEngineStateWarning = !connected;
        Status.UnsavedCount = _store.UnsavedChangeCount;
        Status.ConfigState = _store.UnsavedChangeCount > 0 ? Strings.ShellWindowConfigStateUnsaved : Strings.ShellWindowConfigStateSaved;
        // Repairs and advisories are counted together: for example 2 repairs and 1 advisory show
        // the bar with the text for 3, while 0 collapses the bar.
        var issues = _store.EngineIssues.Repairs.Count + _store.EngineIssues.Advisories.Count;
        EngineWarningsBar.Visibility = issues > 0 ? Visibility.Visible : Visibility.Collapsed;
        EngineWarningsText.Text = CountText.Of(issues, "ShellWindowEngineWarningsOne", "ShellWindowEngineWarningsFormat");
    }

    private void OnShowEngineWarningsClick(object sender, RoutedEventArgs e) =>
        MessageDialog.Show(this, Strings.ConfigIssuesSavedIntro, IssueLines(_store.EngineIssues));

    private string IssueLines(ConfigIssueReport report)
    {
        // The repairs, then the advisories, are formatted against the current document, one issue
        // per line.
        var text = _services.GetRequiredService<IConfigIssueText>();
        return string.Join(Environment.NewLine, ConfigIssueFormatter
            .Format(report.Repairs.Concat(report.Advisories), _store.Document, text)
            .Select(line => ConfigIssueFormatter.Line(line, text)));
    }

    private async void OnSaveClick(object sender, RoutedEventArgs e)
    {
        // Save closes the window only when the configuration was saved; Apply keeps the window
        // open either way.
        if (await SaveAsync())
        {
            Close();
        }
    }

    private async void OnApplyClick(object sender, RoutedEventArgs e) => await SaveAsync();

    /// <summary>Commits the configuration and tells the user what went wrong; returns whether it was saved.</summary>
    private async Task<bool> SaveAsync(bool overwrite = false)
    {
        // overwrite is true only on the retry chosen in the conflict dialog below.
        var result = await _store.SaveAsync(overwrite);
        if (result.Outcome is ConfigSaveOutcome.Saved or ConfigSaveOutcome.SavedNotApplied)
        {
            // The start-up registration change is applied only when the configuration was saved,
            // including saved-but-not-applied.
            _services.GetRequiredService<StartupRegistrationDraft>().Apply();
        }

        switch (result.Outcome)
        {
            case ConfigSaveOutcome.Saved:
                // A save that reports issues still counts as saved: the issues are shown and true
                // is returned, so Save still closes the window.
                if (!result.Issues.IsEmpty)
                {
                    MessageDialog.Show(this, Strings.SaveFailedTitle,
                        (result.ReloadSkipped ? Strings.ConfigIssuesSavedNotReloadedIntro : Strings.ConfigIssuesSavedIntro)
                        + Environment.NewLine + IssueLines(result.Issues));
                }

                // The page is rebuilt only when the store reports that the saved configuration was
                // reloaded.
                if (result.Reloaded)
                {
                    ReloadPage();
                }

                return true;
            case ConfigSaveOutcome.SavedNotApplied:
                MessageDialog.Show(this, Strings.SavedNotAppliedTitle, Strings.SavedNotAppliedMessage, MessageDialogKind.Warning);
                return true;
            case ConfigSaveOutcome.ChangedOnDisk:
                // Overwrite retries once with overwrite set and returns that result; Reload
                // reloads the store, rebuilds the page and returns false; any other choice returns
                // false and leaves the edits in place.
                switch (ConfigConflictDialog.Show(this))
                {
                    case ConfigConflictChoice.Overwrite:
                        return await SaveAsync(overwrite: true);
                    case ConfigConflictChoice.Reload:
                        await _store.ReloadAsync();
                        ReloadPage();
                        break;
                }

                return false;
            case ConfigSaveOutcome.PasswordCancelled:
                // A cancelled password prompt needs no message.
                return false;
            case ConfigSaveOutcome.AutocorrectListTooLarge:
                MessageDialog.Show(this, Strings.AutocorrectListTooLargeTitle,
                    string.Format(Strings.AutocorrectListTooLargeFormat, SizeText.Mebibytes(ChannelConfigStore.MaxAutocorrectListBytes)),
                    MessageDialogKind.Error);
                return false;
            default:
                // Invalid shows the store's detail and Disconnected its own text; any other
                // outcome is explained by its failure reason, with a write failure as the last
                // case.
                MessageDialog.Show(this, Strings.SaveFailedTitle, result.Outcome switch
                {
                    ConfigSaveOutcome.Invalid => string.Format(Strings.SaveInvalidFormat, result.Detail),
                    ConfigSaveOutcome.Disconnected => Strings.SaveDisconnectedMessage,
                    _ => result.Failure switch
                    {
                        ConfigSaveFailure.NotLoaded => Strings.SaveFailedNotLoadedMessage,
                        ConfigSaveFailure.EngineRefused => Strings.SaveFailedRefusedMessage,
                        _ => Strings.SaveFailedWriteMessage,
                    },
                }, MessageDialogKind.Error);
                return false;
        }
    }

    private async void OnDiscardClick(object sender, RoutedEventArgs e)
    {
        // An extra sentence is added when changes have already been applied.
        var message = _store.HasAppliedChanges
            ? Strings.ShellWindowDiscardConfirmMessage + Environment.NewLine + Strings.ShellWindowDiscardAppliedConfirmMessage
            : Strings.ShellWindowDiscardConfirmMessage;
        if (!MessageDialog.Confirm(this, Strings.ShellWindowDiscardConfirmTitle, message, Strings.ShellWindowDiscardConfirmButton, destructive: true))
        {
            return;
        }

        // Discard reports through the same outcome type as save; on success the start-up
        // registration draft goes back to its opened state and the page is rebuilt.
        var result = await _store.DiscardAsync();
        if (result.Outcome is ConfigSaveOutcome.Saved or ConfigSaveOutcome.SavedNotApplied)
        {
            _services.GetRequiredService<StartupRegistrationDraft>().RevertToOpened();
            ReloadPage();
            return;
        }

        MessageDialog.Show(this, Strings.ShellWindowDiscardFailedTitle, result.Outcome switch
        {
            ConfigSaveOutcome.Disconnected => Strings.ShellWindowRevertDisconnectedMessage,
            _ => result.Failure switch
            {
                ConfigSaveFailure.NotLoaded => Strings.ShellWindowRevertNotLoadedMessage,
                ConfigSaveFailure.EngineRefused => Strings.ShellWindowRevertRefusedMessage,
                _ => Strings.ShellWindowRevertWriteFailedMessage,
            },
        }, MessageDialogKind.Error);
    }

    protected override async void OnClosing(CancelEventArgs e)
    {
        // OnClosing is async void and WPF reads e.Cancel as soon as the first await is reached, so
        // the close is cancelled here and started again at the end.
        base.OnClosing(e);
        if (_closeConfirmed)
        {
            return;
        }

        e.Cancel = true;
        // A pending "Start with Windows" change counts as one more unsaved change.
        var unsaved = _store.UnsavedChangeCount + (_services.GetRequiredService<StartupRegistrationDraft>().HasPendingChange ? 1 : 0);
        // An unsaved theme alone also opens the dialog, even with a count of 0.
        if (unsaved > 0 || _store.HasUnsavedTheme)
        {
            var connected = _store.ConnectionState == ConfigConnectionState.Connected;
            // Keep editing, a failed save or a cancelled export leaves the window open; Discard
            // reverts with closing set; a result with no case here continues to the close.
            switch (UnsavedChangesDialog.Show(this, unsaved, connected, _store.HasAppliedChanges))
            {
                case UnsavedChangesDialogResult.KeepEditing:
                    return;
                case UnsavedChangesDialogResult.Save when !await SaveAsync():
                    return;
                case UnsavedChangesDialogResult.SaveToFile when !Export():
                    return;
                case UnsavedChangesDialogResult.Discard:
                    await _store.DiscardAsync(closing: true);
                    _services.GetRequiredService<StartupRegistrationDraft>().RevertToOpened();
                    break;
            }
        }

        // The current page's selection is captured before SaveUiSettings writes _pages.
        LeavePage();
        SaveUiSettings();
        // The store is closed before the window is allowed to close.
        await _store.CloseAsync();
        _closeConfirmed = true;
        Close();
    }

    /// <summary>Merges the shell's part of the UI settings into the saved file.</summary>
    private void SaveUiSettings()
    {
        // RestoreBounds gives the normal bounds when the window is maximized or minimized; when it
        // is empty the current bounds are saved.
        var bounds = RestoreBounds.IsEmpty ? new Rect(Left, Top, Width, Height) : RestoreBounds;
        // The file is loaded first and only the shell's fields are replaced, so settings other
        // parts write are kept.
        _settingsStore.Save(_settingsStore.Load() with
        {
            Placement = new UiWindowPlacement(bounds.Left, bounds.Top, bounds.Width, bounds.Height,
                WindowState == WindowState.Maximized, Rail.ActualWidth),
            IsAdvancedMode = _shellState.IsAdvancedMode,
            NavItemId = Rail.SelectedItem?.Id,
            Pages = _pages,
            LastTheme = _shellState.Theme,
            ArchivedStyles = _shellState.ArchivedStyles.ToSaved(),
            CollapsedListSections = _shellState.CollapsedListSections.ToSaved(),
            NavRailCollapsed = Rail.IsCollapsed,
        });
    }

    private void OnShowWelcomeClick(object sender, RoutedEventArgs e) => ShowWelcome();

    private void OnExportClick(object sender, RoutedEventArgs e) => Export();

    /// <summary>
    /// Returns the dialog's result, which OnClosing uses to decide whether Save to file may close.
    /// </summary>
    private bool Export() => ExportDialog.Run(this, _services.GetRequiredService<ExportDialogViewModel>(),
        _services.GetRequiredService<ConfigImportService>(), _services.GetRequiredService<IGlobalEventTextProvider>());

    private void OnImportClick(object sender, RoutedEventArgs e)
    {
        var picker = new OpenFileDialog { Title = Strings.ImportOpenFileDialogTitle };
        if (picker.ShowDialog(this) != true)
        {
            return;
        }

        ImportReadResult read;
        // Only read and access errors are caught and shown; other exceptions propagate.
        try
        {
            read = ConfigImportReader.Read(File.ReadAllBytes(picker.FileName));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            MessageDialog.Show(this, Strings.ImportPreviewTitle, string.Format(Strings.ImportReadErrorFormat, ex.Message), MessageDialogKind.Error);
            return;
        }

        // A missing file means the reader found a problem, named by Problem, with Detail filling
        // the formats that take it.
        if (read.File is null)
        {
            var message = read.Problem switch
            {
                ImportReadProblem.Encrypted => Strings.ImportProblemEncrypted,
                ImportReadProblem.NotToml => string.Format(Strings.ImportProblemNotTomlFormat, read.Detail),
                ImportReadProblem.NewerSchema => string.Format(Strings.ImportProblemNewerSchemaFormat, read.Detail),
                ImportReadProblem.NothingToImport => Strings.ImportProblemNothingToImport,
                _ => string.Format(Strings.ImportReadErrorFormat, read.Detail),
            };
            MessageDialog.Show(this, Strings.ImportPreviewTitle, message, MessageDialogKind.Error);
            return;
        }

        // A general import has no conversion report and no preset decisions.
        Preview(read.File, Path.GetFileName(picker.FileName), report: null, presetDecisions: false);
    }

    private void OnImportStrokesPlusClick(object sender, RoutedEventArgs e)
    {
        var picker = new OpenFileDialog { Title = Strings.StrokesPlusImportTitle, Filter = Strings.StrokesPlusFileFilter };
        if (picker.ShowDialog(this) != true)
        {
            return;
        }

        var fileName = Path.GetFileName(picker.FileName);
        Config.Core.ImportExport.StrokesPlus.SpReadResult read;
        try
        {
            read = Config.Core.ImportExport.StrokesPlus.SpSettingsReader.ReadFile(picker.FileName);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            MessageDialog.Show(this, Strings.StrokesPlusImportTitle, string.Format(Strings.ImportReadErrorFormat, ex.Message), MessageDialogKind.Error);
            return;
        }

        // A null Settings means the file could not be used; a legacy binary file, a file over
        // MaxFileBytes and any other problem each have their own message.
        if (read.Settings is null)
        {
            var message = read.Problem switch
            {
                Config.Core.ImportExport.StrokesPlus.SpReadProblem.LegacyBinary => string.Format(Strings.StrokesPlusLegacyBinaryFormat, fileName),
                Config.Core.ImportExport.StrokesPlus.SpReadProblem.TooLarge => string.Format(Strings.StrokesPlusFileTooLargeFormat, fileName,
                    SizeText.Mebibytes(Config.Core.ImportExport.StrokesPlus.SpSettingsReader.MaxFileBytes)),
                _ => string.Format(Strings.StrokesPlusNotSettingsFormat, fileName),
            };
            MessageDialog.Show(this, Strings.StrokesPlusImportTitle, message, MessageDialogKind.Error);
            return;
        }

        var text = new ImportExport.StrokesPlusImportText(_services.GetRequiredService<IGlobalEventTextProvider>());
        // The converter builds an import file and a report; the text provider turns the report
        // into the summary and the full text shown with the preview.
        var result = Config.Core.ImportExport.StrokesPlus.SpConverter.Convert(read.Settings,
            new Config.Core.ImportExport.StrokesPlus.SpBodyTranslator(_services.GetRequiredService<Config.Core.Steps.IBuiltinCatalog>()), text);
        Preview(result.File!, fileName, new ImportPreviewDialog.ImportReport(text.Summary(result.Report), text.Full(result.Report)), presetDecisions: true);
    }

    /// <summary>Shows the import preview for a read file; an import applied to the document rebuilds the page.</summary>
    private void Preview(ImportFile file, string fileName, ImportPreviewDialog.ImportReport? report, bool presetDecisions)
    {
        var service = _services.GetRequiredService<ConfigImportService>();
        // The decisions are preset on the plan before the preview view model is built, so the
        // preview starts with them.
        var plan = service.Plan(file);
        if (presetDecisions)
        {
            Config.Core.ImportExport.StrokesPlus.SpConverter.PresetDecisions(plan);
        }

        var viewModel = new ImportPreviewViewModel(service, _store, plan);
        // The page is rebuilt only when the preview dialog reports that the import was applied.
        if (ImportPreviewDialog.Run(this, viewModel, fileName, _services.GetRequiredService<IGlobalEventTextProvider>(), report))
        {
            ReloadPage();
        }
    }
}
