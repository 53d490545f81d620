using System;
using System.Globalization;
using System.Windows.Data;
using Input.Observer.Config.Core.Snippets;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Snippets;

// The snippet status line: "Parses · 5 lines" when the stored body compiled,
// or the compiler's message when it didn't.
//
// Values: [0] = bool Compiled, [1] = int Lines, [2] = string? compile message
public sealed class ParseStatusConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // A missing or wrongly typed value, such as the unset value WPF passes before a binding
        // resolves, yields an empty line rather than an exception.
        if (values is not { Length: 3 } ||
            values[0] is not bool compiled ||
            values[1] is not int lines)
        {
            return string.Empty;
        }

        if (!compiled)
        {
            // Without a message there's nothing to name.
            return values[2] is not string message
                ? string.Empty
                : string.Format(CultureInfo.CurrentCulture, Strings.SnippetsParseErrorFormat, message);
        }

        // Once the body has compiled, the message in values[2] is ignored.
        return CountText.Of(lines, "SnippetsParseOkOneLine", "SnippetsParseOkLinesFormat");
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
