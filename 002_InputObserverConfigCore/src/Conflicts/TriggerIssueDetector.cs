using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Regions;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Conflicts;

/// <summary>
/// Issue finders for the triggers of one action: gestures, hotkeys, expansions, wheels, chords,
/// mouse sequences and plugin events.
/// </summary>
public static partial class TriggerIssueDetector
{
    /// <summary>Virtual-key code for Cancel (Ctrl+Break) — the macro Stop hotkey.</summary>
    private const uint VkCancel = 3;

    /// <summary>
    /// Checks every trigger of an action against everything that can decide — or swallow — whether it fires.
    /// Gestures are looked up in <c>gestures</c>; everything else lives on the trigger itself.
    /// </summary>
    /// <param name="failedToRegister">
    /// Optional runtime probe: given the hotkey a live group would register, answers whether
    /// Windows refused it because something outside this configuration already owns the exact
    /// combination. Callers without an input runtime omit it, and then
    /// <see cref="TriggerIssueKind.HotkeyTakenOutside"/> is never reported.
    /// </param>
    public static IReadOnlyList<TriggerIssue> Detect(
        ConfigDocument document,
        ApplicationGroupModel group,
        ActionModel action,
        Func<ModifierKey, uint, bool>? failedToRegister = null)
    {
        var issues = new List<TriggerIssue>();
        // Ordinal keys: gesture IDs differing only by case stay distinct. TryAdd keeps the first
        // definition when two share an ID, so later duplicates are ignored by every lookup.
        var knownGestures = new Dictionary<string, GestureDefinitionModel>(StringComparer.Ordinal);
        foreach (var gesture in document.Gestures)
        {
            knownGestures.TryAdd(gesture.Id, gesture);
        }

        foreach (var trigger in action.Triggers)
        {
            // Kinds not listed here add no issues.
            switch (trigger.Kind)
            {
                case TriggerKind.Gesture:
                    DetectGesture(document, group, action, trigger, knownGestures, issues);
                    break;
                case TriggerKind.Hotkey:
                    DetectHotkey(document, group, action, trigger, failedToRegister, issues);
                    break;
                case TriggerKind.Expansion:
                    DetectExpansion(document, group, action, trigger, issues);
                    break;
                case TriggerKind.Wheel:
                    DetectWheel(document, group, action, trigger, knownGestures, issues);
                    break;
                case TriggerKind.Chord:
                    DetectChord(document, group, action, trigger, issues);
                    break;
                case TriggerKind.MouseSequence:
                    DetectSequence(document, group, action, trigger, issues);
                    break;
                case TriggerKind.PluginEvent:
                    AddSameScopeTies(
                        group, action, trigger, TriggerKind.PluginEvent,
                        PluginEventsTie, TriggerIssueKind.PluginEventSameScope, issues, gestureGated: false);
                    break;
            }
        }

        return issues;
    }

    /// <summary>
    /// Two plugin-event triggers tie when they name the same <c>(source, event)</c> pair and can
    /// share a moment.
    /// </summary>
    public static bool PluginEventsTie(
        ApplicationGroupModel group,
        ActionModel aAction,
        TriggerModel a,
        ActionModel bAction,
        TriggerModel b)
    {
        // Source and event name are both compared ordinally, so case differences mean no tie.
        if (!string.Equals(a.PluginEventSource, b.PluginEventSource, StringComparison.Ordinal)
            || !string.Equals(a.PluginEventName, b.PluginEventName, StringComparison.Ordinal))
        {
            return false;
        }

        // Equal specificity is required: a tie means neither trigger outranks the other.
        return CoverageRules.Overlaps(CoverageRules.CompareProfiles(aAction.ProfileIds, bAction.ProfileIds))
            && Specificity.Of(group, aAction, a).CompareTo(Specificity.Of(group, bAction, b)) is 0;
    }

    /// <summary>
    /// A sequence needs both buttons on the Draw Button row; a button configured anywhere else
    /// can never be reached.
    /// </summary>
    private static void DetectSequence(
        ConfigDocument document,
        ApplicationGroupModel group,
        ActionModel action,
        TriggerModel trigger,
        List<TriggerIssue> issues)
    {
        var drawButtons = document.General.General.DrawButtons;
        // A sequence with no second button only needs its first button on the Draw Button row.
        if (!drawButtons.Contains(trigger.SequenceFirstButton)
            || (trigger.SequenceSecondButton is { } second && !drawButtons.Contains(second)))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.SequenceButtonNotDrawButton, ConflictSeverity.Warn, trigger));
        }

        // Sequences switched off only matter for an enabled action, and are reported as Info since
        // the trigger is fine otherwise.
        if (action.Enabled && !document.General.General.TapSequencesEnabled)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.SequencesTurnedOff, ConflictSeverity.Info, trigger));
        }

        AddSameScopeTies(
            group, action, trigger, TriggerKind.MouseSequence,
            SequencesTie, TriggerIssueKind.SequenceSameScope, issues);
    }

    /// <summary>
    /// Reports every other enabled action of the group that holds a trigger of <paramref name="kind"/>
    /// tying with <paramref name="trigger"/>. Nothing is reported while the action or the group is
    /// off, the group is ignored, or — when <paramref name="gestureGated"/> — its gestures are off.
    /// </summary>
    private static void AddSameScopeTies(
        ApplicationGroupModel group,
        ActionModel action,
        TriggerModel trigger,
        TriggerKind kind,
        Func<ApplicationGroupModel, ActionModel, TriggerModel, ActionModel, TriggerModel, bool> ties,
        TriggerIssueKind issueKind,
        List<TriggerIssue> issues,
        bool gestureGated = true)
    {
        // With gestureGated left at its default, a group whose gestures are off reports no ties
        // even for wheel, chord and sequence triggers; plugin events pass false to skip that gate.
        if (!action.Enabled || !group.Enabled || group.IsIgnored || (gestureGated && !group.GesturesEnabled))
        {
            return;
        }

        // IndexOf uses the list's own equality; the winner flag relies on each action appearing
        // once in the group.
        var actionIndex = group.Actions.IndexOf(action);
        foreach (var other in group.Actions)
        {
            if (ReferenceEquals(other, action) || !other.Enabled)
            {
                continue;
            }

            // Only triggers of the same kind are compared; one matching trigger is enough, and
            // each other action is reported at most once.
            if (other.Triggers.Any(t => t.Kind == kind && ties(group, action, trigger, other, t)))
            {
                // A later action in the list is flagged as the one that wins the tie.
                var otherIsLater = actionIndex < group.Actions.IndexOf(other);
                issues.Add(new TriggerIssue(
                    issueKind,
                    ConflictSeverity.Warn,
                    trigger,
                    OtherAction: other,
                    OtherGroup: group,
                    ThisActionWins: !otherIsLater));
            }
        }
    }

    /// <summary>
    /// Two sequences tie when the same button pair shares modifiers, and both the group and the
    /// profiles allow them at the same time.
    /// </summary>
    public static bool SequencesTie(ApplicationGroupModel group, ActionModel aAction, TriggerModel a, ActionModel bAction, TriggerModel b)
    {
        return a.SequenceFirstButton == b.SequenceFirstButton
            && a.SequenceSecondButton == b.SequenceSecondButton
            && (a.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win))
                == (b.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win))
            && CoverageRules.Overlaps(CoverageRules.CompareProfiles(aAction.ProfileIds, bAction.ProfileIds))
            && Specificity.Of(group, aAction, a).CompareTo(Specificity.Of(group, bAction, b)) is 0;
    }

    /// <summary>
    /// A chord's held button must be switched on as a drawing source, and a key chord needs a key.
    /// A button chord with held timing on a row that is also a drawing button cannot fire at all.
    /// </summary>
    private static void DetectChord(
        ConfigDocument document,
        ApplicationGroupModel group,
        ActionModel action,
        TriggerModel trigger,
        List<TriggerIssue> issues)
    {
        var general = document.General.General;
        if (trigger.Button is { } button && !IsDrawSource(general, button))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.GestureButtonNotEnabled, ConflictSeverity.Warn, trigger));
        }

        if (trigger.IsKeyChord && trigger.ChordKey == 0)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.KeyChordNoKey, ConflictSeverity.Danger, trigger));
        }

        // A held-timing button chord is checked against ChordButton, not Button, as the
        // drawing-button clash.
        if (!trigger.IsKeyChord && trigger.Timing == ModifierTiming.Before && general.DrawButtons.Contains(trigger.ChordButton))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.ChordHeldDrawButton, ConflictSeverity.Danger, trigger));
        }

        AddSameScopeTies(
            group, action, trigger, TriggerKind.Chord,
            ChordsTie, TriggerIssueKind.ChordSameScope, issues);
    }

    /// <summary>
    /// Two chords tie when they can be in play at once with the same buttons, keys and
    /// modifiers, and the group and the profiles both allow them to coexist.
    /// </summary>
    public static bool ChordsTie(ApplicationGroupModel group, ActionModel aAction, TriggerModel a, ActionModel bAction, TriggerModel b)
    {
        if (a.IsKeyChord != b.IsKeyChord)
        {
            return false;
        }

        // A key chord with key 0 never ties, not even with another key-0 chord; that case is
        // reported as KeyChordNoKey.
        var sameTrigger = a.IsKeyChord
            ? a.ChordKey != 0 && a.ChordKey == b.ChordKey
            : a.ChordButton == b.ChordButton
                && CoverageRules.Overlaps(CoverageRules.CompareChordTimings(a.Timing, b.Timing));

        return sameTrigger
            && (a.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win))
                == (b.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win))
            && CoverageRules.Overlaps(CoverageRules.CompareButtons(a.Button, b.Button))
            && CoverageRules.Overlaps(CoverageRules.CompareProfiles(aAction.ProfileIds, bAction.ProfileIds))
            && Specificity.Of(group, aAction, a).CompareTo(Specificity.Of(group, bAction, b)) is 0;
    }

    // =====================================================================
    // Wheels: hold button + wheel direction, with an optional gesture.
    // =====================================================================

    private static void DetectWheel(
        ConfigDocument document,
        ApplicationGroupModel group,
        ActionModel action,
        TriggerModel trigger,
        Dictionary<string, GestureDefinitionModel> knownGestures,
        List<TriggerIssue> issues)
    {
        // Wheel triggers are driven by the holding buttons, so like gestures their
        // Draw/Key source must be switched on.
        if (trigger.Button is { } button && !IsDrawSource(document.General.General, button))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.GestureButtonNotEnabled, ConflictSeverity.Warn, trigger));
        }

        // A wheel gesture is optional; an empty ID skips the gesture lookup entirely.
        if (trigger.GestureId.Length > 0)
        {
            if (!knownGestures.TryGetValue(trigger.GestureId, out var gestureDefinition))
            {
                issues.Add(new TriggerIssue(TriggerIssueKind.GestureUnknown, ConflictSeverity.Danger, trigger));
            }
            else if (gestureDefinition.PointPatterns.Count is 0)
            {
                issues.Add(new TriggerIssue(TriggerIssueKind.GestureNoExamples, ConflictSeverity.Danger, trigger));
            }
        }

        AddSameScopeTies(
            group, action, trigger, TriggerKind.Wheel,
            WheelsTie, TriggerIssueKind.WheelSameScope, issues);
    }

    /// <summary>
    /// Two wheel actions tie exactly like two mouse gestures: same direction, same gesture, same
    /// modifiers, overlapping buttons and profiles, and the same specificity rank.
    /// </summary>
    public static bool WheelsTie(ApplicationGroupModel group, ActionModel aAction, TriggerModel a, ActionModel bAction, TriggerModel b)
    {
        return a.WheelDirection == b.WheelDirection
            && string.Equals(a.GestureId, b.GestureId, StringComparison.Ordinal)
            && (a.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win))
                == (b.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win))
            && CoverageRules.Overlaps(CoverageRules.CompareButtons(a.Button, b.Button))
            && CoverageRules.Overlaps(CoverageRules.CompareProfiles(aAction.ProfileIds, bAction.ProfileIds))
            && Specificity.Of(group, aAction, a).CompareTo(Specificity.Of(group, bAction, b)) is 0;
    }

    /// <summary>
    /// When a gesture trigger binds the wheel itself, an enabled wheel action of the same group
    /// that scrolls in a bound direction under the same keys takes that input first. Up is
    /// checked before down; the first match is returned with its direction.
    /// </summary>
    public static (ActionModel Action, WheelDirection Direction)? ShadowingWheel(
        ApplicationGroupModel group,
        ActionModel action,
        TriggerModel trigger)
    {
        // Held gestures are skipped, so only gestures fired on release can be shadowed by a wheel
        // action.
        if (trigger.Kind is not TriggerKind.Gesture || trigger.Timing is ModifierTiming.Before || !action.Enabled
            || !group.Enabled || group.IsIgnored || !group.GesturesEnabled)
        {
            return null;
        }

        // Only Ctrl, Shift, Alt and Win are kept; the WheelUp and WheelDown bits tested below are
        // not part of the key match.
        var keys = trigger.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win);

        // Up is tested first, so a trigger bound to both directions reports at most the up shadow.
        if ((trigger.Modifiers & ModifierKey.WheelUp) is not 0 && WheelActionFor(group, action, keys, WheelDirection.Up, trigger) is { } up)
        {
            return (up, WheelDirection.Up);
        }

        if ((trigger.Modifiers & ModifierKey.WheelDown) is not 0 && WheelActionFor(group, action, keys, WheelDirection.Down, trigger) is { } down)
        {
            return (down, WheelDirection.Down);
        }

        return null;
    }

    /// <summary>
    /// The action that scrolls with <paramref name="direction"/> under exactly <paramref name="keys"/>,
    /// when one exists and it reaches the same profiles and buttons as <paramref name="trigger"/>.
    /// </summary>
    private static ActionModel? WheelActionFor(
        ApplicationGroupModel group,
        ActionModel action,
        ModifierKey keys,
        WheelDirection direction,
        TriggerModel trigger)
    {
        // A wheel action with no gesture shadows any gesture; one with a gesture shadows only the
        // gesture with the same ID. The candidate action is not excluded by reference, but its
        // gesture trigger is never a Wheel trigger.
        return group.Actions.FirstOrDefault(other => other.Enabled
            && CoverageRules.Overlaps(CoverageRules.CompareProfiles(action.ProfileIds, other.ProfileIds))
            && other.Triggers.Any(t => t.Kind is TriggerKind.Wheel
                && t.WheelDirection == direction
                && (t.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win)) == keys
                && CoverageRules.Overlaps(CoverageRules.CompareButtons(trigger.Button, t.Button))
                && (t.GestureId.Length is 0 || string.Equals(t.GestureId, trigger.GestureId, StringComparison.Ordinal))));
    }


    private static void DetectGesture(
        ConfigDocument document,
        ApplicationGroupModel group,
        ActionModel action,
        TriggerModel trigger,
        Dictionary<string, GestureDefinitionModel> knownGestures,
        List<TriggerIssue> issues)
    {
        if (!knownGestures.TryGetValue(trigger.GestureId, out var gestureDefinition))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.GestureUnknown, ConflictSeverity.Danger, trigger));
        }
        else if (gestureDefinition.PointPatterns.Count is 0)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.GestureNoExamples, ConflictSeverity.Danger, trigger));
        }

        // Rows and columns are compared with greater-than, so a cell equal to the row or column
        // count counts as inside; cells appear to be numbered from 1.
        if (group.RegionLayout.Enabled && trigger.RegionCells.Any(c => c.Row > group.RegionLayout.Rows || c.Col > group.RegionLayout.Cols))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.GestureCellOutsideGrid, ConflictSeverity.Warn, trigger));
        }

        // A named source button must be one the shared Draw/Key row switches on — otherwise the
        // trigger can never fire.
        if (trigger.Button is { } button && !IsDrawSource(document.General.General, button))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.GestureButtonNotEnabled, ConflictSeverity.Warn, trigger));
        }
        else if (trigger.Button is { } combinationButton && document.General.General.CombinationOnlyButtons.Contains(combinationButton))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.GestureButtonCombinationOnly, ConflictSeverity.Warn, trigger));
        }

        if (group.RegionLayout.Enabled && trigger.RegionCells.Count is 0)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.GestureNoRegionCells, ConflictSeverity.Warn, trigger));
        }

        AddSameScopeTies(
            group, action, trigger, TriggerKind.Gesture,
            GesturesTie, TriggerIssueKind.GestureSameScope, issues);

        if (ShadowingWheel(group, action, trigger) is (var wheel, var direction))
        {
            issues.Add(new TriggerIssue(
                TriggerIssueKind.WheelModifierShadowed, ConflictSeverity.Warn, trigger, wheel,
                OtherGroup: group,
                WheelDirection: direction));
        }
    }

    /// <summary>
    /// Two gesture actions tie when their gesture IDs match, they share at least one button,
    /// their modifiers are compatible, they overlap on profiles, and they have the same
    /// specificity rank (equal rank means neither one can be more specific).
    /// </summary>
    public static bool GesturesTie(ApplicationGroupModel group, ActionModel aAction, TriggerModel a, ActionModel bAction, TriggerModel b)
    {
        // Plain string equality here is ordinal, like the gesture lookup.
        if (a.GestureId != b.GestureId)
        {
            return false;
        }

        // With regions on, a trigger with no cells cannot tie; otherwise at least one shared cell
        // is needed.
        if (group.RegionLayout.Enabled && (a.RegionCells.Count is 0 || b.RegionCells.Count is 0 || !CellsOverlap(a, b)))
        {
            return false;
        }

        return CoverageRules.Overlaps(CoverageRules.CompareButtons(a.Button, b.Button))
            && CoverageRules.Overlaps(CoverageRules.CompareModifiers(a, b))
            && CoverageRules.Overlaps(CoverageRules.CompareProfiles(aAction.ProfileIds, bAction.ProfileIds))
            && Specificity.Of(group, aAction, a).CompareTo(Specificity.Of(group, bAction, b)) is 0;
    }

    // Hotkey analysis, in two parts:
    //
    //  1. OUTSIDE the configuration: the optional failedToRegister probe reports a combination
    //     that something else already owns.
    //
    //  2. AMONG the configuration's own hotkeys, across every group whose hotkeys are live:
    //
    //     • differing HotkeyMode on the same combination -> warn whenever the profiles can meet.
    //     • same mode in the same group, tying on profiles and specificity -> HotkeySameScope warn.
    //     • anything else -> nothing reported.

    private static void DetectHotkey(
        ConfigDocument document,
        ApplicationGroupModel group,
        ActionModel action,
        TriggerModel trigger,
        Func<ModifierKey, uint, bool>? failedToRegister,
        List<TriggerIssue> issues)
    {
        // Key 0 means no key is bound; nothing below applies to such a trigger, so the check stops
        // here.
        if (trigger.VirtualKey is 0)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.HotkeyNoKey, ConflictSeverity.Danger, trigger));
            return;
        }

        var general = document.General.General;
        var modifiers = trigger.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win);

        // Stop-all-macros owns its combination, so whatever action wears it never fires.
        var shadowsStopAll = general.IsStopAllCombo(modifiers, trigger.VirtualKey);
        if (shadowsStopAll)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.HotkeyStopAll, ConflictSeverity.Danger, trigger));
        }

        // Only a live default-mode hotkey is registered, so only such a one can be refused.
        if (!shadowsStopAll
            && failedToRegister is not null
            && trigger.HotkeyMode == default
            && action.Enabled
            && HotkeysLive(group)
            && failedToRegister(modifiers, trigger.VirtualKey))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.HotkeyTakenOutside, ConflictSeverity.Danger, trigger));
        }

        // Ctrl+Cancel is the default Stop hotkey of macro mode, so a default-mode hotkey on it
        // collides with the app's own macro.
        var defaultMacroKey = trigger.HotkeyMode == default && modifiers == ModifierKey.Ctrl && trigger.VirtualKey == VkCancel;
        if (defaultMacroKey)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.HotkeyMacroStop, ConflictSeverity.Warn, trigger));
        }

        if (IsAltGrCombo(modifiers, trigger.VirtualKey))
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.HotkeyAltGr, ConflictSeverity.Warn, trigger));
        }

        // A DrawKey of 0 means no draw key is set, so it must not match a hotkey whose key is also
        // 0.
        if (general.DrawKey != 0 && trigger.VirtualKey == general.DrawKey)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.HotkeyDrawKey, ConflictSeverity.Warn, trigger));
        }

        // Everything past this point needs the group's hotkeys to actually run (see HotkeysLive).
        if (!action.Enabled || !HotkeysLive(group))
        {
            return;
        }

        foreach (var otherGroup in document.ApplicationGroups)
        {
            // Groups whose hotkeys are off register nothing, so they cannot clash, even with
            // themselves.
            if (!HotkeysLive(otherGroup))
            {
                continue;
            }

            var sameGroup = ReferenceEquals(otherGroup, group);

            foreach (var other in otherGroup.Actions)
            {
                if (ReferenceEquals(other, action) || !other.Enabled)
                {
                    continue;
                }

                foreach (var otherTrigger in other.Triggers.Where(t => t.Kind is TriggerKind.Hotkey
                    && t.VirtualKey is not 0))
                {
                    // Raw modifiers are compared here, not the masked Ctrl/Shift/Alt/Win set, so
                    // triggers that differ only in wheel or other extra bits are not treated as
                    // the same hotkey.
                    if (otherTrigger.Modifiers != trigger.Modifiers || otherTrigger.VirtualKey != trigger.VirtualKey)
                    {
                        continue;
                    }

                    // Same combination in different modes is checked across every live group, not
                    // only the same one, since both would claim the same keys.
                    if (otherTrigger.HotkeyMode != trigger.HotkeyMode)
                    {
                        // Reported only when the two actions' profiles can be active together.
                        if (CoverageRules.CompareProfiles(action.ProfileIds, other.ProfileIds) is not Coverage.Disjoint)
                        {
                            issues.Add(new TriggerIssue(
                                TriggerIssueKind.HotkeyCombo, ConflictSeverity.Warn, trigger,
                                OtherAction: other, OtherGroup: otherGroup));
                        }
                    }
                    else if (sameGroup && HotkeysTie(group, action, trigger, other, otherTrigger))
                    {
                        // Declaration order decides the winner: when the other action sits later
                        // in the group, it is flagged as the one that wins.
                        var otherActionWins = group.Actions.IndexOf(action) < group.Actions.IndexOf(other);
                        issues.Add(new TriggerIssue(
                            TriggerIssueKind.HotkeySameScope,
                            ConflictSeverity.Warn,
                            trigger,
                            OtherAction: other,
                            OtherGroup: otherGroup,
                            ThisActionWins: !otherActionWins));
                    }
                }
            }
        }

    }

    /// <summary>
    /// Two hotkey triggers with identical modifiers, key, and mode tie when they share a profile
    /// and have the same specificity rank. Different-mode siblings are exempt.
    /// </summary>
    public static bool HotkeysTie(
        ApplicationGroupModel group,
        ActionModel aAction,
        TriggerModel a,
        ActionModel bAction,
        TriggerModel b)
    {
        return a.Modifiers == b.Modifiers
            && a.VirtualKey == b.VirtualKey
            && a.HotkeyMode == b.HotkeyMode
            && CoverageRules.Overlaps(CoverageRules.CompareProfiles(aAction.ProfileIds, bAction.ProfileIds))
            && Specificity.Of(group, aAction, a).CompareTo(Specificity.Of(group, bAction, b)) is 0;
    }

    /// <summary>
    /// Ctrl+Alt without Shift or Win on a letter, digit or character key — the combination many
    /// keyboard layouts read as AltGr.
    /// </summary>
    public static bool IsAltGrCombo(ModifierKey modifiers, uint virtualKey)
    {
        return (modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win))
            == (ModifierKey.Ctrl | ModifierKey.Alt)
            && virtualKey is (>= 0x41 and <= 0x5A) or (>= 0x30 and <= 0x39) or (>= 0xBA and <= 0xC0) or (>= 0xDB and <= 0xDF) or 0xE2;
    }

    /// <summary>
    /// Whether a source button is switched on: the draw key when one is set, otherwise a draw button.
    /// </summary>
    public static bool IsDrawSource(GeneralSettings general, MouseButton button)
    {
        // The Key pseudo-button counts as switched on whenever a draw key is set; real buttons
        // must be on the draw buttons list.
        return button is MouseButton.Key
            ? general.DrawKey is not 0
            : general.DrawButtons.Contains(button);
    }

    /// <summary>
    /// True when a group can hold its <see cref="TriggerKind.Hotkey"/> one-shots: the enable
    /// switch AND the per-group hotkeys switch, both on.
    /// </summary>
    public static bool HotkeysLive(ApplicationGroupModel group) => group.Enabled && group.HotkeysEnabled;

    // =====================================================================
    // Expansions: a typed abbreviation that rewrites itself.
    // =====================================================================

    private static void DetectExpansion(
        ConfigDocument document,
        ApplicationGroupModel group,
        ActionModel action,
        TriggerModel trigger,
        List<TriggerIssue> issues)
    {
        var settings = document.General.TextExpansion;
        var check = Input.Observer.Config.Core.Triggers.ExpansionPatternRules.Check(
            trigger.Pattern,
            settings.SpaceBoundaryEnabled,
            settings.PunctuationBoundaryEnabled);

        if (!check.CanMatch)
        {
            // The full check result is passed along so the issue can show why the pattern can
            // never match.
            issues.Add(new TriggerIssue(TriggerIssueKind.ExpansionNeverMatches, ConflictSeverity.Danger, trigger, null, null, false, check));
        }

        // Disabled actions still get the never-matches report, but switch-off and tie reports only
        // matter for actions that can run.
        if (!action.Enabled)
        {
            return;
        }

        if (!settings.Enabled)
        {
            issues.Add(new TriggerIssue(TriggerIssueKind.ExpansionTurnedOff, ConflictSeverity.Warn, trigger));
        }

        // An empty pattern would match every other empty pattern, so tie checks are skipped; the
        // never-matches check above has already covered it.
        if (trigger.Pattern.Length is 0)
        {
            return;
        }

        foreach (var other in group.Actions)
        {
            if (ReferenceEquals(other, action) || !other.Enabled)
            {
                continue;
            }

            // Declaration order decides the winner: when the other action sits later in the
            // group's list, it is flagged as the one that wins the tie.
            var otherIsLater = group.Actions.IndexOf(action) < group.Actions.IndexOf(other);

            var sourcesThis = other.Triggers
                .Where(t => t.Kind is TriggerKind.Expansion)
                .ToList();

            if (sourcesThis.Any(t => t.Pattern == trigger.Pattern
                && ExpansionsTie(group, action, trigger, other, t) is not null))
            {
                issues.Add(new TriggerIssue(
                    TriggerIssueKind.ExpansionSameScope,
                    ConflictSeverity.Warn,
                    trigger,
                    OtherAction: other,
                    OtherGroup: group,
                    ThisActionWins: !otherIsLater));
                // An exact same-pattern tie is already reported, so the nested check is skipped to
                // avoid a second issue for the same pair.
                continue;
            }

            // Arguments are swapped here on purpose: this asks whether the other action's pattern
            // ties with this one from the other side, which catches two different patterns that
            // share a writing. The first non-null result is that shared writing.
            var nested = sourcesThis
                .Select(t => ExpansionsTie(group, other, t, action, trigger))
                .FirstOrDefault(name => name is not null);
            if (nested is not null)
            {
                issues.Add(new TriggerIssue(
                    TriggerIssueKind.ExpansionFormSameScope,
                    ConflictSeverity.Warn,
                    trigger,
                    OtherAction: other,
                    OtherGroup: group,
                    ThisActionWins: !otherIsLater,
                    SharedForm: nested));
            }
        }
    }

    /// <summary>
    /// Two expansions tie when a writing one answers to is also one the other answers to (the
    /// plain pattern, or a case form of an expansion that follows case), and they overlap on
    /// profiles with the same specificity rank.
    /// </summary>
    /// <returns>The first shared writing, in <paramref name="a"/>'s order; null when they don't tie.</returns>
    public static string? ExpansionsTie(
        ApplicationGroupModel group,
        ActionModel aAction,
        TriggerModel a,
        ActionModel bAction,
        TriggerModel b)
    {
        if (!CoverageRules.Overlaps(CoverageRules.CompareProfiles(aAction.ProfileIds, bAction.ProfileIds))
            || Specificity.Of(group, aAction, a).CompareTo(Specificity.Of(group, bAction, b)) is not 0)
        {
            return null;
        }

        var bForms = ExpansionCaseForms.FormsOf(b).Prepend(b.Pattern).ToList();
        return ExpansionCaseForms.FormsOf(a).Prepend(a.Pattern)
            .FirstOrDefault(form => bForms.Contains(form, StringComparer.Ordinal));
    }

    private static bool CellsOverlap(TriggerModel a, TriggerModel b)
    {
        // Overlap needs at least one cell present in both lists, using the cells' own equality.
        return a.RegionCells.Any(b.RegionCells.Contains);
    }
}
