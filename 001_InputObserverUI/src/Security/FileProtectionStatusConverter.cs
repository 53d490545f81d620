using System;
using System.Globalization;
using System.Windows.Data;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Security;

/// <summary>
/// Combines a config file's presence and encryption state - two independent
/// flags, bound in as a two-element array - into the single human-readable
/// status sentence. "Exists" is the dominant clause: for a missing file the "and
/// encrypted" clause would be contradictory.
/// </summary>
public sealed class FileProtectionStatusConverter : IMultiValueConverter
{
    public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
    {
        // Wrong arity or a non-bool value (such as an unresolved binding) yields an empty string
        // instead of throwing.
        if (values is not { Length: 2 } || values[0] is not bool exists || values[1] is not bool encrypted)
        {
            return string.Empty;
        }

        // A missing file reads "not created" whatever the encrypted flag says.
        if (!exists)
        {
            return Strings.SecurityFileStatusNotCreated;
        }

        return encrypted ? Strings.SecurityFileStatusProtected : Strings.SecurityFileStatusNotProtected;
    }

    public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
