/*
 * Turns a GestureCaughtElsewhere value into one localized sentence that names its scope, the
 * gesture caught there and that gesture's action. Any other value, null included, becomes an empty
 * string.
 */
using System.Globalization;
using System.Windows.Data;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Localization;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Gestures;

public sealed class GestureCaughtElsewhereTextConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not GestureCaughtElsewhere claim)
        {
            return string.Empty;
        }

        // Formats with CultureInfo.CurrentCulture, not the binding's culture argument, and passes
        // each of the three names through Bidi.Name before it is inserted.
        return string.Format(
            CultureInfo.CurrentCulture,
            Strings.GesturesCaughtElsewhereFormat,
            Bidi.Name(claim.ScopeName),
            Bidi.Name(claim.CaughtName),
            Bidi.Name(claim.ActionName));
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
}
