using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Onboarding
{

public static class StarterSet
{
    /// <summary>id prefix for ALL seeded content (policy and app packs)</summary>
    public const string SeedIdPrefix = "seed-";

    /// <summary>id prefix for app quick-start packs</summary>
    public const string AppPackIdPrefix = "seed-app-";

    /// <summary>
    /// True once the starter set is currently present. A single surviving seeded
    /// record counts; genuine user edits do not.
    /// </summary>
    public static bool HasSeededContent(ConfigDocument document)
    {
        // The global group is never counted as seeded by its own id, only through its seeded
        // actions, which matches RemoveAll never deleting it.
        bool anyPolicy = document.ApplicationGroups.Any(g => (!g.IsGlobal && IsSeeded(g.Id))
            || g.Actions.Any(a => IsSeeded(a.Id)));
        if (anyPolicy)
            return true;

        // Seeded gestures count even when no trigger references them.
        return document.Gestures.Any(g => IsSeeded(g.Id));
    }

    /// <summary>App quick-start packs currently present (for the packs list).</summary>
    public static IReadOnlyList<ApplicationGroupModel> AppPacks(ConfigDocument document)
    {
        return document.ApplicationGroups
            .Where(g => g.Id.StartsWith(AppPackIdPrefix, StringComparison.Ordinal))
            .ToList();
    }

    /// <summary>Remove app packs except those whose ids are in <paramref name="keepIds"/>.</summary>
    public static int RemoveAppPacksExcept(ConfigDocument document, IReadOnlySet<string> keepIds)
    {
        // An empty keepIds removes every app pack. The returned count covers only groups that were
        // actually removed.
        var remove = AppPacks(document).Where(g => !keepIds.Contains(g.Id)).ToList();
        foreach (ApplicationGroupModel group in remove)
            document.ApplicationGroups.Remove(group);

        return remove.Count;
    }

    /// <summary>
    /// Remove every starter record and nothing else. A seeded record edited in place
    /// (re-bound, renamed, re-saved) is gone the next time this runs, which is the
    /// stated goal. Seeded gestures no remaining trigger references are removed too,
    /// so the removal does not leave orphans behind.
    /// </summary>
    public static void RemoveAll(ConfigDocument document)
    {
        // The ToList snapshot is needed because removing from the collection while enumerating it
        // would throw. Global groups stay even with a seeded id.
        foreach (ApplicationGroupModel group in document.ApplicationGroups
            .Where(g => !g.IsGlobal && IsSeeded(g.Id)).ToList())
        {
            document.ApplicationGroups.Remove(group);
        }

        // Seeded actions are stripped from every surviving group, the global one included.
        foreach (ApplicationGroupModel group in document.ApplicationGroups)
        {
            foreach (ActionModel action in group.Actions.Where(a => IsSeeded(a.Id)).ToList())
                group.Actions.Remove(action);
        }

        // This runs after both removals, so gestures referenced only by deleted seeded actions
        // fall out of the used set.
        var used = document.ApplicationGroups.SelectMany(g => g.Actions)
            .SelectMany(a => a.Triggers)
            .Where(t => t.Kind == Input.Observer.Config.Core.Triggers.TriggerKind.Gesture)
            .Select(t => t.GestureId)
            .ToHashSet(StringComparer.Ordinal);

        // Seeded gestures still referenced by user triggers are kept.
        foreach (GestureDefinitionModel gesture in document.Gestures
            .Where(g => IsSeeded(g.Id) && !used.Contains(g.Id)).ToList())
        {
            document.Gestures.Remove(gesture);
        }
    }

    /// <summary>
    /// Ordinal and case-sensitive. App-pack ids share this prefix, so RemoveAll removes app packs
    /// too.
    /// </summary>
    private static bool IsSeeded(string id) => id.StartsWith(SeedIdPrefix, StringComparison.Ordinal);
}
}
