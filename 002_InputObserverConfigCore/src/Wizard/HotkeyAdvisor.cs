namespace Input.Observer.Config.Core.Wizard;

using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

/// <summary>
/// Panneau de conflits temps réel de la page triggers, comme la
/// <see cref="GestureAdvisor"/> côté gestes (implémentation avec
/// <c>GlassThreshold.TimingFormat</c>; profil Test régénérable).
/// Consomme la même <see cref="IHotkeyAvailabilityService"/> que le save-time;
/// ce panneau étant permanent, le « conflit après save » ne
/// s'affiche pas. Le store publie une version incrémentale ; l'UI la
/// re-projette via ce calcul pur à chaque version et via une poignée de
/// secondes, parce qu'un hotkey peut être pris par un autre programme sans
/// qu'il y ait de changement de document.
/// </summary>
public sealed record HotkeyFinding(
    HotkeyFindingKind Kind,
    ConflictSeverity Severity,
    ActionModel? Action = null,
    ApplicationGroupModel? Group = null)
{
    public bool Blocks => Severity == ConflictSeverity.Danger;
}

public static class HotkeyAdvisor
{
    /// <summary>
    /// Findings du hotkey <paramref name="virtualKey"/> + <paramref name="modifiers"/>
    /// choisi pour le profil <paramref name="targetGroup"/>, par sévérité
    /// décroissante.
    /// </summary>
    public static IReadOnlyList<HotkeyFinding> Check(
        ConfigDocument document,
        ApplicationGroupModel? targetGroup,
        ModifierKey modifiers,
        uint virtualKey,
        IHotkeyAvailabilityService probe,
        bool hasUnsavedChanges,
        bool scopedToProgram = false)
    {
        var findings = new List<HotkeyFinding>();
        // A zero virtual key means no key chosen yet, so there is nothing to report.
        if (virtualKey == 0)
        {
            return findings;
        }

        // Only Ctrl, Shift, Alt and Win take part in the comparison; other flags would stop equal
        // combos from matching.
        modifiers &= ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win;
        var stopAllCombo = document.General.General.IsStopAllCombo(modifiers, virtualKey);
        if (stopAllCombo)
        {
            findings.Add(new HotkeyFinding(HotkeyFindingKind.StopAllHotkey, ConflictSeverity.Danger));
        }

        // Les contextes actifs voient aussi le General, qui peut occuper le même
        // combo: c'est alors lui qui perd ce déclencheur (natif Windows).
        var generalHasTrigger = false;
        foreach (var other in document.ApplicationGroups)
        {
            foreach (var action in other.Actions.Where(a => a.Enabled))
            {
                foreach (var trigger in action.Triggers.Where(t =>
                    t.Kind == TriggerKind.Hotkey &&
                    t.VirtualKey == virtualKey &&
                    (t.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win)) == modifiers))
                {
                    // A passive trigger does not claim the combo, so it is only a warning and does
                    // not count as a registered owner.
                    if (trigger.HotkeyMode == HotkeyMode.Unregistered)
                    {
                        findings.Add(new HotkeyFinding(
                            HotkeyFindingKind.PassiveSameCombo, ConflictSeverity.Warn, action, other));
                        continue;
                    }

                    // Only an enabled group with hotkeys on really holds the combo; that holder is
                    // why the probe below is skipped.
                    generalHasTrigger |= other.Enabled && other.HotkeysEnabled;
                    // Another profile is only informational; in the target, the clash blocks only
                    // when the other action covers every profile.
                    findings.Add(!ReferenceEquals(other, targetGroup)
                        ? new HotkeyFinding(HotkeyFindingKind.OtherGroup, ConflictSeverity.Info, action, other)
                        : WizardTriggerCoverage.CoversEveryProfile(action)
                            ? new HotkeyFinding(HotkeyFindingKind.SameGroup, ConflictSeverity.Danger, action, other)
                            : new HotkeyFinding(HotkeyFindingKind.SameGroupSomeProfiles, ConflictSeverity.Warn, action, other));
                }
            }
        }

        // <see cref="TriggerIssueDetector"/>: une combo `stopAll` est native
        // peu importe la sonde (WH_KEYBOARD_LL marche la combo alors que
        // RegisterHotKey la refuse), donc pas de sondage.
        // Le propriétaire d'un combo actif en `register` (Windows le voit comme parasite)
        // n'a pas testé le runtime: jamais signalé comme pris.
        if (!stopAllCombo &&
            !generalHasTrigger &&
            probe.Probe(modifiers, virtualKey) == HotkeyAvailability.Taken)
        {
            // The finding kind differs depending on whether the document has unsaved changes.
            findings.Add(new HotkeyFinding(
                hasUnsavedChanges ? HotkeyFindingKind.TakenOutsideMaybeUnsaved : HotkeyFindingKind.TakenOutside,
                ConflictSeverity.Danger));
        }

        // A program-scoped hotkey is still reserved system-wide, hence the warning.
        if (scopedToProgram)
        {
            findings.Add(new HotkeyFinding(HotkeyFindingKind.ReservedEverywhere, ConflictSeverity.Warn));
        }

        // The AltGr finding replaces the common-shortcut one, so at most one of the two is added.
        if (TriggerIssueDetector.IsAltGrCombo(modifiers, virtualKey))
        {
            findings.Add(new HotkeyFinding(HotkeyFindingKind.AltGrCombo, ConflictSeverity.Warn));
        }
        else if (!IsDistinctive(modifiers, virtualKey))
        {
            findings.Add(new HotkeyFinding(HotkeyFindingKind.CommonShortcut, ConflictSeverity.Warn));
        }

        // Sorted by descending severity so blocking findings come first.
        return [.. findings.OrderByDescending(f => f.Severity)];
    }

    /// <summary>
    /// Combo distinctif: touche F13–F24, Win, trois modificateurs, ou
    /// exactement Shift+Alt. Contre-exemple card: Ctrl+Alt+S n'est pas
    /// distinctif.
    /// </summary>
    public static bool IsDistinctive(ModifierKey modifiers, uint virtualKey)
    {
        // F13 (0x7C) à F24 (0x87).
        if (virtualKey is >= 0x7C and <= 0x87 ||
            modifiers.HasFlag(ModifierKey.Win))
        {
            return true;
        }

        // Win was handled above, so only Ctrl, Shift and Alt are counted here.
        var count = (modifiers.HasFlag(ModifierKey.Ctrl) ? 1 : 0) +
                    (modifiers.HasFlag(ModifierKey.Shift) ? 1 : 0) +
                    (modifiers.HasFlag(ModifierKey.Alt) ? 1 : 0);
        // Example: Ctrl+Alt+S counts 2 without Shift, so it is not distinctive; Shift+Alt+S is.
        return count >= 3 || (count == 2 && modifiers.HasFlag(ModifierKey.Shift) && modifiers.HasFlag(ModifierKey.Alt));
    }
}
