using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.UI.Converters;

/// <summary>
/// Turns a gesture's recorded point pattern into a <see cref="PointCollection"/> scaled to fit a square preview, so
/// the options window can draw the gesture as a picture. <see cref="PreviewSpace"/> is the edge of that square.
/// Returns an empty collection when there is no usable pattern.
/// </summary>
public sealed class GesturePointsConverter : IValueConverter
{
    /// <summary>
    /// This margin is kept on each side, so the path fills 72% of the square's edge.
    /// </summary>
    private const double MarginFraction = 0.14;
    internal const double PreviewSpace = 100.0;

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        var pattern = value is GestureDefinitionModel gesture
            ? GestureSmoothing.AveragePattern(gesture.PointPatterns.ToList())
            : null;

        // When there is no averaged pattern, an empty collection is returned so the preview draws
        // nothing rather than failing the binding.
        return pattern is null
            ? new PointCollection()
            : Scale(pattern, PreviewSpace);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    /// <summary>Scales a pattern by the same factor along both axes (so the path keeps its shape) and centres it inside a <paramref name="size"/>-edged square with a small margin.</summary>
    internal static PointCollection Scale(IReadOnlyList<GesturePoint> pattern, double size)
    {
        var points = new PointCollection();
        if (pattern.Count == 0)
        {
            return points;
        }

        double minX = pattern.Min(p => p.X);
        double maxX = pattern.Max(p => p.X);
        double minY = pattern.Min(p => p.Y);
        double maxY = pattern.Max(p => p.Y);
        // Both axes use the larger extent so the aspect ratio is kept. The 1.0 floor avoids
        // dividing by zero when every point is the same.
        var span = Math.Max(Math.Max(maxX - minX, maxY - minY), 1.0);
        var scale = size * (1 - (2 * MarginFraction)) / span;
        // Each axis is centred separately. For points spanning 0–50 by 0–10 with size 100: scale
        // is 1.44, offsetX is 14 and offsetY is 42.8.
        var offsetX = (size - ((maxX - minX) * scale)) / 2;
        var offsetY = (size - ((maxY - minY) * scale)) / 2;

        foreach (var point in pattern)
        {
            points.Add(new Point(offsetX + ((point.X - minX) * scale), offsetY + ((point.Y - minY) * scale)));
        }

        return points;
    }
}
