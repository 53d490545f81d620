/*
 * Builds the list of soft warnings and info notes for one application group. Rule and shadowing
 * checks run first, comparing the group's qualifier rules with the other groups in document order.
 * Gesture checks run only when the group is enabled, not ignored and has gestures on. They fold
 * per-action results from TriggerIssueDetector and the group's GestureCollisionDetector results
 * into GroupIssue records, in the order the checks run.
 */
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Wizard;

namespace Input.Observer.Config.Core.Conflicts;

/// <summary>
/// For same-scope gesture conflicts, Action is the losing action and Other the winner. OtherGroup
/// names the shadowing group, or a collision's action group when that group is not this one.
/// MatchThreshold is filled only for collisions.
/// </summary>
public sealed record GroupIssue(
    GroupIssueKind Kind, ConflictSeverity Severity, ActionModel? Action, ActionModel? Other,
    ApplicationGroupModel? OtherGroup = null, GestureDefinitionModel? Gesture = null,
    GestureDefinitionModel? OtherGesture = null, double MatchThreshold = 0);

/// <summary>
/// Miękka analiza grupy: brak reguł, puste reguły, zacienienie przez inną grupę, profile bez powrotu do "*",
/// konflikty wyzwalaczy gestów (każda para akcji raz) oraz kolizje gestów z grupą "*".
/// </summary>
public static class GroupIssueDetector
{
    public static IReadOnlyList<GroupIssue> Detect(ConfigDocument document, ApplicationGroupModel group)
    {
        var issues = new List<GroupIssue>();

        // ── GROUP ──
        if (group.Enabled && !group.IsGlobal && group.Qualifiers.Count == 0)
            issues.Add(new GroupIssue(GroupIssueKind.NoQualifiers, ConflictSeverity.Warn, null, null));
        // Unlike NoQualifiers, this check also runs for disabled groups.
        if (!group.IsGlobal && group.Qualifiers.Any(q => q.Value.Length == 0))
            issues.Add(new GroupIssue(GroupIssueKind.EmptyRule, ConflictSeverity.Warn, null, null));

        if (group.Enabled && !group.IsGlobal && ShadowingGroup(document, group) is { } shadow)
            issues.Add(new GroupIssue(GroupIssueKind.Shadowed, ConflictSeverity.Warn, null, null, OtherGroup: shadow));

        if (group.Enabled && !group.IsGlobal && !group.IsIgnored && group.ProfileIds.Count > 0 &&
            !ScopeResolver.FallsBackToGlobal(document, group))
            issues.Add(new GroupIssue(GroupIssueKind.ProfilesWithoutFallback, ConflictSeverity.Info, null, null));

        // Returning here keeps the group-level issues already collected and skips only the gesture
        // checks.
        if (!group.Enabled || group.IsIgnored || !group.GesturesEnabled) return issues;

        // ── GESTURE ──
        var seen = new HashSet<(ActionModel, ActionModel)>();
        foreach (var action in group.Actions)
        foreach (var issue in TriggerIssueDetector.Detect(document, group, action))
        {
            switch (issue.Kind)
            {
                case TriggerIssueKind.GestureSameScope when issue.OtherAction is { } other:
                    // The pair is normalised to (loser, winner), so a conflict reported from both
                    // actions' sides adds one issue, not two.
                    var (dead, winner) = issue.ThisActionWins ? (other, action) : (action, other);
                    if (seen.Add((dead, winner)))
                        issues.Add(new GroupIssue(GroupIssueKind.GestureSameScope, ConflictSeverity.Warn,
                            dead, winner));
                    break;
                case TriggerIssueKind.GestureNoRegionCells:
                    AddOncePerAction(issues, GroupIssueKind.GestureNoRegionCells, action); break;
                case TriggerIssueKind.GestureCellOutsideGrid:
                    AddOncePerAction(issues, GroupIssueKind.CellOutsideGrid, action); break;
            }
        }

        // Kolizje gestów tej grupy i jej grupy "*", z bieżącym progiem dopasowania.
        foreach (var collision in GestureCollisionDetector.Detect(document, group))
            issues.Add(new GroupIssue(GroupIssueKind.GestureCollision, ConflictSeverity.Warn,
                collision.Action, null,
                ReferenceEquals(collision.ActionGroup, group) ? null : collision.ActionGroup,
                collision.Drawn, collision.Caught, document.General.Matching.MatchThreshold));
        return issues;
    }

    private static ApplicationGroupModel? ShadowingGroup(ConfigDocument document, ApplicationGroupModel group)
    {
        // An ignored group can shadow a non-ignored one at any position. An ignored group is
        // shadowed only by an earlier ignored group. A non-ignored group is shadowed by any
        // earlier match. Ignored groups that apply only in fullscreen never shadow.
        int index = document.ApplicationGroups.IndexOf(group);
        // OrderBy puts ignored candidates first (false sorts before true) and keeps document order
        // within each half, so the first match is returned.
        return document.ApplicationGroups
            .Where((other, i) => !ReferenceEquals(other, group) && other.Enabled && !other.IsGlobal &&
                (!other.IsIgnored || !other.IgnoreOnlyWhenFullscreen) &&
                (group.IsIgnored ? other.IsIgnored && i < index : other.IsIgnored || i < index))
            .OrderBy(other => !other.IsIgnored)
            .FirstOrDefault(other => SameRules(other, group));
    }

    /// <summary>Ten sam zbiór niepustych reguł (bez kolejności); przy więcej niż jednej regule także ten sam
    /// tryb dopasowania.</summary>
    private static bool SameRules(ApplicationGroupModel a, ApplicationGroupModel b)
    {
        // Rules with empty values are left out, so they never make two groups differ.
        var rulesA = a.Qualifiers.Where(q => q.Value.Length > 0).ToList();
        var rulesB = b.Qualifiers.Where(q => q.Value.Length > 0).ToList();
        // A group with no non-empty rules is never shadowed. The match mode matters only when
        // there are two or more rules.
        if (rulesA.Count == 0 || rulesA.Count != rulesB.Count ||
            (rulesA.Count > 1 && a.QualifierMatchMode != b.QualifierMatchMode)) return false;
        foreach (var rule in rulesA)
        {
            // Each matched rule is removed, so duplicates must pair one-to-one. For example, if A
            // has two identical rules and B has that rule once plus another, the second lookup
            // fails.
            int index = rulesB.FindIndex(other => SameRule(rule, other));
            if (index < 0) return false;
            rulesB.RemoveAt(index);
        }
        return true;
    }

    /// <summary>
    /// When both rules ignore case, values are compared after invariant lowercasing.
    /// </summary>
    private static bool SameRule(QualifierRule a, QualifierRule b) =>
        a.Kind == b.Kind && a.MatchType == b.MatchType && a.CaseSensitive == b.CaseSensitive &&
        (a.CaseSensitive
            ? string.Equals(a.Value, b.Value, StringComparison.Ordinal)
            : string.Equals(a.Value.ToLowerInvariant(), b.Value.ToLowerInvariant(), StringComparison.Ordinal));

    private static void AddOncePerAction(List<GroupIssue> issues, GroupIssueKind kind, ActionModel action)
    {
        // Several triggers of one action may report the same kind, but the action gets one issue
        // of that kind.
        if (!issues.Any(i => i.Kind == kind && ReferenceEquals(i.Action, action)))
            issues.Add(new GroupIssue(kind, ConflictSeverity.Warn, action, null));
    }
}
