using System.Windows;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;

namespace Input.Observer.UI.Controls.Loading;

/// <summary>
/// The logo's loop: a ring drawn from -135deg together with a satellite dot
/// on its upper left. All drawing happens on the spinner's OWN thread,
/// independent of the main thread.
/// </summary>
internal static class LogoSpinnerArt
{
    public static readonly Color LogoColor = Color.FromRgb(0x5B, 0x8C, 0xFF);

    /// <summary>
    /// Ring radius in device-independent units; the pen is 18 × 0.3143 ≈ 5.66 wide.
    /// </summary>
    public const double Radius = 18;
    private const double StrokeRatio = 0.31428571428571433;
    private const double SatelliteRatio = 0.39999999999999997;
    private const double SatelliteOffsetRatio = 1.1414285714285715;

    // Centers the combined bounds of ring and satellite.
    private static readonly double CenterShift = 3.458571428571428;

    // One cycle = 2.25s.
    private const double DrawInSeconds = 1, HoldSeconds = 0.3, DrawOutSeconds = 0.8, GapSeconds = 0.15;
    /// <summary>
    /// 1 + 0.3 + 0.8 + 0.15 = 2.25 seconds.
    /// </summary>
    private const double CycleSeconds = DrawInSeconds + HoldSeconds + DrawOutSeconds + GapSeconds;
    /// <summary>
    /// -135 degrees, the upper left of the ring, measured with y pointing down.
    /// </summary>
    private const double StartAngle = -3 * Math.PI / 4;

    public static Pen CreatePen(Brush brush)
    {
        var pen = new Pen(brush, Radius * StrokeRatio) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round };
        pen.Freeze();
        return pen;
    }

    /// <summary>
    /// Draws one frame: the ring grows from its start with an ease-in-out
    /// while the satellite pops in with ease-out-back, both hold, then the
    /// ring retracts from its start while the satellite shrinks with an
    /// ease-in; a short gap ends the cycle.
    /// </summary>
    public static void Draw(DrawingContext dc, Point center, double seconds, Pen pen, Brush fill)
    {
        // The same shift is applied to both axes, moving the drawing down-right to offset the
        // satellite on the upper left.
        center = new Point(center.X + CenterShift, center.Y + CenterShift);

        double t = seconds % CycleSeconds;

        double? arcFrom, arcTo;
        double dotScale = 0;
        if (t < DrawInSeconds)
        {
            // draw-in: the ring grows, the satellite pops in
            arcFrom = StartAngle;
            // The ring closes at 0.7 s; the satellite grows from 0.6 s to 1 s, and EaseOutBack
            // briefly overshoots past full size.
            arcTo = StartAngle + 2 * Math.PI * EaseInOut(Seg(t, 0, 0.7));
            dotScale = EaseOutBack(Seg(t, 0.6, 1));
        }
        else if (t < DrawInSeconds + HoldSeconds)      // hold: full ring, satellite at full size
        {
            arcFrom = StartAngle;
            arcTo = StartAngle + 2 * Math.PI;
            dotScale = 1;
        }
        else if (t < DrawInSeconds + HoldSeconds + DrawOutSeconds)   // retract: the ring shrinks from its start,
        {                               // the satellite shrinks away
            double retractSeconds = t - DrawInSeconds - HoldSeconds;
            // The start chases the end, so the sweep reaches zero at 0.7 s of the retract, and
            // nothing is drawn until the cycle wraps.
            arcFrom = StartAngle + 2 * Math.PI * EaseInOut(Seg(retractSeconds, 0, 0.7));
            arcTo = StartAngle + 2 * Math.PI;
            dotScale = 1 - EaseIn(Seg(retractSeconds, 0, 0.35));
        }
        else return;                    // gap: nothing drawn

        DrawArc(dc, pen, center, arcFrom.Value, arcTo.Value);
        if (dotScale > 0)
        {
            // At full scale the dot has radius 7.2 and sits about 20.55 left of and above the
            // center.
            double offset = Radius * SatelliteOffsetRatio;
            double dotRadius = Radius * SatelliteRatio * dotScale;
            dc.DrawEllipse(fill, null, new Point(center.X - offset, center.Y - offset),
                dotRadius, dotRadius);
        }
    }

    private static void DrawArc(DrawingContext dc, Pen pen, Point center, double from, double to)
    {
        double sweep = to - from;
        // Tiny sweeps are skipped; a near-full sweep is drawn as an ellipse, because an arc whose
        // start and end points coincide draws nothing.
        if (sweep <= 1.0 / 1000) return;
        if (sweep >= 2 * Math.PI - 1.0 / 1000)      // a full circle: ellipse
        {
            dc.DrawEllipse(null, pen, center, Radius, Radius);
            return;
        }
        var geometry = new StreamGeometry();
        using (var ctx = geometry.Open())
        {
            ctx.BeginFigure(OnRing(center, from), false, false);
            // isLargeArc must be set past π, or ArcTo takes the shorter way between the two
            // points.
            ctx.ArcTo(OnRing(center, to), new Size(Radius, Radius), 0,
                sweep > Math.PI, SweepDirection.Clockwise, true, false);
        }
        geometry.Freeze();
        dc.DrawGeometry(null, pen, geometry);
    }

    private static Point OnRing(Point center, double angle)
        => new(center.X + Radius * Math.Cos(angle), center.Y + Radius * Math.Sin(angle));

    /// <summary>
    /// Maps t in [a, b] to [0, 1], clamped outside.
    /// </summary>
    private static double Seg(double t, double a, double b) => Math.Clamp((t - a) / (b - a), 0, 1);
    private static double EaseInOut(double t) => t < 0.5 ? 4 * t * t * t : 1 - Math.Pow(-2 * t + 2, 3) / 2;
    private static double EaseIn(double t) => t * t * t;
    private static double EaseOutBack(double t)
    {
        const double c1 = 1.70158, c3 = c1 + 1;
        return 1 + c3 * Math.Pow(t - 1, 3) + c1 * Math.Pow(t - 1, 2);
    }
}
