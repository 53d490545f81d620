using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;
using Input.Observer.UI.Controls;

namespace Input.Observer.UI.Converters;

/// <summary>
/// Maps a stored value to the matching <see cref="ChoiceOption"/> of a <see cref="ChoiceGroup"/> and back, so a radio
/// group can bind its selection to a model setting.
/// The bound setting is the <see cref="ChoiceOption.Value"/>; the parameter is the list of options to search.
/// </summary>
public sealed class ChoiceOptionConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        // When the parameter is not an enumerable, or no option's value matches, the result is
        // null and the group shows nothing selected.
        if (parameter is IEnumerable options)
        {
            foreach (var option in options)
            {
                // The static Equals is used so boxed values compare by value, and a null setting
                // can still match an option whose value is null.
                if (option is ChoiceOption choice && Equals(choice.Value, value))
                {
                    return choice;
                }
            }
        }

        return null;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        // Deselection passes a non-option such as null. Binding.DoNothing then leaves the stored
        // setting unchanged instead of clearing it.
        return value is ChoiceOption option ? option.Value : Binding.DoNothing;
    }
}
