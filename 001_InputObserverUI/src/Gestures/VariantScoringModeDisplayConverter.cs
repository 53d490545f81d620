/*
 * Maps VariantScoringMode to and from its localized label. Only AverageVariants shows the average
 * label; every other value, null included, shows the best-variant label.
 */
using System.Globalization;
using System.Windows.Data;
using Input.Observer.Config.Core.General;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Gestures;

/// <summary>Localizes the read-only <see cref="VariantScoringMode"/> rendering — "Best variant" for the default, "Average" for the other.</summary>
public sealed class VariantScoringModeDisplayConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is VariantScoringMode mode && mode == VariantScoringMode.AverageVariants
            ? Strings.GeneralPageVariantScoringAverageOption
            : Strings.GeneralPageVariantScoringBestOption;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Only a value equal to the current average label converts back to AverageVariants;
        // anything else gives BestVariant.
        return Equals(value, Strings.GeneralPageVariantScoringAverageOption) ? VariantScoringMode.AverageVariants : VariantScoringMode.BestVariant;
    }
}
