/*
 * Turns autocorrect enum values into localized text and visibility for WPF bindings. Problem and
 * Note map line problems and row notes to resource strings. The three converters built on them are
 * exposed as static singletons for XAML to bind to, and all of them are one-way. Limits that
 * appear in messages are formatted with the current UI culture.
 */
using System.Globalization;
using System.Windows.Data;

using Input.Observer.Config.Core.Autocorrect;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Autocorrect;

internal static class AutocorrectOptions
{
    /// <summary>
    /// Each read builds a new two-item list; the false value selects the corrections tab and the
    /// true value selects the settings tab.
    /// </summary>
    public static IReadOnlyList<ChoiceOption> Tabs =>
    [
        new(false, Strings.AutocorrectTabCorrections),
        new(true, Strings.PageTabSettings)
    ];

    /// <summary>
    /// Maps a line problem to its user-facing text. TypoRule means a too-short typo only when
    /// typoTooShort is set; otherwise it gives the general typo-rule message.
    /// </summary>
    public static string Problem(AutocorrectLineProblem problem, bool typoTooShort = false) => problem switch
    {
        AutocorrectLineProblem.TypoRule when typoTooShort => Strings.AutocorrectProblemTypoTooShort,
        AutocorrectLineProblem.TypoRule => Strings.AutocorrectProblemTypoRule,
        AutocorrectLineProblem.TypoDigit => Strings.AutocorrectProblemTypoDigit,
        AutocorrectLineProblem.TypoTooLong => Format(Strings.AutocorrectProblemTypoTooLongFormat, AutocorrectRules.MaxTypoLength),
        AutocorrectLineProblem.CorrectionEmpty => Strings.AutocorrectProblemCorrectionEmpty,
        AutocorrectLineProblem.CorrectionTooLong => Format(Strings.AutocorrectProblemCorrectionTooLongFormat, AutocorrectRules.MaxCorrectionLength),
        AutocorrectLineProblem.CorrectionControl => Strings.AutocorrectProblemCorrectionControl,
        AutocorrectLineProblem.Same => Strings.AutocorrectProblemSame,
        AutocorrectLineProblem.Duplicate => Strings.AutocorrectProblemDuplicate,
        AutocorrectLineProblem.TooMany => Format(Strings.AutocorrectProblemTooManyFormat, 100000),
        _ => string.Empty,
    };

    /// <summary>
    /// Uses CurrentCulture so the limit inside the message gets the user's digit grouping.
    /// </summary>
    private static string Format(string format, int value) => string.Format(CultureInfo.CurrentCulture, format, value);

    /// <summary>
    /// Any note without its own text, None included, maps to an empty string.
    /// </summary>
    public static string Note(AutocorrectRowNote note) => note switch
    {
        AutocorrectRowNote.TextExpansionTakesIt => Strings.AutocorrectNoteTextExpansion,
        AutocorrectRowNote.CjkOrHangul => Strings.AutocorrectNoteCjk,
        _ => string.Empty,
    };

    public static IMultiValueConverter RowMessageConverter { get; } = new RowMessage();

    public static IValueConverter NoteVisibilityConverter { get; } = new NoteVisibility();

    public static IValueConverter ExcludedAppProblemTextConverter { get; } = new ExcludedAppProblemText();

    private sealed class ExcludedAppProblemText : IValueConverter
    {
        /// <summary>
        /// A null value, or a value that is not an ExcludedAppProblem, gives an empty string rather
        /// than throwing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is ExcludedAppProblem problem ? problem switch
        {
            ExcludedAppProblem.NotAFileName => Strings.AutocorrectExcludedAppNotAFileName,
            ExcludedAppProblem.AlreadyListed => Strings.AutocorrectExcludedAppAlreadyListed,
            _ => string.Empty,
        } : string.Empty;

        /// <summary>
        /// The binding is display-only, so converting back is refused.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    private sealed class RowMessage : IMultiValueConverter
    {
        /// <summary>
        /// The list patterns match only when exactly three values are bound. A real problem wins
        /// over the note. For example, [TypoRule, true, anything] returns the too-short typo text,
        /// and [None, false, CjkOrHangul] falls through to the CJK note.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The second bound value is passed on as typoTooShort. A value that is not yet a
            // problem, such as an unset binding, drops to the note check.
            if (values is [AutocorrectLineProblem problem, bool singleCharacter, _] && problem is not AutocorrectLineProblem.None)
            {
                return Problem(problem, singleCharacter);
            }
            if (values is [_, _, AutocorrectRowNote note])
            {
                return Note(note);
            }
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    private sealed class NoteVisibility : IValueConverter
    {
        /// <summary>
        /// Only a note other than None shows the note element; null and every other value collapse
        /// it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is AutocorrectRowNote note && note is not AutocorrectRowNote.None ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
