/*
 * Keeps a local view of the recordings, the top-level .toml files in a folder the engine reports,
 * alongside the engine's recorder state. RefreshAsync asks the channel for that folder once,
 * starts watching it and then pulls a state snapshot. StartAsync and StopAsync go through the
 * channel and then settle through the same snapshot path, RefreshStateAsync. While the engine
 * records, here or elsewhere, a single polling loop keeps repeating that snapshot. Every change to
 * the three recording flags goes through SetState, which raises StateChanged only when a flag
 * actually changed. Parsed summaries are cached per path and reused until the file's write time,
 * length or exact name differs.
 */
using System.Collections.Concurrent;
using System.IO;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Recorder;

/// <summary>
/// The recording folder and channel client as one surface. The app reads the recording files in
/// the folder the engine reports; counts and durations live in a per-app cache keyed by path and
/// checked against file length and mtime. A watcher keeps the folder list event-driven (new,
/// deleted, renamed recordings).
///
/// <para>While a recording runs here or elsewhere the engine state is polled every ~300 ms;
/// elsewhere RefreshAsync polls on demand. Watching the folder is independent of the channel.
/// Handlers for folder changes fire on the captured UI synchronization context, so consumers keep
/// treating events as UI-thread work.</para>
/// </summary>
public sealed class EngineRecorderService : IRecorderService, IDisposable
{
    private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(300);
    /// <summary>
    /// Each relevant folder event pushes the settle timer back by this much, so a burst collapses
    /// into one RecordingsChanged after the last event; events at 0, 100 and 200 ms raise it once,
    /// at 350 ms.
    /// </summary>
    private static readonly TimeSpan WatcherSettle = TimeSpan.FromMilliseconds(150);

    private readonly IRecorderChannel _channel;
    /// <summary>
    /// Captured when the service is constructed, so it must be built on the UI thread for Post to
    /// marshal; when it is null, posted actions run inline on the timer thread.
    /// </summary>
    private readonly SynchronizationContext? _context = SynchronizationContext.Current;
    /// <summary>
    /// The single-argument Timer constructor leaves it disabled, so it fires only after Change arms
    /// it.
    /// </summary>
    private readonly System.Threading.Timer _settleTimer;

    private FileSystemWatcher? _watcher;
    /// <summary>
    /// Elapsed time from the last engine snapshot; Elapsed adds the stopwatch time since then, so a
    /// 4000 ms snapshot plus 120 ms locally reads 4.12 s.
    /// </summary>
    private TimeSpan _engineElapsed;
    /// <summary>
    /// True while a PollAsync loop is running, so EnsurePolling never starts a second loop.
    /// </summary>
    private bool _polling;
    /// <summary>
    /// Set only while StopAsync awaits the channel; RefreshStateAsync and the poll loop read it.
    /// </summary>
    private bool _stopping;
    private bool _disposed;

    // path → (last write, length, parsed); entries for deleted files are dropped on each scan.
    private readonly Dictionary<string, (DateTime WriteTimeUtc, long Length, RecordingSummary? Summary)> _summaryCache = new(StringComparer.OrdinalIgnoreCase);
    private readonly System.Diagnostics.Stopwatch _sincePoll = new();

    public EngineRecorderService(IRecorderChannel channel)
    {
        _channel = channel;
        // Folder events settle into one RecordingsChanged, raised on the captured context.
        _settleTimer = new System.Threading.Timer(_ => Post(() => RecordingsChanged?.Invoke(this, EventArgs.Empty)));
    }

    public event EventHandler? RecordingsChanged;
    public event EventHandler? StateChanged;
    public event EventHandler? RecordingEndedElsewhere;

    public bool IsRecording { get; private set; }
    public bool IsStarting { get; private set; }
    public bool IsRecordingElsewhere { get; private set; }

    /// <summary>
    /// Reports zero while another session records, even though the engine has a running time.
    /// </summary>
    public TimeSpan Elapsed =>
        IsRecording ? _engineElapsed + _sincePoll.Elapsed : TimeSpan.Zero;

    public string? FolderPath { get; private set; }

    // ---------- listing ----------

    public IReadOnlyList<RecordingSummary> List()
    {
        if (FolderPath is null || !Directory.Exists(FolderPath)) return Array.Empty<RecordingSummary>();

        string[] paths;
        try
        {
            paths = Directory.GetFiles(FolderPath, "*.toml", SearchOption.TopDirectoryOnly);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            return Array.Empty<RecordingSummary>();
        }

        var found = new List<RecordingSummary>(paths.Length);
        foreach (var path in paths)
        {
            var summary = Summarize(path);
            if (summary is not null) found.Add(summary);
        }

        // Drops cached summaries whose files were not found by this scan, so the cache never
        // outgrows the folder.
        foreach (var stale in _summaryCache.Keys.Except(paths, StringComparer.OrdinalIgnoreCase).ToList())
            _summaryCache.Remove(stale);

        // Newest creation time first; equal times fall back to descending ordinal name order.
        return found.OrderByDescending(s => s.CreatedAt).ThenByDescending(s => s.Name, StringComparer.Ordinal).ToList();
    }

    public int CountRecordings()
    {
        if (FolderPath is null || !Directory.Exists(FolderPath)) return 0;
        // Counts files without reading them, so unreadable or unparseable files are included and
        // the result can exceed List().Count.
        try { return Directory.EnumerateFiles(FolderPath, "*.toml", SearchOption.TopDirectoryOnly).Count(); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { return 0; }
    }

    public string ReadStepsBody(string id)
    {
        var path = PathFor(id);
        // An unknown id and an empty file both produce an empty string.
        if (path is null) return string.Empty;
        try { return File.ReadAllText(path); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { return string.Empty; }
    }

    public void Delete(string id)
    {
        var path = PathFor(id);
        if (path is null) return;
        // A failed delete returns quietly and raises no RecordingsChanged.
        try { File.Delete(path); } catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { return; }
        // Raised synchronously on the caller's thread; the watcher may also raise a settled
        // RecordingsChanged afterward for the same delete.
        RecordingsChanged?.Invoke(this, EventArgs.Empty);
    }

    public RecordingSummary Rename(string id, string requestedName)
    {
        var path = PathFor(id) ?? throw new ArgumentException($"No recording with id '{id}'.", nameof(id));

        var baseName = RecordingNames.Sanitize(requestedName);
        var name = baseName;
        // Suffixes always build on the sanitized base name: if "demo" is taken by another file the
        // loop tries "demo-1", then "demo-2". A name equal to the recording's own id stops the
        // loop, so renaming to itself or changing only case is allowed.
        var n = 1;
        while (!string.Equals(name, id, StringComparison.OrdinalIgnoreCase)
               && File.Exists(Path.Combine(FolderPath!, name + ".toml")))
        {
            name = $"{baseName}-{n}";
            n++;
        }

        var renamed = Path.Combine(FolderPath!, name + ".toml");
        // The comparison is ordinal, so a case-only rename such as Demo to demo still moves the
        // file, while an identical path skips the move.
        if (!string.Equals(path, renamed, StringComparison.Ordinal)) File.Move(path, renamed);

        RecordingsChanged?.Invoke(this, EventArgs.Empty);
        return Summarize(renamed) ?? throw new IOException($"The renamed recording '{name}' could not be read.");
    }

    // ---------- channel ----------

    public async Task RefreshAsync()
    {
        if (FolderPath is null)
        {
            // Resolve the folder once, on first open; it is never re-read afterward.
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the state changes and
                // events raised after each await stay on the UI thread.
                var info = await _channel.GetEngineInfoAsync().ConfigureAwait(true);
                // Rechecked after the await because an overlapping RefreshAsync may have set the
                // folder already; an empty reported path leaves it null, so the next refresh asks
                // again.
                if (FolderPath is null && info.RecordingsPath.Length > 0)
                {
                    FolderPath = info.RecordingsPath;
                    StartWatching();
                    RecordingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (ConfigChannelUnavailableException)
            {
                // Not reported here: the status surface carries engine availability.
            }
        }

        // Runs even when the folder lookup failed or the channel was unreachable.
        await RefreshStateAsync().ConfigureAwait(true);
    }

    public async Task<RecorderStartOutcome> StartAsync()
    {
        // A start that is pending or already running returns without touching the channel.
        if (IsRecording || IsStarting) return RecorderStartOutcome.AlreadyActive;

        // Raised before the await so a concurrent caller hits the guard above.
        SetState(() => IsStarting = true);
        RecorderStartOutcome outcome;
        try
        {
            outcome = await _channel.StartAsync().ConfigureAwait(true);
        }
        catch (ConfigChannelUnavailableException)
        {
            outcome = RecorderStartOutcome.Unavailable;
        }

        // One SetState call, so clearing IsStarting and setting IsRecording produce a single
        // StateChanged.
        SetState(() =>
        {
            IsStarting = false;
            if (outcome == RecorderStartOutcome.Started)
            {
                IsRecording = true;
                IsRecordingElsewhere = false;
                // Resets the engine time and restarts the stopwatch, so Elapsed counts up from
                // zero locally until the first poll.
                _engineElapsed = TimeSpan.Zero;
                _sincePoll.Restart();
            }
        });

        if (outcome == RecorderStartOutcome.Started)
        {
            EnsurePolling();
        }
        else
        {
            // For any other outcome, a snapshot records whatever state the engine is actually in.
            await RefreshStateAsync().ConfigureAwait(true);
        }

        return outcome;
    }

    public async Task<RecordingStopResult> StopAsync()
    {
        // Our own Stop may surface as "no recording in progress" if we raced a stop elsewhere; without
        // the guard the recording-ended-elsewhere notice would fire for a stop we issued.
        _stopping = true;
        (RecorderStopOutcome Outcome, string Path) reply;
        try
        {
            reply = await _channel.StopAsync().ConfigureAwait(true);
        }
        catch (ConfigChannelUnavailableException)
        {
            reply = (RecorderStopOutcome.Unavailable, string.Empty);
        }
        finally
        {
            // Cleared in finally, so an exception the catch does not handle still resets the flag.
            _stopping = false;
        }

        // Unless the stop was refused or the engine was unreachable, this client no longer records;
        // RefreshStateAsync settles the rest from the next snapshot.
        if (reply.Outcome is not (RecorderStopOutcome.NotRecording or RecorderStopOutcome.Temporary
            or RecorderStopOutcome.Unavailable))
        {
            // Cleared before the refresh below, so RefreshStateAsync sees wasRecording false and
            // raises no RecordingEndedElsewhere. For the excluded outcomes IsRecording is left
            // alone, and the refresh decides it from the snapshot.
            SetState(() => IsRecording = false);
        }

        await RefreshStateAsync().ConfigureAwait(true);

        RecordingSummary? saved = null;
        if (reply.Outcome == RecorderStopOutcome.Saved && FolderPath is not null && reply.Path.Length > 0)
        {
            // Only the file name from the engine's path is kept, rebuilt under FolderPath, so the
            // cache key matches the one List uses.
            saved = Summarize(Path.Combine(FolderPath, Path.GetFileName(reply.Path)));
            RecordingsChanged?.Invoke(this, EventArgs.Empty);
        }

        return new RecordingStopResult(reply.Outcome, saved);
    }

    /// <summary>
    /// Applies a fresh engine snapshot. Another session can own the recorder: that shows as
    /// <c>IsRecordingElsewhere</c>, and ending while this client was recording raises
    /// <see cref="RecordingEndedElsewhere"/>.
    /// </summary>
    private async Task RefreshStateAsync()
    {
        RecorderEngineState state;
        try
        {
            state = await _channel.GetStateAsync().ConfigureAwait(true);
        }
        catch (ConfigChannelUnavailableException)
        {
            // An unreachable engine leaves every flag unchanged and raises nothing; a running poll
            // loop simply tries again on its next tick.
            return;
        }

        var wasRecording = IsRecording;
        SetState(() =>
        {
            // Recording that is not temporary counts as this client's; any non-idle temporary
            // state counts as elsewhere. A non-idle state that is neither Recording nor temporary
            // sets both flags false.
            IsRecording = state.State == RecorderEngineStateKind.Recording && !state.IsTemporary;
            IsRecordingElsewhere = state.State != RecorderEngineStateKind.Idle && state.IsTemporary;
            _engineElapsed = TimeSpan.FromMilliseconds(state.ElapsedMs);
            _sincePoll.Restart();
        });

        if (wasRecording && !IsRecording && !_stopping)
        {
            RecordingEndedElsewhere?.Invoke(this, EventArgs.Empty);
        }

        if (IsRecording || IsRecordingElsewhere)
        {
            EnsurePolling();
        }
    }

    private void SetState(Action change)
    {
        // Only the three flags are compared, so an elapsed-time update alone raises no
        // StateChanged.
        var before = (IsRecording, IsStarting, IsRecordingElsewhere);
        change();
        if ((IsRecording, IsStarting, IsRecordingElsewhere) != before)
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    private void EnsurePolling()
    {
        if (_polling || _disposed) return;
        _polling = true;
        // The loop is started without awaiting it and keeps running on the caller's context.
        _ = PollAsync();
    }

    private async Task PollAsync()
    {
        try
        {
            using var timer = new PeriodicTimer(PollInterval);
            // The flags are checked before each wait, so the loop ends as soon as a refresh clears
            // both of them.
            while (!_disposed && (IsRecording || IsRecordingElsewhere)
                   && await timer.WaitForNextTickAsync().ConfigureAwait(true))
            {
                // Ticks that land during a stop are skipped; StopAsync does its own refresh
                // afterward.
                if (!_stopping) await RefreshStateAsync().ConfigureAwait(true);
            }
        }
        finally
        {
            // Reset on exit so a later EnsurePolling can start a fresh loop.
            _polling = false;
        }
    }

    // ---------- folder watching ----------

    private void StartWatching()
    {
        // The parent directory is watched, with subdirectories, so deleting or renaming the
        // recordings folder itself is also seen.
        var parent = FolderPath is null ? null : Path.GetDirectoryName(FolderPath);
        if (parent is null || !Directory.Exists(parent)) return;

        try
        {
            _watcher = new FileSystemWatcher(parent)
            {
                IncludeSubdirectories = true,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size | NotifyFilters.LastWrite,
            };
            _watcher.Created += OnFolderEvent;
            _watcher.Deleted += OnFolderEvent;
            _watcher.Changed += OnFolderEvent;
            _watcher.Renamed += OnFolderEvent;
            // Watcher errors, such as an internal buffer overflow, are handled like a change, so
            // consumers re-list.
            _watcher.Error += (_, _) => _settleTimer.Change(WatcherSettle, System.Threading.Timeout.InfiniteTimeSpan);
            _watcher.EnableRaisingEvents = true;
        }
        catch (Exception ex) when (ex is IOException or ArgumentException or UnauthorizedAccessException)
        {
            // With no watcher, nothing announces folder changes on its own, but List still reads
            // the folder on demand.
            _watcher?.Dispose();
            _watcher = null;
        }
    }

    private void OnFolderEvent(object sender, FileSystemEventArgs e)
    {
        var folder = FolderPath;
        if (folder is null || _disposed) return;
        // A rename counts if either the new or the old path is inside the folder, so moving a file
        // out still triggers a re-list.
        var relevant = IsWithin(e.FullPath, folder)
            || (e is RenamedEventArgs renamed && IsWithin(renamed.OldFullPath, folder));
        if (relevant) _settleTimer.Change(WatcherSettle, System.Threading.Timeout.InfiniteTimeSpan);
    }

    /// <summary>
    /// The separator is appended after trimming, so for folder "rec", "rec" plus separator plus
    /// "a.toml" matches but "recx" plus separator plus "a.toml" does not.
    /// </summary>
    private static bool IsWithin(string path, string folder) =>
        string.Equals(path, folder, StringComparison.OrdinalIgnoreCase)
        || path.StartsWith(folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);

    private void Post(Action action)
    {
        // Disposal is checked only when posting; an action already queued on the context still
        // runs.
        if (_disposed) return;
        if (_context is null) { action(); return; }
        _context.Post(_ => action(), null);
    }

    // ---------- per-recording files ----------

    private string? PathFor(string id)
    {
        // Invalid file-name characters include the directory separators, so any non-null result
        // names a file directly in FolderPath.
        if (FolderPath is null || id.Length == 0 || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return null;
        var path = Path.Combine(FolderPath, id + ".toml");
        return File.Exists(path) ? path : null;
    }

    private RecordingSummary? Summarize(string path)
    {
        FileInfo info;
        try
        {
            info = new FileInfo(path);
            if (!info.Exists) return null;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            return null;
        }

        // A cached entry is reused only while last-write time, length and exact name match the file.
        if (_summaryCache.TryGetValue(path, out var cached) && cached.WriteTimeUtc == info.LastWriteTimeUtc && cached.Length == info.Length
            && string.Equals(cached.Summary?.Name, Path.GetFileNameWithoutExtension(path), StringComparison.Ordinal))
        {
            // The exact-name check matters because cache keys ignore case: after renaming Demo to
            // demo the key still matches, and the ordinal comparison forces a reparse that picks
            // up the new casing.
            return cached.Summary;
        }

        string body;
        try { body = File.ReadAllText(path); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { return null; }

        var (count, duration) = RecordingNames.Measure(body);
        var baseName = Path.GetFileNameWithoutExtension(path);
        // Id and Name are both the file's base name; the local creation time becomes a
        // DateTimeOffset with the local offset.
        var summary = new RecordingSummary(baseName, baseName, count, duration, new DateTimeOffset(info.CreationTime), RecordingNames.CountsTowardCap(baseName));
        _summaryCache[path] = (info.LastWriteTimeUtc, info.Length, summary);
        return summary;
    }

    public void Dispose()
    {
        // Setting this ends the poll loop at its next condition check and makes Post drop later
        // callbacks.
        _disposed = true;
        _watcher?.Dispose();
        _watcher = null;
        _settleTimer.Dispose();
    }
}
