namespace Input.Observer.Config.Core.Steps;

/// <summary>The kind of value a parameter takes.</summary>
public enum ParameterValueKind
{
    /// <summary>
    /// Any accepts whatever value is given.
    /// </summary>
    Bool = 0,
    Integer = 1,
    Real = 2,
    Text = 3,
    Window = 4,
    Any = 5,
}
