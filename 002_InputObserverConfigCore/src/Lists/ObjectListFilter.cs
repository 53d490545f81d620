/*
 * Decides whether a list item passes a typed filter by searching its title, monospace subtitle and
 * search text.
 */
using System.Globalization;

namespace Input.Observer.Config.Core.Lists;

public static class ObjectListFilter
{
    public static bool Matches(ObjectListItem item, string filterText) =>
        Matches(filterText, item.Title, item.SubtitleMono, item.SearchText);

    // Every word of the filter must occur, ignoring case, in at least one of the fields.
    public static bool Matches(string filterText, params string[] fields)
    {
        if (string.IsNullOrWhiteSpace(filterText))
            return true;
        var compare = CultureInfo.CurrentCulture.CompareInfo;
        // A null separator array splits on whitespace. "foo bar" therefore matches when "Foo" is
        // in the title and "BAR" in the search text, because each word may hit a different field.
        foreach (var word in filterText.Split(default(char[]), StringSplitOptions.RemoveEmptyEntries))
        {
            var hit = false;
            foreach (var field in fields)
                if (
                    !string.IsNullOrEmpty(field)
                    && compare.IndexOf(field, word, CompareOptions.IgnoreCase) >= 0
                )
                {
                    hit = true;
                    break;
                }
            if (!hit)
                return false;
        }
        return true;
    }
}
