using System.Text;

namespace Input.Observer.Config.Core.Localization;

/// Unicode bidi control characters and helpers for placing text in
/// localized strings.
public static class Bidi
{
	public const string LeftToRightMark = "\u200e";
	public const string RightToLeftMark = "\u200f";
	public const char LeftToRightIsolate = '\u2066';
	public const char RightToLeftIsolate = '\u2067';
	public const char PopDirectionalIsolate = '\u2069';

	/// Wraps text in left-to-right marks so it reads left to right inside a line.
	public static string Ltr(this string text) => text.Length == 0 ? text : LeftToRightMark + text + LeftToRightMark;

	/// Wraps a probable person name for display inside other text, guessing
	/// its direction from the first strong letter.
	public static string Name(string name)
	{
		// Null yields an empty string and empty is returned as is, so callers always get a
		// non-null result.
		if (string.IsNullOrEmpty(name)) return name ?? string.Empty;
		var rightToLeft = false;
		foreach (var rune in name.EnumerateRunes())
		{
			if (IsRightToLeftLetter(rune))
			{
				rightToLeft = true;
				break;
			}

			// The first strong letter decides. A non-right-to-left letter ends the scan, and the
			// name is treated as left to right.
			if (System.Text.Rune.IsLetter(rune)) break;
		}

		// If the name already holds marks or isolates, a surrounding isolate is used so they stay
		// contained. Otherwise plain marks suffice.
		return name.Any(IsBidiControl)
			? new string([rightToLeft ? RightToLeftIsolate : LeftToRightIsolate, .. name, PopDirectionalIsolate])
			: Embed(name, rightToLeft);
	}

	private static bool IsBidiControl(char c) => c is
		'\u200e' or '\u200f' or LeftToRightIsolate or RightToLeftIsolate or PopDirectionalIsolate;

	/// Strong right-to-left letters: Hebrew, Arabic (including presentation
	/// forms), Syriac, Thaana and related scripts.
	private static bool IsRightToLeftLetter(System.Text.Rune rune)
	{
		var v = rune.Value;
		return System.Text.Rune.IsLetter(rune)
			&& (v is >= 0x0590 and <= 0x08FF
				or >= 0xFB1D and <= 0xFB4F
				or >= 0xFB50 and <= 0xFDFF
				or >= 0xFE70 and <= 0xFEFF
				or >= 0x10800 and <= 0x10FFF
				or >= 0x1E800 and <= 0x1EFFF);
	}

	/// For a localized string: turns each span enclosed by a pair of like
	/// directional marks into an isolate of that direction, keeping the marks
	/// around it. A mark without a partner stays as it is.
	public static string Isolate(string text)
	{
		if (string.IsNullOrEmpty(text)) return text ?? string.Empty;
		var builder = new StringBuilder(text.Length + 4);
		var i = 0;
		while (i < text.Length)
		{
			var c = text[i];
			if (c is not ('\u200e' or '\u200f'))
			{
				builder.Append(c);
				i++;
				continue;
			}
			var runEnd = i;
			// A run of identical marks counts as one opening mark, and the partner is searched
			// only after the run.
			for (; runEnd < text.Length && text[runEnd] == c; runEnd++) { }
			var close = text.IndexOf(c, runEnd);
			if (close < 0)
			{
				// An unmatched mark run is copied unchanged.
				builder.Append(text, i, runEnd - i);
				i = runEnd;
				continue;
			}
			// For example, LRM "abc" LRM becomes LRM, LRI, "abc", PDI, LRM.
			builder.Append(c).Append(c == LeftToRightMark[0] ? LeftToRightIsolate : RightToLeftIsolate)
				.Append(text, runEnd, close - runEnd)
				.Append(PopDirectionalIsolate).Append(c);
			i = close;
			// Skips the whole closing run, so repeated closing marks collapse to one.
			for (; i < text.Length && text[i] == c; i++) { }
		}

		return builder.ToString();
	}

	/// The text with all bidi marks and isolates removed.
	public static string Unmarked(string text)
	{
		return string.IsNullOrEmpty(text)
			? text ?? string.Empty
			: string.Concat(text.Where(c => !IsBidiControl(c)));
	}

	/// For a name embedded as a whole in UI text.
	public static string Embed(string text, bool rightToLeft)
	{
		// Empty text gets no marks, so no invisible characters are produced.
		if (text.Length == 0) return text;

		var mark = rightToLeft ? RightToLeftMark : LeftToRightMark;
		return mark + text + mark;
	}
}
