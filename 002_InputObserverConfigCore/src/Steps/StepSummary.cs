namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// A step as a sentence, for the steps list and the dialog titles. Written
/// without punctuation:
/// the caller adds what it needs.
/// </summary>
public static class StepSummary
{
	/// <summary>
	/// A step written out as "arguments → $variable". A bool is written in
	/// <paramref name="on"/> and <paramref name="off"/> rather than as true and
	/// false. Only a call is written this way; anything else keeps
	/// its own summary.
	/// </summary>
	public static string Format(StepRowModel row, IBuiltinCatalog? catalog, string on, string off)
	{
		// A row without parsed arguments has nothing to describe, so its stored summary stands.
		if (row.Kind != StepRowKind.Call || row.Arguments is null) return row.ArgSummary;
		return ForCall(
			row.Arguments.Select(a => Describe(a, catalog, on, off)),
			row.Variable);
	}

	/// <summary>
	/// A call's arguments joined, the empty ones left out, followed by the
	/// variable it sets, if any.
	/// </summary>
	public static string ForCall(IEnumerable<string> argumentTexts, string? variable)
	{
		var result = StepVariableNames.Normalize(variable);
		var arguments = string.Join(", ", argumentTexts.Select(t => t.Trim()).Where(t => t.Length > 0));
		// With no arguments the arrow leads: "→ $x" rather than ", → $x".
		return result.Length > 0
			? (arguments.Length > 0 ? arguments + " → $" + result : "→ $" + result)
			: arguments;
	}

	/// <summary>
	/// An argument written as it is, with a value source written by its
	/// friendly name and
	/// a constant for a bool written in words.
	/// </summary>
	public static string Describe(StepArgument argument, IBuiltinCatalog? catalog, string on, string off)
	{
		var text = argument.Text.Trim();
		if (ArgumentValidator.TryGetValueSource(text, out var builtin))
			return catalog?.Find(builtin)?.FriendlyName ?? text;
		// A bool that offers its own constants shows them as they are; only a plain true/false is
		// put into words.
		if (argument.Parameter.Kind == ParameterValueKind.Bool && !argument.Parameter.HasConstantOptions)
			return text switch
			{
				"true" => on,
				"false" => off,
				_ => text,
			};
		return text;
	}
}
