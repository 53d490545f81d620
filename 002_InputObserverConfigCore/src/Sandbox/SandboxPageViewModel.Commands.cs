/*
 * Drives the sandbox page's editable desktop and its runs. Commands add, copy, reorder and remove
 * layout windows, pick the trigger window, toggle the second screen and keep the message box
 * answers, and most of these edits end in OnLayoutEdited, which leaves any replay and redraws the
 * canvas. RunAsync saves state, builds a request from the current layout and body, awaits the
 * channel, and on any outcome other than compile errors, too large or unavailable it builds a
 * replayer and starts playback. Play, Pause, Step, Restart and Tick then move the playhead, and
 * each change of position goes through ShowFrame, which copies a recorded frame onto the canvas
 * windows, output lines, clipboard and message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;

namespace Input.Observer.Config.Core.Sandbox;

/// <summary>Window management, screens, replay and the run itself.</summary>
public sealed partial class SandboxPageViewModel
{
    // -------- windows ------------------------------------------------------

    [RelayCommand(CanExecute = nameof(CanAddWindow))]
    private void AddWindow()
    {
        // The new id is one above the highest id in use, so ids stay unique even after windows in
        // the middle were removed.
        var id = NextWindowId();
        // Cascades new windows 40 px apart, repeating after eight ids: id 3 gives offset 120 and a
        // window at (200, 180), while id 8 gives offset 0 and lands back at (80, 60).
        var offset = (int)(id % 8) * 40;
        // The size is capped at half the primary screen, so on 1920x1080 the window is 800 by 540,
        // because half the height (540) is below 600.
        SandboxWindowModel window = new(id)
        {
            Title = string.Format(CultureInfo.CurrentCulture, Words.NewWindowTitleFormat, id),
            ClassName = "SandboxWindow",
            ExeName = "app.exe",
            X = 80 + offset,
            Y = 60 + offset,
            Width = Math.Min(800, PrimaryWidth / 2),
            Height = Math.Min(600, PrimaryHeight / 2),
        };
        // Inserting at index 0 makes the window frontmost; the insert raises CollectionChanged,
        // which redraws through the constructor's handler.
        AddAtFront(window);
    }

    /// <summary>
    /// The limit is checked again on every add and remove, because AddAtFront and RemoveWindow call
    /// NotifyCanExecuteChanged on AddWindowCommand.
    /// </summary>
    private bool CanAddWindow() => Windows.Count < SandboxLimits.MaxWindows;

    [RelayCommand(CanExecute = nameof(CanActOnSelectedWindow))]
    private void DuplicateWindow()
    {
        var source = SelectedWindow;
        // The command's CanExecute only checks the selection, so the window limit has to be
        // checked here as well.
        if (source == null || !CanAddWindow()) return;
        // The copy starts from the source's data record, with a fresh id and an offset of 30 px
        // down and right; every other field is taken from the source.
        var copy = SandboxWindowModel.From(source.ToData() with { Id = NextWindowId(), X = source.X + 30, Y = source.Y + 30 });
        AddAtFront(copy);
    }

    [RelayCommand(CanExecute = nameof(CanActOnSelectedWindow))]
    private void RemoveWindow()
    {
        var window = SelectedWindow;
        if (window == null) return;
        // The index is read before removal so that the selection can move to whichever window
        // slides into the same slot.
        var index = Windows.IndexOf(window);
        // Unhooking first stops later changes to the removed model from counting as layout edits.
        window.PropertyChanged -= OnWindowChanged;
        Windows.Remove(window);
        if (ReferenceEquals(TriggerWindow, window))
        {
            // A removed trigger passes to the new front window, or to null when the list is now
            // empty; the assignment redraws through OnTriggerWindowChanged.
            TriggerWindow = Windows.FirstOrDefault();
        }
        // Clamping keeps the selection in range: removing index 2 of three windows leaves two, and
        // the selection becomes index Math.Min(2, 1) = 1, the new last window.
        SelectedWindow = Windows.Count == 0 ? null : Windows[Math.Min(index, Windows.Count - 1)];
        // With one window fewer, the add command may be enabled again.
        AddWindowCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Index 0 is the front, because AddAtFront inserts there and BuildRequest makes the first
    /// non-minimized window active, so moving forward means lowering the index.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanActOnSelectedWindow))]
    private void MoveWindowForward() => MoveSelected(-1);

    [RelayCommand(CanExecute = nameof(CanActOnSelectedWindow))]
    private void MoveWindowBackward() => MoveSelected(1);

    [RelayCommand(CanExecute = nameof(CanActOnSelectedWindow))]
    private void MakeTrigger()
    {
        var window = SelectedWindow;
        if (window != null) TriggerWindow = window;
    }

    private bool CanActOnSelectedWindow() => SelectedWindow != null;

    /// <summary>
    /// A move that would leave the list is ignored; for example, moving forward at index 0 targets
    /// -1 and nothing happens. A valid Move raises CollectionChanged and so redraws.
    /// </summary>
    private void MoveSelected(int delta)
    {
        var window = SelectedWindow;
        if (window == null) return;
        var index = Windows.IndexOf(window);
        var target = index + delta;
        if (target >= 0 && target < Windows.Count)
        {
            Windows.Move(index, target);
        }
    }

    private void AddAtFront(SandboxWindowModel window)
    {
        window.PropertyChanged += OnWindowChanged;
        Windows.Insert(0, window);
        // Only fills the trigger when there is none, so the first window added to an empty layout
        // becomes the trigger and later ones leave it alone.
        TriggerWindow ??= window;
        SelectedWindow = window;
        AddWindowCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// An empty list restarts numbering at FirstWindowId; otherwise, ids {1, 4, 2} give 5.
    /// </summary>
    private uint NextWindowId() => Windows.Count == 0 ? FirstWindowId : Windows.Max(w => w.Id) + 1;

    /// <summary>
    /// Called from the page with a canvas window id; an unknown id leaves the selection unchanged.
    /// </summary>
    public void SelectWindow(uint id)
    {
        var window = Windows.FirstOrDefault(w => w.Id == id);
        if (window != null) SelectedWindow = window;
    }

    /// <summary>
    /// Drags are ignored while a replay is shown and for minimized or maximized windows, matching
    /// the CanEdit rule in RefreshDesktop. Deltas are rounded with Math.Round, which rounds halves
    /// to even, so 2.5 becomes 2.
    /// </summary>
    public void MoveWindowBy(uint id, double dx, double dy)
    {
        if (IsReplaying) return;
        var window = Windows.FirstOrDefault(w => w.Id == id);
        if (window == null || window.State != SandboxWindowState.Normal) return;
        window.X += (int)Math.Round(dx);
        window.Y += (int)Math.Round(dy);
    }

    /// <summary>
    /// Resizing keeps every window at least 80 by 40: a width of 100 with dw of -50 becomes 80, not
    /// 50.
    /// </summary>
    public void ResizeWindowBy(uint id, double dw, double dh)
    {
        if (IsReplaying) return;
        var window = Windows.FirstOrDefault(w => w.Id == id);
        if (window == null || window.State != SandboxWindowState.Normal) return;
        window.Width = Math.Max(80, window.Width + (int)Math.Round(dw));
        window.Height = Math.Max(40, window.Height + (int)Math.Round(dh));
    }

    /// <summary>
    /// Any property change on any hooked window counts as a layout edit, which leaves the replay
    /// and redraws.
    /// </summary>
    private void OnWindowChanged(object sender, PropertyChangedEventArgs e)
    {
        OnLayoutEdited();
    }

    /// <summary>
    /// A new selection only moves the highlight; the layout itself is not redrawn.
    /// </summary>
    partial void OnSelectedWindowChanged(SandboxWindowModel value) => RefreshSelection();

    /// <summary>
    /// The trigger decides the canvas trigger marker and the start cursor, so changing it redraws
    /// the layout.
    /// </summary>
    partial void OnTriggerWindowChanged(SandboxWindowModel value) => OnLayoutEdited();

    // -------- screens ------------------------------------------------------

    [RelayCommand]
    private void AddScreen() => HasSecondScreen = true;

    [RelayCommand]
    private void RemoveScreen() => HasSecondScreen = false;

    /// <summary>
    /// Size and screen-count changes rebuild the Screens list before redrawing, because the canvas
    /// geometry depends on them.
    /// </summary>
    partial void OnPrimaryWidthChanged(int value) => OnScreensEdited();
    partial void OnPrimaryHeightChanged(int value) => OnScreensEdited();
    partial void OnHasSecondScreenChanged(bool value) => OnScreensEdited();
    partial void OnSecondWidthChanged(int value) => OnScreensEdited();
    partial void OnSecondHeightChanged(int value) => OnScreensEdited();
    /// <summary>
    /// Names and scales do not change the screen geometry, so they only redraw.
    /// </summary>
    partial void OnPrimaryNameChanged(string value) => OnLayoutEdited();
    partial void OnPrimaryScaleChanged(int value) => OnLayoutEdited();
    partial void OnSecondNameChanged(string value) => OnLayoutEdited();
    partial void OnSecondScaleChanged(int value) => OnLayoutEdited();

    // -------- clipboard and message boxes ------------------------------------

    partial void OnClipboardTextChanged(string value)
    {
        // ClipboardSummary is computed from ClipboardText, so its change has to be raised by hand.
        OnPropertyChanged(nameof(ClipboardSummary));
        OnLayoutEdited();
    }

    [RelayCommand(CanExecute = nameof(CanAddMessageBoxAnswer))]
    private void AddMessageBoxAnswer()
    {
        // A new answer repeats the last one in the list, or is Ok when the list is empty.
        var answer = MessageBoxAnswers.Count > 0
            ? MessageBoxAnswers[MessageBoxAnswers.Count - 1].Answer
            : SandboxMessageBoxAnswer.Ok;
        AddAnswer(answer);
    }

    private bool CanAddMessageBoxAnswer() => MessageBoxAnswers.Count < SandboxLimits.MaxMessageBoxAnswers;

    [RelayCommand]
    private void RemoveMessageBoxAnswer(SandboxAnswerItem item)
    {
        // The handler is only unhooked when the item was really in the list; the removal itself
        // renumbers the list and redraws through the CollectionChanged handler.
        if (item != null && MessageBoxAnswers.Remove(item))
        {
            item.PropertyChanged -= OnAnswerChanged;
        }
    }

    private void AddAnswer(SandboxMessageBoxAnswer answer)
    {
        SandboxAnswerItem item = new(answer);
        // Adding raises CollectionChanged, whose handler renumbers the items, updates the summary
        // and redraws.
        item.PropertyChanged += OnAnswerChanged;
        MessageBoxAnswers.Add(item);
    }

    private void OnAnswerChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only Answer counts as an edit, so setting Number during renumbering does not redraw once
        // per item.
        if (e.PropertyName == nameof(SandboxAnswerItem.Answer))
        {
            OnPropertyChanged(nameof(MessageBoxSummary));
            OnLayoutEdited();
        }
    }

    // -------- run ----------------------------------------------------------

    /// <summary>The text that is run: the steps body, or the script body in script mode.</summary>
    public string RunBody => IsScriptMode ? _script?.ScriptBody ?? string.Empty : StepsBody;

    [RelayCommand(CanExecute = nameof(CanRun))]
    private async Task RunAsync()
    {
        // Any earlier replay is left first, so the canvas is back on the layout before the new
        // request is built.
        ExitReplay();
        // The body size is checked here, before anything is saved or sent; the message is the same
        // one shown for the engine's TooLarge outcome.
        if (RunBody.Length > SandboxLimits.MaxBodyChars)
        {
            ShowStatus(string.Format(CultureInfo.CurrentCulture, Words.TooLargeFormat, SandboxLimits.MaxBodyChars), true);
            return;
        }
        // State is saved before every run.
        Persist();
        var request = BuildRequest();
        // IsRunning disables the run command through CanRun. The finally block clears it even when
        // the channel throws; the exception then propagates and the outcome switch is skipped.
        IsRunning = true;
        SandboxRunResult result;
        try
        {
            result = await _channel.RunAsync(request);
        }
        finally
        {
            IsRunning = false;
        }
        // Compile errors, too large and unavailable only show a status message. Every other
        // outcome, whether Ok or a failure, becomes a replay.
        switch (result.Outcome)
        {
            case SandboxRunOutcome.CompileErrors:
                ShowStatus(string.Join(Environment.NewLine, result.CompileMessages), true);
                break;
            case SandboxRunOutcome.TooLarge:
                ShowStatus(string.Format(CultureInfo.CurrentCulture, Words.TooLargeFormat, SandboxLimits.MaxBodyChars), true);
                break;
            case SandboxRunOutcome.Unavailable:
                ShowStatus(Words.EngineNoAnswer, true);
                break;
            default:
                // The result and engine are kept because ShowFrame and ShowOutcome read them
                // later, even after the editor's mode has changed.
                _lastRun = result;
                _lastRunEngine = request.Engine;
                _replayer = new(request, result.Events);
                ReplayLength = result.Events.Count;
                // IsReplaying must be set before Restart, because RefreshDesktop returns early
                // while it is true, so layout redraws no longer overwrite the recorded frames.
                IsReplaying = true;
                // The windows show the recorded run from here on and cannot be edited.
                foreach (var window in DesktopWindows)
                {
                    window.CanEdit = false;
                }
                // Restart shows frame 0 and starts playing at once.
                Restart();
                break;
        }
    }

    /// <summary>
    /// Runs cannot overlap; the command is disabled for as long as IsRunning is true.
    /// </summary>
    private bool CanRun() => !IsRunning;

    /// <summary>The run as the engine sees it: the screens, up to 16 windows, the clipboard
    /// and the message box answers.</summary>
    public SandboxRunRequest BuildRequest()
    {
        // Windows are sent in list order, front first, capped at the window limit. Their texts are
        // cut to MaxNameChars and their sizes are at least 1.
        var monitors = BuildMonitors();
        var windows = Windows.Take(SandboxLimits.MaxWindows).Select(w =>
            new SandboxWindowSpec(w.Id, Truncate(w.Title), Truncate(w.ClassName), Truncate(w.ExeName), new(w.X, w.Y, System.Math.Max(1, w.Width), System.Math.Max(1, w.Height)), w.State, w.Topmost)).ToList();
        // A minimized window accepts no input, so it cannot be where the run begins.
        var active = windows.FirstOrDefault(w => w.State != SandboxWindowState.Minimized)?.Id ?? 0;
        // The start cursor is worked out from the same monitors that are sent.
        var (cursorX, cursorY) = StartCursor(monitors);
        // Clipboard text beyond MaxClipboardChars is cut off rather than rejected.
        var clipboard = ClipboardText.Length <= SandboxLimits.MaxClipboardChars
            ? ClipboardText
            : ClipboardText[..SandboxLimits.MaxClipboardChars];
        var answers = MessageBoxAnswers.Take(SandboxLimits.MaxMessageBoxAnswers).Select(a => a.Answer).ToList();
        // The trigger id is 0 when there is no trigger window, and the active id is 0 when there
        // are no windows or every window is minimized.
        return new(RunBody, monitors, windows, TriggerWindow?.Id ?? 0, active,
            cursorX, cursorY, clipboard, answers,
            IsScriptMode ? SandboxEngine.Script : SandboxEngine.Steps);
    }

    /// <summary>The mouse starts in the middle of the trigger window, or of the primary screen
    /// when the trigger window is minimized or missing.</summary>
    private (int x, int y) StartCursor(IReadOnlyList<SandboxMonitorSpec> monitors)
    {
        if (TriggerWindow is { } trigger)
        {
            // The centre comes from the rect SandboxGeometry.ReportedRect gives for the window's
            // state on these monitors, not from its stored rect.
            var rect = SandboxGeometry.ReportedRect(trigger.Rect, trigger.State, monitors);
            if (trigger.State != SandboxWindowState.Minimized)
            {
                // Integer centre: a rect at (80, 60) sized 800 by 540 gives (480, 330).
                return (rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            }
        }
        // The fallback centres on the primary screen, which is (960, 540) on 1920x1080.
        return (PrimaryWidth / 2, PrimaryHeight / 2);
    }

    private List<SandboxMonitorSpec> BuildMonitors()
    {
        // The primary screen sits at the origin. Its work area is TaskbarHeight shorter and never
        // below 1, so a height of 1080 gives a work area 1032 high.
        List<SandboxMonitorSpec> list =
        [
            new(new(0, 0, PrimaryWidth, PrimaryHeight),
                new(0, 0, PrimaryWidth, System.Math.Max(1, PrimaryHeight - TaskbarHeight)), CutName(PrimaryName), DpiForScale(PrimaryScale)),
        ];
        if (HasSecondScreen)
        {
            // The second screen is placed right of the primary and aligned at the top; with a
            // 1920-wide primary its bounds start at x = 1920.
            list.Add(new(new(PrimaryWidth, 0, SecondWidth, SecondHeight),
                new(PrimaryWidth, 0, SecondWidth, System.Math.Max(1, SecondHeight - TaskbarHeight)), CutName(SecondName), DpiForScale(SecondScale)));
        }
        return list;
    }

    /// <summary>
    /// A null name becomes empty, and a name longer than MaxNameChars is cut to that length.
    /// </summary>
    private static string CutName(string text) => text?.Length > SandboxLimits.MaxNameChars ? text[..SandboxLimits.MaxNameChars] : text ?? string.Empty;
    private string DefaultScreenName(int index) =>
        string.Format(CultureInfo.CurrentCulture, Words.ScreenNameFormat, index + 1);
    /// <summary>
    /// A scale that is not in ScaleOptions, such as 110, falls back to 100.
    /// </summary>
    private int ValidScale(int percent) => ScaleOptions.Contains(percent) ? percent : 100;
    /// <summary>
    /// Unlike CutName, this handles no null; window texts reach it through BuildRequest.
    /// </summary>
    internal static string Truncate(string text) => text.Length <= SandboxLimits.MaxNameChars ? text : text[..SandboxLimits.MaxNameChars];
    // -------- replay -------------------------------------------------------

    [RelayCommand(CanExecute = nameof(CanPlay))]
    private void Play()
    {
        // Pressing play at the end starts again from frame 0; Restart sets IsPlaying itself.
        if (_replayer == null) return;
        if (ReplayPosition >= ReplayLength)
        {
            Restart();
            return;
        }
        IsPlaying = true;
    }

    /// <summary>
    /// Play is only offered while a replay is shown and paused.
    /// </summary>
    private bool CanPlay() => IsReplaying && !IsPlaying;

    [RelayCommand(CanExecute = nameof(CanPause))]
    private void Pause() => IsPlaying = false;

    private bool CanPause() => IsReplaying && IsPlaying;

    [RelayCommand(CanExecute = nameof(IsReplaying))]
    private void Step()
    {
        if (_replayer == null) return;
        IsPlaying = false;
        // Stepping moves to the next beat, not the next event.
        var target = _replayer.NextBeatPosition(ReplayPosition);
        _playheadMs = target == 0 ? 0 : _replayer.DisplayTimeMs(target - 1);
        ShowFrame(target);
    }

    [RelayCommand(CanExecute = nameof(IsReplaying))]
    private void Restart()
    {
        if (_replayer == null) return;
        // The status is cleared because ShowOutcome sets it once the end is reached.
        _playheadMs = 0;
        StatusMessage = string.Empty;
        ShowFrame(0);
        IsPlaying = true;
    }

    /// <summary>
    /// Called from the page while <see cref="IsPlaying"/> is true. Advances the playhead by the
    /// elapsed time scaled by the chosen speed.
    /// </summary>
    public void Tick(double elapsedMs)
    {
        // Playback speeds up time: with Speed at 2, a 16 ms tick moves the playhead by 32 ms. No
        // selected speed means 1.
        if (!IsPlaying || _replayer == null) return;
        _playheadMs += elapsedMs * (Speed?.Value ?? 1);
        var position = _replayer.PositionAt(_playheadMs);
        // The canvas is only redrawn when the playhead crosses into a new position.
        if (position != ReplayPosition)
        {
            ShowFrame(position);
        }
        // Reaching the total display time stops playback and forces the last frame, which also
        // shows the outcome.
        if (_playheadMs >= _replayer.TotalDisplayMs)
        {
            IsPlaying = false;
            // Rounding above can stop one step short; finish at the end of the run.
            ShowFrame(_replayer.EventCount);
        }
    }

    private void ShowFrame(int position)
    {
        if (_replayer == null) return;
        // ReplayPosition is read back from the replayer after Seek rather than taken from the
        // argument.
        var frame = _replayer.Seek(position);
        ReplayPosition = _replayer.Position;
        // The frame's window order gives the stacking: with three ids, the first gets ZIndex 3 and
        // the last gets 1.
        var ids = frame.Windows.Select(w => w.Id).ToList();
        foreach (var item in DesktopWindows)
        {
            var window = frame.Windows.FirstOrDefault(w => w.Id == item.Id);
            // Canvas windows that the frame does not contain are hidden.
            if (window == null)
            {
                item.IsShown = false;
                continue;
            }
            item.Title = window.Title;
            item.X = window.Rect.X;
            item.Y = window.Rect.Y;
            item.Width = window.Rect.Width;
            item.Height = window.Rect.Height;
            // Minimized, closed and hidden windows are simply not drawn during a replay, which is
            // why IsMinimized is cleared here.
            item.IsShown = window.State != SandboxWindowState.Minimized && !window.Closed && !window.Hidden;
            item.IsMinimized = false;
            item.IsMaximized = window.State == SandboxWindowState.Maximized;
            item.IsTopmost = window.Topmost;
            item.Text = window.Text;
            item.IsActive = window.Id == frame.ActiveId;
            item.ZIndex = ids.Count - ids.IndexOf(window.Id);
        }
        CursorX = frame.CursorX;
        CursorY = frame.CursorY;
        OutputLines.Clear();
        foreach (var line in frame.Printed) OutputLines.Add(line);
        ReplayClipboardFormat = frame.ClipboardFormat;
        ReplayClipboardText = frame.ClipboardText;
        ShownMessageBox = frame.MessageBox;
        var box = frame.MessageBox;
        // Each button of the shown box is listed, and the one the run answered is flagged.
        ShownMessageBoxButtons = box != null
            ? SandboxReplayMessageBox.ButtonsOf(box.Buttons)
                .Select(b => new SandboxMessageBoxButtonItem(b, b == box.Answer))
                .ToList()
            : [];
        var finished = ReplayPosition >= ReplayLength;
        // At the end of a run that did not end in Ok, the failed step is highlighted; otherwise
        // the highlight follows the frame's step. ushort.MaxValue means no step.
        var failedStep = finished && _lastRun is { Outcome: not SandboxRunOutcome.Ok } ? _lastRun.FailedStep : frame.StepIndex;
        if (_lastRunEngine == SandboxEngine.Script)
        {
            // The Steps panel is not shown for a script, so only the editor's line highlights.
            RunningStepIndex = -1;
            RunningLine = failedStep == ushort.MaxValue ? 0 : failedStep + 1;
        }
        else
        {
            // While the replay is running the step highlight follows it instead.
            RunningLine = 0;
            // The index is only used when the editor has that many steps, so a step outside the
            // steps list highlights nothing.
            RunningStepIndex = Editor is not null && failedStep != ushort.MaxValue && failedStep < Editor.Steps.Steps.Count
                ? failedStep : -1;
        }
        // The outcome message appears once the last position is shown.
        if (finished) ShowOutcome();
    }

    private void ShowOutcome()
    {
        var result = _lastRun;
        if (result == null) return;
        // Step numbers are shown 1-based, so FailedStep 2 appears as 3. The script engine uses the
        // line format and the steps engine the step format, and a run with no failed step uses the
        // no-step format.
        var line = result.Outcome switch
        {
            SandboxRunOutcome.Ok => Words.RunOk,
            SandboxRunOutcome.LimitReached => string.Format(CultureInfo.CurrentCulture, Words.RunLimitFormat, result.RuntimeError),
            _ => result.FailedStep != ushort.MaxValue
                ? string.Format(CultureInfo.CurrentCulture, _lastRunEngine == SandboxEngine.Script ? Words.RuntimeErrorLineFormat : Words.RuntimeErrorFormat, result.FailedStep + 1, result.RuntimeError)
                : string.Format(CultureInfo.CurrentCulture, Words.RuntimeErrorNoStepFormat, result.RuntimeError),
        };
        // A truncated recording adds a note on its own line.
        if (result.Truncated) line += Environment.NewLine + Words.Truncated;
        ShowStatus(line, result.Outcome != SandboxRunOutcome.Ok);
    }

    /// <summary>Leaves the replay and draws the layout again.</summary>
    private void ExitReplay()
    {
        // Does nothing outside a replay. Otherwise it resets every replay property, and it must
        // clear IsReplaying before RefreshDesktop, which would otherwise return early and leave
        // the recorded frame and the disabled CanEdit in place.
        if (!IsReplaying) return;
        IsPlaying = false;
        IsReplaying = false;
        _replayer = null;
        ReplayPosition = 0;
        ReplayLength = 0;
        RunningStepIndex = -1;
        RunningLine = 0;
        OutputLines.Clear();
        ShownMessageBox = null;
        ShownMessageBoxButtons = Array.Empty<SandboxMessageBoxButtonItem>();
        StatusMessage = string.Empty;
        RefreshDesktop();
    }

    private void ShowStatus(string message, bool isError)
    {
        // The error flag is set before the message, so the message is never shown with the
        // previous message's flag.
        StatusIsError = isError;
        StatusMessage = message;
    }

    // -------- layouts ------------------------------------------------------

    partial void OnSelectedLayoutChanged(SandboxLayoutItem oldValue, SandboxLayoutItem newValue)
    {
        // The outgoing layout is only captured when it is the one on screen; DeleteLayout clears
        // _shownLayout so that the screen is not written into a removed item.
        if (oldValue != null && ReferenceEquals(_shownLayout, oldValue))
        {
            CaptureCurrentLayout(oldValue);
        }
        if (newValue != null)
        {
            // The new layout's stored data replaces the screen, and only after that is it marked
            // as shown.
            ApplyLayout(newValue.Data);
            _shownLayout = newValue;
        }
        // Any rename in progress is abandoned, and the name box shows the new layout's name.
        LayoutNameText = newValue?.Name ?? string.Empty;
        IsRenamingLayout = false;
    }

    private void OnScreensEdited()
    {
        // While ApplyLayout is setting properties one by one, these handlers do nothing;
        // ApplyLayout redraws once at the end.
        if (_applyingLayout) return;
        RefreshScreens();
        OnLayoutEdited();
    }

    private void OnLayoutEdited()
    {
        if (_applyingLayout) return;
        // Any edit invalidates a shown replay, because the recorded run no longer matches the
        // layout.
        ExitReplay();
        RefreshDesktop();
    }
}
