namespace Input.Observer.Config.Core.SettingsPages;

using Input.Observer.Config.Core.Lists;

/// <summary>
/// The settings-page row filter, designed to pair with <see cref="FieldChangeMap{TField}"/>:
/// whether any filter is in effect, and whether a row matches the current mode plus its own
/// label/description text.
/// </summary>
public static class SettingsRowFilter
{
    /// <summary>
    /// <c>true</c> when the page has narrowed its rows to something (a non-<see cref="SettingsFilterMode.All"/>
    /// mode or a non-empty/non-whitespace filter text).
    /// </summary>
    public static bool IsActive(SettingsFilterMode mode, string? text) =>
        mode != SettingsFilterMode.All || !string.IsNullOrWhiteSpace(text);

    /// <summary>
    /// <c>true</c> when a row with this label/description and this change/advanced state should be
    /// shown under the page's current filter.
    /// </summary>
    /// <param name="isChanged">the row's field is currently non-default (a paired
    /// <see cref="FieldChangeMap{TField}"/>'s indexer value for it)</param>
    /// <param name="isAdvancedOnly">the row's <c>RowMeta.AdvancedOnly</c>; irrelevant under any
    /// mode except <see cref="SettingsFilterMode.AdvancedOnly"/></param>
    public static bool Matches(string? label, string? description, bool isChanged, bool isAdvancedOnly,
        SettingsFilterMode mode, string? text)
    {
        // Any mode other than Changed or AdvancedOnly, including All, passes every row. The text
        // filter then decides alone.
        var modeMatch = mode switch
        {
            SettingsFilterMode.Changed => isChanged,
            SettingsFilterMode.AdvancedOnly => isAdvancedOnly,
            _ => true,
        };
        // Checking the mode first skips the text comparison for rows the mode already excludes.
        if (!modeMatch)
        {
            return false;
        }

        // Label and description are both offered to the text match. Either may be null, and
        // handling null and empty text is left to ObjectListFilter.
        return ObjectListFilter.Matches(text, new[] { label, description });
    }
}
