namespace Input.Observer.Config.Core.Steps;

/// <summary>The form of a step condition.</summary>
public enum StepConditionKind
{
    /// <summary>
    /// Compare compares two values, Call takes a call result, Value a value alone.
    /// </summary>
    Compare = 0,
    Call = 1,
    Value = 2,
}
