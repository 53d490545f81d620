/*
 * Renders one step row from its dependency properties and starts reorder drags from its grip.
 * Every property that changes how the row looks routes through OnVisualStateChanged into
 * UpdateVisualState, which recomputes the chip colours, index text, highlight, name styling,
 * indent guides, detail padding and visibilities in a single pass. The constructor wires the
 * grip's mouse events, which share _dragStart. A press records the start point and captures the
 * mouse. A move past the system drag threshold clears that state and calls DoDragDrop with the
 * row's Index. A release clears the state without dragging.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;

namespace Input.Observer.UI.Controls;

/// <summary>
/// One collapsible step of a sequential <see cref="StepsListBox"/> editor: chip index, name
/// plus argument preview in the header, and — the step being selected — its argument editor
/// below. <see cref="IsAdvancedMode"/> reveals a built-in step's script name.
/// </summary>
public partial class StepRow : UserControl
{
    /// <summary>
    /// Zero-based; the chip shows Index + 1, so 0 is displayed as "1".
    /// </summary>
    public static readonly DependencyProperty IndexProperty =
        DependencyProperty.Register(nameof(Index), typeof(int), typeof(StepRow),
            new PropertyMetadata(defaultValue: 0, propertyChangedCallback: OnVisualStateChanged));

    /// <summary>
    /// This property and the next two have no change callback, so UpdateVisualState never runs when
    /// they change.
    /// </summary>
    public static readonly DependencyProperty FriendlyNameProperty =
        DependencyProperty.Register(nameof(FriendlyName), typeof(string), typeof(StepRow),
            new PropertyMetadata(defaultValue: null));

    public static readonly DependencyProperty ArgSummaryProperty =
        DependencyProperty.Register(nameof(ArgSummary), typeof(string), typeof(StepRow),
            new PropertyMetadata(defaultValue: null));

    public static readonly DependencyProperty BuiltinNameProperty =
        DependencyProperty.Register(nameof(BuiltinName), typeof(string), typeof(StepRow),
            new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// Selected and highlighted rows both use "Accent"/"OnAccent" on the chip. Only selection also
    /// opens the detail body.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(StepRow),
            new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnVisualStateChanged));

    public static readonly DependencyProperty IsAdvancedModeProperty =
        DependencyProperty.Register(nameof(IsAdvancedMode), typeof(bool), typeof(StepRow),
            new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnVisualStateChanged));

    public static readonly DependencyProperty IsHighlightedProperty =
        DependencyProperty.Register(nameof(IsHighlighted), typeof(bool), typeof(StepRow),
            new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnVisualStateChanged));

    public static readonly DependencyProperty IsDropTargetProperty =
        DependencyProperty.Register(nameof(IsDropTarget), typeof(bool), typeof(StepRow),
            new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnVisualStateChanged));

    /// <summary>
    /// This needs the callback because the detail body stays collapsed while it is null. The
    /// template below does not affect visibility, so it has none.
    /// </summary>
    public static readonly DependencyProperty DetailContentProperty =
        DependencyProperty.Register(nameof(DetailContent), typeof(object), typeof(StepRow),
            new PropertyMetadata(defaultValue: null, propertyChangedCallback: OnVisualStateChanged));

    public static readonly DependencyProperty DetailContentTemplateProperty =
        DependencyProperty.Register(nameof(DetailContentTemplate), typeof(DataTemplate), typeof(StepRow),
            new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// A change rebuilds the indent guides and widens the detail padding.
    /// </summary>
    public static readonly DependencyProperty DepthProperty =
        DependencyProperty.Register(nameof(Depth), typeof(int), typeof(StepRow),
            new PropertyMetadata(defaultValue: 0, propertyChangedCallback: OnVisualStateChanged));

    public static readonly DependencyProperty IsMarkerProperty =
        DependencyProperty.Register(nameof(IsMarker), typeof(bool), typeof(StepRow),
            new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnVisualStateChanged));

    public static readonly DependencyProperty WarningTextProperty =
        DependencyProperty.Register(nameof(WarningText), typeof(string), typeof(StepRow),
            new PropertyMetadata(defaultValue: null));

    public StepRow()
    {
        // Must run first: DragHandle and the other named parts used below only exist after it.
        InitializeComponent();

        // Only the grip initiates a reorder drag; clicks on the step header must select instead.
        DragHandle.PreviewMouseLeftButtonDown += (_, e) =>
        {
            // A group marker is not dragged by its grip.
            if (IsMarker)
            {
                // Markers also have their grip collapsed. Leaving the event unhandled lets the
                // press reach the row as an ordinary click.
                return;
            }

            // Taken relative to the row, the same reference OnHandleMouseMove measures against.
            _dragStart = e.GetPosition(this);
            // Capture keeps move events arriving at the grip even after the pointer leaves it
            // before the threshold is crossed.
            DragHandle.CaptureMouse();
            // Handled keeps the press from also selecting the row.
            e.Handled = true;
        };
        DragHandle.PreviewMouseLeftButtonUp += (_, e) =>
        {
            // With the start cleared, later moves do nothing until a fresh press.
            _dragStart = default;
            DragHandle.ReleaseMouseCapture();
            e.Handled = true;
        };
        DragHandle.PreviewMouseMove += OnHandleMouseMove;

        // Paints the defaults once: chip "1" on "AccentBg", no guides, and the detail body
        // collapsed.
        UpdateVisualState();
    }

    public int Index
    {
        get => (int)GetValue(IndexProperty);
        set => SetValue(IndexProperty, value);
    }

    public string? FriendlyName
    {
        get => (string?)GetValue(FriendlyNameProperty);
        set => SetValue(FriendlyNameProperty, value);
    }

    public string? ArgSummary
    {
        get => (string?)GetValue(ArgSummaryProperty);
        set => SetValue(ArgSummaryProperty, value);
    }

    public string? BuiltinName
    {
        get => (string?)GetValue(BuiltinNameProperty);
        set => SetValue(BuiltinNameProperty, value);
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }

    public bool IsHighlighted
    {
        get => (bool)GetValue(IsHighlightedProperty);
        set => SetValue(IsHighlightedProperty, value);
    }

    public bool IsDropTarget
    {
        get => (bool)GetValue(IsDropTargetProperty);
        set => SetValue(IsDropTargetProperty, value);
    }

    public object? DetailContent
    {
        get => GetValue(DetailContentProperty);
        set => SetValue(DetailContentProperty, value);
    }

    public DataTemplate? DetailContentTemplate
    {
        get => (DataTemplate?)GetValue(DetailContentTemplateProperty);
        set => SetValue(DetailContentTemplateProperty, value);
    }

    /// <summary>How many group markers are open above this step — one indent guide apiece.</summary>
    public int Depth
    {
        get => (int)GetValue(DepthProperty);
        set => SetValue(DepthProperty, value);
    }

    /// <summary>
    /// A group marker rather than a step: its name is muted and it has no drag grip.
    /// </summary>
    public bool IsMarker
    {
        get => (bool)GetValue(IsMarkerProperty);
        set => SetValue(IsMarkerProperty, value);
    }

    public string? WarningText
    {
        get => (string?)GetValue(WarningTextProperty);
        set => SetValue(WarningTextProperty, value);
    }

    /// <summary>
    /// The drag format carries the step's index.
    /// </summary>
    internal const string DragDataFormat = "Input.Observer.UI.StepRow.Index";

    /// <summary>
    /// Null unless a grip press is pending. Set on press and cleared on release or when a drag
    /// begins.
    /// </summary>
    private Point? _dragStart;
    /// <summary>
    /// Equals one guide's width 2 plus its right margin 12. For example, Depth 2 gives a detail
    /// left padding of 47 + 2 * 14 = 75.
    /// </summary>
    private const double DepthIndent = 14;

    private static void OnVisualStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((StepRow)d).UpdateVisualState();
    }

    private void UpdateVisualState()
    {
        var active = IsSelected || IsHighlighted;

        var accentKey = active ? "Accent" : "AccentBg";
        var onAccentKey = active ? "OnAccent" : "AccentText";

        // Resource references rather than fixed brushes, so a change to the resources repaints the
        // row.
        IndexChip.SetResourceReference(Border.BackgroundProperty, accentKey);
        IndexText.SetResourceReference(TextBlock.ForegroundProperty, onAccentKey);
        IndexText.Text = (Index + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);

        if (IsHighlighted)
        {
            RowBorder.SetResourceReference(Border.BackgroundProperty, "AccentBg");
        }
        else
        {
            // Clearing, rather than setting a brush, lets whatever the markup or style supplies
            // show through again.
            RowBorder.ClearValue(Border.BackgroundProperty);
        }

        // Selection takes precedence over the marker style, so a selected marker uses
        // "AccentText".
        NameText.SetResourceReference(TextBlock.ForegroundProperty, IsSelected ? "AccentText" : IsMarker ? "TextMuted" : "Text");
        NameText.FontWeight = IsMarker ? FontWeights.Normal : FontWeights.SemiBold;
        DragHandle.Visibility = IsMarker ? Visibility.Collapsed : Visibility.Visible;

        // Every guide is identical, so a matching count means there is nothing to rebuild. For
        // example, going from Depth 3 to 1 clears all three guides and adds one.
        if (DepthGuides.Children.Count != Depth)
        {
            DepthGuides.Children.Clear();
            for (var level = 0; level < Depth; level++)
            {
                // The negative vertical margin lets each guide reach 9 units past its slot at the
                // top and bottom.
                var guide = new Border
                {
                    Width = 2,
                    Margin = new Thickness(0, -9, 12, -9)
                };
                guide.SetResourceReference(Border.BackgroundProperty, "AccentBorder");
                DepthGuides.Children.Add(guide);
            }
        }

        // The detail body is indented past the chip, grip, and the guides of this step.
        DetailBody.Padding = new Thickness(47 + Depth * DepthIndent, 2, 12, 12);

        BuiltinText.Visibility = IsAdvancedMode ? Visibility.Visible : Visibility.Collapsed;
        DropLine.Visibility = IsDropTarget ? Visibility.Visible : Visibility.Collapsed;
        // Requires both selection and content. A selected row with a null DetailContent shows only
        // its header.
        DetailBody.Visibility = IsSelected && DetailContent is not null
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    private void OnHandleMouseMove(object sender, MouseEventArgs e)
    {
        // Needs a pending press and the left button still held; otherwise this is an ordinary
        // hover.
        if (_dragStart is not { } start || e.LeftButton != MouseButtonState.Pressed)
        {
            return;
        }

        var diff = e.GetPosition(this) - start;
        // A drag begins only once either axis reaches the system minimum drag distance.
        if (Math.Abs(diff.X) < SystemParameters.MinimumHorizontalDragDistance
            && Math.Abs(diff.Y) < SystemParameters.MinimumVerticalDragDistance)
        {
            return;
        }

        // Cleared before DoDragDrop, which runs until the drop completes, so the grip holds no
        // capture during the drag.
        _dragStart = default;
        DragHandle.ReleaseMouseCapture();
        // The payload is the row's Index under DragDataFormat, offered only as a move. The
        // resulting effect is discarded.
        _ = DragDrop.DoDragDrop(DragHandle, new DataObject(DragDataFormat, Index), DragDropEffects.Move);
    }
}
