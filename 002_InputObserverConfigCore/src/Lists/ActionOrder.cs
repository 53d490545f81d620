using System.Globalization;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Lists;

public static class ActionOrder
{
    public static IEnumerable<ApplicationGroupModel> GroupsInListOrder(
        IEnumerable<ApplicationGroupModel> groups
    ) => GroupFilterChoices.InDropdownOrder(groups);

    // The two screens share one invariant: one header row per category value, under the
    // app it belongs to — which is what makes the same category string land in one group
    // under one app and still separate in another.
    public static IReadOnlyList<ArrangedAction> Arrange(
        IEnumerable<ApplicationGroupModel> groups,
        Func<ActionModel, bool> isListed
    )
    {
        var rows = new List<ArrangedAction>();
        foreach (var group in groups)
        {
            // Uncategorised actions sort last. Categories and names sort ignoring case, which
            // keeps "Edit" and "edit" next to each other.
            var listed = group
                .Actions.Where(isListed)
                .OrderBy(a => a.Category.Length == 0 ? 1 : 0)
                .ThenBy(a => a.Category, StringComparer.CurrentCultureIgnoreCase)
                .ThenBy(a => a.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
            // When no action in the group has a category, the rows get no section header at all.
            // When any action has one, the empty category shows under noCategoryHeader.
            var categorised = listed.Any(a => a.Category.Length > 0);
            string? shown = null;
            foreach (var action in listed)
            {
                // Case-insensitive equality keeps the first spelling seen as the header. With
                // "Edit" then "edit", both rows get "Edit".
                if (
                    shown is null
                    || !string.Equals(shown, action.Category, StringComparison.CurrentCultureIgnoreCase)
                )
                    shown = action.Category;
                rows.Add(new ArrangedAction(group, action, shown, categorised));
            }
        }
        return rows;
    }

    public static string GroupKey(ApplicationGroupModel group) => "group:" + group.Id;

    /// <summary>
    /// The category is upper-cased so that keys match the case-insensitive grouping above. "edit"
    /// and "Edit" in group 7 both give "section:7/EDIT".
    /// </summary>
    public static string SectionKey(ApplicationGroupModel group, string category) =>
        "section:" + group.Id + "/" + CultureInfo.CurrentCulture.TextInfo.ToUpper(category);

    public static void ApplyHeaders(
        ObjectListItem item,
        ArrangedAction row,
        bool ungrouped,
        string noCategoryHeader
    )
    {
        // Only a list of all groups (ungrouped) shows group headers; for one group both the header
        // and its key are empty, so its rows sit under the section headers alone.
        item.OuterHeader = ungrouped ? row.Group.Name : string.Empty;
        item.OuterHeaderKey = ungrouped ? GroupKey(row.Group) : string.Empty;
        item.GroupHeader = !row.GroupHasCategories
            ? string.Empty
            : row.Category.Length > 0
                ? row.Category
                : noCategoryHeader;
        item.GroupHeaderKey = row.GroupHasCategories
            ? SectionKey(row.Group, row.Category)
            : string.Empty;
    }
}

public sealed record ArrangedAction(
    ApplicationGroupModel Group,
    ActionModel Action,
    string Category,
    bool GroupHasCategories
);
