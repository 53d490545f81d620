/*
 * Codes for what is wrong with a step list, each with a fixed number from 0 to 33.
 */
namespace Input.Observer.Config.Core.Steps;

/// <summary>What is wrong with a step list.</summary>
public enum StepsProblemCode
{
    /// <summary>
    /// Unlike CompileErrorCode, these codes start at 0, so the default value of this enum is
    /// TomlInvalid.
    /// </summary>
    TomlInvalid = 0,
    NoStepsArray = 1,
    RootKeyNotPlain = 2,
    UnknownOp = 3,
    IfGotoForm = 4,
    IfNoCondition = 5,
    CallNoFunction = 6,
    SetNoVariable = 7,
    SetCallNoFunction = 8,
    SetValueNotScalar = 9,
    SetValueTextReadsAsSource = 10,
    SetNoValueOrCall = 11,
    RepeatFormCount = 12,
    RepeatTimesNumberAsText = 13,
    RepeatTimesInvalid = 14,
    ConditionNotTable = 15,
    ConditionFormCount = 16,
    ConditionNotFlagInvalid = 17,
    ConditionFunctionEmpty = 18,
    ConditionOperatorInvalid = 19,
    ComparisonMissingOperand = 20,
    OperandNotScalar = 21,
    OperandTextReadsTyped = 22,
    ArgumentsNotArray = 23,
    ArgumentNotScalar = 24,
    UnknownConstant = 25,
    /// <summary>
    /// ElseOutsideIf through NeverClosed cover how block openers, else and closers pair up.
    /// </summary>
    ElseOutsideIf = 26,
    SecondElse = 27,
    CloseWithoutOpen = 28,
    NeverClosed = 29,
    ConditionNoFunction = 30,
    ConditionValueIsCall = 31,
    ArgumentIsCall = 32,
    FieldInvalid = 33,
}
