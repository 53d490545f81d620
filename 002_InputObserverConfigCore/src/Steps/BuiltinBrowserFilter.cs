using System.Globalization;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// One row of the builtin browser: a builtin and the area it belongs to.
/// </summary>
public sealed record BuiltinBrowserItem(BuiltinInfo Builtin, string Area);

/// <summary>
/// The pure query the builtin browser runs as its filter box changes (design.md §12): match each
/// term against the name, the friendly name, the area, and the description, ignoring case.
/// </summary>
public static class BuiltinBrowserFilter
{
    /// <summary>
    /// The items whose name, friendly name, area, or description contain every term of
    /// <paramref name="search"/> (case-insensitively), ordered area-first with the arealess ones last,
    /// then by name; an empty search keeps all of them.
    /// </summary>
    public static IReadOnlyList<BuiltinBrowserItem> Filter(
        IEnumerable<BuiltinInfo> builtins,
        Func<string, string> resolveArea,
        string search)
    {
        // A null or all-whitespace search yields no terms, and All over an empty array is true, so
        // every item passes.
        string[] terms = (search ?? string.Empty).Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);

        // Areas resolve once per builtin here, so matching and ordering below share one value.
        return builtins
            .Select(b => new BuiltinBrowserItem(b, resolveArea(b.Name)))
            .Where(item => terms.All(term => Matches(item, term)))
            .OrderBy(item => item.Area.Length == 0)
            .ThenBy(item => item.Area, StringComparer.Ordinal)
            .ThenBy(item => item.Builtin.Name, StringComparer.Ordinal)
            .ToList();
    }

    /// <summary>
    /// A term may hit a different field than its neighbours; only the per-term check requires any
    /// field to match.
    /// </summary>
    private static bool Matches(BuiltinBrowserItem item, string term) =>
        Contains(item.Builtin.Name, term) ||
        Contains(item.Builtin.FriendlyName, term) ||
        Contains(item.Area, term) ||
        Contains(item.Builtin.Description, term);

    /// <summary>
    /// Culture-aware and case-insensitive, so matches follow the user's locale rather than ordinal
    /// bytes.
    /// </summary>
    private static bool Contains(string text, string term) =>
        CultureInfo.CurrentCulture.CompareInfo.IndexOf(text, term, CompareOptions.IgnoreCase) >= 0;
}
