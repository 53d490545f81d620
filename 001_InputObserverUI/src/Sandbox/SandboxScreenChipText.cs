/*
 * Renders a screen description into a TextBlock from six dependency properties. The constructor
 * and every property change rebuild the inlines by filling a localized format with the index or
 * name, the scale and the dimensions, marking chosen arguments as left-to-right runs. Rebuild
 * reads every property each time, so the order in which they are set does not matter. A converter
 * alongside formats a scale percent with the same pattern the chip uses in advanced mode.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Localization;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;
using static Input.Observer.UI.Controls.BidiInlines;

namespace Input.Observer.UI.Sandbox;

/// <summary>
/// The screen-preview chip. Simple mode shows the index and the dimensions; advanced mode shows the
/// detected name (or the index when there is none), the scale, and the dimensions.
/// </summary>
public sealed class SandboxScreenChipText : TextBlock
{
    public static readonly DependencyProperty IsSecondProperty =
        Register(nameof(IsSecond), typeof(bool), false);

    public static readonly DependencyProperty ScreenNameProperty =
        Register(nameof(ScreenName), typeof(string), string.Empty);

    public static readonly DependencyProperty ScreenWidthProperty =
        Register(nameof(ScreenWidth), typeof(int), 0);

    public static readonly DependencyProperty ScreenHeightProperty =
        Register(nameof(ScreenHeight), typeof(int), 0);

    public static readonly DependencyProperty ScalePercentProperty =
        Register(nameof(ScalePercent), typeof(int), 100);

    public static readonly DependencyProperty IsAdvancedProperty =
        Register(nameof(IsAdvanced), typeof(bool), false);

    // The dimensions are kept left-to-right; in advanced mode so is a name that reads left-to-right.
    private static readonly LtrSpan[] BasicSpans = [new(1, 2)];
    /// <summary>
    /// Indices follow the argument arrays built in Rebuild: in advanced mode width and height are
    /// arguments 2 and 3, and the name is argument 0.
    /// </summary>
    private static readonly LtrSpan[] AdvancedSpans = [new(2, 3)];
    private static readonly LtrSpan[] AdvancedNamedSpans = [new(0, 0), new(2, 3)];

    /// <summary>
    /// Rebuild runs here because the changed callbacks fire only on changes; without it, default
    /// values would leave the chip empty.
    /// </summary>
    public SandboxScreenChipText()
        => Rebuild();

    public bool IsSecond
    {
        get => (bool)GetValue(IsSecondProperty);
        set => SetValue(IsSecondProperty, value);
    }

    public string ScreenName
    {
        get => (string)GetValue(ScreenNameProperty);
        set => SetValue(ScreenNameProperty, value);
    }

    public int ScreenWidth
    {
        get => (int)GetValue(ScreenWidthProperty);
        set => SetValue(ScreenWidthProperty, value);
    }

    public int ScreenHeight
    {
        get => (int)GetValue(ScreenHeightProperty);
        set => SetValue(ScreenHeightProperty, value);
    }

    public int ScalePercent
    {
        get => (int)GetValue(ScalePercentProperty);
        set => SetValue(ScalePercentProperty, value);
    }

    public bool IsAdvanced
    {
        get => (bool)GetValue(IsAdvancedProperty);
        set => SetValue(IsAdvancedProperty, value);
    }

    /// <summary>
    /// All properties share one callback that rebuilds the whole text, so setting several
    /// properties rebuilds once per changed value.
    /// </summary>
    private static DependencyProperty Register(string name, Type type, object defaultValue)
        => DependencyProperty.Register(name, type, typeof(SandboxScreenChipText),
            new PropertyMetadata(defaultValue, static (d, _) => ((SandboxScreenChipText)d).Rebuild()));

    private void Rebuild()
    {
        CultureInfo c = CultureInfo.CurrentCulture;
        string index = IsSecond ? Strings.SandboxSecondScreenLabel : Strings.SandboxMainScreenLabel;
        string width = ScreenWidth.ToString(c), height = ScreenHeight.ToString(c);

        if (!IsAdvanced)
        {
            Fill(this, Strings.SandboxScreenChipFormat, [index, width, height], BasicSpans);
            return;
        }

        // Guards against a binding that sets ScreenName to null, since the default is an empty
        // string.
        string name = ScreenName ?? string.Empty;
        // A name counts as left-to-right only when Bidi.Name prefixes it with U+200E. Only then is
        // argument 0 marked as an LTR span; the fallback index label is never marked.
        bool named = name.Length > 0 && Bidi.Name(name).StartsWith("\u200E", StringComparison.Ordinal);
        Fill(this, Strings.SandboxScreenChipAdvancedFormat,
            [name.Length > 0 ? name : index, SandboxScaleTextConverter.Format(ScalePercent), width, height],
            named ? AdvancedNamedSpans : AdvancedSpans);
    }
}

/// <summary>The display scale, as percentage text.</summary>
public sealed class SandboxScaleTextConverter : System.Windows.Data.IValueConverter
{
    /// <summary>
    /// Uses the current culture rather than the binding's culture argument, so the chip and bound
    /// fields agree.
    /// </summary>
    public static string Format(int percent)
        => string.Format(CultureInfo.CurrentCulture, Strings.SandboxScaleFormat, percent);

    /// <summary>
    /// A value that is not an int yields an empty string.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is int percent ? Format(percent) : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => System.Windows.Data.Binding.DoNothing;
}
