using System.Globalization;

namespace Input.Observer.Config.Core.TextExpansion;

/// <summary>
/// The marker in a plain-text expansion payload that says where the caret ends up once the text
/// has been written.
/// </summary>
public static class ExpansionCursorMarker
{
    public const string Marker = "$|$";

    /// <summary>Longest stretch the engine will walk the caret.</summary>
    public const int MaxCharactersAfter = 10000;

    public static int Count(string payload)
    {
        var count = 0;
        // Searching restarts after each match, so overlapping occurrences are not counted.
        for (var index = payload.IndexOf(Marker, StringComparison.Ordinal); index >= 0; index = payload.IndexOf(Marker, index + Marker.Length, StringComparison.Ordinal))
        {
            count++;
        }

        return count;
    }

    public static bool Has(string payload) => payload.Contains(Marker, StringComparison.Ordinal);

    /// <summary>
    /// True when the marker is there but too far from the end to land on. A quiet false from
    /// <see cref="TrySplit"/> is the common case too - every expansion without a marker - so this is
    /// what says the caret is not going where wanted.
    /// </summary>
    public static bool IsTooFar(string payload) =>
        Has(payload)
        && !TrySplit(payload, out _, out _);

    /// <summary>Reports false - and leaves the caret with the trigger - when there is no marker, or it is too far from the end to land on.</summary>
    public static bool TrySplit(string payload, out string text, out int charactersAfter)
    {
        text = payload;
        charactersAfter = 0;
        // Only the first marker is used; any later markers stay in the text.
        var marker = payload.IndexOf(Marker, StringComparison.Ordinal);
        if (marker < 0)
        {
            return false;
        }

        var afterText = string.Concat(payload.AsSpan(0, marker), payload.AsSpan(marker + Marker.Length));
        // Counts grapheme clusters from the marker position to the end of the text with the marker
        // removed, e.g. "ab$|$cd" gives text "abcd" and 2.
        var after = CountCharacters(afterText, marker);
        if (after > MaxCharactersAfter)
        {
            return false;
        }

        text = afterText;
        charactersAfter = after;
        return true;
    }

    /// <summary>
    /// The inverse of <see cref="TrySplit"/> - where a loaded expansion's marker goes. Null when
    /// inverting is not possible.
    /// </summary>
    public static string? Insert(string text, int charactersAfter)
    {
        if (charactersAfter < 0)
        {
            return null;
        }

        var elements = ElementStarts(text);
        if (charactersAfter > elements.Count)
        {
            return null;
        }

        // Indexing from the end puts the marker before the last N elements, e.g. "abcd" with 2
        // gives "ab$|$cd".
        var index = charactersAfter == 0 ? text.Length : elements[^charactersAfter];
        return text.Insert(index, Marker);
    }

    /// <summary>Grapheme clusters - what the caret is moved over, and what an emoji counts as. <paramref name="start"/> is an offset rather than a Substring, so this allocates nothing.</summary>
    public static int CountCharacters(string text, int start = 0)
    {
        var count = 0;
        for (var index = start; index < text.Length; index += StringInfo.GetNextTextElementLength(text, index))
        {
            count++;
        }

        return count;
    }

    private static List<int> ElementStarts(string text)
    {
        var result = new List<int>();
        for (var index = 0; index < text.Length; index += StringInfo.GetNextTextElementLength(text, index))
        {
            result.Add(index);
        }

        return result;
    }
}
