namespace Input.Observer.Config.Core.Steps;

/// <summary>The kind of a literal in a step.</summary>
public enum StepLiteralKind
{
    /// <summary>
    /// Text is zero.
    /// </summary>
    Text = 0,
    Integer = 1,
    Real = 2,
    Bool = 3,
}
