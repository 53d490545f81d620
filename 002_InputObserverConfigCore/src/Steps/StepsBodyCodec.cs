/*
 * Converts between TOML text and a list of step descriptors, in both directions. The text holds a
 * top-level "steps" array of tables plus optional plain root keys. Parse deserializes with Tomlyn
 * and keeps the scalar root keys. It then sends each row, by its "op" string, to helpers that read
 * calls, sets, conditions and repeats, and finally checks block balance. Any problem makes it
 * return one problem and no rows. Write emits the root values, then one [[steps]] table per
 * descriptor, and gives up with no text on its first problem. The shared format helpers write a
 * value bare only when it would read back as the same text, and otherwise quote it.
 */
using System.Globalization;
using System.Text;
using Input.Observer.Config.Core.Scripts;
using Tomlyn;
using Tomlyn.Model;
using static Input.Observer.Config.Core.Steps.StepBlocks;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// Codec for simple table rows: conversion between descriptors and TOML text.
/// </summary>
public static class StepsBodyCodec
{
	public static StepsParseResult Parse(string? body)
	{
		// Blank or whitespace input is a success with no rows and no root values, not a failure.
		if (string.IsNullOrWhiteSpace(body))
			return new StepsParseResult(true, Array.Empty<StepData>(), null, Array.Empty<StepsRootValue>());

		TomlTable root;
		try
		{
			// A null result from the deserializer becomes an empty table, which then fails below
			// with NoStepsArray.
			root = Tomlyn.TomlSerializer.Deserialize<TomlTable>(body) ?? new TomlTable();
		}
		catch (Exception ex) when (ex is TomlException or InvalidOperationException)
		{
			// Only these two exception types become a TomlInvalid problem carrying the parser
			// message; any other exception propagates to the caller.
			return NotRowForm(new StepsProblem(StepsProblemCode.TomlInvalid, 0, ex.Message));
		}
		if (!root.TryGetValue("steps", out var steps) || steps is not TomlTableArray array)
		{
			return NotRowForm(new StepsProblem(StepsProblemCode.NoStepsArray, 0));
		}
		var rootValues = new List<StepsRootValue>();
		// Every root key other than "steps" must hold a string, bool, integer or float. Any other
		// value rejects the whole document and names the offending key.
		foreach (var (key, value) in root)
		{
			if (key == "steps")
				continue;
			if (!TryReadValue(value, out var text, out var kind))
				return NotRowForm(new StepsProblem(StepsProblemCode.RootKeyNotPlain, 0, key));
			rootValues.Add(new StepsRootValue(key, text, kind));
		}
		var result = new List<StepData>();
		foreach (var step in array)
		{
			// A missing or non-string "op" leaves the switch with no match, so it reaches the
			// UnknownOp case.
			step.TryGetValue("op", out var rawOp);
			StepsProblem? reason = null;
			StepData? row;
			switch (rawOp as string)
			{
				case "call":
					row = ParseCall(step, out reason);
					break;
				case "set":
					row = ParseSet(step, out reason);
					break;
				case "if":
					// One if-row using the goto keys rejects the whole document, not just that
					// row.
					if (step.ContainsKey("then_goto") || step.ContainsKey("else_goto"))
						return NotRowForm(new StepsProblem(StepsProblemCode.IfGotoForm, 0));
					row = step.TryGetValue("condition", out var raw)
						&& ParseCondition(raw, out var condition, out reason) ? new StepIfData(condition) : null;
					// When the condition key is missing, no helper ran and reason is still null,
					// so it gets IfNoCondition here. A failure inside ParseCondition keeps its own
					// reason. The reason is only read when row is null.
					reason ??= new StepsProblem(StepsProblemCode.IfNoCondition, 0);
					break;
				case "repeat":
					row = ParseRepeat(step, out reason);
					break;
				// Marker rows read no keys, so extra keys on them, like the "id" that Write emits
				// on every row, are ignored.
				case "else":
					row = new StepElseData();
					break;
				case "end_if":
					row = new StepEndIfData();
					break;
				case "end_repeat":
					row = new StepEndRepeatData();
					break;
				case "exit_repeat":
					row = new StepExitRepeatData();
					break;
				case "end":
					row = new StepStopData();
					break;
				default:
					return NotRowForm(new StepsProblem(StepsProblemCode.UnknownOp, 0, rawOp?.ToString() ?? ""));
			}
			// Every failing path above sets reason, so it is non-null whenever row is null.
			if (row is null)
				return NotRowForm(reason!);
			result.Add(row);
		}
		// Balance is checked over row kinds only, after every row has parsed.
		var balance = CheckBalanced(result.Select(KindOf).ToList());
		return balance is not null ? NotRowForm(balance) : new StepsParseResult(true, result, null, rootValues);
	}

	/// <summary>
	/// Order matters only for subtypes. Anything not listed, including call descriptors, maps to
	/// Call.
	/// </summary>
	public static StepRowKind KindOf(StepData step) => step switch
	{
		StepSetValueData => StepRowKind.SetValue,
		StepIfData => StepRowKind.If,
		StepElseData => StepRowKind.Else,
		StepEndIfData => StepRowKind.EndIf,
		StepRepeatData => StepRowKind.Repeat,
		StepEndRepeatData => StepRowKind.EndRepeat,
		StepExitRepeatData => StepRowKind.ExitRepeat,
		StepStopData => StepRowKind.Stop,
		_ => StepRowKind.Call,
	};

	public static StepsWriteResult Write(
		IEnumerable<StepData> steps,
		Func<string, IReadOnlyList<ParameterValueKind>> kindsFor,
		IReadOnlyList<StepsRootValue>? rootValues = null)
	{
		var sb = new StringBuilder();
		// Ids are written as 1, 2, 3 … in row order; Parse never reads them back.
		var id = 1;
		foreach (var step in steps)
		{
			// Root values are emitted only before the first row, so an empty step list produces ""
			// even when root values are given.
			if (id == 1 && rootValues is not null && rootValues.Count > 0)
			{
				foreach (var v in rootValues)
					sb.Append(CultureInfo.InvariantCulture, $"{FormatKey(v.Key)} = {FormatValue(v.Text, v.Kind)}\n");
				sb.Append('\n');
			}
			sb.Append("[[steps]]\n");
			sb.Append(CultureInfo.InvariantCulture, $"id = {id++}\n");
			switch (step)
			{
				case StepCallData call:
					if (!TryRenderArguments(call, kindsFor, out var arguments, out var argreason))
						return new StepsWriteResult(null, argreason);
					// A call with a non-blank result variable is written as a set row with an
					// inline call table. Parse's set branch reads that back as a call descriptor
					// carrying the target.
					var capture = StepVariableNames.Normalize(call.ResultVariable);
					if (capture.Length == 0)
					{
						sb.Append("op = \"call\"\n");
						sb.Append(CultureInfo.InvariantCulture, $"fn = {Quote(call.Function)}\n");
						sb.Append(CultureInfo.InvariantCulture, $"args = {arguments}\n\n");
					}
					else
					{
						sb.Append("op = \"set\"\n");
						sb.Append(CultureInfo.InvariantCulture, $"local = {Quote(capture)}\n");
						// The doubled braces are literal braces in the interpolated string, e.g.
						// call = { fn = "f", args = [1] }.
						sb.Append(CultureInfo.InvariantCulture, $"call = {{ fn = {Quote(call.Function)}, args = {arguments} }}\n\n");
					}
					break;
				case StepSetValueData setValue:
					sb.Append("op = \"set\"\n");
					sb.Append(CultureInfo.InvariantCulture, $"local = {Quote(StepVariableNames.Normalize(setValue.Variable))}\n");
					sb.Append(CultureInfo.InvariantCulture, $"value = {FormatValue(setValue.ValueText, setValue.Kind)}\n\n");
					break;
				case StepIfData ifStep:
					if (!TryRenderCondition(ifStep.Condition, kindsFor, out var ifCondition, out var ifreason))
						return new StepsWriteResult(null, ifreason);
					sb.Append("op = \"if\"\n");
					sb.Append(CultureInfo.InvariantCulture, $"condition = {ifCondition}\n\n");
					break;
				case StepRepeatData repeat:
					sb.Append("op = \"repeat\"\n");
					// Times rows write only the count. The other two kinds need a Condition and
					// are written under "while" or "until".
					if (repeat.Kind == StepRepeatKind.Times)
					{
						sb.Append(CultureInfo.InvariantCulture, $"times = {FormatTimes(repeat.TimesText)}\n\n");
						break;
					}
					if (!TryRenderCondition(repeat.Condition!, kindsFor, out var repeatCondition, out var repeatReason))
						return new StepsWriteResult(null, repeatReason);
					sb.Append(CultureInfo.InvariantCulture,
						$"{(repeat.Kind == StepRepeatKind.While ? "while" : "until")} = {repeatCondition}\n\n");
					break;
				case StepElseData:
				case StepEndIfData:
				case StepEndRepeatData:
				case StepExitRepeatData:
				case StepStopData:
					sb.Append(CultureInfo.InvariantCulture, $"op = {Quote(StepRowModel.OpName(KindOf(step)))}\n\n");
					break;
				default:
					// An unrecognised descriptor type throws rather than producing a write
					// problem.
					throw new ArgumentException($"unknown step shape {step.GetType().Name}", nameof(steps));
			}
		}
		// Each row ends with a blank line. The trailing newlines are trimmed and a single newline
		// is added back.
		return new StepsWriteResult(sb.Length == 0 ? "" : sb.ToString().TrimEnd('\n') + "\n", null);
	}

	/// <summary>
	/// A failure drops everything read so far, including root values already collected.
	/// </summary>
	private static StepsParseResult NotRowForm(StepsProblem reason) =>
		new(false, Array.Empty<StepData>(), reason, Array.Empty<StepsRootValue>());

	/// <summary>
	/// Keys made only of ASCII letters, digits, '-' and '_' stay bare; anything else is quoted,
	/// e.g. a.b becomes "a.b" and an empty key becomes "".
	/// </summary>
	private static string FormatKey(string key) =>
		key.Length > 0 && key.All(c => char.IsAsciiLetterOrDigit(c) || c is '-' or '_') ? key : Quote(key);

	private static StepCallData? ParseCall(TomlTable step, out StepsProblem? reason)
	{
		if (!step.TryGetValue("fn", out var rawFn) || rawFn is not string fn || fn.Length == 0)
		{
			reason = new StepsProblem(StepsProblemCode.CallNoFunction, 0);
			return null;
		}
		// A missing "args" key yields an empty argument list.
		var arguments = ParseArguments(step, out reason);
		return arguments is null ? null : new StepCallData(fn, arguments);
	}

	private static StepData? ParseSet(TomlTable step, out StepsProblem? reason)
	{
		if (!step.TryGetValue("local", out var rawTarget) || rawTarget is not string target)
		{
			reason = new StepsProblem(StepsProblemCode.SetNoVariable, 0);
			return null;
		}
		// An inline call table wins over "value" when both are present. A "call" key that is not a
		// table falls through to the value check.
		if (step.TryGetValue("call", out var rawCall) && rawCall is TomlTable call)
		{
			if (!call.TryGetValue("fn", out var rawFn) || rawFn is not string fn || fn.Length == 0)
			{
				reason = new StepsProblem(StepsProblemCode.SetCallNoFunction, 0);
				return null;
			}
			var arguments = ParseArguments(call, out reason);
			return arguments is null ? null : new StepCallData(fn, arguments, target);
		}
		if (step.TryGetValue("value", out var rawValue))
		{
			// Attempts in order are a value-source shorthand, stored as Text, and a const wrapper,
			// stored as Integer. An unknown const is an error, and anything else must be a plain
			// scalar.
			if (ReadValueSource(rawValue) is { } value)
			{
				reason = null;
				return new StepSetValueData(target, value, StepLiteralKind.Text);
			}
			if (ReadConstant(rawValue, out reason) is { } constantText)
				return new StepSetValueData(target, constantText, StepLiteralKind.Integer);
			if (reason is not null)
				return null;
			if (!TryReadValue(rawValue, out var text, out var kind))
			{
				reason = new StepsProblem(StepsProblemCode.SetValueNotScalar, 0);
				return null;
			}
			// Plain text that would read as a value source is rejected. FormatValue would
			// otherwise write it back as a { fn = … } table and change its meaning.
			if (kind == StepLiteralKind.Text && ArgumentValidator.TryGetValueSource(text, out _))
			{
				reason = new StepsProblem(StepsProblemCode.SetValueTextReadsAsSource, 0, text);
				return null;
			}
			reason = null;
			return new StepSetValueData(target, text, kind);
		}
		reason = new StepsProblem(StepsProblemCode.SetNoValueOrCall, 0);
		return null;
	}

	private static StepRepeatData? ParseRepeat(TomlTable step, out StepsProblem? reason)
	{
		// Exactly one repeat form key must be present. Code below indexes "while" or "until"
		// directly when "times" is absent.
		if (StepVocabulary.RepeatForms.Count(step.ContainsKey) is not 1)
		{
			reason = new StepsProblem(StepsProblemCode.RepeatFormCount, 0);
			return null;
		}
		if (step.TryGetValue("times", out var times))
		{
			if (ReadValueSource(times) is { } timesSource)
			{
				reason = null;
				return new StepRepeatData(StepRepeatKind.Times, timesSource, null);
			}
			if (ReadConstant(times, out reason) is { } timesConstant)
				return new StepRepeatData(StepRepeatKind.Times, timesConstant, null);
			if (reason is not null)
				return null;
			switch (times)
			{
				// An integer count is kept as decimal text; zero or negative counts are not
				// checked here.
				case long count:
					reason = null;
					return new StepRepeatData(StepRepeatKind.Times, count.ToString(CultureInfo.InvariantCulture), null);
				case string text:
					// String counts that look like a number, an integer constant or a value source
					// are rejected unless they start with '$'. FormatTimes quotes '$' text, so
					// times = "$n" round-trips while times = "5" fails.
					if (!text.StartsWith('$') && (long.TryParse(text, out _)
							|| ArgumentValidator.IsConstantFor(StepLiteralKind.Integer, text)
							|| ArgumentValidator.TryGetValueSource(text, out _)))
					{
						reason = new StepsProblem(StepsProblemCode.RepeatTimesNumberAsText, 0);
						return null;
					}
					reason = null;
					return new StepRepeatData(StepRepeatKind.Times, text, null);
				// Floats, bools, tables and other types are not counts.
				default:
					reason = new StepsProblem(StepsProblemCode.RepeatTimesInvalid, 0);
					return null;
			}
		}
		var kind = step.ContainsKey("while") ? StepRepeatKind.While : StepRepeatKind.Until;
		// Conditional repeats carry empty count text.
		return ParseCondition(step[kind == StepRepeatKind.While ? "while" : "until"], out var condition, out reason)
			? new StepRepeatData(kind, "", condition) : null;
	}

	/// <summary>
	/// Parses a condition table: a function call ({ fn = ... }), a value or an operand comparison, optionally negated.
	/// </summary>
	private static bool ParseCondition(object value, out StepConditionData? condition, out StepsProblem? reason)
	{
		condition = null;
		if (value is not TomlTable table)
		{
			reason = new StepsProblem(StepsProblemCode.ConditionNotTable, 0);
			return false;
		}
		// Exactly one of the condition form keys may be present; "not" is optional and must be a
		// bool.
		if (StepVocabulary.ConditionForms.Count(table.ContainsKey) is not 1)
		{
			reason = new StepsProblem(StepsProblemCode.ConditionFormCount, 0);
			return false;
		}
		var negate = false;
		if (table.TryGetValue("not", out var rawNot))
		{
			if (rawNot is not bool flag)
			{
				reason = new StepsProblem(StepsProblemCode.ConditionNotFlagInvalid, 0);
				return false;
			}
			negate = flag;
		}
		if (table.TryGetValue("fn", out var rawFn))
		{
			if (rawFn is not string bareFn || bareFn.Length == 0)
			{
				reason = new StepsProblem(StepsProblemCode.ConditionFunctionEmpty, 0);
				return false;
			}
			// Call conditions take their "args" from the same table as "fn". Unused fields get
			// empty text and "==".
			var arguments = ParseArguments(table, out reason);
			condition = arguments is null ? null
				: new StepConditionData(StepConditionKind.Call, negate, bareFn, arguments, "", "", "==", "");
			return condition is not null;
		}
		if (table.TryGetValue("value", out var rawValue))
		{
			if (!TryReadOperand(rawValue, out var valueText, out reason))
				return false;
			condition = new StepConditionData(StepConditionKind.Value, negate, "", null, valueText, "", "==", "");
			return true;
		}
		// The operator must appear in the known operator set.
		if (table["compare"] is not string op || !StepCompareOperators.All.Contains(op))
		{
			reason = new StepsProblem(StepsProblemCode.ConditionOperatorInvalid, 0);
			return false;
		}
		if (!table.TryGetValue("left", out var rawLeft) || !table.TryGetValue("right", out var rawRight))
		{
			reason = new StepsProblem(StepsProblemCode.ComparisonMissingOperand, 0);
			return false;
		}
		// The left operand is read first. If it fails, right is never read and left's reason is
		// returned.
		if (!TryReadOperand(rawLeft, out var left, out reason) || !TryReadOperand(rawRight, out var right, out reason))
			return false;
		condition = new StepConditionData(StepConditionKind.Compare, negate, "", null, "", left, op, right);
		return true;
	}

	/// <summary>
	/// Reads one condition operand; text that would read back as a typed value
	/// or as a value source is rejected.
	/// </summary>
	private static bool TryReadOperand(object value, out string text, out StepsProblem? reason)
	{
		// Operands are tried in the same order as arguments: value source, const wrapper, then
		// plain scalar. Scalar kinds are dropped and only the text is kept.
		if (ReadValueSource(value) is { } source)
		{
			text = source;
			reason = null;
			return true;
		}
		if (ReadConstant(value, out reason) is { } constantName)
		{
			text = constantName;
			return true;
		}
		if (reason is not null)
		{
			text = "";
			return false;
		}
		if (!TryReadValue(value, out text, out var kind))
		{
			reason = new StepsProblem(StepsProblemCode.OperandNotScalar, 0);
			return false;
		}
		if (kind == StepLiteralKind.Text)
		{
			// Text that FormatUntyped would write bare is rejected because it would read back
			// typed. For example, "12" renders as 12 rather than "\"12\"". Text that would read as
			// a value source is rejected too.
			if (FormatUntyped(text) != Quote(text) || ArgumentValidator.TryGetValueSource(text, out _))
			{
				reason = new StepsProblem(StepsProblemCode.OperandTextReadsTyped, 0, text);
				return false;
			}
		}
		reason = null;
		return true;
	}

	private static bool TryRenderCondition(StepConditionData condition,
		Func<string, IReadOnlyList<ParameterValueKind>?> kindsFor, out string rendered, out StepsProblem? error)
	{
		rendered = "";
		string body;
		switch (condition.Kind)
		{
			case StepConditionKind.Call:
				if (condition.Function.Length == 0)
				{
					error = new StepsProblem(StepsProblemCode.ConditionNoFunction, 0);
					return false;
				}
				// A temporary call descriptor lets condition arguments reuse the typed argument
				// rendering.
				if (!TryRenderArguments(new StepCallData(condition.Function, condition.Arguments!), kindsFor,
						out var arguments, out error))
					return false;
				body = "fn = " + Quote(condition.Function) + ", args = " + arguments;
				break;
			case StepConditionKind.Value:
				if (!TryRenderOperand(condition.ValueText, out var valueOperand, out error))
					return false;
				body = "value = " + valueOperand;
				break;
			// The default branch renders comparisons, e.g. { left = { fn = "x" }, compare = "==",
			// right = 3 }.
			default:
				if (!TryRenderOperand(condition.Left, out var left, out error)
					|| !TryRenderOperand(condition.Right, out var right, out error))
					return false;
				body = $"left = {left}, compare = {Quote(condition.Operator)}, right = {right}";
				break;
		}
		// A false Negate omits the key entirely rather than writing not = false.
		rendered = condition.Negate ? "{ " + body + ", not = true }" : "{ " + body + " }";
		error = null;
		return true;
	}

	/// <summary>Writes an operand as a Steps TOML value: a value source or an untyped literal.</summary>
	private static bool TryRenderOperand(string text, out string rendered, out StepsProblem? error)
	{
		if (ArgumentValidator.TryGetValueSource(text, out var source))
		{
			rendered = FormatValueSource(source);
			error = null;
			return true;
		}
		if (ArgumentValidator.IsCall(text))
		{
			rendered = "";
			// Operands that parse as calls cannot be written and are reported with their trimmed
			// text.
			error = new StepsProblem(StepsProblemCode.ConditionValueIsCall, 0, text.Trim());
			return false;
		}
		rendered = FormatUntyped(text);
		error = null;
		return true;
	}

	private static string FormatTimes(string text)
	{
		// Order: value source, integer constant, then integer. Everything else is quoted, and '$'
		// text is always quoted. For example, "7" becomes 7 and "$n" becomes "\"$n\"".
		if (ArgumentValidator.TryGetValueSource(text, out var source)) return FormatValueSource(source);
		if (ArgumentValidator.IsConstantFor(StepLiteralKind.Integer, text)) return FormatConstant(text);
		return !text.StartsWith('$') && ArgumentValidator.TryParseInteger(text, out var number)
			? number.ToString(CultureInfo.InvariantCulture) : Quote(text);
	}

	private static List<string>? ParseArguments(TomlTable owner, out StepsProblem? reason)
	{
		var arguments = new List<string>();
		reason = null;
		if (!owner.TryGetValue("args", out var raw))
			return arguments;
		// "args" must be an array, and each element must be a value source, a known const wrapper
		// or a scalar. Tables with extra keys, such as { fn, args }, end as ArgumentNotScalar.
		if (raw is not TomlArray array)
		{
			reason = new StepsProblem(StepsProblemCode.ArgumentsNotArray, 0);
			return null;
		}
		foreach (var value in array)
		{
			if (ReadValueSource(value) is { } source)
			{
				arguments.Add(source);
				continue;
			}
			if (ReadConstant(value, out reason) is { } constantName)
			{
				arguments.Add(constantName);
				continue;
			}
			if (reason is not null)
				return null;
			if (!TryReadValue(value, out var text, out _))
			{
				reason = new StepsProblem(StepsProblemCode.ArgumentNotScalar, 0);
				return null;
			}
			arguments.Add(text);
		}
		return arguments;
	}

	/// <summary>Reads one scalar TOML value.</summary>
	private static bool TryReadValue(object? value, out string text, out StepLiteralKind kind)
	{
		switch (value)
		{
			case string s:
				text = s;
				kind = StepLiteralKind.Text;
				return true;
			case bool b:
				text = b ? "true" : "false";
				kind = StepLiteralKind.Bool;
				return true;
			case long l:
				text = l.ToString(CultureInfo.InvariantCulture);
				kind = StepLiteralKind.Integer;
				return true;
			// Floats go through FormatReal, so 2.0 reads back as "2.0", not "2".
			case double d:
				text = FormatReal(d);
				kind = StepLiteralKind.Real;
				return true;
			default:
				text = "";
				kind = StepLiteralKind.Text;
				return false;
		}
	}

	/// <summary>
	/// Renders arguments in the function's parameter types; an unknown
	/// signature falls back to untyped rendering.
	/// </summary>
	private static bool TryRenderArguments(StepCallData call,
		Func<string, IReadOnlyList<ParameterValueKind>?> kindsFor, out string rendered, out StepsProblem? error)
	{
		// The lookup may return null for an unknown function. Positions beyond the known kinds use
		// Any.
		var expected = kindsFor(call.Function);
		var output = new List<string>();
		for (var i = 0; i < call.ArgumentTexts.Count; i++)
		{
			// Arguments are trimmed before classification, so the written form never keeps
			// surrounding spaces.
			var text = call.ArgumentTexts[i].Trim();
			if (ArgumentValidator.TryGetValueSource(text, out var source))
				output.Add(FormatValueSource(source));
			else if (ArgumentValidator.IsCall(text))
			{
				rendered = "";
				// The reported position is one-based.
				error = new StepsProblem(StepsProblemCode.ArgumentIsCall, i + 1, text, call.Function);
				return false;
			}
			else
			{
				// For example, with kinds [Integer] and texts ["5", "x"], the first becomes 5 and
				// the second falls to Any, where FormatUntyped gives "\"x\"". The result is [5,
				// "x"].
				var kind = expected is not null && i < expected.Count ? expected[i] : ParameterValueKind.Any;
				output.Add(FormatLiteral(text, kind));
			}
		}
		rendered = "[" + string.Join(", ", output) + "]";
		error = null;
		return true;
	}

	private static string FormatLiteral(string text, ParameterValueKind kind)
	{
		// Text starting with '$' is always written as a quoted string, never as a number or
		// constant.
		if (text.StartsWith('$'))
			return Quote(text);
		if (ArgumentValidator.IsConstantFor(kind, text))
			return FormatConstant(text);
		switch (kind)
		{
			case ParameterValueKind.Bool:
				if (text is "true" or "false") return text;
				break;
			case ParameterValueKind.Integer:
				// Integer text is rewritten to its canonical decimal form when TryParseInteger
				// accepts it.
				if (ArgumentValidator.TryParseInteger(text, out var n)) return n.ToString(CultureInfo.InvariantCulture);
				break;
			case ParameterValueKind.Real:
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
						&& double.IsFinite(d))
					return d.ToString("R", CultureInfo.InvariantCulture);
				break;
			case ParameterValueKind.Any:
				return FormatUntyped(text);
		}
		// Text that doesn't fit the kind, and kinds not handled above, fall back to a quoted
		// string.
		return Quote(text);
	}

	/// <summary>Bare when the text is canonical in its kind, quoted otherwise; input text never rewritten.</summary>
	private static string FormatUntyped(string text)
	{
		if (text is "true" or "false") return text;
		if (ArgumentValidator.IsConstantFor(ParameterValueKind.Any, text)) return FormatConstant(text);
		// Bare only when the text is exactly the canonical form. "12" and "-3" stay bare, while
		// "012", "+5" and "1.50" are quoted because re-formatting would change them. "3.0" stays
		// bare.
		if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var n)
				&& n.ToString(CultureInfo.InvariantCulture) == text)
			return text;
		return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
				&& double.IsFinite(d) && FormatReal(d) == text
			? text : Quote(text);
	}

	/// <summary>Renders a set value in its declared type; text that doesn't fit it is quoted.</summary>
	private static string FormatValue(string text, StepLiteralKind kind)
	{
		// '$' text and value sources are checked on the raw text. Constants and literals are
		// matched on the trimmed text, but the quoted fallback keeps the original spacing.
		if (text.StartsWith('$'))
			return Quote(text);
		if (ArgumentValidator.TryGetValueSource(text, out var source))
			return FormatValueSource(source);
		var trimmed = text.Trim();
		if (ArgumentValidator.IsConstantFor(kind, trimmed))
			return FormatConstant(trimmed);
		switch (kind)
		{
			case StepLiteralKind.Bool:
				if (trimmed is "true" or "false") return trimmed;
				break;
			case StepLiteralKind.Integer:
				// For example, " 5 " with kind Integer becomes 5, and "abc" with kind Integer
				// becomes "\"abc\"".
				if (ArgumentValidator.TryParseInteger(trimmed, out var n)) return n.ToString(CultureInfo.InvariantCulture);
				break;
			case StepLiteralKind.Real:
				if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
						&& double.IsFinite(d))
					return FormatReal(d);
				break;
		}
		return Quote(text);
	}

	/// <summary>
	/// Constant names are trimmed before quoting.
	/// </summary>
	private static string FormatConstant(string name) => "{ const = " + Quote(name.Trim()) + " }";

	private static string FormatValueSource(string builtin) => "{ fn = " + Quote(builtin) + " }";

	/// <summary>Reads the curly shorthand as a function; null when not that shape.</summary>
	private static string? ReadValueSource(object? value) => value is TomlTable shorthand
		&& shorthand.Count == 1 && shorthand.TryGetValue("fn", out var fn)
		&& fn is string name && ArgumentValidator.TryGetValueSource(StepValueSources.TextFor(name), out _)
		? StepValueSources.TextFor(name) : null;

	/// <summary>
	/// Reads an explicit { const = "name" } wrapper as the constant's name; null when not that shape.
	/// </summary>
	private static string? ReadConstant(object? value, out StepsProblem? reason)
	{
		// Three outcomes: not a wrapper gives null with no reason; a known name is returned; an
		// unknown or non-string name gives null with UnknownConstant. Callers tell the first and
		// last apart by the reason.
		reason = null;
		if (value is not TomlTable table
			|| table.Count != 1
			|| !table.TryGetValue("const", out var raw))
			return null;
		if (raw is string name && ScriptConstantNames.IsKnown(name)) return name;
		reason = new StepsProblem(StepsProblemCode.UnknownConstant, 0, raw?.ToString() ?? "");
		return null;
	}

	private static string FormatReal(double value)
	{
		var text = value.ToString("R", CultureInfo.InvariantCulture);
		// Round-trip format drops the point for whole numbers, so 2.0 gives "2", which becomes
		// "2.0" and reads back as a float. Text with an exponent, like 1E+20, is left alone.
		return double.IsFinite(value) && text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? text + ".0" : text;
	}

	private static string Quote(string text)
	{
		var sb = new StringBuilder("\"");
		foreach (var c in text)
			sb.Append(c switch
			{
				'"' => "\\\"",
				'\\' => "\\\\",
				'\n' => "\\n",
				'\r' => "\\r",
				'\t' => "\\t",
				_ when c < 0x20 || c == 0x7F => $"\\u{(int)c:X4}",
				_ => c.ToString(),
			});
		return sb.Append('"').ToString();
	}
}
