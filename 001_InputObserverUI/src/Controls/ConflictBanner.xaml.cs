using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Input.Observer.Config.Core.Conflicts;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A highlighted callout for a condition that needs the user's attention and usually carries a
/// fix. It names the condition in <see cref="Title"/>, explains it in <see cref="Detail"/>, and
/// offers the known remedy as <see cref="ResolveCommand"/> — the same idea as an editor's
/// "conflict detected" strip.
/// <para>
/// <see cref="Badge"/> marks what kind of thing the banner is about, <see cref="Body"/> holds
/// inline content shown after the detail text, and <see cref="Severity"/> chooses the colors.
/// </para>
/// </summary>
public partial class ConflictBanner : UserControl
{
    /// <summary>
    /// The change callback doesn't run for the default Warning, so the constructor applies the
    /// colors once itself.
    /// </summary>
    public static readonly DependencyProperty SeverityProperty =
        DependencyProperty.Register(
            nameof(Severity),
            typeof(ConflictSeverity),
            typeof(ConflictBanner),
            new PropertyMetadata(ConflictSeverity.Warn, OnSeverityChanged));

    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(
            nameof(Title),
            typeof(string),
            typeof(ConflictBanner),
            new PropertyMetadata(null));

    public static readonly DependencyProperty DetailProperty =
        DependencyProperty.Register(
            nameof(Detail),
            typeof(string),
            typeof(ConflictBanner),
            new PropertyMetadata(null));

    public static readonly DependencyProperty ResolveLabelProperty =
        DependencyProperty.Register(
            nameof(ResolveLabel),
            typeof(string),
            typeof(ConflictBanner),
            new PropertyMetadata(null));

    /// <summary>
    /// A null command hides the button entirely, so a ResolveLabel without a command shows nothing.
    /// </summary>
    public static readonly DependencyProperty ResolveCommandProperty =
        DependencyProperty.Register(
            nameof(ResolveCommand),
            typeof(ICommand),
            typeof(ConflictBanner),
            new PropertyMetadata(null));

    public static readonly DependencyProperty ResolveCommandParameterProperty =
        DependencyProperty.Register(
            nameof(ResolveCommandParameter),
            typeof(object),
            typeof(ConflictBanner),
            new PropertyMetadata(null));

    /// <summary>
    /// The badge pill is collapsed when this is null or empty.
    /// </summary>
    public static readonly DependencyProperty BadgeProperty =
        DependencyProperty.Register(
            nameof(Badge),
            typeof(string),
            typeof(ConflictBanner),
            new PropertyMetadata(null));

    /// <summary>
    /// Shown after the detail text. The content inherits this banner's <c>DataContext</c> as
    /// usual, so a <see cref="System.Windows.Data.Binding"/> can reach the owning view-model.
    /// </summary>
    public static readonly DependencyProperty BodyProperty =
        DependencyProperty.Register(
            nameof(Body),
            typeof(object),
            typeof(ConflictBanner),
            new PropertyMetadata(null));

    public ConflictBanner()
    {
        InitializeComponent();
        UpdateSeverityVisual();
    }

    public ConflictSeverity Severity
    {
        get => (ConflictSeverity)GetValue(SeverityProperty);
        set => SetValue(SeverityProperty, value);
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string? Detail
    {
        get => (string?)GetValue(DetailProperty);
        set => SetValue(DetailProperty, value);
    }

    public string? ResolveLabel
    {
        get => (string?)GetValue(ResolveLabelProperty);
        set => SetValue(ResolveLabelProperty, value);
    }

    public ICommand? ResolveCommand
    {
        get => (ICommand?)GetValue(ResolveCommandProperty);
        set => SetValue(ResolveCommandProperty, value);
    }

    public object? ResolveCommandParameter
    {
        get => GetValue(ResolveCommandParameterProperty);
        set => SetValue(ResolveCommandParameterProperty, value);
    }

    /// <summary>
    /// The small label at the strip's far-left edge — what kind of thing this banner is about,
    /// such as a preset's name. Left out (rather than empty) when there's nothing to show.
    /// </summary>
    public string? Badge
    {
        get => (string?)GetValue(BadgeProperty);
        set => SetValue(BadgeProperty, value);
    }

    public object? Body
    {
        get => GetValue(BodyProperty);
        set => SetValue(BodyProperty, value);
    }

    private static void OnSeverityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((ConflictBanner)d).UpdateSeverityVisual();
    }

    private void UpdateSeverityVisual()
    {
        // Any value other than Info or Danger, including Warning itself, gets the warning colors.
        // Warning text uses "WarnText" rather than the accent key.
        var (background, accent, foreground) = Severity switch
        {
            ConflictSeverity.Info => ("InfoBg", "Info", "Info"),
            ConflictSeverity.Danger => ("DangerBg", "Danger", "Danger"),
            _ => ("WarnBg", "Warn", "WarnText")
        };

        // Resource references rather than brushes, so a swapped theme dictionary repaints the
        // banner without calling this again.
        Frame.SetResourceReference(Border.BackgroundProperty, background);
        Accent.SetResourceReference(Border.BorderBrushProperty, accent);
        // Inherited by content without its own foreground, such as the badge text and anything in
        // Body.
        Accent.SetResourceReference(TextElement.ForegroundProperty, foreground);
        BadgePill.SetResourceReference(Border.BorderBrushProperty, accent);
        TitleText.SetResourceReference(TextBlock.ForegroundProperty, foreground);
        DetailText.SetResourceReference(TextBlock.ForegroundProperty, foreground);
        // The button is given its own foreground instead of relying on the value inherited from
        // Accent.
        ResolveButton.SetResourceReference(ForegroundProperty, foreground);
        ResolveButton.SetResourceReference(BorderBrushProperty, accent);
    }
}
