/*
 * Holds the sandbox page's state: named layouts of screens, windows, clipboard text and message
 * box answers, a single script draft edited through ScriptBodyEditorViewModel, and the replay and
 * status properties the page binds to. Load must run first. It builds the option lists, reads the
 * layout store, creates the script and editor, and selects a layout, whose change handler applies
 * that layout to the editable properties; Persist does nothing before Load. The layout on screen
 * lives in those editable properties and is written back into its SandboxLayoutItem by
 * CaptureCurrentLayout before saving, switching or copying. RefreshScreens and RefreshDesktop turn
 * the state into canvas items, and the _applyingLayout flag stops them from running once per
 * property while a layout is being applied.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Sandbox;

public sealed partial class SandboxPageViewModel : ObservableObject, System.IDisposable
{
    /// <summary>The area at the bottom of a screen the taskbar covers.</summary>
    public const int TaskbarHeight = 48;

    /// <summary>The id the first window of a layout gets.</summary>
    private const uint FirstWindowId = 1;

    private readonly ISandboxChannel _channel;
    private readonly ISandboxLayoutStore _store;
    private readonly IBuiltinCatalog _catalog;
    /// <summary>The one script both engines run.</summary>
    private ActionScriptModel _script;
    /// <summary>
    /// Null outside a replay; RunAsync creates it and ExitReplay clears it, and the replay commands
    /// check it before doing anything.
    /// </summary>
    private SandboxReplayer _replayer;
    /// <summary>
    /// Kept from the last replayed run so that ShowFrame and ShowOutcome can report failures and
    /// choose the line or step highlight.
    /// </summary>
    private SandboxRunResult _lastRun;
    private SandboxEngine _lastRunEngine = SandboxEngine.Steps;
    /// <summary>
    /// Playback time in display milliseconds, already scaled by the chosen speed.
    /// </summary>
    private double _playheadMs;
    /// <summary>
    /// Makes Load run only once, and keeps Persist from saving defaults before anything has been
    /// loaded.
    /// </summary>
    private bool _loaded;
    /// <summary>
    /// True while ApplyLayout runs; OnLayoutEdited and OnScreensEdited skip their redraws while it
    /// is set.
    /// </summary>
    private bool _applyingLayout;
    /// <summary>
    /// The layout whose data is currently on screen. Inside the selection change handler it still
    /// names the old layout, and it is null after a delete.
    /// </summary>
    private SandboxLayoutItem _shownLayout;

    /// <summary>
    /// Empty until Load fills it.
    /// </summary>
    public IReadOnlyList<SandboxPanelOption> PanelOptions { get; private set; } = System.Array.Empty<SandboxPanelOption>();
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsStepsPanel), nameof(IsBeforeRunPanel))]
    private SandboxPanelOption _selectedPanelOption;
    /// <summary>
    /// Counts as the steps panel when nothing is selected.
    /// </summary>
    public bool IsStepsPanel => SelectedPanelOption?.Panel != SandboxPanel.BeforeRun;
    public bool IsBeforeRunPanel => !IsStepsPanel;

    [RelayCommand]
    private void ShowBeforeRunPanel()
    {
        SelectedPanelOption = PanelOptions.FirstOrDefault(o => o.Panel == SandboxPanel.BeforeRun);
    }

    /// <summary>
    /// Load formats its option labels from Words, so a replacement has to be set before Load to
    /// take effect.
    /// </summary>
    public SandboxWords Words { get; set; } = new();
    /// <summary>
    /// Only the starter layout uses these, and it raises them to at least 1024 by 768.
    /// </summary>
    public int DefaultScreenWidth { get; set; } = 1920;
    public int DefaultScreenHeight { get; set; } = 1080;

    public SandboxPageViewModel(
        ISandboxChannel channel,
        ISandboxLayoutStore store,
        IBuiltinCatalog catalog,
        AppShellState shellState)
    {
        _channel = channel;
        _store = store;
        _catalog = catalog;
        ShellState = shellState;
        // Any add, remove, move or clear of windows counts as a layout edit, unless a layout is
        // being applied.
        Windows.CollectionChanged += (_, _) => OnLayoutEdited();
        MessageBoxAnswers.CollectionChanged += (_, _) =>
        {
            // Answers are renumbered from 1 after every change, so removing the first of three
            // leaves numbers 1 and 2.
            for (var i = 0; i < MessageBoxAnswers.Count; i++) MessageBoxAnswers[i].Number = i + 1;
            // The count may have crossed the answer limit in either direction.
            AddMessageBoxAnswerCommand.NotifyCanExecuteChanged();
            OnPropertyChanged(nameof(MessageBoxSummary));
            OnLayoutEdited();
        };
    }

    public AppShellState ShellState { get; }
    public ObservableCollection<SandboxLayoutItem> Layouts { get; } = [];

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(DeleteLayoutCommand))]
    private SandboxLayoutItem _selectedLayout;

    [ObservableProperty]
    private string _layoutNameText = string.Empty;
    [ObservableProperty]
    private bool _isRenamingLayout;

    /// <summary>Loads the saved layouts. Creates one, a window per kind, when there are none.</summary>
    public void Load()
    {
        // Repeated calls return at once, so the option lists and event hooks are only set up once.
        if (_loaded) return;
        _loaded = true;
        // Fixed speeds from half speed to four times; index 1, normal speed, is selected.
        SpeedOptions = new[] { 0.5, 1d, 2d, 4d }
            .Select(v => new SandboxSpeedOption(v, string.Format(CultureInfo.CurrentCulture, Words.SpeedFormat, v)))
            .ToList();
        // These lists are plain properties, so their change is raised by hand.
        OnPropertyChanged(nameof(SpeedOptions));
        Speed = SpeedOptions[1];
        PanelOptions =
        [
            new(SandboxPanel.Steps, Words.StepsPanel),
            new(SandboxPanel.BeforeRun, Words.BeforeRunPanel),
        ];
        OnPropertyChanged(nameof(PanelOptions));
        SelectedPanelOption = PanelOptions[0];
        EngineOptions =
        [
            new(SandboxEngine.Steps, Words.StepsEngine),
            new(SandboxEngine.Script, Words.ScriptEngine),
        ];
        OnPropertyChanged(nameof(EngineOptions));
        var document = _store.Load();
        // The switcher cannot tell layouts with the same name apart, so only the first one
        // saved under each name is kept.
        var loaded = (document.Layouts ?? [])
            .Where(l => !string.IsNullOrWhiteSpace(l.Name))
            .GroupBy(l => l.Name, System.StringComparer.CurrentCultureIgnoreCase)
            .Select(g => g.First())
            .ToList();
        // When the store holds no layout with a usable name, one starter layout is created so that
        // Layouts is never empty.
        if (loaded.Count == 0)
        {
            loaded.Add(StarterLayout());
        }
        foreach (var layout in loaded)
        {
            Layouts.Add(new(layout));
        }
        // A saved script engine is only kept in Advanced mode. A missing steps draft gets the
        // starter steps, while an empty one stays empty.
        _script = new()
        {
            Engine = document.DraftEngine == SandboxEngine.Script && ShellState.IsAdvancedMode ? "script" : "steps",
            StepsBody = document.DraftStepsBody ?? StarterSteps(),
            ScriptBody = document.DraftScriptBody ?? string.Empty,
        };
        // Edits made through the editor reach this view model via OnScriptChanged, which leaves
        // any replay.
        _script.PropertyChanged += OnScriptChanged;
        // The editor works on the same script object that RunBody, StepsBody and Persist read.
        Editor = new(_script, _catalog, null);
        // The conversion prompt is forwarded to the page's callback; with no callback set, the
        // answer is false.
        Editor.Steps.ConfirmConvertToScript = isRecording => ConfirmConvertToScript?.Invoke(isRecording) ?? false;
        OnPropertyChanged(nameof(Editor));
        OnPropertyChanged(nameof(IsScriptMode));
        OnPropertyChanged(nameof(SelectedEngineOption));
        ShellState.PropertyChanged += OnShellStateChanged;
        // Selecting a layout runs OnSelectedLayoutChanged, which applies it. The saved name must
        // match exactly here, though loading ignored case when it dropped duplicates; an unmatched
        // name falls back to the first layout.
        SelectedLayout = Layouts.FirstOrDefault(l => l.Name == document.SelectedLayout) ?? Layouts[0];
    }

    /// <summary>Saves the layouts and the draft script. The layout on screen is captured first.</summary>
    public void Persist()
    {
        // Before Load there is nothing to capture, and saving would overwrite the store with
        // defaults.
        if (!_loaded) return;
        // Flush the layout being edited before saving.
        CaptureCurrentLayout();
        // Saves every layout together with the selected name, both drafts and the current engine.
        _store.Save(new(
            [.. Layouts.Select(l => l.ToData())],
            SelectedLayout?.Name,
            StepsBody,
            _script?.ScriptBody,
            IsScriptMode ? SandboxEngine.Script : SandboxEngine.Steps));
    }

    public void Dispose()
    {
        // Both handlers are hooked in Load after _script is created, so a non-null script means
        // both need unhooking.
        if (_script != null)
        {
            _script.PropertyChanged -= OnScriptChanged;
            ShellState.PropertyChanged -= OnShellStateChanged;
        }
        Editor?.Dispose();
    }

    /// <summary>Writes what is on screen back into a layout, the shown one by default, so
    /// switching between layouts does not lose it.</summary>
    private void CaptureCurrentLayout(SandboxLayoutItem item = null)
    {
        // With no argument the shown layout is captured; with neither an argument nor a shown
        // layout, nothing happens.
        item ??= _shownLayout;
        if (item == null) return;
        // The item keeps its name; everything else is replaced by what is on screen.
        item.Data = new(
            item.Name,
            PrimaryWidth,
            PrimaryHeight,
            HasSecondScreen,
            SecondWidth,
            SecondHeight,
            [.. Windows.Select(w => w.ToData())],
            TriggerWindow?.Id ?? 0,
            ClipboardText,
            [.. MessageBoxAnswers.Select(a => a.Answer)],
            PrimaryName,
            PrimaryScale,
            SecondName,
            SecondScale);
    }

    private void ApplyLayout(SandboxLayoutData layout)
    {
        // The flag makes the per-property handlers skip their redraws, and the finally block
        // clears it even when applying fails.
        _applyingLayout = true;
        try
        {
            // Leaving the replay first puts the canvas back in layout mode before it is rebuilt.
            ExitReplay();
            // The old windows are unhooked before the clear, so their later changes are not taken
            // as edits.
            foreach (var window in Windows)
            {
                window.PropertyChanged -= OnWindowChanged;
            }
            Windows.Clear();
            // Screens are at least 320 by 240, whatever the saved data holds.
            PrimaryWidth = System.Math.Max(320, layout.PrimaryWidth);
            PrimaryHeight = System.Math.Max(240, layout.PrimaryHeight);
            HasSecondScreen = layout.HasSecondScreen;
            SecondWidth = System.Math.Max(320, layout.SecondWidth);
            SecondHeight = System.Math.Max(240, layout.SecondHeight);
            // A missing name gets the numbered default, 1-based, so the second screen's default is
            // formatted with 2.
            PrimaryName = CutName(layout.PrimaryName ?? DefaultScreenName(0));
            SecondName = CutName(layout.SecondName ?? DefaultScreenName(1));
            PrimaryScale = ValidScale(layout.PrimaryScale);
            SecondScale = ValidScale(layout.SecondScale);
            var ids = new HashSet<uint>();
            foreach (var data in layout.Windows ?? [])
            {
                // Windows with id 0, repeated ids and windows beyond the limit are skipped: ids
                // [0, 2, 2, 5] load as 2 and 5.
                if (data.Id == 0 || !ids.Add(data.Id) || Windows.Count >= SandboxLimits.MaxWindows) continue;
                // Sizes are raised to at least 1, and states that are not defined become Normal.
                var model = SandboxWindowModel.From(data with
                {
                    Width = System.Math.Max(1, data.Width),
                    Height = System.Math.Max(1, data.Height),
                    State = System.Enum.IsDefined(data.State) ? data.State : SandboxWindowState.Normal,
                });
                model.PropertyChanged += OnWindowChanged;
                Windows.Add(model);
            }
            // The saved trigger is found by id, and the first window takes its place when that id
            // is missing.
            TriggerWindow = Windows.FirstOrDefault(w => w.Id == layout.TriggerId) ?? Windows.FirstOrDefault();
            SelectedWindow = Windows.FirstOrDefault();
            var text = layout.ClipboardText ?? string.Empty;
            ClipboardText = text.Length <= SandboxLimits.MaxClipboardChars ? text : text[..SandboxLimits.MaxClipboardChars];
            // The old answers are unhooked before the clear, just as the windows are.
            foreach (var item in MessageBoxAnswers)
            {
                item.PropertyChanged -= OnAnswerChanged;
            }
            MessageBoxAnswers.Clear();
            // Undefined answers are dropped before the limit is applied, so they do not take up
            // places.
            foreach (var answer in (layout.MessageBoxAnswers ?? [])
                         .Where(a => System.Enum.IsDefined(a))
                         .Take(SandboxLimits.MaxMessageBoxAnswers))
            {
                AddAnswer(answer);
            }
        }
        finally
        {
            _applyingLayout = false;
        }
        // Both redraws run after the flag is cleared, so each happens exactly once.
        RefreshScreens();
        RefreshDesktop();
    }

    [RelayCommand]
    private void AddLayout()
    {
        // The current screen is captured first, so the copy includes unsaved edits to the selected
        // layout.
        CaptureCurrentLayout();
        // The new layout copies the selected one, or the starter layout when none is selected, and
        // gets a name not already in use.
        SandboxLayoutItem item = new((SelectedLayout?.ToData() ?? StarterLayout()) with { Name = UniqueLayoutName() });
        Layouts.Add(item);
        // The selection change captures the old layout and applies the copy.
        SelectedLayout = item;
        DeleteLayoutCommand.NotifyCanExecuteChanged();
    }

    [RelayCommand(CanExecute = nameof(CanDeleteLayout))]
    private void DeleteLayout()
    {
        var item = SelectedLayout;
        // The last layout cannot be deleted.
        if (item == null || Layouts.Count <= 1) return;
        var index = Layouts.IndexOf(item);
        // Clearing _shownLayout means the selection change will not capture the screen into the
        // removed item; the next layout is then applied as it was stored.
        _shownLayout = null;
        Layouts.Remove(item);
        // Selection stays at the same index or moves to the new last one: deleting index 2 of
        // three selects index 1.
        SelectedLayout = Layouts[System.Math.Min(index, Layouts.Count - 1)];
        DeleteLayoutCommand.NotifyCanExecuteChanged();
    }

    private bool CanDeleteLayout() => Layouts.Count > 1;

    [RelayCommand]
    private void CommitLayoutName()
    {
        var item = SelectedLayout;
        if (item == null) return;
        var name = LayoutNameText.Trim();
        // Layout names are how the switcher picks one, so they stay unique the way copies do.
        var taken = Layouts.Any(l => l != item
            && string.Equals(l.Name, name, System.StringComparison.CurrentCultureIgnoreCase));
        // Names are trimmed; an empty name or one already used by another layout, ignoring case,
        // keeps the old name, and the box is reset to whichever name remains.
        if (name.Length > 0 && !taken) item.Name = name;
        LayoutNameText = item.Name;
        IsRenamingLayout = false;
    }

    [RelayCommand]
    private void BeginRenameLayout()
    {
        LayoutNameText = SelectedLayout?.Name ?? string.Empty;
        // Renaming only starts when a layout is selected.
        IsRenamingLayout = SelectedLayout != null;
    }

    [RelayCommand]
    private void CancelRenameLayout()
    {
        LayoutNameText = SelectedLayout?.Name ?? string.Empty;
        IsRenamingLayout = false;
    }

    private string UniqueLayoutName()
    {
        // Starts at the count plus one, so with two layouts it tries 3, then 4 if that name is
        // taken.
        var n = Layouts.Count + 1;
        while (true)
        {
            var name = string.Format(CultureInfo.CurrentCulture, Words.NewLayoutNameFormat, n);
            if (!Layouts.Any(l => string.Equals(l.Name, name, System.StringComparison.CurrentCultureIgnoreCase))) return name;
            n++;
        }
    }

    /// <summary>
    /// Defaults in effect until the first layout is applied.
    /// </summary>
    [ObservableProperty] private int _primaryWidth = 1920;
    [ObservableProperty] private int _primaryHeight = 1080;
    [ObservableProperty] private bool _hasSecondScreen;
    [ObservableProperty] private int _secondWidth = 1920;
    [ObservableProperty] private int _secondHeight = 1080;
    [ObservableProperty] private string _primaryName = string.Empty;
    [ObservableProperty] private int _primaryScale = 100;
    /// <summary>
    /// ValidScale accepts only these percentages.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ScaleOptions { get; } =
        [100, 125, 150, 175, 200, 225, 250, 300, 350, 400, 450, 500];
    [ObservableProperty] private string _secondName = string.Empty;
    [ObservableProperty] private int _secondScale = 100;
    public IReadOnlyList<SandboxEngineOption> EngineOptions { get; private set; } = System.Array.Empty<SandboxEngineOption>();
    public ObservableCollection<SandboxWindowModel> Windows { get; } = [];

    /// <summary>
    /// A new selection re-evaluates every command that acts on the selected window.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasSelectedWindow), nameof(SelectedIsTrigger))]
    [NotifyCanExecuteChangedFor(
        nameof(DuplicateWindowCommand),
        nameof(RemoveWindowCommand),
        nameof(MoveWindowForwardCommand),
        nameof(MoveWindowBackwardCommand),
        nameof(MakeTriggerCommand))]
    private SandboxWindowModel _selectedWindow;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SelectedIsTrigger))]
    private SandboxWindowModel _triggerWindow;

    public bool HasSelectedWindow => SelectedWindow != null;
    /// <summary>
    /// True only when a window is selected and it is the trigger.
    /// </summary>
    public bool SelectedIsTrigger => SelectedWindow != null && ReferenceEquals(SelectedWindow, TriggerWindow);
    public IReadOnlyList<SandboxWindowState> WindowStates { get; } =
        [SandboxWindowState.Normal, SandboxWindowState.Minimized, SandboxWindowState.Maximized];

    [ObservableProperty] private string _clipboardText = string.Empty;

    /// <summary>
    /// Line breaks are shown as spaces, so the summary stays on one line.
    /// </summary>
    public string ClipboardSummary => string.Format(CultureInfo.CurrentCulture,
        Words.ClipboardSummaryFormat, ClipboardText.Length == 0 ? Words.ClipboardEmpty : ClipboardText.ReplaceLineEndings(" "));

    /// <summary>The scripted answers the run gives to message boxes.</summary>
    public ObservableCollection<SandboxAnswerItem> MessageBoxAnswers { get; } = [];
    public IReadOnlyList<SandboxMessageBoxAnswer> AnswerOptions { get; } =
    [
        SandboxMessageBoxAnswer.Ok,
        SandboxMessageBoxAnswer.Cancel,
        SandboxMessageBoxAnswer.Yes,
        SandboxMessageBoxAnswer.No,
        SandboxMessageBoxAnswer.Retry,
        SandboxMessageBoxAnswer.Abort,
        SandboxMessageBoxAnswer.Ignore,
    ];

    /// <summary>
    /// Answers are named through Words.AnswerNames, with the enum name used for any answer it
    /// lacks.
    /// </summary>
    public string MessageBoxSummary => string.Format(CultureInfo.CurrentCulture, Words.MessageBoxSummaryFormat,
        MessageBoxAnswers.Count == 0
            ? Words.MessageBoxSummaryDefault
            : string.Join(Words.ListSeparator, MessageBoxAnswers.Select(a =>
                Words.AnswerNames.TryGetValue(a.Answer, out var name) ? name : a.Answer.ToString())));

    public ObservableCollection<SandboxScreenItem> Screens { get; } = [];
    public ObservableCollection<SandboxDesktopWindow> DesktopWindows { get; } = [];

    /// <summary>
    /// Set by RefreshScreens from the screen bounds.
    /// </summary>
    [ObservableProperty] private int _desktopWidth = 1920;
    [ObservableProperty] private int _desktopHeight = 1080;
    [ObservableProperty] private int _canvasWidth = 1920;
    /// <summary>
    /// The horizontal space between the desktop and the add-screen placeholder.
    /// </summary>
    public const int AddScreenGap = 40;
    [ObservableProperty] private int _addScreenX;
    [ObservableProperty] private int _addScreenWidth;
    [ObservableProperty] private int _cursorX;
    [ObservableProperty] private int _cursorY;

    public IReadOnlyList<SandboxSpeedOption> SpeedOptions { get; private set; } = System.Array.Empty<SandboxSpeedOption>();

    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(RunCommand))]
    private bool _isRunning;
    /// <summary>
    /// Entering and leaving a replay re-evaluates all four replay commands.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(PlayCommand), nameof(PauseCommand), nameof(StepCommand), nameof(RestartCommand))]
    private bool _isReplaying;
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(PlayCommand), nameof(PauseCommand))]
    private bool _isPlaying;
    [ObservableProperty] private SandboxSpeedOption _speed;
    /// <summary>
    /// -1 means no step is highlighted.
    /// </summary>
    [ObservableProperty] private int _runningStepIndex = -1;
    [ObservableProperty] private int _runningLine;
    [ObservableProperty] private int _replayPosition;
    [ObservableProperty] private int _replayLength;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasStatus))]
    private string _statusMessage = string.Empty;
    [ObservableProperty] private bool _statusIsError;
    public ObservableCollection<string> OutputLines { get; } = [];
    [ObservableProperty] private SandboxClipboardFormat _replayClipboardFormat;
    [ObservableProperty] private string _replayClipboardText = string.Empty;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasShownMessageBox))]
    private SandboxReplayMessageBox _shownMessageBox;
    [ObservableProperty] private IReadOnlyList<SandboxMessageBoxButtonItem> _shownMessageBoxButtons = System.Array.Empty<SandboxMessageBoxButtonItem>();

    public bool HasStatus => StatusMessage.Length > 0;
    public bool HasShownMessageBox => ShownMessageBox != null;

    /// <summary>
    /// False until Load has created the editor.
    /// </summary>
    public bool IsScriptMode => Editor?.Steps.IsScriptMode ?? false;

    public SandboxEngineOption SelectedEngineOption
    {
        // Null until Load fills EngineOptions.
        get => EngineOptions.FirstOrDefault(o => o.Engine == (IsScriptMode ? SandboxEngine.Script : SandboxEngine.Steps));
        set
        {
            // The setter only passes the choice to the editor; the change notification for this
            // property comes from OnScriptChanged when the script's Engine changes.
            if (value is not null && Editor is not null)
            {
                Editor.Steps.ExecutionMode = value.Engine == SandboxEngine.Script ? "script" : "steps";
            }
        }
    }

    private void OnShellStateChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a switch out of Advanced mode while in script mode forces the steps form.
        if (e.PropertyName == nameof(AppShellState.IsAdvancedMode) && !ShellState.IsAdvancedMode && IsScriptMode)
        {
            // The script form is only offered in Advanced mode.
            Editor!.Steps.ExecutionMode = "steps";
        }
    }

    private void OnScriptChanged(object sender, PropertyChangedEventArgs e)
    {
        // Any change to a body or to the engine leaves the replay, because the recorded run no
        // longer matches the text.
        switch (e.PropertyName)
        {
            case nameof(ActionScriptModel.StepsBody):
                ExitReplay();
                OnPropertyChanged(nameof(StepsBody));
                break;
            case nameof(ActionScriptModel.ScriptBody):
                ExitReplay();
                break;
            case nameof(ActionScriptModel.Engine):
                ExitReplay();
                StatusMessage = string.Empty;
                OnPropertyChanged(nameof(IsScriptMode));
                OnPropertyChanged(nameof(SelectedEngineOption));
                break;
        }
    }

    /// <summary>Asks the user to confirm a conversion to script.</summary>
    public System.Func<bool, bool> ConfirmConvertToScript { get; set; }

    public System.Action<string> CopyToClipboard { get; set; }
    public System.Action<string, string, string> CreateSnippet { get; set; }
    /// <summary>
    /// The device path is built from a 1-based index, so index 0 gives SANDBOX\SCREEN1.
    /// </summary>
    public static string DevicePathFor(int index) => @"SANDBOX\SCREEN" + (index + 1).ToString(CultureInfo.InvariantCulture);
    /// <summary>
    /// A scale becomes a DPI relative to 96: 150 gives 144 and 125 gives 120, clamped to the
    /// SandboxLimits range.
    /// </summary>
    public static int DpiForScale(int percent) => System.Math.Clamp((int)System.Math.Round(96 * percent / 100d), SandboxLimits.MinDpi, SandboxLimits.MaxDpi);

    public ScriptBodyEditorViewModel Editor {get;private set;}
    public string StepsBody => _script?.StepsBody ?? string.Empty;

    [RelayCommand]
    private void EditLayout()
    {
        ExitReplay();
    }

    [RelayCommand]
    private void CopySteps()
    {
        // Copies the text that would be run, steps or script depending on the mode.
        CopyToClipboard?.Invoke(RunBody);
    }

    [RelayCommand]
    private void SaveAsSnippet()
    {
        // The snippet gets the run body and the engine name in the same lowercase form as
        // ExecutionMode.
        CreateSnippet?.Invoke(Words.SnippetName, RunBody, IsScriptMode ? "script" : "steps");
    }

    private void RefreshScreens()
    {
        // The taskbar height of each screen item is the gap between its bounds and its work area.
        Screens.Clear();
        foreach (var monitor in BuildMonitors())
        {
            Screens.Add(new(monitor.Bounds.X, monitor.Bounds.Y, monitor.Bounds.Width, monitor.Bounds.Height,
                monitor.Bounds.Height - monitor.WorkArea.Height));
        }
        // The desktop spans the outer edges of the screens: a 1920x1080 primary and a 1280x1024
        // second screen give 3200 by 1080.
        DesktopWidth = Screens.Max(s => s.X + s.Width);
        DesktopHeight = Screens.Max(s => s.Y + s.Height);
        AddScreenX = DesktopWidth + AddScreenGap;
        // With one screen, room is left to the right for a placeholder at least 320 wide, two
        // fifths of the primary width: for 1920 that is 768 wide at x = 1960, so the canvas is
        // 2728 wide.
        AddScreenWidth = HasSecondScreen ? 0 : System.Math.Max(320, PrimaryWidth * 2 / 5);
        CanvasWidth = HasSecondScreen ? DesktopWidth : AddScreenX + AddScreenWidth;
    }

    /// <summary>Redraws the canvas windows from the layout.
    /// Replaying draws the recorded desktop instead.</summary>
    private void RefreshDesktop()
    {
        // During a replay, ShowFrame owns the canvas windows.
        if (IsReplaying) return;
        var monitors = BuildMonitors();
        // Canvas windows are matched to layout windows by id: stale ones are removed and new ones
        // are added before the shared update below.
        foreach (var stale in DesktopWindows.Where(d => Windows.All(w => w.Id != d.Id)).ToList())
        {
            DesktopWindows.Remove(stale);
        }
        foreach (var window in Windows.Where(w => DesktopWindows.All(d => d.Id != w.Id)))
        {
            DesktopWindows.Add(new(window.Id));
        }
        // The active window follows the same rule as BuildRequest: the first window in the list
        // that is not minimized.
        var active = Windows.FirstOrDefault(w => w.State != SandboxWindowState.Minimized)?.Id ?? 0;
        // Topmost windows stack above the rest, each group in list order: [A, B (topmost), C]
        // gives B, A, C with ZIndex 3, 2 and 1.
        var order = Windows.Where(w => w.Topmost).Concat(Windows.Where(w => !w.Topmost)).Select(w=>w.Id).ToList();
        foreach (var drawn in DesktopWindows)
        {
            var model = Windows.First(w => w.Id == drawn.Id);
            var minimized = model.State == SandboxWindowState.Minimized;
            // Minimized windows are drawn at their stored rect; the others are drawn where
            // ReportedRect places them for their state.
            var rect = minimized ? model.Rect : SandboxGeometry.ReportedRect(model.Rect, model.State, monitors);
            drawn.Title = model.Title;
            drawn.ExeName = model.ExeName;
            drawn.X = rect.X;
            drawn.Y = rect.Y;
            drawn.Width = rect.Width;
            drawn.Height = rect.Height;
            drawn.IsShown = true;
            drawn.IsMinimized = minimized;
            drawn.IsMaximized = model.State == SandboxWindowState.Maximized;
            drawn.IsTopmost = model.Topmost;
            drawn.Text = string.Empty;
            drawn.IsActive = model.Id == active;
            drawn.IsTrigger = ReferenceEquals(model, TriggerWindow);
            drawn.ZIndex = order.Count - order.IndexOf(model.Id);
            // Only Normal windows can be dragged, matching the checks in MoveWindowBy and
            // ResizeWindowBy.
            drawn.CanEdit = model.State == SandboxWindowState.Normal;
        }
        // The cursor shows where the run will start.
        var start = StartCursor(monitors);
        CursorX = start.x;
        CursorY = start.y;
        RefreshSelection();
    }

    private void RefreshSelection()
    {
        foreach (var d in DesktopWindows)
        {
            d.IsSelected = SelectedWindow?.Id == d.Id;
        }
    }

    /// <summary>
    /// The starter screen is at least 1024 by 768, and its windows take 60 percent of it, capped at
    /// 900 by 620. On 1920x1080 they are 900 by 620, and the third sits 80 px from the right edge
    /// at x = 940.
    /// </summary>
    private SandboxLayoutData StarterLayout(){
        var width = System.Math.Max(1024, DefaultScreenWidth);
        var height = System.Math.Max(768, DefaultScreenHeight);
        var windowWidth = System.Math.Min(900, width * 6 / 10);
        var windowHeight = System.Math.Min(620, height * 6 / 10);
        return new(
            Name: Words.DefaultLayoutName,
            PrimaryWidth: width,
            PrimaryHeight: height,
            HasSecondScreen: false,
            SecondWidth: 1920,
            SecondHeight: 1080,
            Windows:
            [
                new(1, Words.StarterEditorTitle, "Notepad", "notepad.exe", 80, 60, windowWidth, windowHeight),
                new(2, Words.StarterFolderTitle, "CabinetWClass", "explorer.exe", 260, 160, windowWidth, windowHeight),
                new(3, Words.StarterBrowserTitle, "Chrome_WidgetWin_1", "chrome.exe",
                    width - windowWidth - 80, 100, windowWidth, windowHeight),
            ],
            TriggerId: 1,
            ClipboardText: null,
            MessageBoxAnswers: null,
            PrimaryName: null,
            PrimaryScale: 100,
            SecondName: null,
            SecondScale: 100);
    }

    private string StarterSteps()
    {
        // Escaped for a TOML basic string.
        var typed = Words.StarterTypedText.Replace("\\", "\\\\").Replace("\"", "\\\"");
        // Six steps, lines joined with a newline and a blank line after each step.
        return string.Join("\n",
        [
            "[[steps]]", "id = 1", "op = \"set\"", "local = \"window\"", "call = { fn = \"ContextGetWindow\", args = [] }", "",
            "[[steps]]", "id = 2", "op = \"call\"", "fn = \"WindowMaximize\"", "args = [\"$window\"]", "",
            "[[steps]]", "id = 3", "op = \"call\"", "fn = \"UtilityWait\"", "args = [500]", "",
            "[[steps]]", "id = 4", "op = \"call\"", "fn = \"KeyboardTypeText\"", $"args = [\"{typed}\"]", "",
            "[[steps]]", "id = 5", "op = \"call\"", "fn = \"UtilityWait\"", "args = [500]", "",
            "[[steps]]", "id = 6", "op = \"call\"", "fn = \"WindowRestore\"", "args = [\"$window\"]", "",
        ]);
    }
}
