using System.Globalization;
using System.Resources;
using System.Windows.Markup;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Localization;

/// <summary>XAML markup extension giving the string table's text for <see cref="Key"/> in the current UI culture.</summary>
[MarkupExtensionReturnType(typeof(string))]
public sealed class INpLocalized : MarkupExtension
{
    private static readonly ResourceManager Texts = new("Input.Observer.UI.Resources.Strings", typeof(Strings).Assembly);

    public string Key { get; set; } = string.Empty;

    public override object ProvideValue(IServiceProvider serviceProvider) =>
        Texts.GetString(Key, CultureInfo.CurrentUICulture) ?? string.Empty;
}
