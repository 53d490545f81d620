using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Snippets;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.ImportExport;

/// <summary>
/// Writes the chosen bundle — its sections and everything they reference — as one TOML document
/// (§15.8.1), through the same <c>ConfigTomlCodec</c> encoders the file envelope uses, so an
/// exported entity reads back exactly as it was stored.
/// </summary>
public static class ConfigExporter
{
    /// <summary>An engine with no source, fragment, or included-file body behind it is an empty
    /// slot (§15.8.1) — neither counted nor bundled.</summary>
    public static bool HasScript(ActionScriptModel script) =>
        script.Engine != "" &&
        (script.StepsBody.Length > 0 || script.ScriptBody.Length > 0 || script.AhkBody.Length > 0 ||
            script.PluginBodies.Values.Any(body => body.Length > 0));

    /// <summary>Every gesture an action's direction triggers bind — pulled along, since an
    /// action naming one needs it to mean anything (§15.8.1).</summary>
    public static IEnumerable<GestureDefinitionModel> ReferencedGestures(
        ConfigDocument document, IEnumerable<ActionModel> actions)
    {
        // Only triggers that reference a gesture contribute an id; the set drops duplicates, so a
        // gesture bound by many triggers is exported once.
        var ids = actions.SelectMany(a => a.Triggers)
            .Where(t => t.ReferencesGesture)
            .Select(t => t.GestureId)
            .ToHashSet(StringComparer.Ordinal);
        // The result follows the document's gesture order, not the order triggers name them, and
        // ids with no gesture are dropped.
        return document.Gestures.Where(g => ids.Contains(g.Id));
    }

    /// <summary>Every profile one of the bundled groups lists or one of its actions is gated
    /// on — an included group's profiles come along, or its action_profiles would dangle on
    /// import (§15.8.1).</summary>
    public static IEnumerable<GestureProfileModel> ReferencedProfiles(
        ConfigDocument document, IEnumerable<ApplicationGroupModel> groups, IEnumerable<ActionModel> actions)
    {
        // Group-listed and action-gated profile ids are merged into one set, so a profile named by
        // both comes along once.
        var ids = groups.SelectMany(g => g.ProfileIds)
            .Concat(actions.SelectMany(a => a.ProfileIds))
            .ToHashSet(StringComparer.Ordinal);
        return document.GestureProfiles.Where(p => ids.Contains(p.Id));
    }

    /// <summary>Every snippet reachable from the bundled scripts through <c>run</c> steps — the
    /// call closure (§7.5): an included action must not reach
    /// <c>E-SNIPPET-NOT-FOUND</c> on the machine that imports it.</summary>
    public static IEnumerable<SnippetModel> ReferencedSnippets(
        ConfigDocument document, IEnumerable<ActionScriptModel> scripts)
    {
        var kept = new List<SnippetModel>();
        // Seeded with every snippet name the bundled scripts call; a name can be queued more than
        // once, and the check below drops repeats.
        var queue = new Queue<string>(scripts.SelectMany(SnippetCallSites.NamesCalledBy));
        while (queue.TryDequeue(out var name))
        {
            // Matching on name uses plain string equality, which is ordinal and case-sensitive;
            // the first snippet with that name wins.
            var snippet = document.Snippets.FirstOrDefault(s => s.Name == name);
            // A name with no matching snippet is skipped, not an error, and a snippet already kept
            // is not walked again, so mutual or self calls end the loop instead of cycling.
            if (snippet is null || kept.Contains(snippet)) continue;
            kept.Add(snippet);
            // Snippets called by a kept snippet are queued too, so the closure follows calls any
            // number of levels deep.
            foreach (var called in SnippetCallSites.NamesCalledBy(snippet.Script))
                queue.Enqueue(called);
        }
        return kept;
    }

    /// <summary>
    /// Snippet scripts are included along with group, event and global scripts.
    /// </summary>
    private static IEnumerable<ActionScriptModel> AllScripts(ConfigDocument document) =>
        document.ApplicationGroups.SelectMany(g =>
            g.Actions.Select(a => a.Script)
                .Append(g.Before.Script)
                .Append(g.After.Script))
        .Concat(document.GlobalEvents.Select(e => e.Script))
        .Append(document.GlobalBefore.Script)
        .Append(document.GlobalAfter.Script)
        .Concat(document.Snippets.Select(s => s.Script));

    private static TomlTable ContainerTable(
        ApplicationGroupModel group, IEnumerable<ActionModel> actions, ConfigTomlSource source) =>
        new()
        {
            ["id"] = group.Id,
            ["name"] = group.Name,
            ["is_global"] = group.IsGlobal,
            ["actions"] = TomlNodes.ToTableArray(actions.Select(a => Stamp(ConfigTomlCodec.WriteAction(a, source))))
        };

    private static TomlTable Stamp(TomlTable table) => ConfigTomlCodec.Stamp(table);

    private static void AddDistinct<T>(List<T> into, IEnumerable<T> items)
    {
        // Keeps the first occurrence and its position; each Contains scans the list, so the cost
        // grows with the square of its length.
        foreach (var item in items)
            if (!into.Contains(item)) into.Add(item);
    }
}
