namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>How a window rule compares.</summary>
public enum QualifierMatchType
{
    /// <summary>
    /// Wildcard and Regex can fail to compile; the others compare plain text.
    /// </summary>
    Exact = 0,
    Contains = 1,
    StartsWith = 2,
    EndsWith = 3,
    Wildcard = 4,
    Regex = 5,
}
