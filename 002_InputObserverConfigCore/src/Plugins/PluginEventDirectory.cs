/*
 * Keeps a cached list of plugin event sources and raises Changed when a refresh yields a different
 * list. RefreshAsync starts RefreshCoreAsync unless a refresh is still running, in which case
 * callers share that task. A refresh lists plugins, keeps healthy ones that claim the Events
 * capability and have a valid prefix, and reads each one's events page by page through
 * ReadEventsAsync. Sources and Loaded are replaced only when a refresh finishes; a failed listing
 * leaves both as they were.
 */
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Input.Observer.Config.Core.Plugins;

public sealed class PluginEventDirectory
{
    /// <summary>
    /// Cap on a plugin's reported total, so a page claiming more rejects that plugin's entire event
    /// list.
    /// </summary>
    private const int MaxEvents = 128;
    private readonly IPluginService _service;
    /// <summary>
    /// Task of the refresh in progress or the last one finished, which lets overlapping
    /// RefreshAsync calls join it.
    /// </summary>
    private Task? _running;

    public IReadOnlyList<PluginEventSource> Sources { get; private set; } = Array.Empty<PluginEventSource>();

    public PluginEventDirectory(IPluginService service)
    {
        _service = service;
    }

    /// <summary>
    /// Set by the first refresh whose plugin listing succeeds, and stays false while listing keeps
    /// failing.
    /// </summary>
    public bool Loaded { get; private set; }

    public event EventHandler? Changed;

    /// <summary>
    /// Ordinal, case-sensitive match that returns the first hit; refresh keeps prefixes unique
    /// anyway.
    /// </summary>
    public PluginEventSource? FindSource(string prefix) =>
        Sources.FirstOrDefault(s => string.Equals(s.Prefix, prefix, StringComparison.Ordinal));

    public PluginEventInfo? FindEvent(string prefix, string key) =>
        FindSource(prefix)?.Find(key);

    public Task RefreshAsync(CancellationToken cancellationToken = default)
    {
        var running = _running;
        // A running refresh is shared, so it keeps the first caller's cancellation token and
        // ignores later ones.
        if (running is not null && !running.IsCompleted) return _running!;
        _running = RefreshCoreAsync(cancellationToken);
        return _running;
    }

    private async Task RefreshCoreAsync(CancellationToken cancellationToken)
    {
        IReadOnlyList<PluginInfo> plugins;
        try
        {
            plugins = (await _service.ListAsync(cancellationToken)).Plugins;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // A listing failure other than cancellation ends the refresh quietly, with no Changed
            // event.
            return;
        }

        // Read once so every plugin in this pass is asked for events in the same culture.
        var culture = CultureInfo.CurrentUICulture.Name;
        var sources = new List<PluginEventSource>();
        foreach (var plugin in plugins.Where(p =>
            p.CurrentlyHealthy && (p.Capabilities & (uint)PluginCapability.Events) != 0 &&
            PluginNaming.IsValidPrefix(p.BuiltinPrefix)))
        {
            var events = await ReadEventsAsync(_service, plugin.Id, culture, cancellationToken);
            // Plugins with no events or a failed read are skipped, and where two share a prefix
            // only the first in list order is kept.
            if (events.Count > 0 && sources.All(s => s.Prefix != plugin.BuiltinPrefix))
                sources.Add(new PluginEventSource(plugin.Id, plugin.DisplayName, plugin.BuiltinPrefix, events));
        }

        // The first load always raises Changed, even for an empty list; later loads raise it only
        // when Same finds a difference.
        var changed = !Loaded || !Same(Sources, sources);
        Sources = sources;
        Loaded = true;
        if (changed) Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Requests each page from the count read so far until the total from the first page is
    /// reached, giving all or nothing: total 5 in pages of 3 and 2 moves next 0, 3, 5 and stops.
    /// </summary>
    public static async Task<IReadOnlyList<PluginEventInfo>> ReadEventsAsync(
        IPluginService service,
        string pluginId,
        string culture,
        CancellationToken cancellationToken = default)
    {
        var entries = new List<PluginEventInfo>();
        var seen = new HashSet<string>(StringComparer.Ordinal);
        int? total = null;
        var next = 0;
        while (total == null || next < total.Value)
        {
            PluginEventPage page;
            try
            {
                page = await service.GetEventsPageAsync(pluginId, culture, next, cancellationToken);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                return Array.Empty<PluginEventInfo>();
            }

            // An empty page is rejected because it would leave next unchanged and loop forever.
            if (page.Outcome != PluginCatalogOutcome.Ok ||
                page.FirstEntry != next ||
                page.Events.Count == 0 ||
                page.TotalEntries > MaxEvents ||
                total is not null && page.TotalEntries != total.Value ||
                next + page.Events.Count > page.TotalEntries)
                return Array.Empty<PluginEventInfo>();

            total = page.TotalEntries;
            // A duplicate key keeps its first entry but still advances next, so next counts
            // positions rather than distinct keys.
            foreach (var info in page.Events.Where(info => seen.Add(info.Key)))
                entries.Add(info);
            next += page.Events.Count;
        }

        return entries;
    }

    /// <summary>
    /// Compares in order, so the same sources in a different order count as a change.
    /// </summary>
    private static bool Same(IReadOnlyList<PluginEventSource> a, IReadOnlyList<PluginEventSource> b)
    {
        if (a.Count != b.Count) return false;
        return a.Zip(b).All(pair =>
            pair.First.PluginId == pair.Second.PluginId &&
            pair.First.DisplayName == pair.Second.DisplayName &&
            pair.First.Prefix == pair.Second.Prefix &&
            pair.First.Events.Count == pair.Second.Events.Count &&
            pair.First.Events.Zip(pair.Second.Events).All(x =>
                x.First.Key == x.Second.Key &&
                x.First.DisplayName == x.Second.DisplayName &&
                x.First.Description == x.Second.Description &&
                x.First.Values.SequenceEqual(x.Second.Values)));
    }
}
