namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>What a window rule looks at.</summary>
public enum QualifierKind
{
    /// <summary>
    /// Which window property a rule's pattern is compared against.
    /// </summary>
    WindowTitle = 0,
    WindowClassName = 1,
    ExecutableName = 2,
    ExecutablePath = 3,
}
