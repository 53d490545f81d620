/*
 * Supplies one-way WPF binding converters for the sandbox view. Message-box answers and row
 * numbers become localized text, and a clipboard format plus its content become a one-line
 * summary. ConvertBack returns Binding.DoNothing or an empty array, so nothing flows back to the
 * source.
 */
using System.Globalization;
using System.Windows.Data;
using Input.Observer.Config.Core.Sandbox;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Sandbox;

/// <summary>
/// One candidate message-box answer, as text. Unknown values read as OK.
/// </summary>
public sealed class SandboxAnswerTextConverter : IValueConverter
{
    /// <summary>
    /// Any value that is not an answer, null included, reads as OK, the same as an unlisted enum
    /// value.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is SandboxMessageBoxAnswer answer ? answer switch
        {
            SandboxMessageBoxAnswer.Cancel => Strings.SandboxAnswerCancel,
            SandboxMessageBoxAnswer.Yes => Strings.SandboxAnswerYes,
            SandboxMessageBoxAnswer.No => Strings.SandboxAnswerNo,
            SandboxMessageBoxAnswer.Retry => Strings.SandboxAnswerRetry,
            SandboxMessageBoxAnswer.Abort => Strings.SandboxAnswerAbort,
            SandboxMessageBoxAnswer.Ignore => Strings.SandboxAnswerIgnore,
            _ => Strings.SandboxAnswerOk
        } : Strings.SandboxAnswerOk;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => Binding.DoNothing;
}

/// <summary>
/// A row's number, as text.
/// </summary>
public sealed class SandboxAnswerRowTextConverter : IValueConverter
{
    /// <summary>
    /// A value that is not an int is formatted as row 0.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => string.Format(CultureInfo.CurrentCulture, Strings.SandboxAnswerRowFormat, value is int n ? n : 0);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => Binding.DoNothing;
}

/// <summary>
/// The clipboard as text: plain text as it is, RTF and HTML content marked as such, and anything else
/// as empty. A line break is shown as a space.
/// </summary>
public sealed class SandboxClipboardTextConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Both bound values are optional: a missing or mistyped format counts as Empty, and
        // missing text counts as an empty string.
        SandboxClipboardFormat format = values.Length > 0 && values[0] is SandboxClipboardFormat f
            ? f
            : SandboxClipboardFormat.Empty;
        string text = values.Length > 1 && values[1] is string s ? s.ReplaceLineEndings(" ") : string.Empty;

        // Plain text is shown only when it is non-empty; an empty string falls through to the
        // empty label. RTF and HTML are always wrapped in their format pattern, even around empty
        // text.
        return format switch
        {
            SandboxClipboardFormat.Text when text.Length > 0 => text,
            SandboxClipboardFormat.Rtf => string.Format(CultureInfo.CurrentCulture,
                Strings.SandboxClipboardRtfFormat, text),
            SandboxClipboardFormat.Html => string.Format(CultureInfo.CurrentCulture,
                Strings.SandboxClipboardHtmlFormat, text),
            _ => Strings.SandboxClipboardEmpty
        };
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        => [];
}
