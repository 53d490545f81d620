/*
 * Manages the app's UI culture. Apply sets the culture for current and future threads. The
 * remaining properties derive flow direction, an XML language tag and italic support from
 * CurrentUICulture, and ApplyTo copies those values onto a window. RegisterEditBoxLanguage forces
 * right-to-left languages on TextBox to en-US. ShippedCultureNames lists the culture folders next
 * to the app that contain this assembly's resource DLL, scanning once and caching the result.
 */
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace Input.Observer.UI.Resources;
public static class UiLanguage {
    /// <summary>
    /// Filled on first access through ??= and reused afterwards.
    /// </summary>
    private static IReadOnlyList<string>? _shippedCultureNames;
    public static IReadOnlyList<string> ShippedCultureNames {
        get {
            return _shippedCultureNames ??= FindShippedCultureNames();
        }
    }
    public static FlowDirection FlowDirection {
        get {
            if (!CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) {
                return FlowDirection.LeftToRight;
            }
            return FlowDirection.RightToLeft;
        }
    }
    public static bool HasItalic {
        get {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            // Returns false for any right-to-left culture and for Chinese, Japanese and Korean;
            // for example "fr-FR" gives true and "ja-JP" gives false.
            return !culture.TextInfo.IsRightToLeft && culture.TwoLetterISOLanguageName is not ("zh" or "ja" or "ko");
        }
    }
    private static readonly XmlLanguage EditBoxLanguage = XmlLanguage.GetLanguage("en-US");
    public static XmlLanguage XmlLanguage {
        get {
            return XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
        }
    }
    public static void Apply(CultureInfo culture) {
        // DefaultThreadCurrentUICulture covers threads started later, and CurrentUICulture covers
        // the calling thread.
        CultureInfo.DefaultThreadCurrentUICulture = culture;
        CultureInfo.CurrentUICulture = culture;
        System.Windows.Threading.Dispatcher? dispatcher = ((System.Windows.Threading.DispatcherObject?)global::System.Windows.Application.Current)?.Dispatcher;
        // When called on the dispatcher thread, the culture is set again from a Send-priority
        // dispatcher callback.
        if (dispatcher is not null && dispatcher.CheckAccess()) {
            _ = dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, () => {
                CultureInfo.CurrentUICulture = culture;
                return culture;
            });
        }
    }
    public static void ApplyTo(Window window) {
        window.FlowDirection = FlowDirection;
        window.Language = XmlLanguage;
    }
    public static void RegisterEditBoxLanguage() {
        // WPF allows one metadata override per type for a property, so a second call throws. The
        // default en-US value is inherited by the TextBox's children.
        FrameworkElement.LanguageProperty.OverrideMetadata(
            typeof(TextBox),
            new FrameworkPropertyMetadata(XmlLanguage.GetLanguage("en-US"), FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.Inherits, null, CoerceEditBoxLanguage));
    }
    private static object? CoerceEditBoxLanguage(DependencyObject d, object? value) {
        try {
            // A right-to-left language such as "ar-SA" becomes en-US, while "fr-FR" passes
            // through. GetEquivalentCulture throws InvalidOperationException for a tag with no
            // matching culture, and that value is then left unchanged.
            return value is XmlLanguage language && language.GetEquivalentCulture().TextInfo.IsRightToLeft ? EditBoxLanguage : value;
        } catch (InvalidOperationException) {
            return value;
        }
    }
    private static IReadOnlyList<string> FindShippedCultureNames() {
        List<string> names = [];
        // Satellite resource assemblies are named after this assembly plus ".resources.dll", one
        // in each culture subfolder.
        string marker = typeof(UiLanguage).Assembly.GetName().Name + ".resources.dll";
        try {
            foreach (string directory in Directory.EnumerateDirectories(global::System.AppContext.BaseDirectory)) {
                string name = Path.GetFileName(directory);
                // The culture check skips subfolders that contain the file but are not named after
                // a known culture.
                if (File.Exists(Path.Combine(directory, marker)) && IsPredefinedCulture(name)) {
                    names.Add(name);
                }
            }
        } catch (IOException) {
        } catch (UnauthorizedAccessException) {
        }
        // An IO or access error ends the scan early and returns whatever was found so far, sorted
        // without regard to case.
        names.Sort(StringComparer.OrdinalIgnoreCase);
        return names;
    }
    private static bool IsPredefinedCulture(string name) {
        try {
            // Passing true restricts the lookup to predefined cultures, so a custom or unknown
            // name throws CultureNotFoundException.
            _ = CultureInfo.GetCultureInfo(name, true);
            return true;
        } catch (CultureNotFoundException) {
            return false;
        }
    }
}
