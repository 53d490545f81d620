using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A color control for an opaque RGB value: a swatch that opens a picker, next to a hex field.
/// The picker is a swatch palette above three channel sliders, brought in step with the value
/// whenever it opens or a swatch is chosen. The hex field commits on Enter or focus loss, because
/// parsing a half-typed value — or overwriting what the user is typing with one — is worse than
/// applying at the end.
/// </summary>
public partial class ColorField : UserControl
{
    /// <summary>
    /// Set while code writes the hex text, so that write isn't taken for typing. Typing clears the
    /// error border.
    /// </summary>
    private bool _updatingText;
    /// <summary>
    /// Each slider write raises ValueChanged. Without this flag, setting Red alone would write a
    /// mixed value built from the new red and the stale green and blue.
    /// </summary>
    private bool _syncingSliders;

    /// <summary>
    /// Neutrals from white to black, followed by a strip of hues.
    /// </summary>
    private static readonly uint[] Palette =
    [
        0xFFFFFFFF, 0xFFC0C0C0, 0xFF808080, 0xFF202020, 0xFF000000, 0xFFE53935, 0xFFFB8C00, 0xFFFDD835,
        0xFF43A047, 0xFF00ACC1, 0xFF1E88E5, 0xFF4338CA, 0xFF8E24AA, 0xFFD81B60, 0xFF8B85F5, 0xFF00E676,
    ];

    public ColorField()
    {
        InitializeComponent();

        // The palette is built once: one swatch per entry, each setting the value and moving
        // the sliders to match. Nothing in them outlives the control, so there's nothing to
        // unsubscribe from.
        foreach (var argb in Palette)
        {
            var chip = new Button
            {
                Width = 20,
                Height = 20,
                Margin = new Thickness(1.5),
                Padding = new Thickness(0),
                Cursor = Cursors.Hand,
                Background = ToBrush(argb),
                BorderThickness = new Thickness(1),
                Tag = argb,
            };
            chip.SetResourceReference(BorderBrushProperty, "Border");
            chip.Click += (_, _) =>
            {
                ArgbValue = (uint)chip.Tag;
                // Refresh never touches the sliders, so every value change made while the popup is
                // open has to move them itself.
                SyncSliders();
            };
            PaletteGrid.Children.Add(chip);
        }

        Refresh();
    }

    /// <summary>0xAARRGGBB. This is the source of truth — the typed text is just a second view of it.</summary>
    public uint ArgbValue
    {
        get => (uint)GetValue(ArgbValueProperty);
        set => SetValue(ArgbValueProperty, value);
    }

    public static readonly DependencyProperty ArgbValueProperty =
        DependencyProperty.Register(nameof(ArgbValue), typeof(uint), typeof(ColorField),
            new FrameworkPropertyMetadata(0xFFFFFFFFu, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnArgbValueChanged));

    private void OnPickerClick(object sender, RoutedEventArgs e)
    {
        // Synced before toggling, since the value may have changed through binding or typing since
        // the popup last opened.
        SyncSliders();
        PickerPopup.IsOpen = !PickerPopup.IsOpen;
    }

    private void SyncSliders()
    {
        var a = ArgbValue;
        _syncingSliders = true;
        // For example, 0xFF336699 gives R 0x33 = 51, G 0x66 = 102 and B 0x99 = 153.
        RedSlider.Value = (a >> 16) & 0xFF;
        GreenSlider.Value = (a >> 8) & 0xFF;
        BlueSlider.Value = a & 0xFF;
        _syncingSliders = false;
    }

    private void OnSliderChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        if (_syncingSliders)
        {
            return;
        }

        // Always opaque — there's no slider for alpha.
        ArgbValue = 0xFF000000u
            | ((uint)RedSlider.Value << 16)
            | ((uint)GreenSlider.Value << 8)
            | (uint)BlueSlider.Value;
    }

    // Always #RRGGBB: the alpha isn't shown.
    internal static string Format(uint argb)
    {
        // The alpha is masked off, so 0x80336699 formats as "#336699".
        return $"#{argb & 0xFFFFFFu:X6}";
    }

    internal static bool TryParse(string? text, out uint argb)
    {
        argb = 0;
        // Surrounding spaces and any number of leading '#' are stripped. Null or blank input ends
        // up with length 0 and fails.
        var digits = (text ?? string.Empty).Trim().TrimStart('#');
        // Any typed alpha is dropped, so typed colors never silently become invisible.
        if (digits.Length is not (6 or 8) ||
            !uint.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var parsed))
        {
            return false;
        }
        // Typed "80336699" parses to 0x80336699 and is stored as 0xFF336699.
        argb = 0xFF000000u | (parsed & 0xFFFFFFu);
        return true;
    }

    private static void OnArgbValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((ColorField)d).Refresh();

    /// <summary>
    /// The brush is always opaque, whatever the alpha in the value.
    /// </summary>
    private static SolidColorBrush ToBrush(uint argb) => new(Color.FromRgb(
        (byte)((argb >> 16) & 0xFF),
        (byte)((argb >> 8) & 0xFF),
        (byte)(argb & 0xFF)));

    /// <summary>Reflects the current value in the swatch and text box, and clears any error border.</summary>
    private void Refresh()
    {
        var argb = ArgbValue;
        Swatch.Background = ToBrush(argb);
        _updatingText = true;
        HexTextBox.Text = Format(argb);
        _updatingText = false;
        FieldBorder.SetResourceReference(BorderBrushProperty, "Border");
    }

    private void OnHexTextChanged(object sender, TextChangedEventArgs e)
    {
        if (!_updatingText)
        {
            FieldBorder.SetResourceReference(BorderBrushProperty, "Border");
        }
    }

    private void OnHexKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        if (e.Key == System.Windows.Input.Key.Enter)
        {
            Commit();
            // Marked handled so Enter goes no further along the route.
            e.Handled = true;
        }
    }

    private void OnHexLostFocus(object sender, RoutedEventArgs e) => Commit();

    /// <summary>Applies the text box's contents, or flags it and reverts when they don't parse.</summary>
    private void Commit()
    {
        if (TryParse(HexTextBox.Text, out var argb))
        {
            // Only a changed color is written back, so re-committing the same text keeps the value as it is.
            if ((argb & 0xFFFFFFu) != (ArgbValue & 0xFFFFFFu))
            {
                ArgbValue = argb;
            }
            // Refresh runs even when the value is unchanged, because the change callback won't
            // fire then. Typed "336699" still becomes "#336699" and the error border clears.
            Refresh();
        }
        else
        {
            _updatingText = true;
            HexTextBox.Text = Format(ArgbValue);
            _updatingText = false;
            // Danger is set after the text is restored, so the restore can't clear it.
            FieldBorder.SetResourceReference(BorderBrushProperty, "Danger");
        }
    }
}
