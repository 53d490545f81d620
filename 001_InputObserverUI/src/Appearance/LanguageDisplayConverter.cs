using System.Globalization;
using Input.Observer.Config.Core.Localization;
using Input.Observer.UI.Resources;
using System.Windows;
using System.Windows.Data;

namespace Input.Observer.UI.Appearance;

/// <summary>Shows a culture override as its native name; an empty override as System default.</summary>
/// <remarks>
/// <see cref="SystemCulture"/> is set by <see cref="AppearancePageView"/> when the page is built.
/// </remarks>
public sealed class LanguageDisplayConverter : System.Windows.Data.IValueConverter
{
    /// <summary>The Windows display language this run, wired by the page view.</summary>
    public CultureInfo SystemCulture { get; set; } = CultureInfo.CurrentUICulture;

    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A non-string value counts as empty and shows the system default.
        var tag = value as string;
        // Whitespace-only is treated the same as empty.
        if (string.IsNullOrWhiteSpace(tag))
            return string.Format(culture, Strings.AppearancePageLanguageDefaultOption, Native(SystemCulture));
        try
        {
            // With predefinedOnly set, unknown tags throw instead of creating a custom culture,
            // and so fall through to the verbatim tag.
            return Native(CultureInfo.GetCultureInfo(tag.Trim(), predefinedOnly: true));
        }
        catch (CultureNotFoundException)
        {
            // An unresolvable tag shows verbatim.
            return tag;
        }
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();

    // The native name is embedded in the direction its culture declares.
    private static string Native(CultureInfo culture) => Bidi.Embed(culture.NativeName, culture.TextInfo.IsRightToLeft);
}
