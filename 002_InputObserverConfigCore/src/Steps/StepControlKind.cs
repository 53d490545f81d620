namespace Input.Observer.Config.Core.Steps;

/// <summary>The control structures the step editor inserts.</summary>
public enum StepControlKind
{
    /// <summary>
    /// What the editor inserts; IfElse becomes several rows.
    /// </summary>
    If = 0,
    IfElse = 1,
    RepeatTimes = 2,
    RepeatWhile = 3,
    RepeatUntil = 4,
    ExitRepeat = 5,
    Stop = 6,
}
