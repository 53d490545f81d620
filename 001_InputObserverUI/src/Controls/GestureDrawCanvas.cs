using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Routed event args raised when the user has finished a freehand stroke on the canvas.
/// The stroke is sampled in the drawing surface's coordinate space.
/// </summary>
public sealed class StrokeCompletedEventArgs : RoutedEventArgs
{
    public StrokeCompletedEventArgs(RoutedEvent routedEvent, object source, IReadOnlyList<GesturePoint> stroke)
        : base(routedEvent, source)
    {
        Stroke = stroke;
    }

    /// <summary>
    /// The completed stroke in surface coordinates; never empty (taps that never
    /// moved the pointer still produce a single-point stroke).
    /// </summary>
    public IReadOnlyList<GesturePoint> Stroke { get; }
}

/// <summary>
/// Drag surface used to author a freehand gesture. Collects the cursor path while the
/// left button is held and raises <see cref="StrokeCompletedEvent"/> on release with
/// the stroke, clamped to the surface bounds.
/// </summary>
public partial class GestureDrawCanvas : UserControl
{
    public static readonly DependencyProperty StrokeProperty =
        DependencyProperty.Register(nameof(Stroke), typeof(IReadOnlyList<GesturePoint>), typeof(GestureDrawCanvas),
            new PropertyMetadata(Array.Empty<GesturePoint>(), (d, _) => ((GestureDrawCanvas)d).ShowStroke()));

    public static readonly RoutedEvent StrokeCompletedEvent =
        EventManager.RegisterRoutedEvent(nameof(StrokeCompleted), RoutingStrategy.Bubble,
            typeof(EventHandler<StrokeCompletedEventArgs>), typeof(GestureDrawCanvas));

    /// <summary>
    /// Minimum distance (summed along both axes) in surface pixels between recorded
    /// points, so a resting cursor jitter does not bloat the stroke.
    /// </summary>
    private const double MinPointSpacing = 2;

    /// <summary>
    /// The stroke being drawn by the current gesture; null while idle.
    /// </summary>
    private List<GesturePoint>? _drawing;

    /// <summary>
    /// The last completed stroke, rendered while idle.
    /// </summary>
    public IReadOnlyList<GesturePoint> Stroke
    {
        get => (IReadOnlyList<GesturePoint>)GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    /// <summary>
    /// Raised once per completed stroke, with the stroke in surface coordinates.
    /// </summary>
    public event EventHandler<StrokeCompletedEventArgs> StrokeCompleted
    {
        add => AddHandler(StrokeCompletedEvent, value);
        remove => RemoveHandler(StrokeCompletedEvent, value);
    }

    public GestureDrawCanvas()
    {
        InitializeComponent();
    }

    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        var start = Snap(e.GetPosition(Surface));
        // Seeding with the press point is what keeps every completed stroke non-empty.
        _drawing = [start];
        // Capture keeps moves and the release flowing when the cursor leaves the surface; Snap
        // clamps those positions back inside.
        Surface.CaptureMouse();
        Draw(_drawing);
        e.Handled = true;
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
        if (_drawing is null || e.LeftButton != MouseButtonState.Pressed)
            return;

        var point = Snap(e.GetPosition(Surface));
        var last = _drawing[^1];

        // Spacing is the sum of the axis distances from the last recorded point. A move of (1,0)
        // is dropped, while (1,1) sums to 2 and is kept. Slow drift still accumulates until it
        // crosses the threshold.
        if (Math.Abs(point.X - last.X) + Math.Abs(point.Y - last.Y) < MinPointSpacing)
            return;

        _drawing.Add(point);
        Draw(_drawing);
    }

    private void OnMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (_drawing is null)
            return;

        var stroke = _drawing;
        // Cleared before releasing capture, because releasing raises LostMouseCapture;
        // OnLostCapture then sees null and does not treat a normal release as an abort.
        _drawing = null;
        Surface.ReleaseMouseCapture();

        RaiseEvent(new StrokeCompletedEventArgs(StrokeCompletedEvent, this, stroke));

        // The host may clear or replace Stroke in response; re-render to match.
        ShowStroke();
    }

    private void OnLostCapture(object sender, MouseEventArgs e)
    {
        // Losing capture aborts the stroke rather than committing a partial gesture.
        if (_drawing is not null)
        {
            _drawing = null;
            ShowStroke();
        }
    }

    /// <summary>
    /// Clamps to the surface and rounds to whole pixels. With a width of 100, an X of -5 becomes 0
    /// and an X of 120.6 becomes 100. The upper bound is never below 1, even before layout gives a
    /// size.
    /// </summary>
    private GesturePoint Snap(Point p) => new(
        (int)Math.Round(Math.Clamp(p.X, 0, Math.Max(Surface.ActualWidth, 1))),
        (int)Math.Round(Math.Clamp(p.Y, 0, Math.Max(Surface.ActualHeight, 1))));

    private void ShowStroke()
    {
        // Does nothing mid-gesture, so a Stroke change while drawing cannot overwrite the live
        // trail.
        if (_drawing is null)
        {
            Draw(Stroke);
        }
    }

    private void Draw(IReadOnlyList<GesturePoint> points)
    {
        Trail.Points = new PointCollection(points.Select(p => new Point(p.X, p.Y)));

        if (points.Count == 0)
        {
            StartDot.Visibility = Visibility.Hidden;
            EndDot.Visibility = Visibility.Hidden;
            return;
        }

        Canvas.SetLeft(StartDot, points[0].X - StartDot.Width / 2);
        Canvas.SetTop(StartDot, points[0].Y - StartDot.Height / 2);
        StartDot.Visibility = Visibility.Visible;

        var end = points[^1];
        Canvas.SetLeft(EndDot, end.X - EndDot.Width / 2);
        Canvas.SetTop(EndDot, end.Y - EndDot.Height / 2);
        // A single-point stroke shows only the start dot, since the end would sit on top of it.
        EndDot.Visibility = points.Count > 1 ? Visibility.Visible : Visibility.Hidden;
    }
}
