namespace Input.Observer.Config.Core.Wizard;

/// <summary>What the wizard found about a hotkey.</summary>
public enum HotkeyFindingKind
{
    /// <summary>
    /// TakenOutsideMaybeUnsaved is a clash that may come from settings not yet saved.
    /// </summary>
    SameGroup = 0,
    SameGroupSomeProfiles = 1,
    StopAllHotkey = 2,
    TakenOutside = 3,
    TakenOutsideMaybeUnsaved = 4,
    PassiveSameCombo = 5,
    OtherGroup = 6,
    CommonShortcut = 7,
    ReservedEverywhere = 8,
    AltGrCombo = 9,
}
