using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Input.Observer.UI.Appearance;

/// <summary>
/// Derives a tile's accent border from its accent colour string: a two-point gradient from
/// the full colour to a dark variant at 35% of each channel, top-left to bottom-right.
/// </summary>
public sealed class StyleAccentBrushConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or a non-string value gives UnsetValue.
        if (value is not string accent ||
            ColorConverter.ConvertFromString(accent) is not Color full)
            return DependencyProperty.UnsetValue;   // ItemTemplate fallback applies

        // Dark variant: 35% of each channel.
        const double Factor = 0.35;
        // The cast truncates, and the dark end is always opaque. Example: #FF8040 becomes R 89, G
        // 44, B 22.
        var dark = Color.FromRgb(
            (byte)(full.R * Factor), (byte)(full.G * Factor), (byte)(full.B * Factor));

        // The points are relative to the element's bounds, so the diagonal fits any tile size.
        var brush = new LinearGradientBrush(full, dark, new Point(0, 0), new Point(1, 1));
        // Freezing makes the brush immutable and usable from any thread.
        brush.Freeze();
        return brush;
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
