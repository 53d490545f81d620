using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Input.Observer.UI.Resources;
using Input.Observer.UI.Themes;

namespace Input.Observer.UI.Startup;

/// The splash's own window: a small borderless card showing the product name,
/// the one-line tagline, the boot status and the version.
///
/// Themes against fixed designed values rather than live brushes: the art is
/// swapped between the two shipped artworks, and the wordmark and text re-paint
/// between the light and dark colours.
public partial class SplashWindow : Window
{
    // Baselines, in pixels from the card's top, for the wordmark and tagline.
    private const double WordmarkBaselineY = 49.0;
    private const double TaglineBaselineY = 79.0;

    // Type sizes in points, converted to device-independent pixels when applied.
    private const double WordmarkPt = 27.0;
    private const double TaglinePt = 11.0;
    private const double StatusPt = 11.5;
    private const double VersionPt = 11.0;

    private static readonly FontFamily WordmarkFace = new("Segoe UI");
    private static readonly FontFamily MonoFace = new("Consolas");

    private static readonly Palette LightPalette = new(
        Wordmark: Rgb(0x14, 0x17, 0x1C),
        Accent: Rgb(0x2C, 0x7B, 0xE5),
        Tagline: Rgb(0x8A, 0x90, 0x99),
        Status: Rgb(0x71, 0x76, 0x7F),
        Version: Rgb(0xA7, 0xAD, 0xB6),
        Border: Rgb(0xA7, 0xAD, 0xB6));

    private static readonly Palette DarkPalette = new(
        Wordmark: Rgb(0xF2, 0xF4, 0xF7),
        Accent: Rgb(0x4C, 0x93, 0xF5),
        Tagline: Rgb(0x6E, 0x74, 0x7E),
        Status: Rgb(0x86, 0x8C, 0x96),
        Version: Rgb(0x5B, 0x61, 0x6B),
        Border: Rgb(0x3A, 0x3F, 0x47));

    /// <summary>
    /// Set only by Dismiss; while it is false, every close request is cancelled.
    /// </summary>
    private bool _dismissing;

    public SplashWindow(string version)
    {
        InitializeComponent();

        ApplyFont(Wordmark, WordmarkFace, WordmarkPt);
        Wordmark.FontWeight = FontWeights.SemiBold;
        Canvas.SetTop(Wordmark, TopForBaseline(WordmarkBaselineY, WordmarkFace, WordmarkPt));

        Tagline.Text = Strings.SplashTagline;
        ApplyFont(Tagline, MonoFace, TaglinePt);
        // The Viewbox is placed, not the TextBlock. Its 392 MaxWidth is the 440 card width less 24
        // on each side, and DownOnly shrinks a long tagline but never enlarges a short one.
        Canvas.SetTop(TaglineFit, TopForBaseline(TaglineBaselineY, MonoFace, TaglinePt));

        ApplyFont(StatusText, MonoFace, StatusPt);
        ApplyFont(VersionText, MonoFace, VersionPt);

        VersionText.Text = string.Format(CultureInfo.CurrentCulture, Strings.SplashVersionFormat, version);

        // This call also builds the wordmark's text, which nothing earlier sets.
        ApplyTheme(ThemeManager.CurrentIsDark);
    }

    /// Repaints the art, the wordmark, and the text for the given theme. The
    /// art and the glyph colours are the two design variations the splash ships.
    public void ApplyTheme(bool dark)
    {
        var palette = dark ? DarkPalette : LightPalette;

        var art = new BitmapImage(new Uri(
            dark
                ? "pack://application:,,,/Resources/Splash/splash-dark.png"
                : "pack://application:,,,/Resources/Splash/splash-light.png"));
        // Once frozen, the bitmap can no longer change and may be used from other threads.
        art.Freeze();
        Art.Source = art;
        Frame.BorderBrush = palette.Border;

        // The product name's first dot is painted in the accent colour; the
        // parts around it keep the wordmark colour.
        var name = Strings.AboutProductName;
        var dot = name.IndexOf('.');
        // Cleared first, so a repeated call replaces the name instead of appending a second copy.
        Wordmark.Inlines.Clear();
        // Only the first dot is split out. A leading or trailing dot leaves an empty run beside
        // the accent.
        if (dot >= 0)
        {
            Wordmark.Inlines.Add(new Run(name[..dot]) { Foreground = palette.Wordmark });
            Wordmark.Inlines.Add(new Run(".") { Foreground = palette.Accent });
            Wordmark.Inlines.Add(new Run(name[(dot + 1)..]) { Foreground = palette.Wordmark });
        }
        else
        {
            Wordmark.Inlines.Add(new Run(name) { Foreground = palette.Wordmark });
        }

        Tagline.Foreground = palette.Tagline;
        StatusText.Foreground = palette.Status;
        VersionText.Foreground = palette.Version;
    }

    /// Boot-status line shown at the bottom of the card.
    public string Status
    {
        get => StatusText.Text;
        set => StatusText.Text = value;
    }

    public void Dismiss()
    {
        // Set before Close so that OnClosing lets this close through.
        _dismissing = true;
        Close();
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        // Any close not started by Dismiss, such as Alt+F4, is refused.
        e.Cancel = !_dismissing;
        base.OnClosing(e);
    }

    // WPF type sizes are device-independent pixels (96 per inch); the sizes
    // above are points (72 per inch), so the converted size is larger:
    // 27 × 96 / 72 = 36, 11 × 96 / 72 ≈ 14.7.
    private static void ApplyFont(TextBlock text, FontFamily face, double points)
    {
        text.FontFamily = face;
        text.FontSize = points * 96.0 / 72.0;
    }

    /// The top at which a text block must sit so that its baseline lands on
    /// baselineY: the face's baseline ratio times the pixel size, taken off.
    private static double TopForBaseline(double baselineY, FontFamily face, double points)
    {
        // face.Baseline is a fraction of the em size. At 27 pt (36 px), a ratio of 1.0 would put
        // the top at 49 − 36 = 13.
        return baselineY - face.Baseline * points * 96.0 / 72.0;
    }

    private static SolidColorBrush Rgb(byte r, byte g, byte b)
    {
        var brush = new SolidColorBrush(Color.FromRgb(r, g, b));
        // The palettes are static and shared by every splash window, so their brushes are frozen.
        brush.Freeze();
        return brush;
    }

    private sealed record Palette(Brush Wordmark, Brush Accent, Brush Tagline, Brush Status, Brush Version, Brush Border);
}
