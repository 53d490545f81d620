namespace Input.Observer.Config.Core.Conflicts;

/// <summary>
/// How serious a finding is.
/// </summary>
public enum ConflictSeverity
{
    /// <summary>
    /// Declared from least to most serious, so severities compare by value: Danger &gt; Warn &gt;
    /// Info.
    /// </summary>
    Info,
    Warn,
    Danger,
}

/// <summary>
/// How one scope's coverage relates to another's.
/// </summary>
public enum Coverage
{
    Disjoint,
    Equal,
    Subset,
    Superset,
    Partial,
}

/// <summary>
/// A finding about a group as a whole.
/// </summary>
public enum GroupIssueKind
{
    GestureSameScope,
    GestureNoRegionCells,
    CellOutsideGrid,
    NoQualifiers,
    EmptyRule,
    Shadowed,
    ProfilesWithoutFallback,
    GestureCollision,
}

/// <summary>
/// A finding about a trigger.
/// </summary>
public enum TriggerIssueKind
{
    /// <summary>
    /// Several names repeat GroupIssueKind's, but the values differ: GestureNoRegionCells is 14
    /// here and 1 there. Never convert between the two by value.
    /// </summary>
    GestureSameScope,
    HotkeyCombo,
    HotkeySameScope,
    HotkeyNoKey,
    HotkeyStopAll,
    HotkeyMacroStop,
    HotkeyAltGr,
    HotkeyDrawKey,
    HotkeyTakenOutside,
    HotkeyTakenOutsideMaybeUnsaved,
    ExpansionSameScope,
    ExpansionFormSameScope,
    ExpansionNeverMatches,
    ExpansionTurnedOff,
    GestureNoRegionCells,
    GestureUnknown,
    GestureNoExamples,
    GestureCellOutsideGrid,
    GestureButtonNotEnabled,
    GestureButtonCombinationOnly,
    WheelSameScope,
    WheelModifierShadowed,
    ChordSameScope,
    ChordHeldDrawButton,
    KeyChordNoKey,
    SequenceSameScope,
    SequenceButtonNotDrawButton,
    SequencesTurnedOff,
    PluginEventSameScope,
}
