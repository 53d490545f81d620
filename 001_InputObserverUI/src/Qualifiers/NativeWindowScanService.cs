using System.Collections.Concurrent;
using System.Threading.Tasks;
using Input.Observer.UI.ConfigPipe;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.UI.Interop;

namespace Input.Observer.UI.Qualifiers;

/// <summary>
/// Counts open windows matching a qualifier rule against a window list that is reused for up to two
/// seconds.
/// </summary>
public sealed class NativeWindowScanService : IWindowScanService
{
    private static readonly TimeSpan SnapshotLifetime = TimeSpan.FromSeconds(2);

    private readonly object _gate = new();

    // Caches the runtime's regex verdicts per pattern, so a pattern costs one pipe round trip
    // rather than one per keystroke.
    private readonly ConcurrentDictionary<string, bool> _engineCompiles = new(StringComparer.Ordinal);
    private IReadOnlyList<IdentifiedWindow>? _snapshot;
    private DateTime _snapshotTakenUtc;

    public async Task<WindowScanResult> CountMatchesAsync(QualifierRule rule, CancellationToken cancellationToken)
    {
        // A regex pattern the runtime rejects is not counted.
        if (rule.MatchType is QualifierMatchType.Regex && rule.Value.Length > 0 &&
            await EngineCompilesAsync(rule.Value, cancellationToken) is false)
        {
            return new WindowScanResult(0, NotCountable: true);
        }

        // Enumeration runs off the calling thread. The token only stops it from starting; a
        // cancellation during enumeration is noticed on the next line.
        var snapshot = await Task.Run(Snapshot, cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();
        return QualifierMatcher.Count(rule, snapshot);
    }

    // Asks the runtime whether it compiles the pattern. An unreachable runtime answers null
    // (unknown), which is not cached.
    private async Task<bool?> EngineCompilesAsync(string pattern, CancellationToken cancellationToken)
    {
        if (_engineCompiles.TryGetValue(pattern, out var verdict))
        {
            return verdict;
        }

        try
        {
            var engineCompiles = await ConfigPipeClient.QualifierRegexCompilesAsync(pattern, cancellationToken);
            // Two calls for the same uncached pattern can both reach the runtime; the indexer
            // overwrites instead of throwing on the duplicate key.
            _engineCompiles[pattern] = engineCompiles;
            return engineCompiles;
        }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex))
        {
            return null;
        }
    }

    private IReadOnlyList<IdentifiedWindow> Snapshot()
    {
        // Keeps concurrent scans from enumerating twice and from reading the list and its
        // timestamp out of step.
        lock (_gate)
        {
            // For example, a list taken at 10.0 s serves every call until 12.0 s.
            if (_snapshot is null || DateTime.UtcNow - _snapshotTakenUtc > SnapshotLifetime)
            {
                _snapshot = WindowPickNativeMethods.EnumerateOpenWindows();
                _snapshotTakenUtc = DateTime.UtcNow;
            }

            return _snapshot;
        }
    }
}
