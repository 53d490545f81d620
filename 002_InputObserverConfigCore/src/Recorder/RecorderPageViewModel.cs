using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Localization;

namespace Input.Observer.Config.Core.Recorder;

/// <summary>The Recorder page: recording controls plus the list of saved recordings. The
/// Start/Stop/Copy/Snippet/Delete commands and the name box act on the selected recording.</summary>
public sealed partial class RecorderPageViewModel : ObservableObject, IDisposable, IRememberedSelection
{
    private readonly IRecorderService _service;
    private readonly IGeneralSettingsService _generalSettingsService;
    private readonly IBuiltinCatalog _catalog;
    private readonly AppShellState _shellState;

    public ObservableCollection<ObjectListItem> Items { get; } = [];
    public AppShellState ShellState => _shellState;

    [ObservableProperty] private int _recordingCount;
    [ObservableProperty] private GeneralPageSettings? _settings;
    [ObservableProperty] private bool _isSettingsTabSelected;

    public bool IsRecording => _service.IsRecording;
    public bool IsStarting => _service.IsStarting;
    public bool IsRecordingElsewhere => _service.IsRecordingElsewhere;
    public TimeSpan Elapsed => _service.Elapsed;
    public string ElapsedText => FormatElapsed(Elapsed);

    /// <summary>Formats a recording elapsed time with the page's stable <c>mm:ss</c> clock.</summary>
    public static string FormatElapsed(TimeSpan elapsed)
    {
        // A TimeSpan's mm format wraps at 60 minutes, so whole hours are written in front. For
        // example, 1 h 5 min 7 s shows as "1:05:07".
        return elapsed.TotalHours >= 1
            ? string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:{1:mm\\:ss}", (int)elapsed.TotalHours, elapsed)
            : elapsed.ToString(@"mm\:ss", System.Globalization.CultureInfo.CurrentCulture);
    }

    public string FolderPath => _service.FolderPath;

    [ObservableProperty] private ObjectListItem? _selectedItem;
    [ObservableProperty][NotifyPropertyChangedFor(nameof(HasSelectedRecording))] private RecordingSummary? _selectedRecording;
    public bool HasSelectedRecording => SelectedRecording is not null;

    public ScriptBodyEditorViewModel? Editor { get; private set; }

    /// <summary>The recording body exactly as shown in the editor.</summary>
    public string CurrentBodyText => Editor is null ? string.Empty : Editor.Steps.IsStepsMode ? Editor.Steps.StepsBody : Editor.Body;

    /// <summary>The text of the recording name box.</summary>
    [ObservableProperty] private string _nameText = string.Empty;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(HasNameError))] private string _nameError = string.Empty;
    public bool HasNameError => NameError.Length > 0;

    /// <summary>Localised empty-name message, supplied by the view that owns the strings.</summary>
    [ObservableProperty] private string _nameEmptyMessage = string.Empty;

    /// <summary>Localised recorded-script summary with inline event and elapsed-time ranges.</summary>
    [ObservableProperty] private CountPhrase _recordingSummaryPhrase = CountPhrase.Empty;

    /// <summary>Passed to the editor's steps view to confirm a conversion to script.</summary>
    public Func<bool, bool>? ConfirmConvertToScript { get; set; }

    /// <summary>Asked before starting when capping is on and a listed recording counts toward the cap;
    /// yes deletes the oldest such recording and lets the start proceed.</summary>
    public Func<bool>? ConfirmDeleteOldestAtCap { get; set; }

    /// <summary>Shows the recorder's start confirmation when it is enabled in the settings.</summary>
    public Func<Task>? ShowStartConfirmationMessage { get; set; }

    /// <summary>Minimises the app's windows before recording starts.</summary>
    public Action? MinimizeWindows { get; set; }

    /// <summary>Restores the minimised windows when the start fails or the recording ends elsewhere.</summary>
    public Action? RestoreWindows { get; set; }

    public void RaiseElapsedChanged()
    {
        OnPropertyChanged(nameof(Elapsed));
        OnPropertyChanged(nameof(ElapsedText));
    }

    /// <summary>Reports why a Start request failed, for the view to show.</summary>
    public Action<RecorderStartOutcome>? StartFailed { get; set; }

    /// <summary>Reports why a Stop request failed before a recording could save, for the view to show.</summary>
    public Action<RecorderStopOutcome>? StopFailed { get; set; }

    /// <summary>Copies the shown recording body, delegated to the view.</summary>
    public Action<string>? CopyToClipboard { get; set; }

    /// <summary>Creates an action snippet from the selected recording and opens it.</summary>
    public Action<string, string, string>? CreateSnippetFromRecording { get; set; }

    public RecorderPageViewModel(
        IRecorderService service,
        IGeneralSettingsService generalSettingsService,
        IBuiltinCatalog catalog,
        AppShellState shellState)
    {
        _service = service;
        _generalSettingsService = generalSettingsService;
        _catalog = catalog;
        _shellState = shellState;
        _service.RecordingsChanged += OnRecordingsChanged;
        _service.StateChanged += OnStateChanged;
        _service.RecordingEndedElsewhere += OnRecordingEndedElsewhere;
    }

    [RelayCommand]
    private void CommitName()
    {
        if (SelectedRecording is not { } recording)
        {
            return;
        }
        string trimmed = NameText.Trim();
        if (trimmed.Length == 0 || trimmed == recording.Name)
        {
            NameText = recording.Name; // empty or unchanged: revert silently, never an error
            return;
        }
        // The new name is trimmed and differs from the old one. Renaming reloads the list, which
        // replaces the RecordingSummary objects.
        RecordingSummary renamed = _service.Rename(recording.Id, trimmed);

        // The rename reloads the list into fresh objects: re-point selection at the renamed
        // recording by its saved id.
        ObjectListItem? survivor = Items.FirstOrDefault(i => i.Tag is RecordingSummary s && s.Id == renamed.Id);
        // If the renamed recording isn't listed, the selection Refresh chose stands.
        if (survivor is not null)
        {
            SelectedItem = survivor;
        }
    }

    /// <summary>Set true once the first full load ran.</summary>
    public bool HasLoaded { get; private set; }

    [RelayCommand]
    private async Task LoadAsync()
    {
        Settings = await _generalSettingsService.LoadAsync();
        await _service.RefreshAsync();
        OnPropertyChanged(nameof(FolderPath));

        // Rebuild on the first load, or when the retention setting changed since the list was
        // last built, so the cap warnings follow the new setting.
        if (!HasLoaded || (int)(Settings?.General.MacroRecordingsRetentionCount ?? 0) != _listRetentionCount)
        {
            Refresh();
        }
        HasLoaded = true;
    }

    /// <summary>Refreshes the recordings and, before the first full load, only updates the count.</summary>
    public async Task LoadCountAsync()
    {
        await _service.RefreshAsync();
        // Before the first full load, only the count is updated and the list is left unbuilt.
        if (!HasLoaded)
        {
            RecordingCount = _service.CountRecordings();
        }
    }

    private bool CanStart() => !IsRecording && !IsStarting && !IsRecordingElsewhere;

    [RelayCommand(CanExecute = nameof(CanStart))]
    private async Task StartAsync()
    {
        // The global cap: once the recordings counting toward it reach the cap, starting asks
        // permission to delete the oldest — yes deletes that file now.
        uint cap = Settings?.General.MacroRecordingsRetentionCount ?? 0;
        List<RecordingSummary> recordings = [.. Items.Select(i => i.Tag).OfType<RecordingSummary>().Where(s => s.CountsTowardCap)];
        // A cap of 0 means no cap. The uint cap is compared against the count of cap-counted rows
        // only.
        if (cap > 0 && recordings.Count >= cap)
        {
            // A missing callback counts as a no, so starting at the cap never deletes without
            // confirmation.
            if (ConfirmDeleteOldestAtCap?.Invoke() != true)
            {
                return;
            }
            // Only one recording is deleted, even when the capped count already exceeds the cap.
            // If the page has loaded, the service's RecordingsChanged event rebuilds Items.
            _service.Delete(recordings[^1].Id); // newest-first: ^1 is the oldest
        }
        // When enabled, the confirmation is shown first; the app's windows are then minimised and
        // the optional delay passes before recording starts.
        if (Settings?.General.MacroRecordingStartConfirmationEnabled == true)
        {
            if (ShowStartConfirmationMessage is not null)
            {
                await ShowStartConfirmationMessage();
            }
            MinimizeWindows?.Invoke();
            // The == true check above guarantees that Settings is not null here.
            if (Settings.General.MacroRecordingStartConfirmationDelayMs > 0)
            {
                await Task.Delay((int)Settings.General.MacroRecordingStartConfirmationDelayMs);
            }
        }
        else
        {
            MinimizeWindows?.Invoke();
        }
        RecorderStartOutcome outcome = await _service.StartAsync();
        if (outcome != RecorderStartOutcome.Started)
        {
            // The windows were minimised before the start attempt, so they are brought back on any
            // outcome other than Started.
            RestoreWindows?.Invoke();
            StartFailed?.Invoke(outcome);
        }
    }

    private bool CanStop() => IsRecording;

    [RelayCommand(CanExecute = nameof(CanStop))]
    private async Task StopAsync()
    {
        RecordingStopResult stop = await _service.StopAsync();
        RecordingSummary? saved = stop.Saved;
        if (saved is not null)
        {
            // Rebuild the list, then select the new recording.
            Refresh();
            // If the saved recording isn't found in the rebuilt list, the selection Refresh chose
            // is kept.
            SelectedItem = Items.FirstOrDefault(i => i.Tag is RecordingSummary s && s.Id == saved.Id) ?? SelectedItem;
        }
        else if (stop.Outcome != RecorderStopOutcome.NotRecording)
        {
            StopFailed?.Invoke(stop.Outcome);
        }
    }

    private bool CanActOnSelection() => SelectedRecording is not null;

    [RelayCommand(CanExecute = nameof(CanActOnSelection))]
    private void Copy()
    {
        CopyToClipboard?.Invoke(CurrentBodyText);
    }

    [RelayCommand(CanExecute = nameof(CanActOnSelection))]
    private void CreateSnippet()
    {
        if (SelectedRecording is not { } recording)
        {
            return;
        }
        // The engine passed follows the editor's current mode. Without an editor it is "steps".
        CreateSnippetFromRecording?.Invoke(recording.Name, CurrentBodyText, Editor?.Steps?.IsScriptMode == true ? "script" : "steps");
    }

    [RelayCommand(CanExecute = nameof(CanActOnSelection))]
    private void Delete()
    {
        if (SelectedRecording is not { } recording)
        {
            return;
        }
        _service.Delete(recording.Id);
    }

    private void OnRecordingsChanged(object? sender, EventArgs e)
    {
        // Until LoadAsync has run, only the count is kept current and the list is not built.
        if (!HasLoaded)
        {
            RecordingCount = _service.CountRecordings();
            return;
        }

        Refresh();
    }

    private void OnRecordingEndedElsewhere(object? sender, EventArgs e) => RestoreWindows?.Invoke();

    private void OnStateChanged(object? sender, EventArgs e)
    {
        OnPropertyChanged(nameof(IsRecording));
        OnPropertyChanged(nameof(IsStarting));
        OnPropertyChanged(nameof(IsRecordingElsewhere));
        // CanStart and CanStop read the service's state, so the buttons are re-evaluated whenever
        // that state changes.
        StartCommand.NotifyCanExecuteChanged();
        StopCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// With nothing selected yet, the still-pending restored id is reported so it isn't lost.
    /// </summary>
    public PageSelection CaptureSelection() => new(SelectedRecording?.Id ?? _pendingSelectionId);

    /// <summary>
    /// The id is only stored here. The next Refresh selects it once it is listed.
    /// </summary>
    public void RestoreSelection(PageSelection selection) => _pendingSelectionId = selection.ItemId;

    private void Refresh()
    {
        // Falls back to the id from RestoreSelection while nothing is selected, so a remembered
        // selection survives the rebuild.
        string? previousId = SelectedRecording?.Id ?? _pendingSelectionId;
        Items.Clear();
        IReadOnlyList<RecordingSummary> recordings = _service.List();
        if (recordings.Count > 0)
        {
            // The pending id is kept through empty listings and dropped only once a real list has
            // been matched against it.
            _pendingSelectionId = null;
        }

        // The cap's warnings: rows of cap-counted recordings near the retention cap are flagged
        // (0 = no cap, never flags).
        int retentionCount = (int)(Settings?.General.MacroRecordingsRetentionCount ?? 0);
        // Remember the setting this list was built with, so LoadAsync can tell when it changed.
        _listRetentionCount = retentionCount;
        int cappedTotal = recordings.Count(s => s.CountsTowardCap);
        int cappedSeen = 0;
        ObjectListItem? selected = null;
        for (int i = 0; i < recordings.Count; i++)
        {
            RecordingSummary summary = recordings[i];
            // The list is newest-first, so cappedTotal - cappedSeen++ ranks each cap-counted row
            // from the oldest. Rows that don't count toward the cap neither warn nor advance the
            // counter. With 10 capped rows and a cap of 12, the total 10 reaches 12 - 4, so the
            // last five capped rows (ranks 5 to 1) warn.
            bool warns = summary.CountsTowardCap && IsNearRetentionCap(cappedTotal - cappedSeen++, cappedTotal, retentionCount);
            string summaryText = RecordingSummaryPhrase.Format(summary.EventCount, summary.Duration.TotalSeconds,
                Bidi.Ltr(summary.CreatedAt.LocalDateTime.ToString("g", System.Globalization.CultureInfo.CurrentCulture)));
            var item = new ObjectListItem(summary.Name, summaryText, tag: summary)
            {
                IssueSeverity = warns ? ConflictSeverity.Warn : null,
            };
            Items.Add(item);
            if (summary.Id == previousId)
            {
                selected = item;
            }
        }
        // If the previous id is gone, the first row is selected. An empty list gives null, which
        // also disposes the editor.
        SelectedItem = selected ?? Items.FirstOrDefault();
        RecordingCount = Items.Count;
        StartCommand.NotifyCanExecuteChanged();
    }

    /// <summary>True for one of the five oldest cap-counted recordings once the capped total is
    /// within four of <paramref name="retentionCount"/>; 0 disables the warning.</summary>
    private static bool IsNearRetentionCap(int rank1BasedFromOldest, int totalCount, int retentionCount)
        => retentionCount > 0 && totalCount >= retentionCount - 4 && rank1BasedFromOldest <= 5;

    // The list is the saved-recording identity: the name box shows the selection, the editor
    // shows its body.
    partial void OnSelectedItemChanged(ObjectListItem? value) => SelectedRecording = value?.Tag as RecordingSummary;

    partial void OnSelectedRecordingChanged(RecordingSummary? value)
    {
        // Each selection gets its own editor, so the previous one is disposed before it is
        // replaced.
        Editor?.Dispose();
        Editor = null;
        if (value is not null)
        {
            // A fresh editor per selection over the recording's saved steps body.
            var model = new ActionScriptModel { Engine = "steps", StepsBody = _service.ReadStepsBody(value.Id) };
            Editor = new ScriptBodyEditorViewModel(model, _catalog)
            {
                Steps = { ConfirmConvertToScript = ConfirmConvertToScript },
            };
        }
        // Editor has no change notification of its own, so the view is told here.
        OnPropertyChanged(nameof(Editor));
        OnPropertyChanged(nameof(CurrentBodyText));
        // Setting NameText runs OnNameTextChanged, which flags an empty name. The error is cleared
        // afterwards so that clearing the selection shows no empty-name error.
        NameText = value?.Name ?? string.Empty;
        NameError = string.Empty;
        CopyCommand.NotifyCanExecuteChanged();
        CreateSnippetCommand.NotifyCanExecuteChanged();
        DeleteCommand.NotifyCanExecuteChanged();
    }

    // Flags an empty name as it is typed; CommitName reverts an empty name on commit.
    partial void OnNameTextChanged(string value)
        => NameError = value.Trim().Length == 0 ? NameEmptyMessage : string.Empty;

    private string? _pendingSelectionId;

    /// <summary>The retention setting <see cref="Refresh"/> last built the list for; LoadAsync
    /// rebuilds the list when the setting no longer matches.</summary>
    private int _listRetentionCount;

    public void Dispose()
    {
        // Unsubscribing keeps the service's events from holding this page or calling into it after
        // disposal.
        _service.RecordingsChanged -= OnRecordingsChanged;
        _service.StateChanged -= OnStateChanged;
        _service.RecordingEndedElsewhere -= OnRecordingEndedElsewhere;
        Editor?.Dispose();
    }
}
