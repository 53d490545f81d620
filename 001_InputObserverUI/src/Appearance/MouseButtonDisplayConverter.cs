/*
 * Turns a mouse button into its label from the shared draw-button options, falling back to the
 * enum name; converting back is not supported.
 */
using System.Globalization;
using System.Windows.Data;
using Input.Observer.Config.Core.General;
using Input.Observer.UI.General;

namespace Input.Observer.UI.Appearance;

/// <summary>Resolves a <see cref="MouseButton"/> to its shared pointer label.</summary>
public sealed class MouseButtonDisplayConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or any non-button value shows an empty label.
        if (value is not MouseButton button)
            return string.Empty;
        // The first matching option's name wins; an unlisted button shows its enum member name.
        return GeneralPageOptions.DrawButtonOptions.FirstOrDefault(o => o.Value == button)?.DisplayName
            ?? button.ToString();
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
