using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Triggers;

/// <summary>
/// The other upper-case writings of an expansion that follows the case the user wrote.
/// </summary>
/// <remarks>
/// Every writing answers: <c>btw</c>, <c>Btw</c> and <c>BTW</c>. Only two are other
/// than the plain pattern, capitalized and all caps.
/// </remarks>
public static class ExpansionCaseForms
{
    /// <summary>
    /// Capitalizes the first cased letter, and leaves the pattern as it is when there is none:
    /// <c>btw</c> gives <c>Btw</c>, <c>۴۲</c> gives <c>۴۲</c>.
    /// </summary>
    public static string Capitalize(string pattern, TextInfo? textInfo = null)
    {
        // Without a culture the current one decides casing, so results can differ between machines
        // for letters such as Turkish i.
        var info = textInfo ?? CultureInfo.CurrentCulture.TextInfo;

        var index = 0;
        while (index < pattern.Length)
        {
            // Steps by whole code points so a surrogate pair is upper-cased together; an unpaired
            // surrogate is taken as one char and passed over.
            var length = System.Text.Rune.DecodeFromUtf16(pattern.AsSpan(index), out var rune, out var consumed) == OperationStatus.Done
                ? consumed
                : 1;

            var letter = pattern.Substring(index, length);
            var upper = info.ToUpper(letter);

            // A letter is cased when its upper and lower forms differ; digits and most symbols map
            // to themselves and are skipped.
            if (!string.Equals(upper, info.ToLower(letter), StringComparison.Ordinal))
            {
                // Only the first cased letter changes, and its upper form may be longer than the
                // input, as German ß gives SS.
                return string.Concat(pattern.AsSpan(0, index), upper.AsSpan(), pattern.AsSpan(index + length));
            }

            index += length;
        }

        return pattern;
    }

    /// <summary>Upper-cases the whole pattern.</summary>
    public static string Upper(string pattern, TextInfo? textInfo = null) =>
        (textInfo ?? CultureInfo.CurrentCulture.TextInfo).ToUpper(pattern);

    /// <summary>The distinct non-plain forms a following expansion answers to.</summary>
    public static IReadOnlyList<string> FormsOf(string pattern, TextInfo? textInfo = null)
    {
        var forms = new List<string>(2);
        // For a one-letter pattern such as a, both forms are A; the list keeps it once, and for an
        // all-caps pattern it stays empty.
        foreach (var form in new[] { Capitalize(pattern, textInfo), Upper(pattern, textInfo) })
        {
            if (!string.Equals(form, pattern, StringComparison.Ordinal) && !forms.Contains(form))
            {
                forms.Add(form);
            }
        }

        return forms;
    }

    /// <summary>The non-plain case forms of an expansion; none unless it has <see cref="TriggerModel.FollowCase"/>.</summary>
    public static IReadOnlyList<string> FormsOf(TriggerModel trigger, TextInfo? textInfo = null) =>
        trigger.FollowCase ? FormsOf(trigger.Pattern, textInfo) : Array.Empty<string>();
}
