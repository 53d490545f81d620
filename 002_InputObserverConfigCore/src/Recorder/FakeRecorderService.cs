/*
 * Simulates a recorder in memory, holding each recording as a summary and encoded steps body in a
 * list that starts with two seeded entries. StartAsync marks recording and restarts a stopwatch.
 * StopAsync builds a fixed three-call body, gives it a timestamped id made unique by
 * ResolveCollision, and appends it. Bodies are encoded by StepsBodyCodec using parameter kinds
 * looked up in the injected catalog. List changes raise RecordingsChanged, and start or stop
 * raises StateChanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Recorder;

public sealed class FakeRecorderService : IRecorderService
{
    private readonly Input.Observer.Config.Core.Steps.IBuiltinCatalog _catalog;
    /// <summary>
    /// Kept in insertion order; List() does its own sort by creation time.
    /// </summary>
    private readonly System.Collections.Generic.List<(RecordingSummary Summary, string Body)> _recordings = [];
    private readonly System.Diagnostics.Stopwatch _elapsed = new();
    /// <summary>
    /// Added as ticks to each stopped recording's CreatedAt, growing by one per stop, so recordings
    /// stopped at the same clock reading still get distinct, rising timestamps.
    /// </summary>
    private int _nextOrdinal = 1;

    public FakeRecorderService(Input.Observer.Config.Core.Steps.IBuiltinCatalog catalog)
    {
        _catalog = catalog;
        // Seed times are relative to construction. Neither name starts with "macro_", so neither
        // counts toward the cap.
        Seed("new-doc-header", System.DateTimeOffset.Now.AddMinutes(-6),
            Call("KeyboardPressKeyCombo", "Control+Shift+N"),
            Call("UtilityWait", 420),
            Call("MouseClick", 0),
            Call("KeyboardTypeText", "Weekly notes — "));
        Seed("tidy-downloads", System.DateTimeOffset.Now.AddDays(-6),
            Call("KeyboardPressKeyCombo", "Alt+Tab"),
            Call("UtilityWait", 150),
            Call("MouseClick", 0),
            Call("KeyboardPressKeyCombo", "Control+S"));
    }

    public event System.EventHandler? RecordingsChanged;
    public event System.EventHandler? StateChanged;
    public event System.EventHandler? RecordingEndedElsewhere;

    public bool IsRecording { get; private set; }
    public bool IsStarting { get; private set; }
    // The fake never sees another instance, so simulate "nothing in progress elsewhere".
    public bool IsRecordingElsewhere => false;
    /// <summary>
    /// Reads the live stopwatch, so it ticks while recording and keeps the last duration after a
    /// stop.
    /// </summary>
    public System.TimeSpan Elapsed => _elapsed.Elapsed;
    public string? FolderPath => null;

    /// <summary>
    /// Newest first by CreatedAt.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<RecordingSummary> List() => [.. _recordings.Select(r => r.Summary).OrderByDescending(s => s.CreatedAt)];
    public int CountRecordings() => _recordings.Count;
    /// <summary>
    /// For a missing id, FirstOrDefault returns a default tuple whose Body is null, so the result
    /// falls back to an empty string.
    /// </summary>
    public string ReadStepsBody(string id) => _recordings.FirstOrDefault(r => r.Summary.Id == id).Body ?? string.Empty;

    public void Delete(string id)
    {
        var index = _recordings.FindIndex(r => r.Summary.Id == id);
        // Unknown ids are ignored without raising RecordingsChanged.
        if (index < 0) return;
        _recordings.RemoveAt(index);
        RecordingsChanged?.Invoke(this, System.EventArgs.Empty);
    }

    public RecordingSummary Rename(string id, string requestedName)
    {
        var index = _recordings.FindIndex(r => r.Summary.Id == id);
        if (index < 0) throw new System.ArgumentException($"No recording with id '{id}'.", nameof(id));
        var cleaned = RecordingNames.Sanitize(requestedName);
        // Excluding the recording's own id lets a rename to its current name keep that name
        // instead of gaining a suffix.
        var finalName = ResolveCollision(cleaned, excludingId: id);
        var existing = _recordings[index];
        // Id follows the name. The cap flag is recomputed because a rename can add or drop the
        // "macro_" prefix.
        var renamed = existing.Summary with { Id = finalName, Name = finalName, CountsTowardCap = RecordingNames.CountsTowardCap(finalName) };
        _recordings[index] = (renamed, existing.Body);
        RecordingsChanged?.Invoke(this, System.EventArgs.Empty);
        return renamed;
    }

    private string ResolveCollision(string baseName, string excludingId)
    {
        // Example: renaming to "notes" when "notes" and "notes-1" already exist tries "notes-1",
        // then returns "notes-2".
        if (!_recordings.Any(r => r.Summary.Id == baseName && r.Summary.Id != excludingId)) return baseName;
        var suffix = 1;
        string candidate;
        do { candidate = $"{baseName}-{suffix++}"; }
        while (_recordings.Any(r => r.Summary.Id == candidate && r.Summary.Id != excludingId));
        return candidate;
    }

    public System.Threading.Tasks.Task RefreshAsync() => System.Threading.Tasks.Task.CompletedTask;

    // Test-only seam: simulates a recording stopped by another instance. The
    // regular in-process stop path (StopAsync) does not fire this.
    public void SimulateStopElsewhere()
    {
        _elapsed.Stop();
        IsRecording = false;
        StateChanged?.Invoke(this, System.EventArgs.Empty);
        RecordingEndedElsewhere?.Invoke(this, System.EventArgs.Empty);
    }

    public System.Threading.Tasks.Task<RecorderStartOutcome> StartAsync()
    {
        // A second start while running or starting is reported as AlreadyActive, not as an error.
        if (IsRecording || IsStarting) return System.Threading.Tasks.Task.FromResult(RecorderStartOutcome.AlreadyActive);
        IsRecording = true;
        _elapsed.Restart();
        StateChanged?.Invoke(this, System.EventArgs.Empty);
        return System.Threading.Tasks.Task.FromResult(RecorderStartOutcome.Started);
    }

    public System.Threading.Tasks.Task<RecordingStopResult> StopAsync()
    {
        // Stopping while idle returns NotRecording with no summary and raises no events.
        if (!IsRecording) return System.Threading.Tasks.Task.FromResult(new RecordingStopResult(RecorderStopOutcome.NotRecording, null));
        _elapsed.Stop();
        IsRecording = false;
        var elapsed = _elapsed.Elapsed;
        // The recorded wait is the elapsed time capped at one second: 300 ms gives 300, and 2.5 s
        // gives 1000.
        var calls = new[]
        {
            Call("KeyboardPressKeyCombo", "Control+Shift+N"),
            Call("UtilityWait", (int)System.Math.Min(elapsed.TotalMilliseconds, 1000.0)),
            Call("MouseClick", 0)
        };
        var body = Write(calls);
        // Two recordings stopped in the same second (easy in a fast test)
        // would otherwise reuse the same id and silently overwrite the first.
        var id = ResolveCollision($"macro_{System.DateTime.Now:yyyyMMdd_HHmmss}", excludingId: string.Empty);
        // Always counts toward the cap, since the id starts with "macro_".
        var summary = new RecordingSummary(id, id, calls.Length, elapsed, System.DateTimeOffset.Now.AddTicks(_nextOrdinal++), true);
        _recordings.Add((summary, body));
        // StateChanged fires before RecordingsChanged, so state listeners see IsRecording false
        // before the list update.
        StateChanged?.Invoke(this, System.EventArgs.Empty);
        RecordingsChanged?.Invoke(this, System.EventArgs.Empty);
        return System.Threading.Tasks.Task.FromResult(new RecordingStopResult(RecorderStopOutcome.Saved, summary));
    }

    private void Seed(string name, System.DateTimeOffset createdAt, params Input.Observer.Config.Core.Steps.StepCallData[] calls)
    {
        // Duration is set to two seconds per call, so a four-call seed reports 8 seconds.
        var summary = new RecordingSummary(name, name, calls.Length, System.TimeSpan.FromSeconds(calls.Length * 2), createdAt, RecordingNames.CountsTowardCap(name));
        _recordings.Add((summary, Write(calls)));
    }

    private static Input.Observer.Config.Core.Steps.StepCallData Call(string fn, params object[] args) =>
        new(fn, args.Select(FormatArg).ToArray());

    /// <summary>
    /// Formattable values use the invariant culture, so 420 becomes "420" regardless of the current
    /// culture.
    /// </summary>
    private static string FormatArg(object arg) => arg switch { string s => s, System.IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture), _ => arg.ToString() ?? string.Empty };

    private string Write(System.Collections.Generic.IEnumerable<Input.Observer.Config.Core.Steps.StepCallData> calls)
        => Input.Observer.Config.Core.Steps.StepsBodyCodec.Write(calls, KindsFor).Body ?? string.Empty;

    private System.Collections.Generic.IReadOnlyList<Input.Observer.Config.Core.Steps.ParameterValueKind>? KindsFor(string function)
    {
        var info = _catalog.Find(function);
        // An unknown function name yields null kinds for the codec rather than an empty list.
        return info is null ? null : [.. info.Parameters.Select(p => p.Kind)];
    }
}
