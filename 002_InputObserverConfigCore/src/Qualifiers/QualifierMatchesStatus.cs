namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>What counting a rule's matches found.</summary>
public enum QualifierMatchesStatus
{
    /// <summary>
    /// Unknown is zero, the state before any count was taken.
    /// </summary>
    Unknown = 0,
    Matched = 1,
    NoneOpen = 2,
    InvalidPattern = 3,
}
