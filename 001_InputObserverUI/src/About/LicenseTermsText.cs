/*
 * Loads the embedded license text once, for the current UI culture, and falls back to en-US when
 * that culture has no file.
 */
using System.Globalization;
using System.Windows;

namespace Input.Observer.UI.About;

public static class LicenseTermsText
{
    private const string Fallback = "en-US";

    /// <summary>
    /// This is computed once at type initialisation, so a later change of the UI culture does not
    /// reload it.
    /// </summary>
    private static readonly (string Text, string Culture) Loaded = Load(CultureInfo.CurrentUICulture.Name);

    public static string Current => Loaded.Text;

    /// <summary>
    /// This uses the culture the text actually came from. For example, an ar-SA UI with no Arabic
    /// file shows en-US text left to right.
    /// </summary>
    public static FlowDirection FlowDirection =>
        CultureInfo.GetCultureInfo(Loaded.Culture).TextInfo.IsRightToLeft
            ? FlowDirection.RightToLeft
            : FlowDirection.LeftToRight;

    private static (string Text, string Culture) Load(string culture)
    {
        var text = LegalText.Read($"License.{culture}.txt");
        return text is null
            ? ((LegalText.Read($"License.{Fallback}.txt") ?? string.Empty), Fallback)
            : (text, culture);
    }
}
