using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

/// <summary>
/// One trigger in the editor pane's trigger stack: a header — drag
/// handle, kind badge, qualifier chips, summary, duplicate/delete —
/// over an expandable detail body hosting the caller's editor
/// (DetailContent).
/// </summary>
public partial class TriggerCard : UserControl
{
    public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
        nameof(Kind), typeof(TriggerKind), typeof(TriggerCard),
        new PropertyMetadata(TriggerKind.Gesture, OnKindChanged));

    public static readonly DependencyProperty ThumbnailGestureProperty = DependencyProperty.Register(
        nameof(ThumbnailGesture), typeof(GestureDefinitionModel), typeof(TriggerCard), new PropertyMetadata(null));

    public static readonly DependencyProperty SummaryProperty = DependencyProperty.Register(
        nameof(Summary), typeof(string), typeof(TriggerCard), new PropertyMetadata(null));

    public static readonly DependencyProperty DetailProperty = DependencyProperty.Register(
        nameof(Detail), typeof(string), typeof(TriggerCard), new PropertyMetadata(null));

    /// <summary>
    /// Two-way so that expanding or collapsing from the header reaches the bound item.
    /// </summary>
    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
        nameof(IsExpanded), typeof(bool), typeof(TriggerCard),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// The callback fires only when a different collection is assigned. Changing the same
    /// collection in place leaves the tag line as it was.
    /// </summary>
    public static readonly DependencyProperty AdvancedTagsProperty = DependencyProperty.Register(
        nameof(AdvancedTags), typeof(IEnumerable<string>), typeof(TriggerCard),
        new PropertyMetadata(null, OnAdvancedTagsChanged));

    /// <summary>
    /// This shares the tags callback, so switching the mode shows or hides the line without the
    /// tags changing.
    /// </summary>
    public static readonly DependencyProperty IsAdvancedModeProperty = DependencyProperty.Register(
        nameof(IsAdvancedMode), typeof(bool), typeof(TriggerCard),
        new PropertyMetadata(false, OnAdvancedTagsChanged));

    /// <summary>
    /// The same applies here: the chips rebuild only when a new collection is assigned, not when
    /// the current one is mutated.
    /// </summary>
    public static readonly DependencyProperty QualifiersProperty = DependencyProperty.Register(
        nameof(Qualifiers), typeof(IEnumerable<string>), typeof(TriggerCard), new PropertyMetadata(null,
            (d, _) => ((TriggerCard)d).UpdateQualifiers()));

    public static readonly DependencyProperty DetailContentProperty = DependencyProperty.Register(
        nameof(DetailContent), typeof(object), typeof(TriggerCard), new PropertyMetadata(null));

    public static readonly DependencyProperty DuplicateCommandProperty = DependencyProperty.Register(
        nameof(DuplicateCommand), typeof(ICommand), typeof(TriggerCard), new PropertyMetadata(null));

    public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register(
        nameof(DeleteCommand), typeof(ICommand), typeof(TriggerCard), new PropertyMetadata(null));

    public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.Register(
        nameof(IsDropTarget), typeof(bool), typeof(TriggerCard),
        new PropertyMetadata(false, (d, _) => ((TriggerCard)d).UpdateDropLine()));

    // Drag gesture bookkeeping: the handle records where the press
    // landed and only hands off to DragDrop once the pointer travels
    // past the system drag threshold, so a plain click stays a click.
    private Point? _dragStart;

    // The DragDrop payload type: the stack's cards exchange their
    // DataContext through this format.
    internal const string DragDataFormat = "Input.Observer.UI.TriggerCard.Trigger";

    public TriggerCard()
    {
        InitializeComponent();
        // The press is marked handled so it stops at the handle. Capture keeps move events coming
        // once the pointer leaves the small handle.
        DragHandle.PreviewMouseLeftButtonDown += (_, e) =>
        {
            _dragStart = e.GetPosition(this);
            DragHandle.CaptureMouse();
            e.Handled = true;
        };
        // Clearing the start point means a later move with no press behind it cannot begin a drag.
        DragHandle.PreviewMouseLeftButtonUp += (_, e) =>
        {
            _dragStart = null;
            DragHandle.ReleaseMouseCapture();
            e.Handled = true;
        };
        DragHandle.PreviewMouseMove += OnHandleMouseMove;
        // Default values raise no change callbacks, so both visuals are set here. Kind starts on
        // the gesture badge and the tag line starts hidden.
        UpdateKindVisual();
        UpdateAdvancedTagsText();
    }

    // Set by the editor pane while this card is the live drop target;
    // shows the drop line marking where the dragged card will land.
    public bool IsDropTarget
    {
        get => (bool)GetValue(IsDropTargetProperty);
        set => SetValue(IsDropTargetProperty, value);
    }

    // Lands keyboard focus on the header toggle — the editor pane's
    // Alt+Up/Down reorder keeps focus on the card across the layout
    // refresh (which rebuilds the cards) instead of letting it fall
    // to the window and ring a system beep.
    public void FocusHeader() => HeaderToggle.Focus();

    private void UpdateDropLine()
        => DropLine.Visibility = IsDropTarget ? Visibility.Visible : Visibility.Collapsed;

    private void OnHandleMouseMove(object sender, MouseEventArgs e)
    {
        // A drag needs both a recorded press and the left button still down.
        if (_dragStart is not { } start || e.LeftButton != MouseButtonState.Pressed)
            return;
        var from = e.GetPosition(this);
        var delta = from - start;
        // If both thresholds were 4, a move of (3, 3) would still be a click, while a move of (5,
        // 0) would start the drag.
        if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance
            && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
            return;
        // The gesture is consumed and capture released before DoDragDrop, which blocks and runs
        // its own mouse loop until the drop ends. Moves that arrive afterwards cannot start a
        // second drag.
        _dragStart = null;
        DragHandle.ReleaseMouseCapture();
        // With no DataContext there is nothing to carry. The press is still used up, so no drag
        // happens until the next press.
        if (DataContext is null) return;
        // Only Move is offered, and the payload is the DataContext itself, stored under
        // DragDataFormat.
        DragDrop.DoDragDrop(DragHandle, new DataObject(DragDataFormat, DataContext), DragDropEffects.Move);
    }

    public TriggerKind Kind
    {
        get => (TriggerKind)GetValue(KindProperty);
        set => SetValue(KindProperty, value);
    }

    public GestureDefinitionModel? ThumbnailGesture
    {
        get => (GestureDefinitionModel?)GetValue(ThumbnailGestureProperty);
        set => SetValue(ThumbnailGestureProperty, value);
    }

    public string? Summary
    {
        get => (string?)GetValue(SummaryProperty);
        set => SetValue(SummaryProperty, value);
    }

    public string? Detail
    {
        get => (string?)GetValue(DetailProperty);
        set => SetValue(DetailProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    /// <summary>
    /// Advanced-mode properties the trigger carries — a non-empty list
    /// renders as a faint tag line under the summary while
    /// IsAdvancedMode is on.
    /// </summary>
    public IEnumerable<string>? AdvancedTags
    {
        get => (IEnumerable<string>?)GetValue(AdvancedTagsProperty);
        set => SetValue(AdvancedTagsProperty, value);
    }

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }

    public IEnumerable<string>? Qualifiers
    {
        get => (IEnumerable<string>?)GetValue(QualifiersProperty);
        set => SetValue(QualifiersProperty, value);
    }

    public object? DetailContent
    {
        get => GetValue(DetailContentProperty);
        set => SetValue(DetailContentProperty, value);
    }

    public ICommand? DuplicateCommand
    {
        get => (ICommand?)GetValue(DuplicateCommandProperty);
        set => SetValue(DuplicateCommandProperty, value);
    }

    public ICommand? DeleteCommand
    {
        get => (ICommand?)GetValue(DeleteCommandProperty);
        set => SetValue(DeleteCommandProperty, value);
    }

    private static void OnKindChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((TriggerCard)d).UpdateKindVisual();

    private static void OnAdvancedTagsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((TriggerCard)d).UpdateAdvancedTagsText();

    // Badge chrome and moniker word by kind; anything unlisted falls
    // back to the gesture look.
    private void UpdateKindVisual()
    {
        // Several kinds share one colour pair, so for those the badge word is what tells them
        // apart.
        var (bgKey, fgKey, badge) = Kind switch
        {
            TriggerKind.Hotkey => ("InfoBg", "Info", Strings.TriggerCardHotkeyBadge),
            TriggerKind.Expansion => ("WarnBg", "Warn", Strings.TriggerCardExpansionBadge),
            TriggerKind.Wheel => ("AccentBg", "AccentText", Strings.TriggerCardWheelBadge),
            TriggerKind.Chord => ("AccentBg", "AccentText", Strings.TriggerCardChordBadge),
            TriggerKind.MouseSequence => ("AccentBg", "AccentText", Strings.TriggerCardSequenceBadge),
            TriggerKind.PluginEvent => ("InfoBg", "Info", Strings.TriggerCardPluginEventBadge),
            _ => ("SuccessBg", "Success", Strings.TriggerCardGestureBadge)
        };
        // Dynamic lookup (not the x:Static one-time bind) — a theme
        // flip recolors the kind badge on its own.
        KindBadgeBorder.SetResourceReference(Border.BackgroundProperty, bgKey);
        KindBadgeText.SetResourceReference(TextBlock.ForegroundProperty, fgKey);
        KindBadgeText.Text = badge;
    }

    // Rebuilds the header's qualifier chips, one pill per non-empty
    // qualifier.
    private void UpdateQualifiers()
    {
        // The host is cleared first so that each change rebuilds the chips instead of adding to
        // them.
        QualifiersHost.Children.Clear();
        foreach (var qualifier in Qualifiers ?? [])
        {
            // Null and empty entries are skipped, so they never produce an empty pill.
            if (string.IsNullOrEmpty(qualifier)) continue;
            // FindResource throws if TagTextStyle cannot be found from this card.
            var text = new TextBlock { Style = (Style)FindResource("TagTextStyle") };
            // Bidi.Name keeps the qualifier's order under an RTL
            // display language.
            BidiText.Set(text, Input.Observer.Config.Core.Localization.Bidi.Name(qualifier));
            text.SetResourceReference(TextBlock.ForegroundProperty, "AccentText");
            var chip = new Border
            {
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(10),
                Padding = new Thickness(8, 1, 8, 1),
                Margin = new Thickness(0, 0, 6, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Child = text
            };
            chip.SetResourceReference(Border.BackgroundProperty, "AccentBg");
            chip.SetResourceReference(Border.BorderBrushProperty, "AccentBorder");
            QualifiersHost.Children.Add(chip);
        }
        // The trailing gap exists only when at least one chip is shown. An empty or all-blank list
        // leaves no space before the summary.
        QualifiersHost.Margin = QualifiersHost.Children.Count > 0
            ? new Thickness(0, 0, 4, 0)
            : new Thickness(0);
    }

    private void UpdateAdvancedTagsText()
    {
        // Blank tags are dropped, and ToArray walks the source only once. A null list stays null.
        var tags = AdvancedTags?.Where(tag => !string.IsNullOrEmpty(tag)).ToArray();
        // The line shows only in advanced mode with at least one non-empty tag. Otherwise it is
        // collapsed, not just emptied.
        if (!IsAdvancedMode || tags is null || tags.Length == 0)
        {
            AdvancedTagsText.Text = string.Empty;
            AdvancedTagsText.Visibility = Visibility.Collapsed;
            return;
        }
        AdvancedTagsText.Text = string.Join(Strings.ActionEditorDescSeparator, tags);
        AdvancedTagsText.Visibility = Visibility.Visible;
    }
}
