/*
 * Supplies the Appearance page with its label and option lists: monitor targets, hint positions,
 * trail tabs, labels for hidden palette fields, shipped culture names and system font families.
 * The option-list properties are expression-bodied, so every read builds a new list from the
 * current Strings values, and a binding that reads them again after a language switch gets the new
 * text. Hidden-field labels are looked up per call in the same way. Font families are the
 * exception: they are gathered and sorted on first access and then kept in a static cache for the
 * rest of the process.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Input.Observer.Config.Core.Appearance;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Appearance;

/// <summary>Combo/label resources for the Appearance page; re-resolved on UI-language change.</summary>
internal static class AppearancePageOptions
{
    /// <summary>
    /// Backing cache for FontFamilies. It stays null until the first read, and the ??= assignment
    /// then fills it. Later reads return the same list without enumerating the fonts again, so
    /// fonts installed while the program runs do not appear. The sort order is also fixed by
    /// whatever UI culture was current at that first read, because the ordering is never redone
    /// after a language change.
    /// </summary>
    private static IReadOnlyList<string>? _fontFamilies;

    /// <summary>Monitor targets, GestureStart first.</summary>
    public static IReadOnlyList<LabeledOption<HintWindowMonitor>> MonitorOptions =>
    [
        new(HintWindowMonitor.GestureStartMonitor, Strings.AppearancePageMonitorGestureStartOption),
        new(HintWindowMonitor.PrimaryMonitor, Strings.AppearancePageMonitorPrimaryOption)
    ];

    /// <summary>Position grid.</summary>
    public static IReadOnlyList<LabeledOption<HintWindowPosition>> PositionOptions =>
    [
        new(HintWindowPosition.FollowCursor,        Strings.AppearancePagePositionFollowCursorOption),
        new(HintWindowPosition.TopLeft,             Strings.AppearancePagePositionTopLeftOption),
        new(HintWindowPosition.TopCenter,           Strings.AppearancePagePositionTopCenterOption),
        new(HintWindowPosition.TopRight,            Strings.AppearancePagePositionTopRightOption),
        new(HintWindowPosition.MiddleLeft,          Strings.AppearancePagePositionMiddleLeftOption),
        new(HintWindowPosition.MiddleCenter,        Strings.AppearancePagePositionMiddleCenterOption),
        new(HintWindowPosition.MiddleRight,         Strings.AppearancePagePositionMiddleRightOption),
        new(HintWindowPosition.BottomLeft,          Strings.AppearancePagePositionBottomLeftOption),
        new(HintWindowPosition.BottomCenter,        Strings.AppearancePagePositionBottomCenterOption),
        new(HintWindowPosition.BottomRight,         Strings.AppearancePagePositionBottomRightOption),
        new(HintWindowPosition.Custom,              Strings.AppearancePagePositionCustomOption)
    ];

    /// <summary>The three top-level tabs, in UX order: editing settings, the theme gallery, shared options.</summary>
    public static IReadOnlyList<LabeledOption<TrailTab>> TrailTabs =>
    [
        new(TrailTab.InUse,   Strings.AppearancePageTrailTabInUse),
        new(TrailTab.Gallery, Strings.AppearancePageTrailTabGallery),
        new(TrailTab.Options, Strings.AppearancePageTrailTabOptions)
    ];

    /// <summary>Display label for a hidden palette field; other fields fall back to the enum name.</summary>
    public static string HiddenFieldLabel(AppearanceField field) => field switch
    {
        AppearanceField.TrailMinDrawDistance            => Strings.AppearancePageTrailMinDrawDistanceLabel,
        AppearanceField.TrailMaxVisibleLength           => Strings.AppearancePageTrailMaxVisibleLengthLabel,
        AppearanceField.TrailLowerSurface               => Strings.AppearancePageTrailLowerSurfaceLabel,
        AppearanceField.TrailButtonOverrides   => Strings.AppearancePageTrailButtonOverridesLabel,
        AppearanceField.HintMonitor                => Strings.AppearancePageHintMonitorLabel,
        AppearanceField.HintCursorPadding          => Strings.AppearancePageHintCursorPaddingLabel,
        AppearanceField.HintMinEvaluationTime      => Strings.AppearancePageHintMinEvaluationTimeLabel,
        AppearanceField.HintMinEvaluationDistance  => Strings.AppearancePageHintMinEvaluationDistanceLabel,
        AppearanceField.HintMinPoints              => Strings.AppearancePageHintMinPointsLabel,
        AppearanceField.HintShowDelay              => Strings.AppearancePageHintShowDelayLabel,
        AppearanceField.HintGroupText         => Strings.AppearancePageHintGroupTextLabel,
        AppearanceField.HintActionText        => Strings.AppearancePageHintActionTextLabel,
        AppearanceField.HintNoteText          => Strings.AppearancePageHintNoteTextLabel,
        _ => field.ToString()
    };

    /// <summary>
    /// Passes straight through to UiLanguage.ShippedCultureNames, so the page can read culture
    /// names from this class like its other options. Unlike the lists above, this builds nothing
    /// here: it returns whatever that property returns.
    /// </summary>
    public static IReadOnlyList<string> ShippedCultureNames => UiLanguage.ShippedCultureNames;

    /// <summary>
    /// System font families, alphabetical — the editable font-family combo's list.
    /// Enumerated once.
    /// </summary>
    public static IReadOnlyList<string> FontFamilies =>
        _fontFamilies ??= Fonts.SystemFontFamilies
            .Select(f => f.Source)
            .OrderBy(n => n, System.StringComparer.CurrentCultureIgnoreCase)
            .ToList();
}
