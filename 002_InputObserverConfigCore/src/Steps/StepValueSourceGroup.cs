namespace Input.Observer.Config.Core.Steps;

/// <summary>Where a value a step reads comes from.</summary>
public enum StepValueSourceGroup
{
    /// <summary>
    /// Trigger is zero.
    /// </summary>
    Trigger = 0,
    Desktop = 1,
}
