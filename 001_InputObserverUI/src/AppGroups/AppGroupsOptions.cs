/*
 * Supplies the labeled choices the application-group page offers for region layout, qualifier
 * matching, before/after handling and tab headings, plus the lists of settings an ignored group
 * doesn't use. Each list property is expression-bodied, so every read builds a new list of new
 * options, each pairing a value with its localized string. A binding that reads a property twice
 * therefore gets two distinct lists.
 */
using Input.Observer.Config.Core.AppGroups;
using Input.Observer.Config.Core.Model;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.AppGroups;

/// <summary>Pickable options for an application group's fields.</summary>
public static class AppGroupsOptions
{
    public static IReadOnlyList<ChoiceOption> RegionMode =>
    [
        new(RegionLayoutMode.Off, Strings.AppGroupsRegionsOffOption),
        new(RegionLayoutMode.Halves, Strings.AppGroupsRegionsHalvesOption),
        new(RegionLayoutMode.Quadrants, Strings.AppGroupsRegionsQuadrantsOption),
        new(RegionLayoutMode.Custom, Strings.AppGroupsRegionsCustomOption),
    ];

    public static IReadOnlyList<ChoiceOption> MatchMode =>
    [
        new(QualifierMatchMode.All, Strings.AppGroupsMatchModeAllOption),
        new(QualifierMatchMode.Any, Strings.AppGroupsMatchModeAnyOption),
    ];

    /// <summary>
    /// The enum is named in full because inside this class the bare name BeforeAfterMode refers to
    /// this property rather than to the type.
    /// </summary>
    public static IReadOnlyList<ChoiceOption> BeforeAfterMode =>
    [
        new(Input.Observer.Config.Core.Model.BeforeAfterMode.Inherited, Strings.AppGroupsBeforeAfterInheritOption),
        new(Input.Observer.Config.Core.Model.BeforeAfterMode.Explicit, Strings.AppGroupsBeforeAfterOwnOption),
        new(Input.Observer.Config.Core.Model.BeforeAfterMode.None, Strings.AppGroupsBeforeAfterNoneOption),
    ];

    /// <summary>
    /// The global group's variant offers only Explicit and None, leaving out Inherited.
    /// </summary>
    public static IReadOnlyList<ChoiceOption> GlobalBeforeAfterMode =>
    [
        new(Input.Observer.Config.Core.Model.BeforeAfterMode.Explicit, Strings.AppGroupsBeforeAfterOwnOption),
        new(Input.Observer.Config.Core.Model.BeforeAfterMode.None, Strings.AppGroupsBeforeAfterNoneOption),
    ];

    /// <summary>
    /// Regions, BeforeAfter and ExclusionZones reuse their section headings as tab labels. A value
    /// outside the listed tabs, such as one cast from an undefined number, falls back to its enum
    /// name, so the tab still gets a label.
    /// </summary>
    public static ChoiceOption TabOption(AppGroupTab tab) => new(tab, tab switch
    {
        AppGroupTab.General => Strings.AppGroupsTabGeneral,
        AppGroupTab.Windows => Strings.AppGroupsTabWindows,
        AppGroupTab.Regions => Strings.AppGroupsRegionsHeading,
        AppGroupTab.BeforeAfter => Strings.AppGroupsBeforeAfterHeading,
        AppGroupTab.ProfilesAndTimeout => Strings.AppGroupsTabProfilesAndTimeout,
        AppGroupTab.ExclusionZones => Strings.AppGroupsExclusionZonesHeading,
        _ => tab.ToString(),
    });

    /// <summary>The settings an ignored group doesn't use.</summary>
    public static IReadOnlyList<string> HiddenExamples =>
    [
        Strings.AppGroupsHiddenExampleRegions,
        Strings.AppGroupsHiddenExampleBeforeAfter,
        Strings.AppGroupsHiddenExampleProfiles,
        Strings.AppGroupsHiddenExampleCancelTimeout,
        Strings.AppGroupsHiddenExampleAutoDisable,
        Strings.AppGroupsHiddenExampleExclusionZones,
        Strings.AppGroupsMouseButtonsDrawLabel,
    ];

    /// <summary>The global group's version of
    /// <see cref="HiddenExamples"/>: the same list without the
    /// auto-disable and exclusion-zone entries.</summary>
    public static IReadOnlyList<string> GlobalHiddenExamples =>
    [
        Strings.AppGroupsHiddenExampleRegions,
        Strings.AppGroupsHiddenExampleBeforeAfter,
        Strings.AppGroupsHiddenExampleProfiles,
        Strings.AppGroupsHiddenExampleCancelTimeout,
        Strings.AppGroupsMouseButtonsDrawLabel,
    ];
}
