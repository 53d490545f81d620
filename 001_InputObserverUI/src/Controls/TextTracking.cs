using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Spreads a <see cref="TextBlock"/>'s characters out by <see cref="EmProperty"/> em after each
/// character. <see cref="UppercaseProperty"/> additionally upper-cases the text in the UI culture.
/// </summary>
public static class TextTracking
{
    public static readonly DependencyProperty EmProperty =
        DependencyProperty.RegisterAttached(
            "Em",
            typeof(double),
            typeof(TextTracking),
            new PropertyMetadata(defaultValue: 0.0, propertyChangedCallback: OnSettingChanged));

    public static readonly DependencyProperty UppercaseProperty =
        DependencyProperty.RegisterAttached(
            "Uppercase",
            typeof(bool),
            typeof(TextTracking),
            new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnSettingChanged));

    /// <summary>
    /// Padding as the consumer authored it, before tracking widened it.
    /// </summary>
    private static readonly DependencyProperty BasePaddingProperty =
        DependencyProperty.RegisterAttached(
            "BasePadding",
            typeof(Thickness?),
            typeof(TextTracking));

    /// <summary>
    /// Text and font size change the offsets. Flow direction and wrapping decide whether tracking
    /// applies at all.
    /// </summary>
    private static readonly System.Windows.DependencyProperty[] WatchedProperties =
    [
        TextBlock.TextProperty,
        TextBlock.FontSizeProperty,
        FrameworkElement.FlowDirectionProperty,
        TextBlock.TextWrappingProperty,
    ];

    public static double GetEm(DependencyObject d) => (double)d.GetValue(EmProperty);
    public static void SetEm(DependencyObject d, double value) => d.SetValue(EmProperty, value);

    public static bool GetUppercase(DependencyObject d) => (bool)d.GetValue(UppercaseProperty);
    public static void SetUppercase(DependencyObject d, bool value) => d.SetValue(UppercaseProperty, value);

    private static void OnSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TextBlock text)
        {
            return;
        }

        // Detaching first keeps repeated setting changes from stacking handlers; removing a
        // handler that is not attached does nothing.
        text.Loaded -= OnLoaded;
        text.Unloaded -= OnUnloaded;
        Unwatch(text);

        // With Em 0 and no uppercasing nothing is watched, but Apply below still runs to clear old
        // effects and restore the padding.
        if (GetEm(text) != 0 || GetUppercase(text))
        {
            text.Loaded += OnLoaded;
            text.Unloaded += OnUnloaded;

            // Loaded has already fired for a loaded block, so watching starts here.
            if (text.IsLoaded)
            {
                Watch(text);
            }
        }

        Apply(text);
    }

    private static void OnLoaded(object sender, RoutedEventArgs e)
    {
        var text = (TextBlock)sender;

        // Unwatch first so a reloaded text block is not watched twice.
        Unwatch(text);
        Watch(text);
        Apply(text);
    }

    private static void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // A detached text block must let go of its watchers.
        Unwatch((TextBlock)sender);
    }

    private static void Watch(TextBlock text)
    {
        foreach (var property in WatchedProperties)
        {
            DependencyPropertyDescriptor
                .FromProperty(property, typeof(TextBlock))
                .AddValueChanged(text, OnWatchedChanged);
        }
    }

    private static void Unwatch(TextBlock text)
    {
        foreach (var property in WatchedProperties)
        {
            DependencyPropertyDescriptor
                .FromProperty(property, typeof(TextBlock))
                .RemoveValueChanged(text, OnWatchedChanged);
        }
    }

    /// <summary>
    /// Re-fit when the text, font size, flow direction or wrapping changes.
    /// </summary>
    private static void OnWatchedChanged(object? sender, EventArgs e)
    {
        if (sender is TextBlock text)
        {
            Apply(text);
        }
    }

    private static void Apply(TextBlock text)
    {
        Thickness? basePadding = (Thickness?)text.GetValue(BasePaddingProperty);

        var em = GetEm(text);
        var content = text.Text;

        // Uppercase applies even without tracking: the value is part of the content.
        if (GetUppercase(text) && !string.IsNullOrEmpty(content))
        {
            // SetCurrentValue changes the shown text without replacing a binding on Text. The
            // write fires OnWatchedChanged and re-enters Apply. That second pass finds upper equal
            // to content, so it writes nothing more.
            var upper = CultureInfo.CurrentUICulture.TextInfo.ToUpper(content);
            if (upper != content)
            {
                text.SetCurrentValue(TextBlock.TextProperty, upper);
                content = upper;
            }
        }

        // Right-to-left text, wrapping text and untrackable scripts all fall back to plain text,
        // even with Em set.
        if (em == 0
            || string.IsNullOrEmpty(content)
            || text.FlowDirection != FlowDirection.LeftToRight
            || text.TextWrapping != TextWrapping.NoWrap
            || !IsTrackable(content))
        {
            text.ClearValue(TextBlock.TextEffectsProperty);

            // Back to what the consumer authored.
            if (basePadding is { } restored)
            {
                text.Padding = restored;
                text.ClearValue(BasePaddingProperty);
            }

            return;
        }

        // For example, Em 0.1 at FontSize 12 gives 1.2 per text element, so the third element
        // moves right by 2.4.
        var spacing = em * text.FontSize;

        // Frozen, on both accounts: each transform and the collection.
        var effects = new TextEffectCollection();
        // Text elements keep surrogate pairs and combining sequences together. PositionStart and
        // PositionCount count UTF-16 units.
        var elements = StringInfo.GetTextElementEnumerator(content);
        var index = 0;
        while (elements.MoveNext())
        {
            // The first element stays put; element n shifts by n times spacing.
            if (index > 0)
            {
                var shift = new TranslateTransform(index * spacing, 0);
                shift.Freeze();
                effects.Add(new TextEffect
                {
                    PositionStart = elements.ElementIndex,
                    PositionCount = elements.GetTextElement().Length,
                    Transform = shift,
                });
            }

            index++;
        }

        effects.Freeze();
        text.TextEffects = effects;

        // The stored base wins on re-apply; the first apply takes the current padding as the base.
        var basePadding2 = basePadding ?? text.Padding;

        // Stored so that a re-apply widens from the authored padding, not from its own widening.
        text.SetValue(BasePaddingProperty, basePadding2);

        // Room for the spacing after the last glyph too, so centered text stays centered.
        var trailing = Math.Max(0, (index - 1) * spacing);
        // For example, 5 elements at spacing 1.2 add 4 × 1.2 = 4.8 to the right padding, the last
        // element's shift.
        text.Padding = new Thickness(
            basePadding2.Left,
            basePadding2.Top,
            basePadding2.Right + trailing,
            basePadding2.Bottom);
    }

    /// <summary>
    /// Tracking suits Latin, Greek and Cyrillic text with common punctuation and symbols; any
    /// other character, or a directional control, leaves the text untracked.
    /// </summary>
    private static bool IsTrackable(string text)
    {
        foreach (var c in text)
        {
            // Arms are tested top to bottom, so the directional ranges must stay above the general
            // punctuation range 2000–206F that contains them. Surrogate halves fall to the
            // default, so any character outside the Basic Multilingual Plane leaves the text
            // untracked.
            var trackable = c switch
            {
                <= '\u024F' => true, // Latin
                <= '\u036F' => true, // IPA, modifier letters, combining marks
                <= '\u052F' => true, // Greek, Cyrillic
                >= '\u1E00' and <= '\u1FFF' => true, // Latin and Greek extended
                '\u200E' or '\u200F' => false, // directional marks
                >= '\u202A' and <= '\u202E' => false, // embeddings and overrides
                >= '\u2066' and <= '\u2069' => false, // directional isolates
                >= '\u2000' and <= '\u206F' => true, // general punctuation
                >= '\u20A0' and <= '\u20CF' => true, // currency symbols
                >= '\u2100' and <= '\u218F' => true, // letterlike symbols, number forms
                _ => false,
            };

            if (!trackable)
            {
                return false;
            }
        }

        return true;
    }
}
