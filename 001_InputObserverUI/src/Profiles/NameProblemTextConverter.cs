using System.Globalization;
using System.Windows.Data;
using Input.Observer.UI.Resources;
using Input.Observer.Config.Core.Profiles;

namespace Input.Observer.UI.Profiles;

/// <summary>
/// A profile name problem as user-facing text: nothing while the name is acceptable,
/// otherwise why it is not.
/// </summary>
public sealed class NameProblemTextConverter : IValueConverter
{
    /// <summary>
    /// Null, any other type, and any problem other than Empty or Duplicate all give an empty
    /// string, so no message shows for an acceptable name.
    /// </summary>
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is ProfileNameProblem problem
            ? problem switch
            {
                ProfileNameProblem.Empty => Strings.ProfilesRenameEmpty,
                ProfileNameProblem.Duplicate => Strings.ProfilesRenameDuplicate,
                _ => string.Empty
            }
            : string.Empty;

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
