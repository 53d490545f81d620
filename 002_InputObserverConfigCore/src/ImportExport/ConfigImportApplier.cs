/*
 * Applies a resolved import plan to a live configuration document. Apply rejects plans that cannot
 * import yet and reads the file as a second ConfigDocument. A whole-config replace swaps
 * everything in except two AHK settings. Otherwise Remap first rewrites ids, profile references
 * and snippet call sites inside that file document, and then each plan item is applied in order by
 * a method for its kind. Those methods either insert file objects into the target as they are or
 * copy values onto the matching live object. Remap must run first because the copy cases later
 * find profiles and snippets by the new names it assigned.
 */
using System.Globalization;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Snippets;

namespace Input.Observer.Config.Core.ImportExport;

/// <summary>
/// Mutates the target <see cref="ConfigDocument"/> with the resolved contents of
/// an import file.
/// </summary>
public static class ConfigImportApplier
{
    public static void Apply(ConfigDocument target, ImportPlan plan)
    {
        // CanImport is the plan's own readiness flag; applying a partly decided plan would reach
        // the First lookups below with keys that may have no match.
        if (!plan.CanImport)
        {
            throw new InvalidOperationException("The import plan still has undecided rows or unresolved references.");
        }

        // Objects from this content are put straight into the target in several branches, so
        // changes Remap makes here end up in the live document.
        var content = plan.File.ReadContent();
        if (plan.ReplaceWholeConfig)
        {
            Replace(target, content);
            return;
        }

        // Runs before any item is applied so that groups and actions added below already carry
        // retargeted gesture ids, copied profile ids and final snippet names.
        Remap(target, content, plan);
        foreach (var item in plan.Items)
        {
            switch (item.Kind)
            {
                case ImportEntityKind.Gesture:
                    ApplyGesture(target, content, item);
                    break;
                case ImportEntityKind.Profile:
                    ApplyProfile(target, content, item);
                    break;
                case ImportEntityKind.Snippet:
                    ApplySnippet(target, content, item);
                    break;
                case ImportEntityKind.AppGroup:
                    ApplyGroup(target, content, item);
                    break;
                case ImportEntityKind.Action:
                    ApplyAction(target, content, plan, item);
                    break;
                case ImportEntityKind.ExclusionZone:
                    // The key is the zone's position in the file's list, parsed
                    // culture-invariantly; key "2" appends content.ExclusionZones[2]. The decision
                    // is not consulted here.
                    target.ExclusionZones.Add(content.ExclusionZones[int.Parse(item.Key, CultureInfo.InvariantCulture)]);
                    break;
                case ImportEntityKind.GlobalEvent:
                    // The key is a GlobalEventKind name; Keep leaves the live event as it is, and
                    // any other decision copies the file's event of that kind over it.
                    if (item.Decision != ImportDecision.Keep)
                    {
                        var kind = Enum.Parse<GlobalEventKind>(item.Key);
                        ConfigDocumentContent.CopyGlobalEvent(content.GlobalEvent(kind), target.GlobalEvent(kind));
                    }

                    break;
                case ImportEntityKind.GlobalBefore:
                    ApplyGlobalBinding(content.GlobalBefore, target.GlobalBefore, item);
                    break;
                case ImportEntityKind.GlobalAfter:
                    ApplyGlobalBinding(content.GlobalAfter, target.GlobalAfter, item);
                    break;
                case ImportEntityKind.Section:
                    // Sections come from the raw TOML root rather than the parsed content, and
                    // only Overwrite touches them.
                    if (item.Decision == ImportDecision.Overwrite)
                    {
                        ApplySection(target, plan.File.Root, Enum.Parse<ImportSections>(item.Key));
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Resolves the rename/retarget decisions into the file content before any
    /// item is applied: each renamed snippet's file-internal references follow,
    /// then every renamed snippet takes its final name as the last step -
    /// through a temporary name, so two snippets that swap names cannot collide.
    /// </summary>
    private static void Remap(ConfigDocument target, ConfigDocument content, ImportPlan plan)
    {
        // Maps used to rewrite the file content: file gesture id to live gesture id, original
        // profile id to its fresh copy id, and old snippet name to final name; renamed lists file
        // snippets whose Name itself must change.
        var gestureRetargets = new Dictionary<string, string>(StringComparer.Ordinal);
        var profileRetargets = new Dictionary<string, string>(StringComparer.Ordinal);
        var finalNames = new Dictionary<string, string>(StringComparer.Ordinal);
        var renamed = new List<(SnippetModel Item, string Name)>();
        foreach (var item in plan.Items)
        {
            switch (item.Kind)
            {
                case ImportEntityKind.Gesture:
                    // A gesture with the same name but a different id that is not added as new
                    // resolves to the live gesture. File triggers that point at key "g1" are
                    // redirected to LiveId "g7".
                    if (item.Match == ImportMatch.SameNameOtherId && item.Decision != ImportDecision.Add)
                    {
                        gestureRetargets[item.Key] = item.LiveId;
                    }

                    break;
                case ImportEntityKind.Profile:
                    if (item.Decision == ImportDecision.ImportAsCopy)
                    {
                        // A profile imported as a copy gets a new GUID and its NewName, so it can
                        // sit next to the live one. Old references are recorded for retargeting.
                        var profile = content.GestureProfiles.First(p => p.Id == item.Key);
                        profile.Id = Guid.NewGuid().ToString("D");
                        profile.Name = item.NewName;
                        profileRetargets[item.Key] = profile.Id;
                    }

                    break;
                case ImportEntityKind.Snippet:
                    var snippet = content.Snippets.First(s => s.Id == item.Key);
                    // Keep adopts the live snippet's name, so file call sites follow it. A copy,
                    // or an add whose name is taken, uses NewName. Other decisions keep the file's
                    // name.
                    var name = item.Decision switch
                    {
                        ImportDecision.Keep => target.Snippets.First(s => s.Id == item.Key).Name,
                        ImportDecision.ImportAsCopy => item.NewName,
                        ImportDecision.Add when item.Match == ImportMatch.NameTaken => item.NewName,
                        _ => snippet.Name,
                    };
                    // A copy needs a new id so that ApplySnippet can add it without clashing with
                    // the live snippet it duplicates.
                    if (item.Decision == ImportDecision.ImportAsCopy)
                    {
                        snippet.Id = Guid.NewGuid().ToString("D");
                    }

                    if (name != snippet.Name)
                    {
                        finalNames[snippet.Name] = name;
                        // Under Keep the file snippet is never added, so only its call sites are
                        // renamed, not the snippet itself.
                        if (item.Decision != ImportDecision.Keep)
                        {
                            renamed.Add((snippet, name));
                        }
                    }

                    break;
            }
        }

        // Only triggers that reference a gesture are checked; others carry no gesture id to
        // retarget.
        foreach (var trigger in content.ApplicationGroups.SelectMany(g => g.Actions).SelectMany(a => a.Triggers))
        {
            if (trigger.ReferencesGesture && gestureRetargets.TryGetValue(trigger.GestureId, out var gestureId))
            {
                trigger.GestureId = gestureId;
            }
        }

        // Both group-level and action-level profile id lists are edited in place by index, so the
        // same list objects now hold the copied profile ids.
        foreach (var reference in content.ApplicationGroups.Select(g => g.ProfileIds)
                     .Concat(content.ApplicationGroups.SelectMany(g => g.Actions).Select(a => a.ProfileIds)))
        {
            for (var i = 0; i < reference.Count; i++)
            {
                if (profileRetargets.TryGetValue(reference[i], out var profileId))
                {
                    reference[i] = profileId;
                }
            }
        }

        // Each old name is first moved to a unique temporary name and only then to its final name.
        // A swap of A to B and B to A becomes A to t1 and B to t2, then t1 to B and t2 to A.
        // Rewriting directly would turn every A into B and then every B, including the new ones,
        // into A.
        var temporary = finalNames.Keys.ToDictionary(k => k, _ => "\u0001" + Guid.NewGuid().ToString("N"));
        foreach (var (oldName, tempName) in temporary)
        {
            SnippetCallSites.Rewrite(content, oldName, tempName);
        }

        foreach (var (oldName, tempName) in temporary)
        {
            SnippetCallSites.Rewrite(content, tempName, finalNames[oldName]);
        }

        // Snippet names change only after every call site has been rewritten.
        foreach (var (item, name) in renamed)
        {
            item.Name = name;
        }
    }

    /// <summary>
    /// Add inserts the file gesture object itself. Overwrite updates the live gesture's name and
    /// patterns, and other decisions leave the target unchanged.
    /// </summary>
    private static void ApplyGesture(ConfigDocument target, ConfigDocument content, ImportItem item)
    {
        var source = content.Gestures.First(g => g.Id == item.Key);
        switch (item.Decision)
        {
            case ImportDecision.Add:
                target.Gestures.Add(source);
                break;
            case ImportDecision.Overwrite:
                // For a same-name match the live gesture is found by LiveId and keeps its own id.
                // Target references to it stay valid, and Remap has already pointed file triggers
                // at that id.
                var live = item.Match == ImportMatch.SameNameOtherId
                    ? target.Gestures.First(g => g.Id == item.LiveId)
                    : target.Gestures.First(g => g.Id == item.Key);
                live.Name = source.Name;
                live.PointPatterns.Clear();
                foreach (var pattern in source.PointPatterns)
                {
                    live.PointPatterns.Add(pattern);
                }

                break;
        }
    }

    /// <summary>
    /// Overwrite copies only the profile's name onto the live profile with the same id.
    /// </summary>
    private static void ApplyProfile(ConfigDocument target, ConfigDocument content, ImportItem item)
    {
        switch (item.Decision)
        {
            case ImportDecision.Add:
                target.GestureProfiles.Add(content.GestureProfiles.First(p => p.Id == item.Key));
                break;
            case ImportDecision.ImportAsCopy:
                // The copy is found by NewName because Remap replaced its id with a fresh GUID.
                target.GestureProfiles.Add(content.GestureProfiles.First(p => p.Name == item.NewName));
                break;
            case ImportDecision.Overwrite:
                target.GestureProfiles.First(p => p.Id == item.Key).Name = content.GestureProfiles.First(p => p.Id == item.Key).Name;
                break;
        }
    }

    private static void ApplySnippet(ConfigDocument target, ConfigDocument content, ImportItem item)
    {
        switch (item.Decision)
        {
            case ImportDecision.Add:
                target.Snippets.Add(content.Snippets.First(s => s.Id == item.Key));
                break;
            case ImportDecision.ImportAsCopy:
                // Found by NewName, which Remap assigned at the end of its pass together with a
                // new id.
                target.Snippets.Add(content.Snippets.First(s => s.Name == item.NewName));
                break;
            case ImportDecision.Overwrite:
                var source = content.Snippets.First(s => s.Id == item.Key);
                var live = target.Snippets.First(s => s.Id == item.Key);
                live.Category = source.Category;
                ConfigDocumentContent.CopyScript(source.Script, live.Script);
                // The live snippet takes the file's name only if that name passes
                // SnippetNames.Check against the target's other snippets, with live passed in.
                // When it does, target call sites are renamed to match.
                if (source.Name != live.Name && SnippetNames.Check(source.Name, target.Snippets, live).IsValid)
                {
                    SnippetCallSites.Rewrite(target, live.Name, source.Name);
                    live.Name = source.Name;
                }
                else if (source.Name != live.Name)
                {
                    // The live snippet keeps its name, so the file's call sites follow it.
                    SnippetCallSites.Rewrite(content, source.Name, live.Name);
                }

                break;
        }
    }

    /// <summary>
    /// An existing-group match never adds a group or actions here. Overwrite copies settings onto
    /// the group found by LiveId, and any other decision does nothing.
    /// </summary>
    private static void ApplyGroup(ConfigDocument target, ConfigDocument content, ImportItem item)
    {
        var source = content.ApplicationGroups.First(g => g.Id == item.Key);
        if (item.Match == ImportMatch.ExistingGroup)
        {
            if (item.Decision == ImportDecision.Overwrite)
            {
                CopyGroupSettings(source, target.ApplicationGroups.First(g => g.Id == item.LiveId));
            }

            return;
        }

        // A new group is inserted whole, after any action ids that clash with live actions have
        // been replaced.
        FreshenCollidingActionIds(target, source.Actions);
        target.ApplicationGroups.Add(source);
    }

    private static void ApplyAction(ConfigDocument target, ConfigDocument content, ImportPlan plan, ImportItem item)
    {
        // The source action is found inside the file group named by ContainerKey, and its key is
        // the action id.
        var source = content.ApplicationGroups.First(g => g.Id == item.ContainerKey).Actions.First(a => a.Id == item.Key);
        switch (item.Decision)
        {
            case ImportDecision.Add:
            case ImportDecision.ImportAsCopy:
                // The plan's container entry maps the file group key to the target group that
                // receives the action. A copy inserts source.Duplicate(), while an add inserts the
                // file object itself.
                var container = plan.Containers.First(c => c.Key == item.ContainerKey);
                target.ApplicationGroups.First(g => g.Id == container.TargetGroupId)
                    .Actions.Add(item.Decision == ImportDecision.ImportAsCopy ? source.Duplicate() : source);
                break;
            case ImportDecision.Overwrite:
                // Overwrite finds whichever target group holds the same action id and replaces it
                // at the same index, so the action order in that group is preserved.
                var group = target.ApplicationGroups.First(g => g.Actions.Any(a => a.Id == item.Key));
                var index = group.Actions.IndexOf(group.Actions.First(a => a.Id == item.Key));
                group.Actions[index] = source;
                break;
        }
    }

    private static void ApplyGlobalBinding(BeforeAfterBindingModel file, BeforeAfterBindingModel live, ImportItem item)
    {
        // Add and Overwrite switch the live binding to Explicit before copying the script. Other
        // decisions leave both mode and script alone.
        if (item.Decision is ImportDecision.Add or ImportDecision.Overwrite)
        {
            live.Mode = BeforeAfterMode.Explicit;
            ConfigDocumentContent.CopyScript(file.Script, live.Script);
        }
    }

    /// <summary>
    /// Each section is read from its TOML table in the file root straight into the matching target
    /// settings object. Sections not listed leave the target unchanged.
    /// </summary>
    private static void ApplySection(ConfigDocument target, Tomlyn.Model.TomlTable fileRoot, ImportSections section)
    {
        switch (section)
        {
            case ImportSections.General:
                ConfigTomlCodec.ReadGeneral(TomlNodes.GetTable(fileRoot, "general"), target.General.General);
                break;
            case ImportSections.GestureMatching:
                ConfigTomlCodec.ReadGestureMatching(TomlNodes.GetTable(fileRoot, "gesture_matching"), target.General.Matching);
                break;
            case ImportSections.TextExpansion:
                ConfigTomlCodec.ReadTextExpansion(TomlNodes.GetTable(fileRoot, "text_expansion"), target.General.TextExpansion);
                break;
            case ImportSections.HintWindow:
                ConfigTomlCodec.ReadHintWindow(TomlNodes.GetTable(fileRoot, "hint_window"), target.HintWindow);
                break;
            case ImportSections.GestureTrail:
                ConfigTomlCodec.ReadGestureTrail(TomlNodes.GetTable(fileRoot, "gesture_trail"), target.GestureTrail);
                break;
            case ImportSections.DisplayMessage:
                ConfigTomlCodec.ReadDisplayMessage(TomlNodes.GetTable(fileRoot, "display_message"), target.DisplayMessage);
                break;
        }
    }

    /// <summary>
    /// "Replace entire config": ahk_enabled and ahk_executable_path keep the
    /// target's values.
    /// </summary>
    private static void Replace(ConfigDocument target, ConfigDocument content)
    {
        // The two AHK values are read before ReplaceContents and written back to the same General
        // object afterwards.
        var general = target.General.General;
        var enabled = general.AhkEnabled;
        var executablePath = general.AhkExecutablePath;
        ConfigDocumentContent.ReplaceContents(target, content);
        general.AhkEnabled = enabled;
        general.AhkExecutablePath = executablePath;
    }

    /// <summary>
    /// Imported actions may bring ids that the target already uses; the
    /// colliding ids are replaced with fresh ones.
    /// </summary>
    private static void FreshenCollidingActionIds(ConfigDocument target, IEnumerable<ActionModel> actions)
    {
        // Ids are gathered from every target group. If the target has action "a1" and the imported
        // group brings "a1" and "a2", only "a1" gets a new GUID.
        var liveIds = target.ApplicationGroups.SelectMany(g => g.Actions).Select(a => a.Id)
            .ToHashSet(StringComparer.Ordinal);
        foreach (var action in actions.Where(a => liveIds.Contains(a.Id)))
        {
            action.Id = Guid.NewGuid().ToString("D");
        }
    }

    /// <summary>
    /// Every setting a group carries, minus its id and its actions: the
    /// "keep actions" overwrite import takes the name plus these and leaves the
    /// target's own actions untouched.
    /// </summary>
    private static void CopyGroupSettings(ApplicationGroupModel from, ApplicationGroupModel to)
    {
        to.Name = from.Name;
        to.Enabled = from.Enabled;
        to.QualifierMatchMode = from.QualifierMatchMode;
        to.BubbleUpToGlobal = from.BubbleUpToGlobal;
        to.IsIgnored = from.IsIgnored;
        to.IgnoreOnlyWhenFullscreen = from.IgnoreOnlyWhenFullscreen;
        to.GesturesEnabled = from.GesturesEnabled;
        to.HotkeysEnabled = from.HotkeysEnabled;
        to.MouseButtonsDraw = from.MouseButtonsDraw;
        to.AutoDisableWhileFocused = from.AutoDisableWhileFocused;
        to.CancelTimeoutMs = from.CancelTimeoutMs;
        // List and script settings are written into the target's own collections and script
        // objects, and the region layout and before/after fields are set on its existing
        // sub-objects.
        ConfigDocumentContent.ReplaceAll(to.Qualifiers, from.Qualifiers);
        ConfigDocumentContent.ReplaceAll(to.ProfileIds, from.ProfileIds);
        to.RegionLayout.Enabled = from.RegionLayout.Enabled;
        to.RegionLayout.Rows = from.RegionLayout.Rows;
        to.RegionLayout.Cols = from.RegionLayout.Cols;
        to.Before.Mode = from.Before.Mode;
        ConfigDocumentContent.CopyScript(from.Before.Script, to.Before.Script);
        to.After.Mode = from.After.Mode;
        ConfigDocumentContent.CopyScript(from.After.Script, to.After.Script);
        ConfigDocumentContent.ReplaceAll(to.ExclusionZones, from.ExclusionZones);
    }
}
