/*
 * Codes for why a script or step list did not compile. Values start at 1, the script-language
 * codes come first, and the step-list codes carry a Steps prefix from 20.
 */
namespace Input.Observer.Config.Core.Scripts;

/// <summary>Why a script or step list did not compile.</summary>
public enum CompileErrorCode
{
    ExpectedToken = 1,
    ExpectedAssignment = 2,
    UndefinedVariable = 3,
    ExpectedExpression = 4,
    UnknownFunction = 5,
    WrongArgumentCount = 6,
    UnexpectedCharacter = 7,
    PluginUnavailable = 8,
    NumberOutOfRange = 9,
    /// <summary>
    /// Codes 10 to 19 are unused; the step-list codes start at 20.
    /// </summary>
    StepsTomlSyntax = 20,
    StepsNoSteps = 21,
    StepsNotATable = 22,
    StepsMissingIdOrOp = 23,
    StepsDuplicateId = 24,
    StepsCallMissingFn = 25,
    StepsSetMissingLocal = 26,
    StepsSetCallMissingFn = 27,
    StepsSetNeedsValueOrCall = 28,
    StepsIfIncomplete = 29,
    StepsGotoMissingTarget = 30,
    StepsUnknownOp = 31,
    StepsUnknownTarget = 32,
    StepsUnsupportedArgType = 33,
    StepsConditionForm = 34,
    StepsCompareOperator = 35,
    StepsRepeatForm = 36,
    StepsBlockNoOpener = 37,
    StepsBlockUnclosed = 38,
    StepsElseDuplicate = 39,
    /// <summary>
    /// From InvalidProgram on, names lose the Steps prefix again, though StepsUnknownConstant still
    /// sits among them at 41.
    /// </summary>
    InvalidProgram = 40,
    StepsUnknownConstant = 41,
    NestingTooDeep = 42,
    UnclosedComment = 43,
}
