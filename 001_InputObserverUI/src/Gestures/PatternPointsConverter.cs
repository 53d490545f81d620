/*
 * Converts a gesture's point list into a PointCollection scaled to the preview space by
 * GesturePointsConverter.Scale.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Input.Observer.Config.Core.Model;
using Input.Observer.UI.Converters;

namespace Input.Observer.UI.Gestures;

/// <summary>Scales gesture points up to the library's preview canvas.</summary>
public sealed class PatternPointsConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not IReadOnlyList<GesturePoint> points)
        {
            // Null or any other type still gives the target a PointCollection, here an empty one.
            return new PointCollection();
        }

        return GesturePointsConverter.Scale(points, GesturePointsConverter.PreviewSpace);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
}
