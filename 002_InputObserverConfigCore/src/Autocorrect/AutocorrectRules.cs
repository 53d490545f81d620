using System.Text;

namespace Input.Observer.Config.Core.Autocorrect;

/// <summary>
/// The rules a line of the autocorrect list follows: a typo, a tab, and its correction. The same
/// rules judge the rows on the page, so every row that passes can be written back unchanged.
/// </summary>
public static class AutocorrectRules
{
    /// <summary>Typos run from 2 to 64 characters.</summary>
    public const int MinTypoLength = 2;
    public const int MaxTypoLength = 64;

    /// <summary>Corrections run from 1 to 256 characters.</summary>
    public const int MaxCorrectionLength = 256;

    /// <summary>
    /// Parses one line of text (without its line break). Blank lines and lines starting with "#"
    /// are ignored; otherwise the first tab splits the typo from the correction.
    /// </summary>
    public static AutocorrectLine ParseLine(string line)
    {
        if (string.IsNullOrWhiteSpace(line) || line[0] == '#')
        {
            return AutocorrectLine.Ignored;
        }

        var tab = line.IndexOf('\t');
        if (tab < 0)
        {
            return new AutocorrectLine(AutocorrectLineProblem.NoTab, string.Empty, string.Empty, false);
        }

        var typo = line.Substring(0, tab);
        var correction = line.Substring(tab + 1);
        return new AutocorrectLine(CheckEntry(typo, correction), typo, correction, false);
    }

    /// <summary>
    /// The first rule a typo and correction break, or None. The typo is judged first, then the
    /// correction, then whether the two are the same.
    /// </summary>
    public static AutocorrectLineProblem CheckEntry(string typo, string correction)
    {
        var problem = CheckTypo(typo);
        if (problem != AutocorrectLineProblem.None)
        {
            return problem;
        }

        if (correction.Length == 0)
        {
            return AutocorrectLineProblem.CorrectionEmpty;
        }

        if (correction.Length > MaxCorrectionLength)
        {
            return AutocorrectLineProblem.CorrectionTooLong;
        }

        // A tab or line break in the correction could not be written back as one line.
        foreach (var c in correction)
        {
            if (char.IsControl(c))
            {
                return AutocorrectLineProblem.CorrectionControl;
            }
        }

        // Ordinal, as matching is: a change of case alone is a real correction.
        return string.Equals(typo, correction, StringComparison.Ordinal)
            ? AutocorrectLineProblem.Same
            : AutocorrectLineProblem.None;
    }

    /// <summary>
    /// The first rule a typo breaks, or None. A typo is one word: 2 to 64 characters without
    /// spaces, control characters or digits, and not starting with the comment mark "#".
    /// </summary>
    public static AutocorrectLineProblem CheckTypo(string typo)
    {
        if (typo.Length < MinTypoLength || typo[0] == '#')
        {
            return AutocorrectLineProblem.TypoRule;
        }

        if (typo.Length > MaxTypoLength)
        {
            return AutocorrectLineProblem.TypoTooLong;
        }

        var digit = false;
        foreach (var c in typo)
        {
            if (char.IsWhiteSpace(c) || char.IsControl(c))
            {
                return AutocorrectLineProblem.TypoRule;
            }

            digit |= char.IsDigit(c);
        }

        return digit ? AutocorrectLineProblem.TypoDigit : AutocorrectLineProblem.None;
    }

    /// <summary>
    /// True when the text holds Chinese, Japanese or Korean script, which is typed through an
    /// input method rather than letter by letter.
    /// </summary>
    public static bool HasCjkOrHangul(string text)
    {
        foreach (var rune in text.EnumerateRunes())
        {
            var v = rune.Value;
            if (v is >= 0x1100 and <= 0x11FF         // Hangul Jamo
                or >= 0x2E80 and <= 0x2FDF           // CJK radicals
                or >= 0x3000 and <= 0x303F           // CJK symbols and punctuation
                or >= 0x3040 and <= 0x30FF           // Hiragana, Katakana
                or >= 0x3100 and <= 0x31FF           // Bopomofo, Hangul compatibility Jamo, Katakana extensions
                or >= 0x3400 and <= 0x4DBF           // CJK extension A
                or >= 0x4E00 and <= 0x9FFF           // CJK unified ideographs
                or >= 0xA960 and <= 0xA97F           // Hangul Jamo extended A
                or >= 0xAC00 and <= 0xD7FF           // Hangul syllables, Jamo extended B
                or >= 0xF900 and <= 0xFAFF           // CJK compatibility ideographs
                or >= 0xFF65 and <= 0xFFDC           // Halfwidth Katakana and Hangul
                or >= 0x20000 and <= 0x3FFFF)        // CJK extensions B and later
            {
                return true;
            }
        }

        return false;
    }
}
