using Input.Observer.Config.Core.Gestures;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Gestures;

/// <summary>Option lists for the gesture ComboBoxes, in the established (value, localized label) shape.</summary>
public static class GesturesOptions
{
    /// <summary>
    /// Every property here builds a new list on each read, so labels follow the language current at
    /// the time of the read. The string arrays are matched by position.
    /// StrokeSmoothingQualityOptions keeps the custom fallback last. VariantScoringOptions follows
    /// VariantScoringMode's enum order, so reordering either one changes which label a value shows.
    /// </summary>
    public static IReadOnlyList<ChoiceOption> Filter =>
    [
        new ChoiceOption(GestureFilter.All, Strings.GesturesFilterAll),
        new ChoiceOption(GestureFilter.Bound, Strings.GesturesFilterBound),
        new ChoiceOption(GestureFilter.Unused, Strings.GesturesFilterUnused),
    ];

    /// <summary>The page's two tabs, in order (the ToggleButton strip values bind to).</summary>
    public static IReadOnlyList<ChoiceOption> Tabs =>
    [
        new ChoiceOption(false, Strings.GesturesTabShapes),
        new ChoiceOption(true, Strings.PageTabSettings),
    ];

    /// <summary>Settings listed read-only on the page, with no control.</summary>
    public static IReadOnlyList<string> HiddenExamples =>
    [
        Strings.GesturesHiddenExampleNeighbours,
    ];

    /// <summary>Gesture-matching tunings, also listed read-only under the page's settings.</summary>
    public static IReadOnlyList<string> MatchingHiddenExamples =>
    [
        Strings.GeneralPageResamplePrecisionLabel,
        Strings.GeneralPageVariantScoringLabel,
        Strings.GeneralPageTrainingSuggestThresholdLabel,
    ];

    /// <summary>The read-only stroke smoothing quality renderings, in order: the three presets plus the custom fallback for hand-tuned profile values.</summary>
    public static string[] StrokeSmoothingQualityOptions =>
    [
        Strings.GeneralPageStrokeSmoothingQualityFastOption,
        Strings.GeneralPageStrokeSmoothingQualityBalancedOption,
        Strings.GeneralPageStrokeSmoothingQualityPreciseOption,
        Strings.GeneralPageStrokeSmoothingQualityCustomOption,
    ];

    /// <summary>The <see cref="Config.Core.General.VariantScoringMode"/> renderings, in enum order — "Best variant" is the default.</summary>
    public static string[] VariantScoringOptions =>
    [
        Strings.GeneralPageVariantScoringBestOption,
        Strings.GeneralPageVariantScoringAverageOption,
    ];
}
