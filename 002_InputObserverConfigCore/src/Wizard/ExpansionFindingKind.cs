namespace Input.Observer.Config.Core.Wizard;

/// <summary>What the wizard found about an expansion pattern.</summary>
public enum ExpansionFindingKind
{
    /// <summary>
    /// Ordered findings; SameGroupSomeProfiles is a clash in only some profiles.
    /// </summary>
    Empty = 0,
    BoundaryCharacter = 1,
    SameGroup = 2,
    SameGroupSomeProfiles = 3,
    OtherGroup = 4,
    LooksLikeWord = 5,
    TooShort = 6,
}
