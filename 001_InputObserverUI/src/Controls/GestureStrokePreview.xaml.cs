/*
 * Draws a gesture stroke as a filled ribbon that widens from its start to its end, with a round
 * marker at the end point. When Points or Progress changes, OnPointsChanged calls BuildStroke.
 * BuildStroke trims the polyline to the Progress fraction of its arc length and publishes the
 * shapes through the read-only StrokeGeometry and EndMarkerGeometry properties. Once the control
 * is loaded, it listens for hover on the result of FindAncestor<ListBoxItem>(), or on itself when
 * that is null. Entering animates Progress from 0 to 1 so the stroke replays, and leaving removes
 * the animation. The hover handlers are detached on unload.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Input.Observer.UI.Controls;

public partial class GestureStrokePreview : UserControl
{
    /// <summary>
    /// Setting a new collection rebuilds both geometries through OnPointsChanged.
    /// </summary>
    public static readonly DependencyProperty PointsProperty =
        DependencyProperty.Register(nameof(Points), typeof(PointCollection), typeof(GestureStrokePreview),
            new PropertyMetadata(new PointCollection(), OnPointsChanged));

    public static readonly DependencyProperty SizeProperty =
        DependencyProperty.Register(nameof(Size), typeof(double), typeof(GestureStrokePreview), new PropertyMetadata(80.0));


    public static readonly DependencyProperty ShowStartDotProperty =
        DependencyProperty.Register(nameof(ShowStartDot), typeof(bool), typeof(GestureStrokePreview), new PropertyMetadata(true));

    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(GestureStrokePreview), new PropertyMetadata(false));

    /// <summary>
    /// Progress shares OnPointsChanged with Points, so each animation tick recomputes the geometry.
    /// The default of 1.0 shows the whole stroke.
    /// </summary>
    public static readonly DependencyProperty ProgressProperty =
        DependencyProperty.Register(nameof(Progress), typeof(double), typeof(GestureStrokePreview),
            new PropertyMetadata(1.0, OnPointsChanged));

    /// <summary>
    /// Only this class can write the value, using the key in OnPointsChanged. Other code reads it
    /// through StrokeGeometryProperty.
    /// </summary>
    private static readonly DependencyPropertyKey StrokeGeometryPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(StrokeGeometry), typeof(Geometry), typeof(GestureStrokePreview), new PropertyMetadata(Geometry.Empty));
    public static readonly DependencyProperty StrokeGeometryProperty = StrokeGeometryPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey EndMarkerGeometryPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(EndMarkerGeometry), typeof(Geometry), typeof(GestureStrokePreview), new PropertyMetadata(Geometry.Empty));
    public static readonly DependencyProperty EndMarkerGeometryProperty = EndMarkerGeometryPropertyKey.DependencyProperty;

    /// <summary>
    /// Ribbon widths at the start and end of the full path, in the units of Points. Width is scaled
    /// by distance over the whole path, so a partial Progress ends thinner than EndWidth.
    /// </summary>
    private const double StartWidth = 1.5;
    private const double EndWidth = 7.0;
    private const double EndMarkerRadius = 5.5;
    /// <summary>
    /// Caps how far a joint's half-width is stretched along the miter, so a sharp turn spikes to at
    /// most 1.8 times the half-width.
    /// </summary>
    private const double MaxMiter = 1.8;

    public GestureStrokePreview()
    {
        InitializeComponent();
        // The ancestor lookup runs on Loaded, so it sees the tree the control is placed in at that
        // time.
        Loaded += (_, _) =>
        {
            _hoverSource = this.FindAncestor<ListBoxItem>() ?? (UIElement)this;
            _hoverSource.MouseEnter += OnHoverEnter;
            _hoverSource.MouseLeave += OnHoverLeave;
        };
        // Detaching and clearing the field lets a later Loaded attach again without doubling the
        // handlers.
        Unloaded += (_, _) =>
        {
            if (_hoverSource != null)
            {
                _hoverSource.MouseEnter -= OnHoverEnter;
                _hoverSource.MouseLeave -= OnHoverLeave;
                _hoverSource = null;
            }
        };
    }

    private UIElement? _hoverSource;

    public PointCollection Points
    {
        get => (PointCollection)GetValue(PointsProperty);
        set => SetValue(PointsProperty, value);
    }

    public double Size
    {
        get => (double)GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }
    public bool ShowStartDot
    {
        get => (bool)GetValue(ShowStartDotProperty);
        set => SetValue(ShowStartDotProperty, value);
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    // 0..1 along the path. Animating it rebuilds the visible part from the point list.
    public double Progress
    {
        get => (double)GetValue(ProgressProperty);
        set => SetValue(ProgressProperty, value);
    }

    public Geometry StrokeGeometry => (Geometry)GetValue(StrokeGeometryProperty);
    public Geometry EndMarkerGeometry => (Geometry)GetValue(EndMarkerGeometryProperty);

    /// <summary>
    /// Does nothing when the system turns off client-area animation or when there is no segment to
    /// draw. The animated value overrides the local Progress for 700 ms with an ease-out, and each
    /// tick triggers a rebuild.
    /// </summary>
    private void OnHoverEnter(object sender, MouseEventArgs e)
    {
        if (!SystemParameters.ClientAreaAnimation || Points.Count < 2) return;
        BeginAnimation(ProgressProperty, new DoubleAnimation(0, 1, new Duration(System.TimeSpan.FromMilliseconds(700)))
        {
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
        });
    }

    private void OnHoverLeave(object sender, MouseEventArgs e)
    {
        // Hand the property back to the local value, where the finished state is.
        BeginAnimation(ProgressProperty, null);
    }

    /// <summary>
    /// Reads the current Points and Progress rather than e.NewValue, so one callback serves both
    /// properties.
    /// </summary>
    private static void OnPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var s = (GestureStrokePreview)d;
        var (stroke, marker) = GestureStrokePreview.BuildStroke(s.Points, s.Progress);
        s.SetValue(StrokeGeometryPropertyKey, stroke);
        s.SetValue(EndMarkerGeometryPropertyKey, marker);
    }

    /// <summary>
    /// Example: points (0,0),(10,0),(10,10) with progress 0.75 give lengths [0,10,20], total 20 and
    /// cut 15. (10,0) is kept at distance 10. The second segment is cut at f=(15-10)/10=0.5, giving
    /// (10,5) at distance 15, where the width is 1.5+5.5*15/20=5.625.
    /// </summary>
    private static (Geometry stroke, Geometry marker) BuildStroke(PointCollection? points, double progress)
    {
        // Null input, fewer than two points, or zero or negative progress give empty geometry.
        if (points == null || points.Count < 2 || progress <= 0) return (Geometry.Empty, Geometry.Empty);

        // Arc length at every point.
        var length = new double[points.Count];
        for (var i = 1; i < points.Count; i++) length[i] = length[i - 1] + (points[i] - points[i - 1]).Length;
        var total = length[length.Length - 1];
        // All points coincide, so there is no direction to draw along.
        if (total <= 0) return (Geometry.Empty, Geometry.Empty);

        // Progress above 1 is clamped to the full path.
        var cut = total * System.Math.Min(progress, 1.0);
        var drawn = new System.Collections.Generic.List<Point> { points[0] };
        var distance = new System.Collections.Generic.List<double> { 0 };
        for (var i = 1; i < points.Count; i++)
        {
            if (length[i] <= cut)
            {
                // Zero-length segments are skipped so duplicate points do not add joints without a
                // direction.
                if (length[i] == length[i - 1]) continue;
                drawn.Add(points[i]);
                distance.Add(length[i]);
                continue;
            }
            // Here length[i-1] <= cut < length[i], so this segment has positive length. f is the
            // fraction of it that lies before the cut.
            var f = (cut - length[i - 1]) / (length[i] - length[i - 1]);
            drawn.Add(points[i - 1] + (points[i] - points[i - 1]) * f);
            distance.Add(cut);
            break;
        }
        if (drawn.Count < 2) return (Geometry.Empty, Geometry.Empty);

        var n = drawn.Count;
        var left = new Point[n];
        var right = new Point[n];
        var width = new double[n];
        for (var i = 0; i < n; i++)
        {
            // Width grows toward the lift.
            width[i] = StartWidth + (EndWidth - StartWidth) * (distance[i] / total);

            // Normal from the segment direction at the end points; at a joint
            // the miter of both directions, clamped on sharp turns.
            var inn = i > 0 ? Unit(drawn[i] - drawn[i - 1]) : Unit(drawn[1] - drawn[0]);
            var outgoing = i < n - 1 ? Unit(drawn[i + 1] - drawn[i]) : inn;
            var normIn = new Vector(-inn.Y, inn.X);
            // The sum of the incoming and outgoing normals points along the bisector of the joint.
            // At the end points the two directions are equal, so it is just the normal.
            var miter = normIn + new Vector(-outgoing.Y, outgoing.X);
            if (miter.LengthSquared < 1e-9) miter = normIn;          // 180-degree turn: no bend to miter into
            miter.Normalize();
            // miter*normIn is the cosine of half the turn. Dividing by it keeps both edges at
            // width/2 from each segment. A 90-degree turn gives about 1.414; turns sharper than
            // about 112 degrees hit MaxMiter. The 1e-3 floor avoids dividing by zero.
            var run = System.Math.Min(1 / System.Math.Max(miter * normIn, 1e-3), MaxMiter);
            var offset = width[i] / 2 * run;

            left[i] = drawn[i] + miter * offset;
            right[i] = drawn[i] - miter * offset;
        }

        // Outline ring: out one side, back the other.
        var ribbon = new StreamGeometry();
        // The closed, filled figure runs along the left edge, then back along the right edge to
        // the start.
        using (var context = ribbon.Open())
        {
            context.BeginFigure(left[0], isFilled: true, isClosed: true);
            for (var i = 1; i < left.Length; i++) context.LineTo(left[i], isStroked: true, isSmoothJoin: false);
            for (var i = right.Length - 1; i >= 0; i--) context.LineTo(right[i], isStroked: true, isSmoothJoin: false);
        }
        // The disk at the start gives the round start.
        var group = new GeometryGroup { FillRule = FillRule.Nonzero };
        // Nonzero fill makes the overlap of the ribbon and the start disk fill as one shape.
        group.Children.Add(ribbon);
        group.Children.Add(new EllipseGeometry(drawn[0], width[0] / 2, width[0] / 2));
        // Freezing makes the geometry unmodifiable before it is handed out as a property value.
        group.Freeze();

        // The marker has a fixed radius and sits on the last drawn point, so it rides the tip
        // while Progress animates.
        var marker = new EllipseGeometry(drawn[drawn.Count - 1], EndMarkerRadius, EndMarkerRadius);
        marker.Freeze();

        return (group, marker);
    }

    private static Vector Unit(Vector v)
    {
        // Coinciding points give a zero vector, which must not be normalized.
        if (v.LengthSquared > 0) v.Normalize();
        return v;
    }
}
