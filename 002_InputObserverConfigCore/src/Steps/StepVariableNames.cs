using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// Checks and fixes names for variables a step writes: a call's return value or
/// a set value. Steps only, a condition names no variable.
/// </summary>
public static partial class StepVariableNames
{
	// An identifier of letters, digits and underscore, not starting with a digit.
	[GeneratedRegex(@"^[A-Za-z_][A-Za-z0-9_]*$")]
	private static partial Regex Identifier();

	/// <summary>The name with its $ removed and whitespace gone. A step stores
	/// the name without it.</summary>
	public static string Normalize(string name)
	{
		var trimmed = name?.Trim() ?? string.Empty;
		return trimmed.StartsWith('$') ? trimmed[1..] : trimmed;
	}

	/// <summary>What is wrong with a name, none when it is usable.</summary>
	public static VariableNameError Validate(string name)
	{
		var value = Normalize(name);
		if (value.Length == 0) return VariableNameError.Required;
		if (!Identifier().IsMatch(value)) return VariableNameError.NotIdentifier;
		return Keywords.Contains(value) ? VariableNameError.Reserved : VariableNameError.None;
	}

	/// <summary>
	/// A name of letters, digits and underscore that does not clash with
	/// <paramref name="taken"/>.
	/// </summary>
	/// <remarks>
	/// Built from the caller's hint rather than cycled through from the start, so
	/// that renaming a call out of the way of another belongs to the step and not
	/// to the order the steps were added: the same steps give the same script.
	/// </remarks>
	public static string MakeUnique(string hint, IEnumerable<string> taken)
	{
		var letters = new StringBuilder();
		var hintText = hint ?? string.Empty;
		for (var i = 0; i < hintText.Length; i++)
		{
			var c = hintText[i];
			if (c is (>= 'A' and <= 'Z') or (>= 'a' and <= 'z') or '_' or (>= '0' and <= '9'))
				letters.Append(c);
		}
		var stem = letters.ToString();
		if (stem.Length == 0) stem = "value";
		// A digit cannot start a name, so "2nd" becomes "_2nd".
		if (char.IsDigit(stem[0])) stem = "_" + stem;
		var used = new HashSet<string>(taken.Select(Normalize), StringComparer.Ordinal);
		// A keyword stem moves on to a numbered name: "if" becomes "if2".
		if (!used.Contains(stem) && !Keywords.Contains(stem)) return stem;
		for (var n = 2; ; n++)
		{
			var candidate = stem + n.ToString(CultureInfo.InvariantCulture);
			// A numbered name needs no keyword check, since no keyword ends in a digit.
			if (!used.Contains(candidate)) return candidate;
		}
	}

	/// <remarks>
	/// Cannot be spelled as a bare name: "true" and "false" would parse as text
	/// constants and lose the variable.
	/// </remarks>
	private static readonly HashSet<string> Keywords =
		["if", "else", "for", "true", "false"];
}
