/*
 * Builds culture-aware count phrases from a pair of resource keys. Phrase gathers the one form,
 * the other form and any category-specific forms found under the other key plus a suffix. Of
 * formats a count through the resulting CountPhrase, and the named helpers fix the key pair for
 * each kind of thing counted. Every call reads the resources again for the current UI culture.
 */
using System.Globalization;
using System.Resources;
using Input.Observer.Config.Core.Localization;

namespace Input.Observer.UI.Resources;

/// <summary>
/// A count of things, with the plural form the UI language needs. Forms beyond "one" and "other" are
/// read from keys that add the plural category's name to the "other" key.
/// </summary>
public static class CountText
{
    private static readonly ResourceManager Resources = new("Input.Observer.UI.Resources.Strings", typeof(Strings).Assembly);

    /// <summary>
    /// Suffixes are appended to the other key, so for CountActionsFormat a Few form is read from
    /// CountActionsFormatFew.
    /// </summary>
    private static readonly (PluralCategory Category, string Suffix)[] ExtraForms =
    [
        (PluralCategory.Zero, "Zero"),
        (PluralCategory.One, "One"),
        (PluralCategory.Two, "Two"),
        (PluralCategory.Few, "Few"),
        (PluralCategory.Many, "Many")
    ];

    public static CountPhrase Phrase(string oneKey, string otherKey)
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        var extras = new Dictionary<PluralCategory, string>();
        foreach ((PluralCategory category, string suffix) in ExtraForms)
        {
            string? form = Resources.GetString(otherKey + suffix, culture);
            // Missing or empty forms are left out of the dictionary, so CountPhrase sees only the
            // categories the language supplies.
            if (form is { Length: > 0 })
                extras[category] = form;
        }

        // A missing one or other key becomes an empty string instead of null.
        return new CountPhrase(Resources.GetString(oneKey, culture) ?? string.Empty,
            Resources.GetString(otherKey, culture) ?? string.Empty, extras);
    }

    public static string Of(int count, string oneKey, string otherKey)
        => Phrase(oneKey, otherKey).Format(count);

    public static string Actions(int count) => Of(count, "CountActionsOne", "CountActionsFormat");

    public static string AppGroups(int count) => Of(count, "CountAppGroupsOne", "CountAppGroupsFormat");

    public static string IgnoreGroups(int count) => Of(count, "CountIgnoreGroupsOne", "CountIgnoreGroupsFormat");

    public static string Groups(int count) => Of(count, "CountGroupsOne", "CountGroupsFormat");

    public static string Replacements(int count) => Of(count, "CountReplacementsOne", "CountReplacementsFormat");

    public static string Snippets(int count) => Of(count, "CountSnippetsOne", "CountSnippetsFormat");

    public static string Categories(int count) => Of(count, "CountCategoriesOne", "CountCategoriesFormat");

    public static string Shapes(int count) => Of(count, "CountShapesOne", "CountShapesFormat");

    public static string Profiles(int count) => Of(count, "CountProfilesOne", "CountProfilesFormat");

    public static string ChangedSettings(int count) => Of(count, "CountChangedSettingsOne", "CountChangedSettingsFormat");
}
