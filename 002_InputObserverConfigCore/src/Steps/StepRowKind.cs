namespace Input.Observer.Config.Core.Steps;

/// <summary>The kind of one row of the step list.</summary>
public enum StepRowKind
{
    /// <summary>
    /// Else, EndIf and EndRepeat only close or split a block opened above them.
    /// </summary>
    Call = 0,
    SetValue = 1,
    If = 2,
    Else = 3,
    EndIf = 4,
    Repeat = 5,
    EndRepeat = 6,
    ExitRepeat = 7,
    Stop = 8,
}
