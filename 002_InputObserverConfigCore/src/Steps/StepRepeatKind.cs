namespace Input.Observer.Config.Core.Steps;

/// <summary>How a repeat step loops.</summary>
public enum StepRepeatKind
{
    /// <summary>
    /// While and Until loops test a condition; Times loops a fixed count.
    /// </summary>
    Times = 0,
    While = 1,
    Until = 2,
}
