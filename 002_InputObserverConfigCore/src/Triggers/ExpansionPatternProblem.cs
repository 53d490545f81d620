namespace Input.Observer.Config.Core.Triggers;

/// <summary>What is wrong with an expansion pattern.</summary>
public enum ExpansionPatternProblem
{
    /// <summary>
    /// None is zero, a pattern with no problem.
    /// </summary>
    None = 0,
    Empty = 1,
    Space = 2,
    ControlCharacter = 3,
    BoundaryPunctuation = 4,
}
