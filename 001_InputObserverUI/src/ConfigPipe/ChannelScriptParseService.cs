using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.ConfigPipe;

public sealed class ChannelScriptParseService : IScriptParseService
{
    /// <summary>
    /// The cancellation token is passed only to the pipe call; the local size check and the mapping
    /// of errors run to completion.
    /// </summary>
    public async Task<ScriptParseResult> ParseAsync(string scriptBody, CancellationToken cancellationToken = default)
    {
        // An empty body counts as 0 lines; otherwise the count is newlines plus one, so "a\nb"
        // gives 2 and "a\n" also gives 2. The count is reported only on the success and
        // compile-error paths.
        var lineCount = scriptBody.Length == 0 ? 0 : scriptBody.Count(c => c == '\n') + 1;
        if (scriptBody.Length > ConfigPipeClient.MaxCompileCheckChars) {
            return ScriptParseResult.Error(TooLarge(), 0);
        }

        (byte status, IReadOnlyList<CompileError> errors) outcome;
        try {
            // Only exceptions that IsChannelFailure accepts become the no-answer error; any other
            // exception, including one it does not classify, propagates to the caller.
            outcome = await ConfigPipeClient.CompileCheckAsync(false, scriptBody, cancellationToken);
        } catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex)) {
            return ScriptParseResult.Error(Strings.CompileCheckNoAnswer, 0);
        }

        // The other end can also reject the body as too large, and the user sees the same message
        // as for the local check.
        if (outcome.status == ConfigPipeClient.CompileCheckTooLarge) {
            return ScriptParseResult.Error(TooLarge(), 0);
        }

        // An empty error list means success; no status other than the too-large one is inspected.
        if (outcome.errors.Count == 0) {
            return ScriptParseResult.Ok(lineCount);
        }

        // Errors with a line of 0 or less get no diagnostic, since there is nothing to mark, but
        // one can still be the headline message below. Columns are clamped so that column 0 shows
        // as 1.
        var diagnostics = outcome.errors
            .Where(e => e.Line > 0)
            .Select(e => new ScriptDiagnostic(e.Line, Math.Max(1, e.Column), UnderlineLength(e), ScriptDiagnosticSeverity.Error, Describe(e)))
            .ToList();

        var first = outcome.errors[0];
        var message = first.Line > 0
            ? string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorAtLineFormat, first.Line, Describe(first))
            : Describe(first);
        return new ScriptParseResult(ScriptParseVerdict.Error, lineCount, message, first.Line, diagnostics);
    }

    /// <summary>
    /// The limit is shown with group separators in the current culture, so 100000 appears as
    /// "100,000" under an en-US culture.
    /// </summary>
    private static string TooLarge()
        => string.Format(CultureInfo.CurrentCulture, Strings.CompileCheckTooLarge,
            ConfigPipeClient.MaxCompileCheckChars.ToString("N0", CultureInfo.CurrentCulture));

    // Token-length underline for the error codes whose first argument carries the offending lexeme;
    // all other codes report a length of zero.
    private static int UnderlineLength(CompileError error)
        => (CompileErrorCode)error.Code is CompileErrorCode.UndefinedVariable
            or CompileErrorCode.UnknownFunction
            or CompileErrorCode.WrongArgumentCount
            or CompileErrorCode.PluginUnavailable
            or CompileErrorCode.NumberOutOfRange
            && error.Args.Count > 0 ? error.Args[0].Length : 0;

    /// <summary>
    /// Localised explanation for one compile error.
    /// </summary>
    public static string Describe(CompileError error)
    {
        // A missing argument index yields an empty string rather than throwing, so a short Args
        // list gives a blank in the message.
        string Arg(int index) => index < error.Args.Count ? error.Args[index] : string.Empty;
        // For WrongArgumentCount, equal third and fourth arguments (compared as strings, e.g. "2"
        // and "2") pick the exact wording; "1" and "3" pick the range wording. Codes without an
        // arm fall to the last one, which shows the raw numeric code.
        return (CompileErrorCode)error.Code switch
        {
            CompileErrorCode.ExpectedToken => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorExpectedToken, Arg(0)),
            CompileErrorCode.ExpectedAssignment => Strings.CompileErrorExpectedAssignment,
            CompileErrorCode.UndefinedVariable => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorUndefinedVariable, Arg(0)),
            CompileErrorCode.ExpectedExpression => Strings.CompileErrorExpectedExpression,
            CompileErrorCode.UnknownFunction => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorUnknownFunction, Arg(0)),
            CompileErrorCode.WrongArgumentCount => Arg(2) == Arg(3)
                ? string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorWrongArgumentCountExact, Arg(0), Arg(1), Arg(2))
                : string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorWrongArgumentCountRange, Arg(0), Arg(1), Arg(2), Arg(3)),
            CompileErrorCode.UnexpectedCharacter => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorUnexpectedCharacter, Arg(0)),
            CompileErrorCode.PluginUnavailable => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorPluginUnavailable, Arg(0), Arg(1)),
            CompileErrorCode.NumberOutOfRange => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorNumberOutOfRange, Arg(0)),
            CompileErrorCode.StepsTomlSyntax => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsTomlSyntax, Arg(0)),
            CompileErrorCode.StepsNoSteps => Strings.CompileErrorStepsNoSteps,
            CompileErrorCode.StepsNotATable => Strings.CompileErrorStepsNotATable,
            CompileErrorCode.StepsMissingIdOrOp => Strings.CompileErrorStepsMissingIdOrOp,
            CompileErrorCode.StepsDuplicateId => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsDuplicateId, Arg(0)),
            CompileErrorCode.StepsCallMissingFn => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsCallMissingFn, Arg(0)),
            CompileErrorCode.StepsSetMissingLocal => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsSetMissingLocal, Arg(0)),
            CompileErrorCode.StepsSetCallMissingFn => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsSetCallMissingFn, Arg(0)),
            CompileErrorCode.StepsSetNeedsValueOrCall => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsSetNeedsValueOrCall, Arg(0)),
            CompileErrorCode.StepsIfIncomplete => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsIfIncomplete, Arg(0)),
            CompileErrorCode.StepsGotoMissingTarget => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsGotoMissingTarget, Arg(0)),
            CompileErrorCode.StepsUnknownOp => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsUnknownOp, Arg(0), Arg(1)),
            CompileErrorCode.StepsUnknownTarget => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsUnknownTarget, Arg(0)),
            CompileErrorCode.StepsUnsupportedArgType => Strings.CompileErrorStepsUnsupportedArgType,
            CompileErrorCode.StepsConditionForm => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsConditionForm, Arg(0)),
            CompileErrorCode.StepsCompareOperator => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsCompareOperator, Arg(0), Arg(1)),
            CompileErrorCode.StepsRepeatForm => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsRepeatForm, Arg(0)),
            CompileErrorCode.StepsBlockNoOpener => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsBlockNoOpener, Arg(0), Arg(1)),
            CompileErrorCode.StepsBlockUnclosed => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsBlockUnclosed, Arg(0), Arg(1)),
            CompileErrorCode.StepsElseDuplicate => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsElseDuplicate, Arg(0)),
            CompileErrorCode.InvalidProgram => Strings.CompileErrorInvalidProgram,
            CompileErrorCode.StepsUnknownConstant => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorStepsUnknownConstant, Arg(0)),
            CompileErrorCode.NestingTooDeep => Strings.CompileErrorNestingTooDeep,
            CompileErrorCode.UnclosedComment => Strings.CompileErrorUnclosedComment,
            _ => string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorUnknownCode, error.Code),
        };
    }

    /// <summary>
    /// Applies the same current-culture formatting as Describe, as a params helper visible inside
    /// the assembly.
    /// </summary>
    internal static string FormatCurrent(string format, params object[] args)
        => string.Format(CultureInfo.CurrentCulture, format, args);
}
