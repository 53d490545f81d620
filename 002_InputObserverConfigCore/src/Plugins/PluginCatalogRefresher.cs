using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Steps;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>Loads third-party script vocabulary into a catalog once its plugins are eligible, and again when they change.</summary>
/// <remarks>
/// The host invokes declarations on its own process, so a plugin runs even with no settings surface open. The catalog is read once when the script window opens; a plugin discovered — or restored to eligibility — later would extend a script the window has already parsed.
/// <para>
/// Construct from a context-affine owner (the sole caller constructs from the script window). Awaited service calls resume on the captured context, mutating these non-thread-safe fields and <see cref="EngineBuiltinCatalog" /> from it; sharing one across contexts or driving it from thread-pool code races the parse latch (doi/core-dispatch-contract). Single settings view hence one refresher. The engine fetch runs on the wait-free loopback transport, so this is not a deferral crutch — a socket-backed service would not answer off its owner's context.
/// </para>
/// </remarks>
public sealed class PluginCatalogRefresher(IPluginService service, EngineBuiltinCatalog catalog)
{
    // The host's per-response entry ceiling.
    private const int MaxCatalogEntries = 256;
    private readonly IPluginService _service = service;
    private readonly EngineBuiltinCatalog _catalog = catalog;
    private Task? _running;
    private string? _lastSeen;

    /// <summary>Queries every extension plugin's catalogue, then publishes or clears the catalog.</summary>
    public Task RefreshAsync(CancellationToken cancellationToken = default)
    {
        // Concurrent callers share the one in-flight run instead of starting overlapping ones that
        // would race on the catalog.
        if (_running is { IsCompleted: false })
        {
            return _running;
        }

        _running = RefreshCoreAsync(cancellationToken);
        return _running;
    }

    /// <summary>Re-queries when the extension-plugin set changes, so a plugin discovered after the first pass reaches the editor.</summary>
    /// <param name="plugins">The enabled, currently eligible plugin list.</param>
    public Task Observe(IReadOnlyList<PluginInfo> plugins) => Signature(plugins) == _lastSeen
        ? Task.CompletedTask
        : RefreshAsync();

    private async Task RefreshCoreAsync(CancellationToken cancellationToken)
    {
        IReadOnlyList<PluginInfo> plugins;
        try
        {
            // A cancelled or failed listing leaves _lastSeen unchanged, so the next Observe with
            // the same plugins still triggers a refresh.
            plugins = (await _service.ListAsync(cancellationToken)).Plugins;
        }
        catch (OperationCanceledException)
        {
            // Harness torn down mid-query: the single eventual refresher must retry, not latch the incomplete run as done.
            throw;
        }
        catch (Exception)
        {
            // A cooperating engine that predates plugin lifecycle, or a failed query, leaves the vocabulary in its current state.
            return;
        }

        var culture = CultureInfo.CurrentUICulture.Name;
        var vocabulary = new List<PluginVocabulary>();
        foreach (var plugin in plugins.Where(p => p.IsExtension))
        {
            // Only plugins that declare a prefix and the Builtins capability are queried; others
            // still appear, with no entries, so their identity stays in the vocabulary.
            var entries = plugin.BuiltinPrefix.Length > 0 && (plugin.Capabilities & (uint)PluginCapability.Builtins) != 0
                ? await ReadCatalogAsync(_service, plugin.Id, culture, cancellationToken)
                : [];
            vocabulary.Add(new PluginVocabulary(plugin.Id, plugin.DisplayName, plugin.BuiltinPrefix, plugin.EngineKey, entries));
        }

        // Recorded only after a complete pass, so Observe skips a refresh only for a plugin set
        // that was fully loaded.
        _lastSeen = Signature(plugins);
        // The catalog is replaced only when its content differs, sparing listeners a republish of
        // identical vocabulary.
        if (!_catalog.PluginsLoaded || !SameVocabulary(_catalog.Plugins, vocabulary))
        {
            _catalog.SetPlugins(vocabulary);
        }
    }

    /// <summary>Reads a plugin's complete catalogue, which the host may serve across several requests.</summary>
    /// <returns>The assembled entries. Empty when the plugin stopped advertising it, a page turned invalid, or the response exceeded the documented ceiling — the latter defended here rather than by trusting a peer.</returns>
    public static async Task<IReadOnlyList<BuiltinInfo>> ReadCatalogAsync(IPluginService service, string pluginId, string culture, CancellationToken cancellationToken = default)
    {
        var entries = new List<BuiltinInfo>();
        var seen = new HashSet<string>(StringComparer.Ordinal);
        int? total = null;
        var next = 0;
        // The first page fixes the total; each later page must continue exactly where the previous
        // one ended.
        while (total is null || next < total)
        {
            PluginCatalogPage page;
            try
            {
                page = await service.GetCatalogPageAsync(pluginId, culture, next, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                return [];
            }

            // Any inconsistent page discards the whole catalogue: an empty page would loop
            // forever, a changed total or overrunning page means the data shifted mid-read, and
            // the entry ceiling bounds memory.
            if (page.Outcome != PluginCatalogOutcome.Ok || page.FirstEntry != next || page.Builtins.Count == 0
                || page.TotalEntries > MaxCatalogEntries || total is { } t && page.TotalEntries != t
                || next + page.Builtins.Count > page.TotalEntries)
            {
                return [];
            }

            total = page.TotalEntries;
            foreach (var builtin in page.Builtins)
            {
                // Duplicate names keep the first occurrence, but still advance next, so paging by
                // position stays aligned.
                if (seen.Add(builtin.Name))
                {
                    entries.Add(builtin);
                }
            }

            next += page.Builtins.Count;
        }

        return entries;
    }

    /// <summary>
    /// Health and capabilities are part of the signature so a plugin turning eligible or ineligible
    /// triggers a re-query even when its identity is unchanged.
    /// </summary>
    private static string Signature(IReadOnlyList<PluginInfo> plugins) => string.Join("|",
        plugins.Where(p => p.IsExtension).Select(p => $"{p.Id}/{p.DisplayName}/{p.BuiltinPrefix}/{p.EngineKey}/{p.CurrentlyHealthy}/{p.Capabilities}"));

    private static bool SameVocabulary(IReadOnlyList<PluginVocabulary> a, IReadOnlyList<PluginVocabulary> b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }

        // Order matters: the same plugins or entries in another order count as different and are
        // republished.
        return a.Zip(b).All(pair => pair.First.PluginId == pair.Second.PluginId
            && pair.First.DisplayName == pair.Second.DisplayName
            && pair.First.BuiltinPrefix == pair.Second.BuiltinPrefix
            && pair.First.EngineKey == pair.Second.EngineKey
            && pair.First.Builtins.Count == pair.Second.Builtins.Count
            && pair.First.Builtins.Zip(pair.Second.Builtins).All(x => x.First.Name == x.Second.Name
                && x.First.Signature == x.Second.Signature && x.First.Description == x.Second.Description
                && x.First.IsAdvanced == x.Second.IsAdvanced
                && x.First.Parameters.Select(p => p.Kind).SequenceEqual(x.Second.Parameters.Select(p => p.Kind))));
    }
}
