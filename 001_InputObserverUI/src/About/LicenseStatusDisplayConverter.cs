/*
 * One-way WPF converter that turns a license record into its status line for the About view.
 */
using System.Globalization;
using System.Windows.Data;
using Input.Observer.Config.Core.Licensing;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.About;

public sealed class LicenseStatusDisplayConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Unbound or wrong-typed input shows as empty text rather than throwing.
        if (value is not LicenseInfo info)
        {
            return string.Empty;
        }

        // Every status other than Licensed or Expired falls to the trial text. A null day count is
        // passed as 0, along with a singular and a format resource name.
        return info.Status switch
        {
            LicenseStatus.Licensed => string.Format(culture, Resources.Strings.AboutLicenseStatusLicensedFormat, info.LicensedEmail),
            LicenseStatus.Expired => Resources.Strings.AboutLicenseStatusExpired,
            _ => CountText.Of(info.TrialDaysRemaining ?? 0, "AboutLicenseStatusTrialOne", "AboutLicenseStatusTrialFormat"),
        };
    }

    /// <summary>
    /// One-way only, so a two-way binding fails here.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
