/*
 * Shortens text to at most maxLength chars plus an ellipsis, cutting only between whole text
 * elements.
 */
using System.Globalization;

namespace Input.Observer.Config.Core.Localization;

public static class TextElementCut
{
    public static string Shorten(string text, int maxLength)
    {
        if (text.Length <= maxLength)
            return text;
        var end = 0;
        while (end < text.Length)
        {
            // A combining sequence or surrogate pair that would cross the limit is dropped whole.
            // With maxLength 3, "abcdef" becomes "abc…".
            var len = StringInfo.GetNextTextElementLength(text, end);
            if (end + len > maxLength)
                break;
            end += len;
        }
        return string.Concat(text.AsSpan(0, end), "…".AsSpan());
    }
}
