using System.Collections.Generic;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// The section each <see cref="AppearanceField"/> belongs to; fields not listed belong to
/// the hint window.
/// </summary>
public static class AppearanceFields
{
    /// <summary>
    /// Any field not named here, including fields added later, falls to HintWindow, so a new trail
    /// or text field must be listed to land in its section.
    /// </summary>
    public static AppearanceSection SectionOf(AppearanceField field) => field switch
    {
        AppearanceField.Theme
            or AppearanceField.Language => AppearanceSection.ThemeAndLanguage,
        AppearanceField.TrailMode
            or AppearanceField.TrailColor
            or AppearanceField.TrailOpacity
            or AppearanceField.TrailWidth
            or AppearanceField.TrailButtonOverrides
            or AppearanceField.TrailMinDrawDistance
            or AppearanceField.TrailMaxVisibleLength
            or AppearanceField.TrailLowerSurface => AppearanceSection.GestureTrail,
        AppearanceField.HintGroupText
            or AppearanceField.HintActionText
            or AppearanceField.HintNoteText => AppearanceSection.HintText,
        AppearanceField.MessageMode => AppearanceSection.Messages,
        _ => AppearanceSection.HintWindow,
    };

    /// <summary>
    /// The advanced-only fields: tier one pins these to their defaults and the UI hides
    /// them, including the per-button color overrides.
    /// </summary>
    public static IReadOnlySet<AppearanceField> AdvancedOnly { get; } = new HashSet<AppearanceField>
    {
        AppearanceField.TrailButtonOverrides,
        AppearanceField.TrailMinDrawDistance,
        AppearanceField.TrailMaxVisibleLength,
        AppearanceField.TrailLowerSurface,
        AppearanceField.HintMonitor,
        AppearanceField.HintCursorPadding,
        AppearanceField.HintMinEvaluationTime,
        AppearanceField.HintMinEvaluationDistance,
        AppearanceField.HintMinPoints,
        AppearanceField.HintShowDelay,
        AppearanceField.HintGroupText,
        AppearanceField.HintActionText,
        AppearanceField.HintNoteText,
    };
}
