using System;
using System.Collections.Generic;
using System.Linq;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Conflicts;

/// <summary>
/// Advisory tie detection between triggers of different actions inside an application group,
/// plus hotkey both-modes registration and shadowed wheel trigger advisories. Every issue is
/// reported on the "triggers" field of the trigger section.
/// </summary>
public static class EngineTieAdvisories
{
    /// <summary>
    /// Identifies the advisory codes this class emits. Chord and mouse sequence ties share
    /// ChordTriggersTie, so that code covers both.
    /// </summary>
    public static bool IsTieCode(ConfigIssueCode code) => code
        is ConfigIssueCode.GestureTriggersTie
        or ConfigIssueCode.HotkeyBothModes
        or ConfigIssueCode.HotkeyTriggersTie
        or ConfigIssueCode.WheelTriggersTie
        or ConfigIssueCode.ChordTriggersTie
        or ConfigIssueCode.TextExpansionTriggersTie
        or ConfigIssueCode.WheelModifierShadowed;

    /// <summary>
    /// Runs every check in a fixed order. Issues appear grouped by check in that order, and by
    /// group and entry order within each check. The result is a new list, empty when nothing ties.
    /// </summary>
    public static IReadOnlyList<ConfigIssue> Detect(ConfigDocument document)
    {
        var issues = new List<ConfigIssue>();

        DetectPressTies(document, issues,
            TriggerKind.Gesture,
            TriggerIssueDetector.GesturesTie,
            ConfigIssueCode.GestureTriggersTie);

        DetectHotkeyBothModes(document, issues);
        DetectHotkeyTies(document, issues);

        DetectPressTies(document, issues,
            TriggerKind.Wheel,
            TriggerIssueDetector.WheelsTie,
            ConfigIssueCode.WheelTriggersTie);

        // Chords and mouse sequences share the same issue code.
        DetectPressTies(document, issues,
            TriggerKind.Chord,
            TriggerIssueDetector.ChordsTie,
            ConfigIssueCode.ChordTriggersTie);
        DetectPressTies(document, issues,
            TriggerKind.MouseSequence,
            TriggerIssueDetector.SequencesTie,
            ConfigIssueCode.ChordTriggersTie);

        DetectTextExpansionTies(document, issues);
        DetectShadowedWheelModifiers(document, issues);
        return issues;
    }

    /// Flags each wheel trigger shadowed by another action's wheel trigger, with the direction
    /// as token, paired with the shadowing action.
    private static void DetectShadowedWheelModifiers(
        ConfigDocument document, List<ConfigIssue> issues)
    {
        foreach (var group in document.ApplicationGroups)
        foreach (var action in group.Actions)
        foreach (var trigger in action.Triggers)
        {
            // A null result means the trigger is not shadowed. Otherwise Item1 is the shadowing
            // action and Item2 the wheel direction.
            var loser = TriggerIssueDetector.ShadowingWheel(group, action, trigger);
            if (loser is null) continue;

            issues.Add(new ConfigIssue(
                ConfigIssueCode.WheelModifierShadowed, ConfigIssueSection.Action,
                GroupId: group.Id, ItemId: action.Id,
                Key: "triggers",
                Value: loser.Value.Item2 == WheelDirection.Up ? "up" : "down",
                OtherGroupId: group.Id, OtherId: loser.Value.Item1.Id));
        }
    }

    /// Text-expansion ties between non-empty expansion triggers of enabled actions in enabled,
    /// non-ignored groups; the detector's reason becomes the issue token.
    private static void DetectTextExpansionTies(
        ConfigDocument document, List<ConfigIssue> issues)
    {
        foreach (var group in document.ApplicationGroups)
        {
            if (!group.Enabled || group.IsIgnored) continue;
            // Expansion triggers with an empty pattern are left out. They never take part in a
            // tie.
            var entries = group.Actions
                .Where(a => a.Enabled)
                .SelectMany(a => a.Triggers
                    .Where(t => t.Kind == TriggerKind.Expansion && t.Pattern.Length > 0)
                    .Select(t => (action: a, trigger: t)))
                .ToList();
            AddPairTies(group, entries, (earlierAction, earlier, laterAction, later) =>
            {
                var reason = TriggerIssueDetector.ExpansionsTie(
                    group, earlierAction, earlier, laterAction, later);
                // A non-null reason means a tie, and it becomes the token. Otherwise the empty
                // token is unused, because the tie flag is false.
                return (reason is not null, reason ?? "");
            }, ConfigIssueCode.TextExpansionTriggersTie, issues);
        }
    }

    private static void DetectPressTies(
        ConfigDocument document, List<ConfigIssue> issues, TriggerKind kind,
        Func<ApplicationGroupModel, ActionModel, TriggerModel, ActionModel, TriggerModel, bool> ties,
        ConfigIssueCode code)
    {
        foreach (var group in document.ApplicationGroups)
        {
            // Disabled, ignored or gesture-disabled groups are skipped.
            if (!group.Enabled || group.IsIgnored || !group.GesturesEnabled) continue;

            var entries = group.Actions
                .Where(a => a.Enabled)
                .SelectMany(a => a.Triggers.Where(t => t.Kind == kind).Select(t => (action: a, trigger: t)))
                .ToList();

            AddPairTies(group, entries, (earlierAction, earlier, laterAction, later) =>
                (ties(group, earlierAction, earlier, laterAction, later), ""), code, issues);
        }
    }

    /// Compares every entry with each later entry of a different action. Pairs inside one
    /// action are skipped.
    private static void AddPairTies(
        ApplicationGroupModel group,
        List<(ActionModel action, TriggerModel trigger)> entries,
        Func<ActionModel, TriggerModel, ActionModel, TriggerModel, (bool tie, string token)> tie,
        ConfigIssueCode code, List<ConfigIssue> issues)
    {
        // One issue per ordered (earlier action, later action) pair, not per tie: the first
        // tie in list order supplies the token.
        var flagged = new HashSet<(ActionModel, ActionModel)>();
        for (var i = 0; i < entries.Count; i++)
        for (var j = i + 1; j < entries.Count; j++)
        {
            var (earlierAction, earlier) = entries[i];
            var (laterAction, later) = entries[j];
            // Two triggers on one action never tie with each other. Comparing references means two
            // distinct actions with equal contents are still compared.
            if (ReferenceEquals(earlierAction, laterAction)) continue;

            var (isTie, token) = tie(earlierAction, earlier, laterAction, later);
            // HashSet.Add returns false for a pair already flagged, so a second tie between the
            // same two actions adds no issue. Pairs are keyed by reference and by order, so (A, B)
            // and (B, A) are distinct keys, although the loops only ever produce the
            // earlier-then-later order.
            if (isTie && flagged.Add((earlierAction, laterAction)))
                issues.Add(new ConfigIssue(
                    code, ConfigIssueSection.Action,
                    GroupId: group.Id, ItemId: earlierAction.Id,
                    Key: "triggers", Value: token,
                    OtherGroupId: group.Id, OtherId: laterAction.Id));
        }
    }

    /// Hotkey triggers with a key of enabled actions, or none when the group's hotkeys are
    /// not live.
    private static List<(ActionModel action, TriggerModel trigger)> LiveHotkeys(ApplicationGroupModel group)
    {
        // When hotkeys are not live the result is empty. Such a group then takes part in neither
        // the both-modes check nor the pairwise tie check.
        if (!TriggerIssueDetector.HotkeysLive(group))
            return [];

        return group.Actions
            .Where(a => a.Enabled)
            .SelectMany(a => a.Triggers
                .Where(t => t.Kind == TriggerKind.Hotkey && t.VirtualKey != 0)
                .Select(t => (action: a, trigger: t)))
            .ToList();
    }

    /// Same modifiers and same virtual key.
    private static bool SameCombo(TriggerModel a, TriggerModel b) =>
        a.Modifiers == b.Modifiers && a.VirtualKey == b.VirtualKey;

    /// Registration advisory across the whole document: a held-down hotkey whose combo is also
    /// registered in the other mode. At most one issue per combo, on the held-down
    /// registration, paired with the first other-mode registration whose profiles differ.
    private static void DetectHotkeyBothModes(
        ConfigDocument document, List<ConfigIssue> issues)
    {
        var heldDown = new List<(ApplicationGroupModel group, ActionModel action, TriggerModel trigger)>();
        var keyUp = new List<(ApplicationGroupModel group, ActionModel action, TriggerModel trigger)>();

        // Registrations are gathered from every group, so a both-modes issue can pair actions in
        // two different groups.
        foreach (var group in document.ApplicationGroups)
        foreach (var lane in LiveHotkeys(group))
            (lane.trigger.HotkeyMode == HotkeyMode.Registered ? heldDown : keyUp)
                .Add((group, lane.action, lane.trigger));

        var reported = new List<TriggerModel>();
        foreach (var later in heldDown)
        {
            // A combo already reported from one held-down registration is skipped for every later
            // held-down registration of the same combo. This keeps it to one issue per combo
            // across the whole document.
            if (reported.Any(t => SameCombo(t, later.trigger))) continue;
            foreach (var earlier in keyUp)
            {
                if (!SameCombo(earlier.trigger, later.trigger)) continue;
                // Identical profile sets raise no issue.
                if (CoverageRules.CompareProfiles(later.action.ProfileIds, earlier.action.ProfileIds)
                    == Coverage.Equal)
                    continue;
                issues.Add(new ConfigIssue(
                    ConfigIssueCode.HotkeyBothModes, ConfigIssueSection.Action,
                    GroupId: later.group.Id, ItemId: later.action.Id,
                    Key: "triggers", Value: ComboToken(later.trigger),
                    OtherGroupId: earlier.group.Id, OtherId: earlier.action.Id));
                reported.Add(later.trigger);
                // Only the first key-up registration whose profile set differs is paired, so each
                // held-down registration yields at most one issue.
                break;
            }
        }
    }

    /// Pairwise hotkey ties inside each group; the earlier trigger's combo is the token.
    private static void DetectHotkeyTies(
        ConfigDocument document, List<ConfigIssue> issues)
    {
        foreach (var group in document.ApplicationGroups)
        {
            // The group is passed to HotkeyIssueDetector-free checks through the closure, so the
            // tie test can consult group state. Only live hotkeys with a key are compared.
            AddPairTies(group, LiveHotkeys(group), (earlierAction, earlier, laterAction, later) =>
                TriggerIssueDetector.HotkeysTie(group, earlierAction, earlier, laterAction, later)
                    ? (true, ComboToken(earlier))
                    : (false, ""),
                ConfigIssueCode.HotkeyTriggersTie, issues);
        }
    }

    // Modifier prefixes in display order, followed by the key name.
    private static readonly (ModifierKey mask, string token)[] ComboModifiers =
    [
        (ModifierKey.Ctrl, "ctrl+"),
        (ModifierKey.Shift, "shift+"),
        (ModifierKey.Alt, "alt+"),
        (ModifierKey.Win, "win+")
    ];

    /// <summary>
    /// The token is built as modifiers in Ctrl, Shift, Alt, Win order, followed by the key name.
    /// For example, Shift plus Ctrl on key A gives "ctrl+shift+" followed by the name VkToName
    /// returns for that key.
    /// </summary>
    private static string ComboToken(TriggerModel trigger) =>
        string.Concat(ComboModifiers
            .Where(m => trigger.Modifiers.HasFlag(m.mask)).Select(m => m.token))
        + TomlValueFormats.VkToName(trigger.VirtualKey);
}
