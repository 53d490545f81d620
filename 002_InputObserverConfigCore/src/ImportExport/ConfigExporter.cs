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
    /// Writes what <paramref name="request"/> chose. An entire-config export is the whole document;
    /// a selection carries the chosen sections and entities plus the gestures, profiles and
    /// snippets they need. Actions whose group settings were not chosen travel in a container
    /// table named in the export block's <c>action_container_group_ids</c>.
    /// </summary>
    public static ExportResult Export(ConfigDocument document, ExportRequest request, ConfigTomlSource? source)
    {
        var root = new TomlTable();
        var header = new TomlTable();
        root[ImportExportRules.ExportHeaderKey] = header;

        if (request.EntireConfig)
        {
            header[ImportExportRules.ExportKindKey] = ImportExportRules.EntireConfigKindToken;
            foreach (var (key, value) in ConfigTomlCodec.Write(document, source))
                root[key] = value;
            return Result(document, root, AllScripts(document));
        }

        header[ImportExportRules.ExportKindKey] = ImportExportRules.SelectionKindToken;
        var sections = request.Sections;
        void Section(ImportSections flag, string key, Func<TomlTable> write)
        {
            if (sections.HasFlag(flag)) root[key] = Stamp(write());
        }
        Section(ImportSections.General, ConfigTomlCodec.GeneralKey, () => ConfigTomlCodec.WriteGeneral(document.General.General));
        Section(ImportSections.GestureMatching, ConfigTomlCodec.GestureMatchingKey, () => ConfigTomlCodec.WriteGestureMatching(document.General.Matching));
        Section(ImportSections.TextExpansion, ConfigTomlCodec.TextExpansionKey, () => ConfigTomlCodec.WriteTextExpansion(document.General.TextExpansion));
        Section(ImportSections.HintWindow, ConfigTomlCodec.HintWindowKey, () => ConfigTomlCodec.WriteHintWindow(document.HintWindow));
        Section(ImportSections.GestureTrail, ConfigTomlCodec.GestureTrailKey, () => ConfigTomlCodec.WriteGestureTrail(document.GestureTrail));
        Section(ImportSections.DisplayMessage, ConfigTomlCodec.DisplayMessageKey, () => ConfigTomlCodec.WriteDisplayMessage(document.DisplayMessage));

        var scripts = new List<ActionScriptModel>();
        // A global hook is written only while it is an explicit script; otherwise it has no table.
        foreach (var (flag, key, binding) in new[]
                 {
                     (ImportSections.GlobalBefore, ConfigTomlCodec.GlobalBeforeActionKey, document.GlobalBefore),
                     (ImportSections.GlobalAfter, ConfigTomlCodec.GlobalAfterActionKey, document.GlobalAfter),
                 })
        {
            if (sections.HasFlag(flag) && ConfigTomlCodec.WriteGlobalBinding(binding, source) is { } hook)
            {
                root[key] = Stamp(hook);
                scripts.Add(binding.Script);
            }
        }

        var actions = request.Actions.ToList();
        var groups = request.GroupSettings.ToList();
        scripts.AddRange(actions.Select(a => a.Script));
        scripts.AddRange(groups.SelectMany(g => new[] { g.Before.Script, g.After.Script }));

        // Each group that owns a chosen action or was chosen itself is written once, in document
        // order: in full when its settings were chosen, else as a bare container of its actions.
        var groupTables = new List<TomlTable>();
        var containerIds = new List<string>();
        foreach (var group in document.ApplicationGroups)
        {
            var chosenActions = group.Actions.Where(actions.Contains).ToList();
            if (groups.Contains(group))
            {
                var table = Stamp(ConfigTomlCodec.WriteGroup(group, source));
                table["actions"] = TomlNodes.ToTableArray(chosenActions.Select(a => Stamp(ConfigTomlCodec.WriteAction(a, source))));
                groupTables.Add(table);
            }
            else if (chosenActions.Count > 0)
            {
                groupTables.Add(ContainerTable(group, chosenActions, source));
                containerIds.Add(group.Id);
            }
        }
        header[ImportExportRules.ActionContainerGroupIdsKey] = TomlNodes.ToArray(containerIds);

        var gestures = request.Gestures.ToList();
        AddDistinct(gestures, ReferencedGestures(document, actions));
        var profiles = request.Profiles.ToList();
        AddDistinct(profiles, ReferencedProfiles(document, groups, actions));

        foreach (var kind in request.GlobalEvents)
            scripts.Add(document.GlobalEvent(kind).Script);
        var snippets = request.Snippets.ToList();
        scripts.AddRange(snippets.Select(s => s.Script));
        AddDistinct(snippets, ReferencedSnippets(document, scripts));

        if (gestures.Count > 0)
            root[ConfigTomlCodec.GesturesKey] = TomlNodes.ToTableArray(gestures.Select(g => Stamp(ConfigTomlCodec.WriteGesture(g, source))));
        if (profiles.Count > 0)
            root[ConfigTomlCodec.GestureProfilesKey] = TomlNodes.ToTableArray(profiles.Select(p => Stamp(ConfigTomlCodec.WriteProfile(p, source))));
        if (groupTables.Count > 0)
            root[ConfigTomlCodec.ApplicationGroupsKey] = TomlNodes.ToTableArray(groupTables);
        if (request.ExclusionZones.Count > 0)
            root[ConfigTomlCodec.ExclusionZonesKey] = TomlNodes.ToTableArray(request.ExclusionZones.Select(z => Stamp(ConfigTomlCodec.WriteExclusionZone(z, source))));
        if (request.GlobalEvents.Count > 0)
            root[ConfigTomlCodec.GlobalEventsKey] = TomlNodes.ToTableArray(request.GlobalEvents.Distinct()
                .Select(k => Stamp(ConfigTomlCodec.WriteGlobalEvent(document.GlobalEvent(k), source))));
        if (snippets.Count > 0)
            root[ConfigTomlCodec.SnippetsKey] = TomlNodes.ToTableArray(snippets.Select(s => Stamp(ConfigTomlCodec.WriteSnippet(s, source))));

        return Result(document, root, scripts.Concat(snippets.Select(s => s.Script)));
    }

    /// <summary>
    /// The text, the snippet names the bundled scripts call that the document does not have, and
    /// whether any bundled script has a body.
    /// </summary>
    private static ExportResult Result(ConfigDocument document, TomlTable root, IEnumerable<ActionScriptModel> scripts)
    {
        var list = scripts.ToList();
        var missing = list.SelectMany(SnippetCallSites.NamesCalledBy)
            .Where(name => document.Snippets.All(s => s.Name != name))
            .Distinct(StringComparer.Ordinal)
            .ToList();
        return new ExportResult(TomlNodes.Serialize(root), missing, list.Any(HasScript));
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
        ApplicationGroupModel group, IEnumerable<ActionModel> actions, ConfigTomlSource? source) =>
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
