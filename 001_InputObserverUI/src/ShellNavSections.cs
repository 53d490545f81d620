/*
 * Produces the default grouping for the shell's navigation rail as three sections: Automation,
 * Engine and Setup. Each section has an uppercased header and string-id items. Some items are
 * marked disabled, and the help item is flagged to open a window instead of switching views.
 * Callers can match the help item by comparing against HelpNavItemId rather than repeating the
 * literal id.
 */
using System.Globalization;
using Input.Observer.Config.Core.Shell;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI;

/// <summary>Default primary navigation grouping for the V2 shell nav rail.</summary>
internal static class ShellNavSections
{
    /// <summary>Nav item id that opens the Help window instead of switching views.</summary>
    internal const string HelpNavItemId = "help";

    /// <summary>
    /// Builds a fresh list on every call, so callers may change their copy without affecting later
    /// calls. Sections and items keep the order written here. Disabled items are still included,
    /// only carrying the disabled flag.
    /// </summary>
    internal static List<NavRailSection> Build() =>
        new()
        {
            new NavRailSection(
                Header(Resources.Strings.NavSectionAutomation),
                new NavRailItem("actions", Resources.Strings.ActionEditorPageTitle),
                new NavRailItem("text-expansion", Resources.Strings.TextExpansionPageTitle),
                new NavRailItem("autocorrect", Resources.Strings.AutocorrectPageTitle),
                new NavRailItem("snippets", Resources.Strings.SnippetsPageTitle),
                new NavRailItem("recorder", Resources.Strings.RecorderPageTitle, disabled: true),
                new NavRailItem("sandbox", Resources.Strings.SandboxPageTitle),
                new NavRailItem("app-groups", Resources.Strings.AppGroupsPageTitle),
                new NavRailItem("ignore-groups", Resources.Strings.IgnoreGroupsPageTitle),
                new NavRailItem("gestures", Resources.Strings.GesturesPageTitle)),
            new NavRailSection(
                Header(Resources.Strings.NavSectionEngine),
                new NavRailItem("global-events", Resources.Strings.GlobalEventsPageTitle, disabled: true),
                new NavRailItem("exclusion-zones", Resources.Strings.ExclusionZonesPageTitle, disabled: true),
                new NavRailItem("scripts", Resources.Strings.ScriptsPageTitle, disabled: true),
                new NavRailItem("plugins", Resources.Strings.PluginsPageTitle, disabled: true)),
            new NavRailSection(
                Header(Resources.Strings.NavSectionSetup),
                new NavRailItem("general", Resources.Strings.GeneralPageTitle),
                new NavRailItem("appearance", Resources.Strings.AppearancePageTitle),
                new NavRailItem("profiles", Resources.Strings.ProfilesPageTitle, disabled: true),
                new NavRailItem("console", Resources.Strings.ConsolePageTitle, disabled: true),
                new NavRailItem("security", Resources.Strings.SecurityPageTitle),
                new NavRailItem(HelpNavItemId, Resources.Strings.HelpNavTitle) { OpensWindow = true },
                new NavRailItem("about", Resources.Strings.AboutPageTitle))
        };

    /// <summary>
    /// Uppercases with the current UI culture rather than the invariant culture, so casing follows
    /// the UI language. For example, "Setup" becomes "SETUP", while a Turkish UI turns "i" into
    /// dotted "İ".
    /// </summary>
    private static string Header(string text) =>
        text.ToUpper(CultureInfo.CurrentUICulture);
}
