namespace Input.Observer.UI.Help;

/// <summary>The places in the help a caller can ask to land on.</summary>
public static class HelpTopics
{
    /// <summary>The topic's file fragment, which is its string form.</summary>
    /// <remarks>
    /// Home needs no fragment; it is the page's first section.
    /// </remarks>
    public static string Hash(HelpTopic topic) => topic switch
    {
        HelpTopic.Home => string.Empty,
        HelpTopic.Script => "script",
        _ => string.Empty
    };

    /// <summary>The fragment of the page a navigation-tree item opens at.</summary>
    public static string ForNavItem(string navItemId) => "ui-" + navItemId;

    /// <summary>Parses a string written the way the topics are named, ignoring case.</summary>
    public static bool TryParseArgument(string value, out HelpTopic topic)
    {
        // Lowercasing with the invariant culture keeps parsing independent of the user's culture.
        // An unknown value yields Home and false.
        switch (value.ToLowerInvariant())
        {
        case "home":
            topic = HelpTopic.Home;
            return true;
        case "script":
            topic = HelpTopic.Script;
            return true;
        default:
            topic = HelpTopic.Home;
            return false;
        }
    }

    /// <summary>Whether the text is at most 128 letters, digits, hyphens, dots, and underlines.</summary>
    public static bool IsValidHash(string hash)
    {
        if (hash.Length > 128)
        {
            return false;
        }

        foreach (var ch in hash)
        {
            // Only ASCII is accepted, so non-ASCII letters fail. An empty hash passes.
            if (!((ch is >= 'A' and <= 'Z') || (ch is >= 'a' and <= 'z') || ch is >= '0' and <= '9' || ch is '-' or '.' or '_'))
            {
                return false;
            }
        }

        return true;
    }
}
