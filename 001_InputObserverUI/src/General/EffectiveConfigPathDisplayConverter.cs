using System.Globalization;
using System.Windows.Data;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.General;

/// <summary>
/// One-way multi-value converter delivering the settings page's read-only effective profile path.
/// Bound inputs, in order: <c>EffectiveConfigDirectory</c> (<see cref="string"/>) and
/// <c>HasConfigRedirect</c> (<see cref="bool"/>). No redirect yields exactly the raw directory;
/// an active redirect formats the directory with one localized redirect clause.
/// Tolerates a partial <paramref name="values"/> count: a present directory converts anyway with
/// no clause; an absent one degrades to empty.
/// </summary>
public sealed class EffectiveConfigPathDisplayConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
    {
        // A missing, null or non-string first value becomes an empty directory.
        var directory = values.Length > 0 ? values[0] as string ?? string.Empty : string.Empty;
        // Only a real true counts. A missing, null or non-bool second value leaves no clause.
        var redirected = values.Length > 1 && values[1] is bool flag && flag;
        if (!redirected)
        {
            return directory;
        }

        // Uses the binding's culture. The raw directory is passed through unchanged into the
        // clause format.
        return string.Format(culture, Strings.GeneralPageConfigRedirectedFormat, directory);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object? parameter, CultureInfo culture) => throw new NotSupportedException();
}
