namespace Input.Observer.Config.Core.Steps;

/// <summary>What is wrong with a step argument.</summary>
public enum ArgumentError
{
    /// <summary>
    /// None is zero, an argument with no problem.
    /// </summary>
    None = 0,
    Required = 1,
    NotBoolean = 2,
    NotInteger = 3,
    NotNumber = 4,
    NestedCall = 5,
    UnknownConstant = 6,
}
