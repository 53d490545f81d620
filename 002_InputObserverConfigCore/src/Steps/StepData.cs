namespace Input.Observer.Config.Core.Steps;

/// <summary>One step's content, kind by kind, as plain data.</summary>
public abstract record StepData;

/// <summary>What a <c>@call</c> step does: which builtin it invokes, its arguments, and, when the builtin returns one,
/// the script variable that result lands in.</summary>
/// <param name="Function">The builtin's <c>namespace::method</c> name.</param>
/// <param name="ArgumentTexts">
/// One value per parameter of the builtin, in order, in the variable's own syntax: a literal as typed or a
/// <c>$variable</c> reference.
/// </param>
/// <param name="ResultVariable">The script variable the builtin's result lands in; null where it returns nothing.</param>
public sealed record StepCallData(string Function, IReadOnlyList<string> ArgumentTexts,
    string? ResultVariable = null) : StepData;

/// <summary>What a <c>@setValue</c> step does: assigns a value to a script variable.</summary>
/// <param name="Variable">The script variable the value is assigned to.</param>
/// <param name="ValueText">The assigned value as text.</param>
/// <param name="Kind">How <paramref name="ValueText"/> serializes.</param>
public sealed record StepSetValueData(string Variable, string ValueText, StepLiteralKind Kind) : StepData;

/// <summary>What an <c>@if</c> header does: opens a block executed when its condition holds.</summary>
/// <param name="Condition">The condition the block is gated on.</param>
public sealed record StepIfData(StepConditionData Condition) : StepData;

/// <summary>What an <c>@else</c> keyword does: opens the alternative branch of the innermost open <c>@if</c>.</summary>
public sealed record StepElseData : StepData;

/// <summary>What an <c>@endif</c> keyword does: closes the innermost open <c>@if</c>.</summary>
public sealed record StepEndIfData : StepData;
