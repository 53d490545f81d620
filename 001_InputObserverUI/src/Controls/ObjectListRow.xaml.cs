/*
 * Displays one list entry as a row with a title, an issue dot, a selection backdrop, a thumbnail,
 * trigger lines made of keycaps, badge pills and a hover tooltip. Every visual dependency property
 * shares the OnVisualStateChanged callback, so any change rebuilds the whole row through
 * UpdateVisualState. UpdateVisualState hands the trigger lines to UpdateTriggerLines, which builds
 * its elements with the LineIcon, Pill, Keycap and MorePill helpers. Brushes are attached by
 * resource key, so a later theme swap recolours existing elements. A delete click runs
 * DeleteCommand with the row's Tag as the parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.UI.Converters;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

public partial class ObjectListRow
{
    /// <summary>
    /// Title is shown through Bidi.Name and also heads the tooltip, so a new value has to rebuild
    /// both.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(
            nameof(Title),
            typeof(string),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    public static readonly DependencyProperty SubtitleMonoProperty =
        DependencyProperty.Register(
            nameof(SubtitleMono),
            typeof(string),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    /// <summary>
    /// The change callback fires only when a different collection object is assigned, so adding to
    /// or removing from the same collection in place leaves the shown lines stale; the same holds
    /// for Badges and DetailLines.
    /// </summary>
    public static readonly DependencyProperty TriggerLinesProperty =
        DependencyProperty.Register(
            nameof(TriggerLines),
            typeof(IEnumerable<ObjectListTriggerLine>),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    public static readonly DependencyProperty BadgesProperty =
        DependencyProperty.Register(
            nameof(Badges),
            typeof(IEnumerable<string>),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register(
            nameof(IsSelected),
            typeof(bool),
            typeof(ObjectListRow),
            new PropertyMetadata(false, OnVisualStateChanged));

    public static readonly DependencyProperty IsDisabledProperty =
        DependencyProperty.Register(
            nameof(IsDisabled),
            typeof(bool),
            typeof(ObjectListRow),
            new PropertyMetadata(false, OnVisualStateChanged));

    /// <summary>
    /// Null hides the issue dot; Danger paints it with the Danger brush, and any other severity
    /// uses Warn.
    /// </summary>
    public static readonly DependencyProperty IssueSeverityProperty =
        DependencyProperty.Register(
            nameof(IssueSeverity),
            typeof(ConflictSeverity?),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    /// <summary>
    /// A gesture with at least one point pattern takes precedence over ThumbnailIcon and
    /// ThumbnailGlyph for the thumbnail.
    /// </summary>
    public static readonly DependencyProperty ThumbnailGestureProperty =
        DependencyProperty.Register(
            nameof(ThumbnailGesture),
            typeof(GestureDefinitionModel),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    public static readonly DependencyProperty ThumbnailGlyphProperty =
        DependencyProperty.Register(
            nameof(ThumbnailGlyph),
            typeof(string),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    public static readonly DependencyProperty ThumbnailIconProperty =
        DependencyProperty.Register(
            nameof(ThumbnailIcon),
            typeof(string),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    public static readonly DependencyProperty DetailLinesProperty =
        DependencyProperty.Register(
            nameof(DetailLines),
            typeof(IEnumerable<string>),
            typeof(ObjectListRow),
            new PropertyMetadata(null, OnVisualStateChanged));

    /// <summary>
    /// It is registered without a change callback because it is only read when the delete button is
    /// clicked.
    /// </summary>
    public static readonly DependencyProperty DeleteCommandProperty =
        DependencyProperty.Register(nameof(DeleteCommand), typeof(System.Windows.Input.ICommand),
            typeof(ObjectListRow), new PropertyMetadata(null));

    /// <summary>
    /// It defaults to true and has no change callback, so changing it does not rebuild the row.
    /// </summary>
    public static readonly DependencyProperty CanDeleteProperty =
        DependencyProperty.Register(nameof(CanDelete), typeof(bool),
            typeof(ObjectListRow), new PropertyMetadata(true));

    /// <summary>
    /// Width and height, in device-independent units, of each trigger source icon made by LineIcon.
    /// </summary>
    private const double LineIconSize = 12;

    public ObjectListRow()
    {
        // The markup has to load first, because UpdateVisualState writes to named elements such as
        // TitleText and would find them null otherwise.
        InitializeComponent();
        // The property defaults do not raise change callbacks, so the initial state is built here
        // once.
        UpdateVisualState();
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string? SubtitleMono
    {
        get => (string?)GetValue(SubtitleMonoProperty);
        set => SetValue(SubtitleMonoProperty, value);
    }

    public IEnumerable<ObjectListTriggerLine>? TriggerLines
    {
        get => (IEnumerable<ObjectListTriggerLine>?)GetValue(TriggerLinesProperty);
        set => SetValue(TriggerLinesProperty, value);
    }

    public IEnumerable<string>? Badges
    {
        get => (IEnumerable<string>?)GetValue(BadgesProperty);
        set => SetValue(BadgesProperty, value);
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public bool IsDisabled
    {
        get => (bool)GetValue(IsDisabledProperty);
        set => SetValue(IsDisabledProperty, value);
    }

    public ConflictSeverity? IssueSeverity
    {
        get => (ConflictSeverity?)GetValue(IssueSeverityProperty);
        set => SetValue(IssueSeverityProperty, value);
    }

    public GestureDefinitionModel? ThumbnailGesture
    {
        get => (GestureDefinitionModel?)GetValue(ThumbnailGestureProperty);
        set => SetValue(ThumbnailGestureProperty, value);
    }

    public string? ThumbnailGlyph
    {
        get => (string?)GetValue(ThumbnailGlyphProperty);
        set => SetValue(ThumbnailGlyphProperty, value);
    }

    public string? ThumbnailIcon
    {
        get => (string?)GetValue(ThumbnailIconProperty);
        set => SetValue(ThumbnailIconProperty, value);
    }

    public IEnumerable<string>? DetailLines
    {
        get => (IEnumerable<string>?)GetValue(DetailLinesProperty);
        set => SetValue(DetailLinesProperty, value);
    }

    public System.Windows.Input.ICommand? DeleteCommand
    {
        get => (System.Windows.Input.ICommand?)GetValue(DeleteCommandProperty);
        set => SetValue(DeleteCommandProperty, value);
    }

    public bool CanDelete
    {
        get => (bool)GetValue(CanDeleteProperty);
        set => SetValue(CanDeleteProperty, value);
    }

    private void OnDeleteClick(object sender, RoutedEventArgs e)
    {
        // The click is marked handled even when the command does not run, so it stops bubbling to
        // ancestor handlers that do not ask for handled events.
        e.Handled = true;
        // A null command or a false CanExecute does nothing; Tag identifies the row's item to the
        // command.
        if (DeleteCommand?.CanExecute(Tag) == true)
        {
            DeleteCommand.Execute(Tag);
        }
    }

    /// <summary>
    /// It is shared by every visual property and casts to ObjectListRow because each registration
    /// names that owner type.
    /// </summary>
    private static void OnVisualStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((ObjectListRow)d).UpdateVisualState();

    /// <summary>
    /// Focuses the row's content button without changing selection.
    /// </summary>
    public void FocusRow() => RowButton.Focus();

    /// <summary>
    /// Each call rebuilds the row's state from the current property values and discards the
    /// tooltip, trigger-line and badge elements from the previous call.
    /// </summary>
    private void UpdateVisualState()
    {
        var displayTitle = Bidi.Name(Title);
        BidiText.Set(TitleText, displayTitle);
        // Disabled wins over selected, so a row that is both uses TextFaint.
        TitleText.SetResourceReference(TextBlock.ForegroundProperty,
            IsDisabled ? "TextFaint" : IsSelected ? "AccentText" : "Text");
        DisabledText.Text = IsDisabled ? Strings.ObjectListRowDisabledSuffix : string.Empty;
        DisabledText.Visibility = IsDisabled ? Visibility.Visible : Visibility.Collapsed;

        if (IssueSeverity is { } severity)
        {
            IssueDot.SetResourceReference(Shape.FillProperty, severity == ConflictSeverity.Danger ? "Danger" : "Warn");
            IssueDot.Visibility = Visibility.Visible;
            IssueDot.ToolTip = Strings.ObjectListRowIssueTooltip;
        }
        else
        {
            IssueDot.Visibility = Visibility.Collapsed;
            // The tooltip is cleared so a row whose issue went away does not keep the old message.
            IssueDot.ClearValue(ToolTipProperty);
        }

        if (IsSelected)
        {
            SelectedBackdrop.SetResourceReference(Border.BackgroundProperty, "AccentBg");
            SelectedBackdrop.SetResourceReference(Border.BorderBrushProperty, "AccentBorder");
        }
        else
        {
            // Transparent brushes replace the accent resource references, which detaches them from
            // later theme changes.
            SelectedBackdrop.Background = Brushes.Transparent;
            SelectedBackdrop.BorderBrush = Brushes.Transparent;
        }

        // The thickness stays at 1 in both states, so selecting a row does not shift its content.
        SelectedBackdrop.BorderThickness = new Thickness(1);
        // Null or empty patterns give null, which hides the stroke; otherwise the averaged points
        // are drawn.
        var strokePoints = ThumbnailGesture?.PointPatterns is { Count: > 0 } patterns
            ? GestureSmoothing.AveragePattern(patterns.ToList())
            : null;
        var hasStroke = strokePoints is not null;
        // The choice is exclusive in the order stroke, then icon, then glyph. For example, a
        // gesture with no patterns, an icon key and glyph "A" shows only the icon.
        var hasIcon = !hasStroke && !string.IsNullOrEmpty(ThumbnailIcon);
        var hasGlyph = !hasStroke && !hasIcon && !string.IsNullOrEmpty(ThumbnailGlyph);
        // An empty collection clears the previous stroke so no old points stay attached while the
        // stroke is hidden.
        ThumbnailStroke.Points = strokePoints is not null
            ? GesturePointsConverter.Scale(strokePoints, GesturePointsConverter.PreviewSpace)
            : new PointCollection();
        ThumbnailStroke.Visibility = hasStroke ? Visibility.Visible : Visibility.Collapsed;
        if (hasIcon)
        {
            // ThumbnailIcon is used as a resource key for the path geometry, not as the geometry
            // itself.
            ThumbnailIconPath.SetResourceReference(Path.DataProperty, ThumbnailIcon!);
        }
        ThumbnailIconPath.Visibility = hasIcon ? Visibility.Visible : Visibility.Collapsed;
        ThumbnailGlyphText.Text = ThumbnailGlyph;
        ThumbnailGlyphText.Visibility = hasGlyph ? Visibility.Visible : Visibility.Collapsed;
        // The thumbnail area collapses when none of the three thumbnail kinds applies.
        ThumbnailHost.Visibility = (hasStroke || hasIcon || hasGlyph) ? Visibility.Visible : Visibility.Collapsed;

        // Null and empty detail entries are dropped, and a null DetailLines becomes an empty
        // array.
        var detailLines = (DetailLines?.Where(l => !string.IsNullOrEmpty(l)).ToArray()) ?? Array.Empty<string>();
        // Selected rows get no tooltip. Unselected rows with no details get a title-only tooltip.
        // Rows with details get the title in bold above one line per detail, placed to the right
        // and kept open for 15000 ms.
        if (IsSelected)
        {
            RowButton.ClearValue(ToolTipProperty);
        }
        else if (detailLines.Length == 0)
        {
            var label = new TextBlock();
            BidiText.Set(label, displayTitle);
            RowButton.ToolTip = new ToolTip { Content = label };
            ToolTipService.SetInitialShowDelay(RowButton, 700);
        }
        else
        {
            var panel = new StackPanel();
            var heading = new TextBlock { FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 0, 0, 4) };
            BidiText.Set(heading, displayTitle);
            panel.Children.Add(heading);
            foreach (var detail in detailLines)
            {
                // FindResource throws when TagTextStyle cannot be resolved from this element or
                // the application resources.
                var line = new TextBlock { Style = (Style)FindResource("TagTextStyle") };
                BidiText.Set(line, Bidi.Name(detail));
                panel.Children.Add(line);
            }

            RowButton.ToolTip = new ToolTip
            {
                Content = panel,
                Padding = new Thickness(10, 8, 10, 8),
            };
            ToolTipService.SetInitialShowDelay(RowButton, 700);
            ToolTipService.SetShowDuration(RowButton, 15000);
            ToolTipService.SetPlacement(RowButton, System.Windows.Controls.Primitives.PlacementMode.Right);
        }

        UpdateTriggerLines();

        // The old badges are removed first; without this, each rebuild would add another copy of
        // every badge.
        BadgesHost.Children.Clear();
        var badges = (Badges?.Where(b => !string.IsNullOrEmpty(b)).ToArray()) ?? Array.Empty<string>();
        foreach (var badge in badges)
        {
            BadgesHost.Children.Add(Pill(badge));
        }

        BadgesHost.Visibility = badges.Length != 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Builds one wrapping line per trigger: a source icon, an optional text pill, the keycaps,
    /// then an overflow pill. Sources other than mouse, keyboard and plugin events use the text-box icon.
    /// </summary>
    private void UpdateTriggerLines()
    {
        TriggerLinesHost.Children.Clear();
        // The source is copied to an array once, so it is enumerated a single time and its length
        // can drive the visibility below.
        var lines = (TriggerLines?.ToArray()) ?? Array.Empty<ObjectListTriggerLine>();
        foreach (var line in lines)
        {
            var panel = new WrapPanel { Margin = new Thickness(0, 2, 0, 0) };
            // Any source other than mouse, keyboard or plugin event falls back to the text-box
            // icon.
            panel.Children.Add(LineIcon(line.Source switch
            {
                TriggerLineSource.Mouse => "IconMouse",
                TriggerLineSource.Keyboard => "IconKeyboard",
                TriggerLineSource.PluginEvent => "IconPlay",
                _ => "IconTextBox",
            }));
            // An empty Text adds no pill, but Text is expected to be non-null because Length is
            // read directly.
            if (line.Text.Length > 0)
            {
                panel.Children.Add(Pill(line.Text));
            }

            foreach (var key in line.Keys)
            {
                // Qualifies is applied to every keycap on the line, so each key in a line gets the
                // same accent.
                panel.Children.Add(Keycap(key, line.Qualifies));
            }

            if (line.MoreCount > 0)
            {
                panel.Children.Add(MorePill(line.MoreCount));
            }

            TriggerLinesHost.Children.Add(panel);
        }

        TriggerLinesHost.Visibility = lines.Length != 0 ? Visibility.Visible : Visibility.Collapsed;
        // The subtitle shows only when there are no trigger lines and SubtitleMono is non-empty;
        // trigger lines replace it.
        SubtitleText.Visibility = lines.Length == 0 && !string.IsNullOrEmpty(SubtitleMono)
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    /// <summary>
    /// The pill text is shown through Bidi.Name and coloured TextMuted, and the border brushes
    /// follow the theme through resource references.
    /// </summary>
    private Border Pill(string label)
    {
        var text = new TextBlock { Style = (Style)FindResource("TagTextStyle") };
        BidiText.Set(text, Bidi.Name(label));
        text.SetResourceReference(TextBlock.ForegroundProperty, "TextMuted");
        var border = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(5, 1, 5, 1),
            Margin = new Thickness(0, 0, 4, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Child = text,
        };
        border.SetResourceReference(Border.BackgroundProperty, "SurfaceMuted");
        border.SetResourceReference(Border.BorderBrushProperty, "Border");
        return border;
    }

    /// <summary>
    /// It is static because it uses only resource references, so the keys resolve once the path
    /// joins the tree.
    /// </summary>
    private static FrameworkElement LineIcon(string geometryKey)
    {
        var icon = new Path
        {
            Width = LineIconSize,
            Height = LineIconSize,
            Stretch = Stretch.Uniform,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 5, 0),
        };
        icon.SetResourceReference(Path.DataProperty, geometryKey);
        icon.SetResourceReference(Shape.FillProperty, "TextFaint");
        return icon;
    }

    private Border Keycap(TriggerKeycap key, bool qualifies)
    {
        var text = new TextBlock
        {
            Style = (Style)FindResource("TagTextStyle"),
            Text = key.Label,
        };
        text.SetResourceReference(TextBlock.ForegroundProperty, qualifies ? "AccentText" : "Text");
        // The bottom edge is 2 thick against 1 on the other sides to give the keycap look.
        var border = new Border
        {
            BorderThickness = new Thickness(1, 1, 1, 2),
            CornerRadius = new CornerRadius(3),
            Padding = new Thickness(4, 1, 4, 0),
            Margin = new Thickness(0, 0, 3, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Child = text,
        };
        border.SetResourceReference(Border.BackgroundProperty, qualifies ? "AccentBg" : "SurfaceMuted");
        border.SetResourceReference(Border.BorderBrushProperty, qualifies ? "AccentBorder" : "Border");
        // A tooltip is added only when the short label differs from the full name, so keys already
        // shown in full get no redundant tooltip.
        if (key.FullName != key.Label)
        {
            border.ToolTip = key.FullName;
        }

        return border;
    }

    private Border MorePill(int count)
    {
        // The current culture formats both the label and the tooltip, so the count (for example 3)
        // appears with local digit conventions in the localized format strings.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        var text = new TextBlock
        {
            Style = (Style)FindResource("TagTextStyle"),
            Text = string.Format(culture, Strings.ObjectListRowMoreTriggersFormat, count),
        };
        text.SetResourceReference(TextBlock.ForegroundProperty, "AccentText");
        var border = new Border
        {
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(6, 0, 6, 0),
            Margin = new Thickness(2, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Child = text,
            ToolTip = string.Format(culture, Strings.ObjectListRowMoreTriggersTooltip, count),
        };
        border.SetResourceReference(Border.BackgroundProperty, "AccentBg");
        return border;
    }
}
