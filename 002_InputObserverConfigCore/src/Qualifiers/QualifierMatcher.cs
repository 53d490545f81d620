using System.Text;
using System.Text.RegularExpressions;

namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>Compares a window rule with a window.</summary>
public static class QualifierMatcher
{
    /// <summary>
    /// Whether the window's property named by the rule's kind matches the rule's pattern. An empty
    /// pattern, and a wildcard or regex that does not compile, match nothing.
    /// </summary>
    public static bool Matches(QualifierRule rule, IdentifiedWindow window)
        => rule.Value.Length > 0 && Compare(rule, window.ValueFor(rule.Kind)) == true;

    /// <summary>
    /// Counts the windows the rule matches; a pattern that does not compile is reported as not
    /// countable instead of as zero matches.
    /// </summary>
    public static WindowScanResult Count(QualifierRule rule, IReadOnlyList<IdentifiedWindow> windows)
    {
        if (rule.MatchType is QualifierMatchType.Regex or QualifierMatchType.Wildcard
            && rule.Value.Length > 0 && TryBuild(rule) is null)
            return new WindowScanResult(0, NotCountable: true);
        return new WindowScanResult(windows.Count(w => Matches(rule, w)));
    }

    // Null when the rule's pattern does not compile.
    private static bool? Compare(QualifierRule rule, string text)
    {
        var comparison = rule.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        return rule.MatchType switch
        {
            QualifierMatchType.Exact => string.Equals(text, rule.Value, comparison),
            QualifierMatchType.Contains => text.Contains(rule.Value, comparison),
            QualifierMatchType.StartsWith => text.StartsWith(rule.Value, comparison),
            QualifierMatchType.EndsWith => text.EndsWith(rule.Value, comparison),
            _ => TryBuild(rule)?.IsMatch(text),
        };
    }

    // Wildcards: * is any run of characters, ? one character, the whole text must match.
    private static Regex? TryBuild(QualifierRule rule)
    {
        var options = rule.CaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;
        var pattern = rule.MatchType == QualifierMatchType.Wildcard ? WildcardToRegex(rule.Value) : rule.Value;
        try
        {
            return new Regex(pattern, options | RegexOptions.CultureInvariant);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }

    private static string WildcardToRegex(string wildcard)
    {
        var builder = new StringBuilder("^");
        foreach (var c in wildcard)
            builder.Append(c switch
            {
                '*' => ".*",
                '?' => ".",
                _ => Regex.Escape(c.ToString()),
            });
        return builder.Append('$').ToString();
    }
}
