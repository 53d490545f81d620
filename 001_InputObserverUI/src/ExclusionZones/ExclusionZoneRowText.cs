/*
 * Text block that shows one exclusion zone as a localized sentence of width, height, X, Y and
 * anchor name. Any change to the Bounds or Anchor dependency property calls Rebuild. Rebuild
 * formats the four numbers in the current culture, picks the anchor label and hands everything to
 * BidiInlines.Fill with the Pairs spans. Each number pair therefore sits in its own left-to-right
 * run, set in the monospace font.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.Model;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.ExclusionZones;

/// <summary>
/// Exclusion zone row text: size, position and anchor, with the two
/// number pairs kept in left-to-right isolated runs.
/// </summary>
public sealed class ExclusionZoneRowText : TextBlock
{
    /// <summary>
    /// Each span pairs two indexes into the args array built by Rebuild, so that array must keep
    /// the order width, height, X, Y.
    /// </summary>
    private static readonly BidiInlines.LtrSpan[] Pairs =
    [
        new(0, 1), // Width / Height
        new(2, 3), // X / Y
    ];

    public static readonly DependencyProperty BoundsProperty =
        DependencyProperty.Register(
            nameof(Bounds),
            typeof(PixelRect),
            typeof(ExclusionZoneRowText),
            new PropertyMetadata(default(PixelRect), OnInputChanged));

    public static readonly DependencyProperty AnchorProperty =
        DependencyProperty.Register(
            nameof(Anchor),
            typeof(ExclusionZoneAnchor),
            typeof(ExclusionZoneRowText),
            new PropertyMetadata(default(ExclusionZoneAnchor), OnInputChanged));

    /// <summary>
    /// Building once here gives the row its text even before either property is set.
    /// </summary>
    public ExclusionZoneRowText()
    {
        Rebuild();
    }

    public PixelRect Bounds
    {
        get => (PixelRect)GetValue(BoundsProperty);
        set => SetValue(BoundsProperty, value);
    }

    public ExclusionZoneAnchor Anchor
    {
        get => (ExclusionZoneAnchor)GetValue(AnchorProperty);
        set => SetValue(AnchorProperty, value);
    }

    private static void OnInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((ExclusionZoneRowText)d).Rebuild();
    }

    private void Rebuild()
    {
        // Any anchor value other than screen or window falls back to the fixed label.
        string anchor = Anchor switch
        {
            ExclusionZoneAnchor.RelativeToScreen => Strings.ExclusionZonesAnchorScreen,
            ExclusionZoneAnchor.RelativeToWindow => Strings.ExclusionZonesAnchorWindow,
            _ => Strings.ExclusionZonesAnchorFixed,
        };
        CultureInfo culture = CultureInfo.CurrentCulture;
        PixelRect bounds = Bounds;
        // The anchor label sits last, at index 4, outside both isolated spans.
        string[] args =
        [
            bounds.Width.ToString(culture),
            bounds.Height.ToString(culture),
            bounds.X.ToString(culture),
            bounds.Y.ToString(culture),
            anchor,
        ];

        // The isolated number runs use the monospace font.
        BidiInlines.Fill(
            this,
            Strings.ExclusionZonesRowFormat,
            args,
            Pairs,
            run => run.SetResourceReference(
                System.Windows.Documents.TextElement.FontFamilyProperty,
                "MonoFontFamily"));
    }
}
