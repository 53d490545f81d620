// One log's whole lifetime: the final state plus every state before it, regenerated from the
// events instead of stored per event. Pure: no clock, no file I/O. Decisions the view should not
// have to make — beat merging, the 1.5 s message-box stay — sit here with the state they describe.
namespace Input.Observer.Config.Core.Sandbox;

public sealed class SandboxReplayer
{
    /// Hold on every event, the rhythm the one-file player uses.
    public const int ActionBeatMs = 350;
    /// A MessageBox holds its frame this long before whatever follows it.
    public const int MessageBoxHoldMs = 1500;

    private readonly SandboxRunRequest _start;
    private readonly IReadOnlyList<SandboxEvent> _events;
    /// <see cref="DisplayTimeMs" />, precomputed: the scale and the playhead mapping read it per
    /// event.
    private readonly int[] _displayTimes;

    private Dictionary<uint, SandboxReplayWindow> _windows = new();
    private List<uint> _zOrder = [];
    private uint _activeId;
    private int _cursorX;
    private int _cursorY;
    private List<string> _printed = [];
    private SandboxClipboardFormat _clipboardFormat;
    private string _clipboardText = string.Empty;
    /// How many of <see cref="_events" /> are applied; forward is applying more, backward is
    /// resetting and replaying.
    private int _applied;

    public SandboxReplayer(SandboxRunRequest start, IReadOnlyList<SandboxEvent> events)
    {
        _start = start;
        _events = events;
        _displayTimes = ComputeDisplayTimes(events);
        Reset();
    }

    public int EventCount => _events.Count;
    public int Position => _applied;
    public int DisplayTimeMs(int index) => _displayTimes[index];

    public int TotalDisplayMs =>
        _events.Count == 0
            ? 0
            : _displayTimes[^1]
                + (_events[^1].Kind == SandboxEventKind.MessageBoxShown
                    ? MessageBoxHoldMs
                    : ActionBeatMs);

    /// <summary>How many events have played by <paramref name="playheadMs"/> of the replay's clock.</summary>
    public int PositionAt(double playheadMs)
    {
        var position = 0;
        // Display times never decrease, so the first time past the playhead ends the count; a
        // playhead before the first event gives 0.
        while (position < _displayTimes.Length && _displayTimes[position] <= playheadMs)
        {
            position++;
        }
        return position;
    }

    /// <summary>The first event of the next press, skipping the rest of this one — playback's jump.</summary>
    public int NextBeatPosition(int position)
    {
        if (position >= _events.Count)
        {
            return _events.Count;
        }
        var beat = _displayTimes[position];
        var next = position;
        // Events sharing a display time belong to one beat, so the jump passes all of them at
        // once.
        while (next < _events.Count && _displayTimes[next] == beat)
        {
            next++;
        }
        return next;
    }

    /// <summary>Move the timeline to event <paramref name="position"/> (0 is the run start) and
    /// return the frame there.</summary>
    public SandboxReplayFrame Seek(int position)
    {
        // Out-of-range positions clamp: negative gives the run start, past the end gives every
        // event applied.
        position = Math.Clamp(position, 0, _events.Count);
        // Going backward rebuilds from the run start, since applied events cannot be undone.
        if (position < _applied)
        {
            Reset();
        }
        while (_applied < position)
        {
            Apply(_events[_applied]);
            _applied++;
        }
        return Frame();
    }

    public SandboxReplayFrame Frame()
    {
        // Closed windows fall out of the stacking list — applying a close removes them — so the
        // windows drawn are the ones still open; the filter skips ids with no window.
        var windows = _zOrder
            .Where(_windows.ContainsKey)
            .Select(id => _windows[id])
            .ToList();
        // At position 0 no event has played, so the frame carries step ushort.MaxValue and time 0.
        var lastEvent = _applied > 0 ? _events[_applied - 1] : null;
        return new SandboxReplayFrame(
            windows,
            _activeId,
            _cursorX,
            _cursorY,
            lastEvent?.StepIndex ?? ushort.MaxValue,
            lastEvent?.TimeMs ?? 0,
            [.. _printed],
            lastEvent,
            _clipboardFormat,
            _clipboardText,
            lastEvent is { Kind: SandboxEventKind.MessageBoxShown } shown
                ? SandboxReplayMessageBox.From(shown)
                : null);
    }

    /// <summary>
    /// The run before its first event: the starting windows with their reported geometry and no
    /// text, nothing printed, and the starting clipboard, active window and cursor. Seek backs up
    /// by replaying rather than snapshotting, so there is no state to reverse.
    /// </summary>
    private void Reset()
    {
        _windows = _start.Windows.ToDictionary(
            w => w.Id,
            w => new SandboxReplayWindow(
                w.Id,
                w.Title,
                w.ClassName,
                w.ExeName,
                SandboxGeometry.ReportedRect(w.Rect, w.State, _start.Monitors),
                w.State,
                w.Topmost,
                Closed: false,
                string.Empty,
                Hidden: false));
        _zOrder = _start.Windows.Select(w => w.Id).ToList();
        _printed = [];
        // The starting clipboard: non-empty text is labelled Text, anything else Empty.
        _clipboardText = _start.ClipboardText;
        _clipboardFormat = _clipboardText.Length > 0 ? SandboxClipboardFormat.Text : SandboxClipboardFormat.Empty;
        _activeId = _start.ActiveId;
        _cursorX = _start.CursorX;
        _cursorY = _start.CursorY;
        _applied = 0;
    }

    /// <summary>
    /// One event applied to the replay's state.
    /// </summary>
    private void Apply(SandboxEvent e)
    {
        switch (e.Kind)
        {
            case SandboxEventKind.WindowUpdated:
                // Events for a window id the start never listed are ignored, here and in the
                // title, text and stacking cases below.
                if (_windows.TryGetValue(e.WindowId, out var window))
                {
                    // Flag bits on a window update: 1 is topmost, 2 closed, 4 hidden.
                    var closed = (e.Flags & SandboxEvent.FlagClosed) != 0;
                    _windows[e.WindowId] = window with
                    {
                        Rect = new SandboxRect(e.A, e.B, e.C, e.D),
                        State = Enum.IsDefined<SandboxWindowState>((SandboxWindowState)e.State) ? (SandboxWindowState)e.State : window.State,
                        Topmost = (e.Flags & SandboxEvent.FlagTopmost) != 0,
                        Closed = closed,
                        Hidden = (e.Flags & SandboxEvent.FlagHidden) != 0,
                    };
                    // A closed window leaves the stacking list: it has no place in the picture.
                    if (closed)
                    {
                        _zOrder.Remove(e.WindowId);
                    }
                }
                break;
            case SandboxEventKind.TitleChanged:
                if (_windows.TryGetValue(e.WindowId, out var title))
                {
                    _windows[e.WindowId] = title with { Title = e.Text };
                }
                break;
            case SandboxEventKind.TextChanged:
                if (_windows.TryGetValue(e.WindowId, out var text))
                {
                    _windows[e.WindowId] = text with { Text = e.Text };
                }
                break;
            case SandboxEventKind.ZOrderChanged:
                if (_windows.ContainsKey(e.WindowId))
                {
                    _zOrder.Remove(e.WindowId);
                    // The recorded slot is clamped into the list, so an out-of-range index puts
                    // the window at the front or the back.
                    _zOrder.Insert(Math.Clamp(e.A, 0, _zOrder.Count), e.WindowId);
                }
                break;
            case SandboxEventKind.Activated:
                _activeId = e.WindowId;
                break;
            case SandboxEventKind.CursorMoved:
            case SandboxEventKind.MouseButton:
                _cursorX = e.A;
                _cursorY = e.B;
                break;
            case SandboxEventKind.Printed:
                _printed.Add(e.Text);
                break;
            case SandboxEventKind.ClipboardChanged:
                // The recorded format, so a delivering replay reads back the clipboard the run
                // wrote (an unknown byte is empty).
                _clipboardFormat = Enum.IsDefined<SandboxClipboardFormat>((SandboxClipboardFormat)e.A) ? (SandboxClipboardFormat)e.A : SandboxClipboardFormat.Empty;
                // An empty format drops any recorded text, so the clipboard never holds text
                // labelled Empty.
                _clipboardText = _clipboardFormat == SandboxClipboardFormat.Empty ? string.Empty : e.Text;
                break;
        }
        // Scrolled, KeyPressed, ComboPressed, Waited and the rest: nothing to draw.
    }

    // ---- timing ------------------------------------------------------------------------------

    /// <summary>
    /// Display time per event. Every event keeps its gap in recording time; a new beat (350 ms
    /// more) starts where the step changes, where a (kind, window) pair appears a second time
    /// within the beat, or at a Waited. What follows a MessageBox lands 1.5 s later, in a new beat.
    /// </summary>
    private static int[] ComputeDisplayTimes(IReadOnlyList<SandboxEvent> events)
    {
        var times = new int[events.Count];
        var inBeat = new HashSet<(SandboxEventKind kind, uint windowId)>();
        // Example: events at 0 ms and 100 ms in one step show at 0 and 100; a third at 120 ms in
        // the next step shows at 100 + 20 + 350 = 470.
        long display = 0;
        for (var i = 0; i < events.Count; i++)
        {
            var current = events[i];
            if (i > 0)
            {
                var previous = events[i - 1];
                // Recording times that go backward add no gap rather than subtracting one.
                display += Math.Max(0L, (long)current.TimeMs - previous.TimeMs);
                // The message-box hold replaces the beat check: the next event starts a fresh beat
                // even within the same step.
                if (previous.Kind == SandboxEventKind.MessageBoxShown)
                {
                    // The modal window holds the screen; what comes after it lands the hold later.
                    display += MessageBoxHoldMs;
                    inBeat.Clear();
                }
                else if (
                    current.StepIndex != previous.StepIndex
                    || inBeat.Contains((current.Kind, current.WindowId))
                    || current.Kind == SandboxEventKind.Waited)
                {
                    display += ActionBeatMs;
                    inBeat.Clear();
                }
            }
            inBeat.Add((current.Kind, current.WindowId));
            // The sum is kept in a long and capped at int.MaxValue, so a very long log saturates
            // instead of wrapping negative.
            times[i] = (int)Math.Min(display, int.MaxValue);
        }
        return times;
    }
}
