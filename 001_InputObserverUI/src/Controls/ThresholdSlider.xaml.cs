/*
 * A labeled slider whose Value binds two-way by default and which raises ValueCommitted only when
 * a value settles. Handlers attached in the constructor set and clear the private _dragging flag
 * around a thumb drag. OnValueChanged fires the event for any change made while no drag is
 * running, and drag completion fires it once after release. As a result, Value keeps updating on
 * every step of a drag while the commit signal waits for release.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A labeled slider with endpoint captions, a live value readout,
/// and ValueCommitted — the "settled" signal (drag release, or any
/// non-drag value change). Consumers reload on ValueCommitted
/// instead of TargetUpdated so an in-flight drag doesn't stomp the
/// thumb; TwoWay Value updates continuously while dragging.
/// </summary>
public partial class ThresholdSlider : UserControl
{
    /// <summary>
    /// The change callback on this property is the only place a non-drag commit is raised, so
    /// programmatic and keyboard changes commit immediately.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(double), typeof(ThresholdSlider),
        new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty MinProperty = DependencyProperty.Register(
        nameof(Min), typeof(double), typeof(ThresholdSlider), new PropertyMetadata(0.0));

    public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(
        nameof(Max), typeof(double), typeof(ThresholdSlider), new PropertyMetadata(100.0));

    public static readonly DependencyProperty LowLabelProperty = DependencyProperty.Register(
        nameof(LowLabel), typeof(string), typeof(ThresholdSlider), new PropertyMetadata(null));

    public static readonly DependencyProperty HighLabelProperty = DependencyProperty.Register(
        nameof(HighLabel), typeof(string), typeof(ThresholdSlider), new PropertyMetadata(null));

    public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
        nameof(Unit), typeof(string), typeof(ThresholdSlider), new PropertyMetadata(null));

    public static readonly DependencyProperty DecimalPlacesProperty = DependencyProperty.Register(
        nameof(DecimalPlaces), typeof(int), typeof(ThresholdSlider), new PropertyMetadata(1));

    /// <summary>
    /// True from the thumb's DragStarted to its DragCompleted; OnValueChanged reads it to hold back
    /// commits.
    /// </summary>
    private bool _dragging;

    public event EventHandler? ValueCommitted;

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var self = (ThresholdSlider)d;
        // A drag from 10 to 40 through many intermediate values raises nothing here, and one event
        // at release.
        if (!self._dragging)
            self.ValueCommitted?.Invoke(self, EventArgs.Empty);
    }

    public ThresholdSlider()
    {
        InitializeComponent();
        // The thumb lives inside the Slider's template, so its drag events are caught as routed
        // events on the Slider itself.
        ValueSlider.AddHandler(Thumb.DragStartedEvent,
            new DragStartedEventHandler((_, _) => _dragging = true));
        ValueSlider.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler((_, _) =>
        {
            // Cleared before the event is raised, so a handler that sets Value in response commits
            // normally.
            _dragging = false;
            // Raised on every release, even when the drag ends where it began, because old and new
            // values are never compared.
            ValueCommitted?.Invoke(this, EventArgs.Empty);
        }));
    }

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public double Min
    {
        get => (double)GetValue(MinProperty);
        set => SetValue(MinProperty, value);
    }

    public double Max
    {
        get => (double)GetValue(MaxProperty);
        set => SetValue(MaxProperty, value);
    }

    public string? LowLabel
    {
        get => (string?)GetValue(LowLabelProperty);
        set => SetValue(LowLabelProperty, value);
    }

    public string? HighLabel
    {
        get => (string?)GetValue(HighLabelProperty);
        set => SetValue(HighLabelProperty, value);
    }

    public string? Unit
    {
        get => (string?)GetValue(UnitProperty);
        set => SetValue(UnitProperty, value);
    }

    public int DecimalPlaces
    {
        get => (int)GetValue(DecimalPlacesProperty);
        set => SetValue(DecimalPlacesProperty, value);
    }
}
