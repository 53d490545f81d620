namespace Input.Observer.Config.Core.Steps;

/// <summary>What is wrong with a variable name.</summary>
public enum VariableNameError
{
    /// <summary>
    /// Reserved names are valid identifiers the editor keeps for itself.
    /// </summary>
    None = 0,
    Required = 1,
    NotIdentifier = 2,
    Reserved = 3,
}
