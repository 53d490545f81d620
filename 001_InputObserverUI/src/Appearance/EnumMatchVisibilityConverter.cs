using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Input.Observer.UI.Appearance;

/// <summary>
/// Shows an element while the bound enum value has the name given as the parameter (for example
/// the selected section or trail tab); collapses it otherwise.
/// </summary>
public sealed class EnumMatchVisibilityConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is Enum && parameter is string name && string.Equals(value.ToString(), name, StringComparison.Ordinal)
            ? Visibility.Visible
            : Visibility.Collapsed;

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
