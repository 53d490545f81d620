using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// Writes step data back to script body text.
///
/// A step the converter does not know is dropped, so
/// <see cref="CanConvert"/> must be consulted first.
/// </summary>
public static partial class StepsScriptConverter
{
	/// <summary>
	/// Whether <paramref name="steps"/> can be written back without losing anything.
	/// A stop, an exit from a repeat and a repeat that is not a count are not handled.
	/// </summary>
	public static bool CanConvert(IEnumerable<StepData> steps)
	{
		// Only a repeat by count can be written back as a for loop; a repeat of any other kind
		// would lose its meaning, so it is refused.
		return steps.All(s => s is not (StepExitRepeatData or StepStopData)
			&& s is not StepRepeatData { Kind: not StepRepeatKind.Times });
	}

	/// <summary>
	/// Writes the steps as script body text, indented four spaces per nesting level.
	/// <paramref name="find"/> resolves an application function, and is used to
	/// write an argument that is a number as such rather than as text.
	/// Every step must be one <see cref="CanConvert"/> accepts.
	/// </summary>
	public static string Convert(IEnumerable<StepData> steps, Func<string, BuiltinInfo?> find)
	{
		var rows = steps.ToList();
		// Seeded with every $name the steps read or write, so a loop counter picked below never
		// shadows a user's variable.
		var taken = new HashSet<string>(VariableNames(rows), StringComparer.Ordinal);
		var builder = new StringBuilder();
		var depth = 0;
		foreach (var step in rows)
		{
			// Closing steps drop the level before indenting, so "}" lines up with the step that
			// opened the block; Max keeps a stray close from going negative.
			if (step is StepElseData or StepEndIfData or StepEndRepeatData) depth = Math.Max(0, depth - 1);
			builder.Append(' ', depth * 4);
			switch (step)
			{
				case StepCallData call:
					var result = StepVariableNames.Normalize(call.ResultVariable);
					if (result is { Length: > 0 })
						builder.Append(result).Append(" = ");
					builder.Append(RenderCall(call.Function, call.ArgumentTexts, find)).Append(";\n");
					break;
				case StepSetValueData set:
					builder.Append(StepVariableNames.Normalize(set.Variable)).Append(" = ")
						.Append(RenderValue(set.ValueText, set.Kind)).Append(";\n");
					break;
				case StepIfData cond:
					builder.Append("if (").Append(RenderCondition(cond.Condition, find)).Append(") {\n");
					depth++;
					break;
				// The else closes the if's block and opens its own, so depth goes back up after
				// the drop above.
				case StepElseData:
					builder.Append("} else {\n");
					depth++;
					break;
				case StepRepeatData repeat:
					// Each repeat gets its own counter (i, i2, i3, ...), added to taken so that
					// nested loops never share one.
					var name = StepVariableNames.MakeUnique("i", taken);
					taken.Add(name);
					builder.Append(CultureInfo.InvariantCulture,
						$"for ({name} = 0; {name} < {RenderArgument(repeat.TimesText.Trim(), null)}; {name} = {name} + 1) {{\n");
					depth++;
					break;
				case StepEndIfData or StepEndRepeatData:
					builder.Append("}\n");
					break;
			}
		}
		return builder.ToString();
	}

	/// <summary>A call written as text, a number written as such.</summary>
	private static string RenderCall(string function, IReadOnlyList<string> arguments, Func<string, BuiltinInfo?> find)
	{
		var builtin = find(function);
		// Arguments past the builtin's parameter list, or any argument of an unknown function, get
		// no parameter and are typed as Any.
		var rendered = arguments.Select((text, i) => RenderArgument(text.Trim(),
			builtin is not null && i < builtin.Parameters.Count ? builtin.Parameters[i] : null));
		return function + "(" + string.Join(", ", rendered) + ")";
	}

	private static string RenderCondition(StepConditionData condition, Func<string, BuiltinInfo?> find)
	{
		var text = condition.Kind switch
		{
			StepConditionKind.Call => RenderCall(condition.Function, condition.Arguments, find),
			StepConditionKind.Value => RenderArgument(condition.ValueText.Trim(), null),
			_ => $"{RenderArgument(condition.Left.Trim(), null)} {condition.Operator} {RenderArgument(condition.Right.Trim(), null)}",
		};
		// A call or bare value binds tightly, so "!" goes straight on it; a comparison needs
		// parentheses, or "!a < b" would negate only a.
		return condition.Negate
			? condition.Kind is StepConditionKind.Call or StepConditionKind.Value ? "!" + text : "!(" + text + ")"
			: text;
	}

	/// <summary>
	/// Every variable a step writes or reads that could clash with a name the
	/// converter picks, without $.
	/// </summary>
	private static IEnumerable<string> VariableNames(IEnumerable<StepData> steps)
	{
		foreach (var step in steps)
		{
			IEnumerable<string> texts = step switch
			{
				StepCallData call => call.ArgumentTexts.Append("$" + (call.ResultVariable ?? string.Empty)),
				StepSetValueData set => ["$" + set.Variable, set.ValueText],
				StepIfData cond => ConditionTexts(cond.Condition),
				StepRepeatData repeat => repeat.Condition is { } c
					? ConditionTexts(c)
					: new[] { repeat.TimesText },
				_ => [],
			};
			foreach (var text in texts)
			{
				var t = text.Trim();
				// A lone "$" is no name and is skipped.
				if (t is { Length: > 1 } && t[0] == '$') yield return t[1..];
			}
		}
	}

	private static IEnumerable<string> ConditionTexts(StepConditionData condition)
	{
		return condition.Arguments.Concat([condition.ValueText, condition.Left, condition.Right]);
	}

	/// <summary>
	/// A value the editor wrote as text, written as the type it was read as.
	/// A $variable is written by its name, a value source and a constant of the
	/// kind as they are.
	/// </summary>
	private static string RenderValue(string text, StepLiteralKind kind)
	{
		var trimmed = text.Trim();
		// A lone "$" is kept as text rather than turned into an empty name.
		if (trimmed.Length > 1 && trimmed[0] == '$') return trimmed[1..];
		if (ArgumentValidator.TryGetValueSource(trimmed, out _)) return trimmed;
		if (ArgumentValidator.IsConstantFor(kind, trimmed)) return trimmed;
		return kind switch
		{
			StepLiteralKind.Text => Quote(text),
			StepLiteralKind.Bool => trimmed is "true" or "false" ? trimmed : Quote(text),
			StepLiteralKind.Integer => ArgumentValidator.TryParseInteger(trimmed, out var i)
				? i.ToString(CultureInfo.InvariantCulture)
				: Quote(text),
			StepLiteralKind.Real => double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) && double.IsFinite(d)
				? RenderReal(d)
				: Quote(text),
			_ => Quote(text),
		};
	}

	/// <summary>A value in an argument, typed by the parameter's kind.</summary>
	private static string RenderArgument(string text, ParameterInfo? parameter)
	{
		var kind = parameter?.Kind ?? ParameterValueKind.Any;
		// An empty argument still needs a value that parses as the parameter's kind: false, 0 or
		// "".
		if (text.Length == 0) return kind switch
		{
			ParameterValueKind.Bool => "false",
			ParameterValueKind.Integer or ParameterValueKind.Real => "0",
			_ => "\"\"",
		};
		if (text[0] == '$' && text.Length > 1) return text[1..];
		// A call nested in an argument, such as ContextGetWindow(), is written as it stands and
		// not quoted.
		if (NestedCall().IsMatch(text)) return text;
		var options = parameter?.ConstantOptions;
		if ((options is not null && options.Contains(text))
			|| ArgumentValidator.IsConstantFor(kind, text)) return text;
		switch (kind)
		{
			case ParameterValueKind.Bool when text is "true" or "false":
				return text;
			case ParameterValueKind.Integer:
				// Reformatting drops a leading plus and leading zeros: "+007" is written as 7.
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
					return i.ToString(CultureInfo.InvariantCulture);
				// A hex integer is too big or not decimal for long.TryParse, so it is kept as
				// typed.
				if (HexLiteral().IsMatch(text)) return text;
				break;
			case ParameterValueKind.Real:
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) && double.IsFinite(d))
					return RenderReal(d);
				break;
			case ParameterValueKind.Any:
				// Untyped arguments get the best-effort treatment.
				if (text is "true" or "false") return text;
				// The round trip keeps only a canonical integer bare; "007" or "+7" would change,
				// so they are quoted.
				if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var i2)
					&& i2.ToString(CultureInfo.InvariantCulture) == text) return text;
				if (UntypedReal().IsMatch(text)) return text;
				break;
		}
		return Quote(text);
	}

	/// <summary>A double written so that it reads back as 1.0 and not as 1.</summary>
	private static string RenderReal(double value)
	{
		// The pattern keeps at least one decimal: 1 is written 1.0, 2.5 stays 2.5, so it reads
		// back as a real.
		return value.ToString("0.0################", CultureInfo.InvariantCulture);
	}

	/// <summary>A double-quoted string, keeping the escapes the reader understands.</summary>
	private static string Quote(string text)
	{
		var builder = new StringBuilder("\"");
		foreach (var c in text)
		{
			builder.Append(c switch
			{
				'"' => "\\\"",
				'\\' => "\\\\",
				'\n' => "\\n",
				'\r' => "\\r",
				'\t' => "\\t",
				_ => c.ToString(),
			});
		}
		return builder.Append('"').ToString();
	}

	/// <summary>
	/// Singleline lets a nested call's arguments span lines and still count as one call.
	/// </summary>
	[GeneratedRegex(@"^[A-Za-z_]\w*\(.*\)$", RegexOptions.Singleline)]
	private static partial Regex NestedCall();

	[GeneratedRegex(@"^0[xX][0-9A-Fa-f]+$")]
	private static partial Regex HexLiteral();

	[GeneratedRegex(@"^-?[0-9]+\.[0-9]+$")]
	private static partial Regex UntypedReal();
}
