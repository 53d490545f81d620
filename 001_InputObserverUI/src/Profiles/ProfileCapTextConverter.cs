using System.Globalization;
using System.Windows.Data;
using Input.Observer.Config.Core.Profiles;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Profiles;

/// <summary>
/// The banner's profile-cap line: the cap and the bound value, formatted in the current
/// culture.
/// </summary>
public sealed class ProfileCapTextConverter : IValueConverter
{
    /// <summary>
    /// The cap is always 64, and a null bound value formats as 0. The current culture is used, not
    /// the binding's culture.
    /// </summary>
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        string.Format(
            CultureInfo.CurrentCulture,
            Strings.ProfilesCapFormat,
            ProfilesPageViewModel.MaxProfiles,
            value ?? 0);

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
