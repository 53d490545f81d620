using System.Globalization;
using System.Windows.Data;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Gestures;

/// <summary>Renders the read-only stroke smoothing preset name ("Fast"/"Balanced"/"Precise", or "Custom" for hand-tuned profile values) by its own localized name; an unrecognized value falls back to the custom rendering.</summary>
public sealed class StrokeSmoothingQualityDisplayConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Null, a non-string or an unknown preset name shows as Custom.
        return (value as string) switch
        {
            "Fast" => Strings.GeneralPageStrokeSmoothingQualityFastOption,
            "Balanced" => Strings.GeneralPageStrokeSmoothingQualityBalancedOption,
            "Precise" => Strings.GeneralPageStrokeSmoothingQualityPreciseOption,
            _ => Strings.GeneralPageStrokeSmoothingQualityCustomOption,
        };
    }

    /// <summary>
    /// Compares against the current language's labels. A label from another language, or any other
    /// value, reads back as "Custom".
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (Equals(value, Strings.GeneralPageStrokeSmoothingQualityFastOption))
        {
            return "Fast";
        }

        if (Equals(value, Strings.GeneralPageStrokeSmoothingQualityBalancedOption))
        {
            return "Balanced";
        }

        if (Equals(value, Strings.GeneralPageStrokeSmoothingQualityPreciseOption))
        {
            return "Precise";
        }

        return "Custom";
    }
}
