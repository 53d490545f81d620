using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Autocorrect;

/// <summary>
/// The Autocorrect page. It owns the filtering, the import/export plumbing, and the
/// read-only gate; the dialogs come in as delegates from the App, exactly as on the App
/// Switcher's picker and the font picker.
/// </summary>
public sealed partial class AutocorrectPageViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Quiet time after the last keystroke before the field actually filters.
    /// </summary>
    public static readonly TimeSpan SearchDebounce = TimeSpan.FromMilliseconds(250);

    /// <summary>
    /// Cap on the import file size. The shared CSV engine reads everything it's
    /// handed, and the page reads the file whole before that - without this, picking a
    /// multi-gigabyte file exhausts memory and the app dies uncatchably.
    /// </summary>
    public const long MaxImportFileBytes = 8L * 1024 * 1024;

    private readonly IConfigStore _store;
    private CancellationTokenSource? _searchCts;

    // Set only for the duration of a rebuild, to carry a "keep place" index from the
    // collection change it describes across to VisibleRowsReplaced.
    private int? _selectIndexAfterRebuild;

    public AutocorrectPageViewModel(IConfigStore store, AppShellState shellState)
    {
        _store = store;
        ShellState = shellState;

        _store.Changed += OnStoreChanged;
        List.StateChanged += OnListStateChanged;
        Settings.PropertyChanged += OnSettingsChanged;
        Settings.ExcludedApps.CollectionChanged += OnExcludedAppsChanged;

        // Triggers are gathered before RefreshNotes, which reads them to flag rows.
        _expansionTriggers = CollectExpansionTriggers();
        RefreshNotes();
        RebuildView();
    }

    public void Dispose()
    {
        _store.Changed -= OnStoreChanged;
        List.StateChanged -= OnListStateChanged;
        Settings.PropertyChanged -= OnSettingsChanged;
        Settings.ExcludedApps.CollectionChanged -= OnExcludedAppsChanged;
        // Cancelling the pending search keeps a debounce from rebuilding the view after the page
        // is disposed.
        _searchCts?.Cancel();
        _searchCts?.Dispose();
    }

    public AppShellState ShellState { get; }

    public ConfigDocument Document => _store.Document;

    public AutocorrectSettingsModel Settings => Document.Autocorrect;

    public AutocorrectList List => Document.AutocorrectList;

    public event EventHandler<AutocorrectRow>? RowAdded;

    /// <summary>
    /// Raised just before <see cref="VisibleRows"/> is replaced, so the view can split
    /// the items host's panel - called only when the membership instances are about to
    /// be recycled, not on every <see cref="VisibleRows"/> change.
    /// </summary>
    public event EventHandler? VisibleRowsReplacing;

    /// <summary>
    /// Raised after a "keep place" rebuild, so the view can re-merge the panel and put
    /// the right row back under the pointer. Carries the row now at the predecessor's
    /// position, or null when none survived.
    /// </summary>
    public event EventHandler<AutocorrectRowsReplacedEventArgs>? VisibleRowsReplaced;

    // List availability.

    public bool IsReadOnly => List.IsReadOnly;
    public bool IsEditable => !List.IsReadOnly;
    public bool IsEngineTooOld => List.Availability == AutocorrectListAvailability.EngineTooOld;
    public bool IsListUnreadable => List.Availability == AutocorrectListAvailability.Unreadable;

    public bool CanExport => List.Rows.Count > 0;

    /// <summary>
    /// Removing rows needs a writable list that has rows.
    /// </summary>
    public bool CanRemoveRows => IsEditable && List.Rows.Count > 0;

    public int EntryCount => List.EntryCount;

    public int InvalidCount => List.InvalidCount;

    public bool HasInvalidRows => List.InvalidCount > 0 && !List.IsReadOnly;

    public bool IsListEmpty => List.Rows.Count == 0;

    /// <summary>
    /// Field-filter hook: the page applies the search when the last keystroke has been
    /// quiet. <see cref="SearchDebounce"/> is its default; a substitute keeps the
    /// tests deterministic.
    /// </summary>
    public Func<TimeSpan, CancellationToken, Task> Delay { get; set; } = Task.Delay;

    [ObservableProperty] private string _searchText = string.Empty;
    [ObservableProperty] private bool _isSettingsTabSelected;
    [ObservableProperty] private int _textExpansionTakesCount;
    [ObservableProperty] private int _cjkCount;

    private HashSet<string> _expansionTriggers = new(StringComparer.OrdinalIgnoreCase);
    private IReadOnlyList<AutocorrectRow> _visibleRows = Array.Empty<AutocorrectRow>();
    private string _appliedSearch = string.Empty;

    /// <summary>
    /// The rows currently on screen.
    /// </summary>
    public IReadOnlyList<AutocorrectRow> VisibleRows => _visibleRows;

    /// <summary>
    /// The structure version the current <see cref="VisibleRows"/> were built from, so
    /// value changes can be told apart from structure changes. Seeded "dirty" so
    /// the first build always runs.
    /// </summary>
    private long _viewStructure = -1;

    public bool IsFiltered => _appliedSearch.Length > 0;

    public bool ShowNoMatches => IsFiltered && _visibleRows.Count == 0 && List.Rows.Count > 0;

    public bool ShowEmptyListAdvisory => Settings.Enabled && List.EntryCount == 0 && !List.IsReadOnly;

    public TextExpansionSettings TypingSwitches => Document.General.TextExpansion;

    public bool IsRestoreDelayInEffect => Settings.UseClipboard && Settings.RestoreClipboard;

    partial void OnSearchTextChanged(string value)
    {
        // Each keystroke cancels the pending wait, so only the last one in a 250 ms quiet stretch
        // triggers a rebuild.
        _searchCts?.Cancel();
        _searchCts?.Dispose();
        _searchCts = new CancellationTokenSource();
        _ = ApplySearchAfterDelayAsync(_searchCts.Token);
    }

    /// <summary>
    /// Waits out the quiet time, then applies the search - one walk of the rows however
    /// much was typed.
    /// </summary>
    private async Task ApplySearchAfterDelayAsync(CancellationToken cancellationToken)
    {
        try
        {
            await Delay(SearchDebounce, cancellationToken);
        }
        catch (OperationCanceledException)
        {
            return;
        }

        // Checked again after the wait because a substitute Delay may finish without throwing
        // after cancellation.
        if (!cancellationToken.IsCancellationRequested)
        {
            ApplySearchNow();
        }
    }

    /// <summary>
    /// Applies the search at once, for paths that cannot wait for the quiet time.
    /// </summary>
    public void ApplySearchNow()
    {
        // Cancels any pending debounced apply so it cannot run a second, redundant rebuild
        // afterwards.
        _searchCts?.Cancel();
        // The trimmed text is what filters; a search of only spaces counts as no filter.
        _appliedSearch = SearchText.Trim();
        RebuildView();
    }

    /// <summary>
    /// Recomputes which rows are on screen from the current list and filter - one
    /// notification for the whole set, however many match. Rows are referenced,
    /// never copied.
    /// </summary>
    /// <param name="keepPlace">
    /// True for a rebuild the user did not ask for - the membership behind the rows
    /// changed - so the view takes the place back once it is refilled.
    /// </param>
    private void RebuildView(bool keepPlace = false)
    {
        if (keepPlace)
        {
            // Raised before _visibleRows is swapped, so the view can split its panel while the old
            // row instances are still the ones on screen.
            VisibleRowsReplacing?.Invoke(this, EventArgs.Empty);
        }

        // Recorded before the filter runs, so OnListStateChanged compares against the structure
        // these rows were actually built from.
        _viewStructure = List.StructureVersion;

        var all = List.Rows;
        var search = _appliedSearch;

        if (search.Length == 0)
        {
            // A copy of the list is taken even when unfiltered, so later structure changes to the
            // list never alter VisibleRows behind the view's back.
            _visibleRows = all.ToList();
        }
        else
        {
            // Blank rows are always in, because they are the only way to reach an entry
            // that has nothing to search for yet.
            var matches = new List<AutocorrectRow>();
            foreach (var row in all)
            {
                if (row.Typo.Contains(search, StringComparison.OrdinalIgnoreCase)
                    || row.Correction.Contains(search, StringComparison.OrdinalIgnoreCase)
                    || row.IsBlank)
                {
                    matches.Add(row);
                }
            }
            _visibleRows = matches;
        }

        OnPropertyChanged(nameof(VisibleRows));
        OnPropertyChanged(nameof(IsFiltered));
        OnPropertyChanged(nameof(ShowNoMatches));

        // The index is read and cleared before the keep-place branch, so a rebuild that did not
        // come from DeleteRows never reuses a stale position.
        var selectIndex = _selectIndexAfterRebuild;
        _selectIndexAfterRebuild = null;

        if (keepPlace)
        {
            AutocorrectRow? belowThePointer = null;
            // An empty view has no row to hand back, so the event carries null rather than
            // indexing into nothing.
            if (selectIndex.HasValue && _visibleRows.Count > 0)
            {
                // The saved index is clamped to the last visible row: deleting the final three of
                // ten rows from index 7 leaves seven rows, so index 6 is offered instead of
                // running off the end.
                belowThePointer = _visibleRows[Math.Min(selectIndex.Value, _visibleRows.Count - 1)];
            }
            VisibleRowsReplaced?.Invoke(this, new AutocorrectRowsReplacedEventArgs(belowThePointer));
        }
    }

    // Characters that keep a picked executable name from being stored.
    private static readonly char[] InvalidNameCharacters = ['\\', '/', ':', '*', '?', '"', '<', '>', '|'];

    public Func<bool>? ConfirmClearAll { get; set; }

    /// <summary>Returns the picked file's full path, or null if cancelled.</summary>
    public Func<string?>? PickImportFile { get; set; }

    public Func<AutocorrectImportPlan, AutocorrectImportMode?>? ShowImportSummary { get; set; }

    /// <summary>Returns the chosen destination path, or null if cancelled.</summary>
    public Func<string?>? PickExportFile { get; set; }

    /// <summary>
    /// Shows a file failure on import or export. The App wires it at the main
    /// window.
    /// </summary>
    public Action<string, Exception>? ShowFileError { get; set; }

    /// <summary>
    /// Tells the user how many invalid rows were left out on export.
    /// </summary>
    public Action<int>? ShowExportLeftOut { get; set; }

    /// <summary>
    /// Tells the user the file to import is too large to be one.
    /// </summary>
    public Action<string>? ShowImportTooLarge { get; set; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(NewExcludedAppProblem))]
    private string _newExcludedApp = string.Empty;

    // Identifying a window is waiting on you now, so it's offered however long
    // this page has been open.
    private IWindowIdentifyService? _identifyService;

    public IWindowIdentifyService? IdentifyService
    {
        get => _identifyService;
        set
        {
            _identifyService = value;
            OnPropertyChanged(nameof(CanIdentify));
        }
    }

    public bool CanIdentify => _identifyService != null;

    [RelayCommand(CanExecute = nameof(IsEditable))]
    private void AddRow()
    {
        if (IsReadOnly)
        {
            return;
        }

        var row = List.NewRow("", "");
        // The new row goes first, so it stays at the top of the view whether filtered or not.
        List.Insert(0, row);
        // Clearing SearchText starts a new debounce, which is cancelled by the ApplySearchNow just
        // below.
        if (SearchText.Length > 0)
        {
            // The new row arrives blank, and a blank row stays on screen through any
            // filter - so dropping the filter is how a fresh row is actually shown,
            // without waiting out the debounce.
            SearchText = string.Empty;
        }
        // Under a real filter the blank still stays, so re-applying the filter shows
        // the new row at once.
        ApplySearchNow();

        // Raised after the view is rebuilt, so the row is already in VisibleRows when the view
        // reacts.
        RowAdded?.Invoke(this, row);
    }

    [RelayCommand(CanExecute = nameof(CanRemoveRows))]
    private void DeleteRows(IList? selected)
    {
        if (IsReadOnly)
        {
            return;
        }

        if (selected == null || selected.Count == 0)
        {
            return;
        }

        // Duplicates by reference are dropped, so a row selected twice is counted once against the
        // row total.
        var targets = selected.OfType<AutocorrectRow>().Distinct<AutocorrectRow>(ReferenceEqualityComparer.Instance).ToList();
        // Only a multi-row selection that covers every row counts as clearing the list; deleting
        // the last single row goes through without asking.
        if (targets.Count > 1 && targets.Count >= List.Rows.Count)
        {
            // A missing ConfirmClearAll delegate counts as a refusal, so the whole list is never
            // removed unconfirmed.
            if (ConfirmClearAll?.Invoke() != true)
            {
                return;
            }
        }

        // Where to put the focus if the view refills - by position, because the
        // removal is about to change what is AT the rows.
        var targetSet = new HashSet<AutocorrectRow>(targets, ReferenceEqualityComparer.Instance);
        var firstIndex = -1;
        // The position is taken in the visible rows, not the whole list, because that is what the
        // view restores into.
        for (var i = 0; i < _visibleRows.Count; i++)
        {
            if (targetSet.Contains(_visibleRows[i]))
            {
                firstIndex = i;
                break;
            }
        }
        // Set only around List.Remove, which raises StateChanged synchronously and so reaches
        // RebuildView while the index is still in place; -1 becomes null so no row is picked.
        _selectIndexAfterRebuild = firstIndex < 0 ? null : firstIndex;
        List.Remove(targets);
        // Cleared afterwards in case the removal raised no structure change and the rebuild never
        // consumed it.
        _selectIndexAfterRebuild = null;
    }

    [RelayCommand(CanExecute = nameof(CanRemoveRows))]
    private void ClearAll()
    {
        if (IsReadOnly || List.Rows.Count == 0)
        {
            return;
        }
        if (ConfirmClearAll?.Invoke() != true)
        {
            return;
        }
        List.Clear();
    }

    [RelayCommand(CanExecute = nameof(IsEditable))]
    private void Import()
    {
        if (IsReadOnly)
        {
            return;
        }

        var path = PickImportFile?.Invoke();
        if (path == null)
        {
            return;
        }

        byte[] bytes;
        try
        {
            // The size is checked before reading so an oversized file is never loaded; the
            // FileInfo call sits inside the try because it can throw the same file errors as the
            // read.
            if (new FileInfo(path).Length > MaxImportFileBytes)
            {
                ShowImportTooLarge?.Invoke(path);
                return;
            }
            bytes = File.ReadAllBytes(path);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException
                                      or NotSupportedException or System.Security.SecurityException)
        {
            ShowFileError?.Invoke(path, ex);
            return;
        }

        // Only the file name goes to the planner; the full path is used just for reading and for
        // error messages.
        ImportBytes(bytes, Path.GetFileName(path));
    }

    /// <summary>
    /// Parses a file's bytes and goes through the same plan, summary, and apply as the
    /// Import button - so an opened file gets the confirmation too.
    /// </summary>
    /// <returns>
    /// The plan that was built, whether or not it was applied.
    /// </returns>
    public AutocorrectImportPlan ImportBytes(byte[] bytes, string fileName)
    {
        var plan = AutocorrectListCodec.PlanImport(bytes, fileName, List.Rows);

        // A null mode means the summary was dismissed or no dialog is wired, and nothing is
        // applied.
        var mode = ShowImportSummary?.Invoke(plan);
        if (mode == null)
        {
            return plan;
        }

        // An entryless merge has nothing to apply.
        if (plan.HasEntries || mode == AutocorrectImportMode.Replace)
        {
            AutocorrectListCodec.Apply(plan, mode.Value, List);
        }
        return plan;
    }

    [RelayCommand(CanExecute = nameof(CanExport))]
    private void Export()
    {
        if (!CanExport)
        {
            return;
        }

        var path = PickExportFile?.Invoke();
        if (path == null)
        {
            return;
        }

        try
        {
            // Written in one call, so a failure surfaces as one of the caught exceptions and the
            // left-out notice is skipped.
            File.WriteAllBytes(path, List.ToFileBytes());
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException
                                      or NotSupportedException or System.Security.SecurityException)
        {
            ShowFileError?.Invoke(path, ex);
            return;
        }

        // Invalid rows are reported only after a successful write; the count is read from the
        // list, not from the bytes written.
        if (List.InvalidCount > 0)
        {
            ShowExportLeftOut?.Invoke(List.InvalidCount);
        }
    }

    // --- Excluded apps ---

    public ExcludedAppProblem NewExcludedAppProblem => CheckExcludedApp(NewExcludedApp);

    /// <summary>
    /// Why a name wouldn't be added, if there is one - so the box can say so before the
    /// Add button is ever reached.
    /// </summary>
    public ExcludedAppProblem CheckExcludedApp(string name)
    {
        var trimmed = name.Trim();
        // An empty name reports no problem so the box shows no warning while blank;
        // TryAddExcludedApp rejects it separately.
        if (trimmed.Length == 0)
        {
            return ExcludedAppProblem.None;
        }

        // A path or a wildcard could never match any process, so the entry would read
        // as present while doing nothing.
        if (trimmed.IndexOfAny(InvalidNameCharacters) >= 0)
        {
            return ExcludedAppProblem.NotAFileName;
        }

        // Case-insensitive, so a name differing only in case from a listed one counts as already
        // listed.
        return Settings.ExcludedApps.Contains(trimmed, StringComparer.OrdinalIgnoreCase)
            ? ExcludedAppProblem.AlreadyListed
            : ExcludedAppProblem.None;
    }

    [RelayCommand(CanExecute = nameof(IsEditable))]
    private void AddExcludedApp()
    {
        if (TryAddExcludedApp(NewExcludedApp))
        {
            NewExcludedApp = string.Empty;
        }
    }

    /// <summary>
    /// Adds an executable name, trimmed and case-insensitively de-duplicated.
    /// </summary>
    public bool TryAddExcludedApp(string name)
    {
        var trimmed = name.Trim();
        // Read-only is checked here as well as by the command, because IdentifyExcludedAppAsync
        // calls this directly after an await.
        if (IsReadOnly || trimmed.Length == 0 || CheckExcludedApp(trimmed) != ExcludedAppProblem.None)
        {
            return false;
        }

        Settings.ExcludedApps.Add(trimmed);
        return true;
    }

    [RelayCommand(CanExecute = nameof(IsEditable))]
    private void RemoveExcludedApp(string? name)
    {
        if (IsReadOnly || name == null)
        {
            return;
        }

        // Removal is by the exact stored string; the list's own Remove decides how case is
        // compared.
        Settings.ExcludedApps.Remove(name);
    }

    /// <summary>
    /// Lets the user pick a window and adds its executable name to the excluded apps.
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsEditable))]
    private async Task IdentifyExcludedAppAsync()
    {
        if (IsReadOnly || IdentifyService == null)
        {
            return;
        }
        // The await can outlast a switch to read-only; TryAddExcludedApp rechecks it before
        // adding.
        var window = await IdentifyService.IdentifyAsync(CancellationToken.None);
        if (window is { ExecutableName.Length: > 0 })
        {
            TryAddExcludedApp(window.ExecutableName);
        }
    }

    /// <summary>
    /// Order matters: the same names in another order do not count as the defaults.
    /// </summary>
    public bool HasDefaultExclusions =>
        Settings.ExcludedApps.SequenceEqual(AutocorrectSettingsModel.DefaultExcludedApps);

    [RelayCommand(CanExecute = nameof(IsEditable))]
    private void RestoreDefaultExclusions()
    {
        if (IsReadOnly || HasDefaultExclusions)
        {
            return;
        }
        // Cleared and refilled item by item, so each change reaches OnExcludedAppsChanged.
        Settings.ExcludedApps.Clear();
        foreach (var name in AutocorrectSettingsModel.DefaultExcludedApps)
        {
            Settings.ExcludedApps.Add(name);
        }
    }

    private void OnListStateChanged(object? sender, EventArgs e)
    {
        // Notes are refreshed before the rebuild so rows entering the view already carry their
        // current note.
        RefreshNotes();
        // Only a structure change rebuilds the view; a value-only edit leaves the
        // version alone.
        if (List.StructureVersion != _viewStructure)
        {
            RebuildView(keepPlace: true);
        }

        OnPropertyChanged(nameof(EntryCount));
        OnPropertyChanged(nameof(InvalidCount));
        OnPropertyChanged(nameof(HasInvalidRows));
        OnPropertyChanged(nameof(IsListEmpty));
        OnPropertyChanged(nameof(ShowEmptyListAdvisory));
        OnPropertyChanged(nameof(IsReadOnly));
        OnPropertyChanged(nameof(IsEditable));
        OnPropertyChanged(nameof(IsEngineTooOld));
        OnPropertyChanged(nameof(IsListUnreadable));
        OnPropertyChanged(nameof(CanExport));
        OnPropertyChanged(nameof(CanRemoveRows));
        // Availability can change with the list state, so every command's enabled state is
        // requeried, not just the row commands.
        NotifyCommands();
    }

    private void NotifyCommands()
    {
        AddRowCommand.NotifyCanExecuteChanged();
        DeleteRowsCommand.NotifyCanExecuteChanged();
        ClearAllCommand.NotifyCanExecuteChanged();
        ImportCommand.NotifyCanExecuteChanged();
        ExportCommand.NotifyCanExecuteChanged();
        AddExcludedAppCommand.NotifyCanExecuteChanged();
        RemoveExcludedAppCommand.NotifyCanExecuteChanged();
        IdentifyExcludedAppCommand.NotifyCanExecuteChanged();
        RestoreDefaultExclusionsCommand.NotifyCanExecuteChanged();
    }

    private void OnSettingsChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AutocorrectSettingsModel.Enabled))
        {
            OnPropertyChanged(nameof(ShowEmptyListAdvisory));
            return;
        }

        if (e.PropertyName is nameof(AutocorrectSettingsModel.UseClipboard)
            or nameof(AutocorrectSettingsModel.RestoreClipboard))
        {
            OnPropertyChanged(nameof(IsRestoreDelayInEffect));
        }
    }

    private void OnExcludedAppsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged(nameof(HasDefaultExclusions));
        OnPropertyChanged(nameof(NewExcludedAppProblem));
    }

    private void OnStoreChanged(object? sender, ConfigChangedEventArgs e)
    {
        // A change to this page's own list is the edit itself, already shown row by
        // row.
        if (ReferenceEquals(e.ChangedObject, List))
        {
            return;
        }

        var triggers = CollectExpansionTriggers();
        // Notes are recomputed only when the trigger set really changed, since that means walking
        // every row.
        if (!triggers.SetEquals(_expansionTriggers))
        {
            _expansionTriggers = triggers;
            RefreshNotes();
        }
    }

    /// <summary>
    /// Every pattern an enabled, non-ignored Expansion action reads. A disabled
    /// group or action is excluded - its pattern would win nothing in practice - as is
    /// every ignored group.
    /// </summary>
    private HashSet<string> CollectExpansionTriggers()
    {
        var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // With text expansion off no trigger takes anything, so no row is flagged.
        if (!Document.General.TextExpansion.Enabled)
        {
            return result;
        }

        foreach (var group in Document.ApplicationGroups)
        {
            if (!group.Enabled || group.IsIgnored)
            {
                continue;
            }

            foreach (var action in group.Actions)
            {
                if (!action.Enabled)
                {
                    continue;
                }

                foreach (var trigger in action.Triggers)
                {
                    // Empty patterns are skipped because they would never match a typo;
                    // RefreshNotes also ignores empty typos.
                    if (trigger.Kind == Triggers.TriggerKind.Expansion && trigger.Pattern.Length > 0)
                    {
                        result.Add(trigger.Pattern);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Derives the two corrections-list notes and the two counts the
    /// settings tab shows.
    /// </summary>
    private void RefreshNotes()
    {
        var takes = 0;
        var cjk = 0;

        foreach (var row in List.Rows)
        {
            AutocorrectRowNote note = AutocorrectRowNote.None;

            if (row.Typo.Length > 0)
            {
                // A text-expansion match wins over the CJK note, so a row carries at most one note
                // and is counted once.
                if (_expansionTriggers.Contains(row.Typo))
                {
                    note = AutocorrectRowNote.TextExpansionTakesIt;
                    takes++;
                }
                else if (AutocorrectRules.HasCjkOrHangul(row.Typo))
                {
                    note = AutocorrectRowNote.CjkOrHangul;
                    cjk++;
                }
            }

            // Every row is written, so a note cleared by a change is reset to None rather than
            // left standing.
            row.SetNote(note);
        }

        TextExpansionTakesCount = takes;
        CjkCount = cjk;
    }
}
