using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
///     Builds a crisp average gesture out of several recorded alternatives:
///     every alternative is put onto the same unit grid, turned into a smooth
///     spline through its points, and then averaged point-to-point.
/// </summary>
public static class GestureSmoothing {
    /// <summary>
    ///     Points every averaged gesture gets resampled to, so the average is
    ///     smooth instead of staircase-shaped.
    /// </summary>
    public const int MinimumSampleCount = 64;

    private const double GridSize = 1000;
    private const int SplineStepsPerSegment = 12;

    /// <summary>
    ///     Closed shapes are recorded with a small gap between the two ends; once
    ///     that gap is below this share of the path length the loop is treated as
    ///     closed.
    /// </summary>
    private const double ClosedLoopGapShare = 0.05;

    public static IReadOnlyList<GesturePoint>? AveragePattern(
        IReadOnlyList<IReadOnlyList<GesturePoint>> patterns
    ) {
        return AveragePattern(patterns, MinimumSampleCount);
    }

    public static IReadOnlyList<GesturePoint>? AveragePattern(
        IReadOnlyList<IReadOnlyList<GesturePoint>> patterns,
        int minimumSamples
    ) {
        var usable = patterns.Where(p => p.Count > 0).ToList();
        if (usable.Count == 0) {
            return null;
        }

        // Never fewer than 2 samples, because Resample divides by count - 1; never fewer than the
        // longest recording, so detail is kept.
        var sampleCount = Math.Max(Math.Max(minimumSamples, 2), usable.Max(p => p.Count));
        var sums = new (double X, double Y)[sampleCount];
        foreach (var pattern in usable) {
            var sampled = Resample(Spline(Normalize(pattern)), sampleCount);
            for (var i = 0; i < sampleCount; i++) {
                sums[i].X += sampled[i].X;
                sums[i].Y += sampled[i].Y;
            }
        }

        return sums
            .Select(p => new GesturePoint(
                (int) Math.Round(p.X / usable.Count),
                (int) Math.Round(p.Y / usable.Count)
            ))
            .ToArray();
    }

    /// <summary>
    ///     Scales one recorded alternative onto the shared grid. The scale keeps
    ///     the alternative's own width/height proportion, so a rectangle stays a
    ///     rectangle – and a long stroke stays shorter than a wide rectangle.
    /// </summary>
    private static List<(double X, double Y)> Normalize(IReadOnlyList<GesturePoint> pattern) {
        var minX = pattern.Min(p => p.X);
        var maxX = pattern.Max(p => p.X);
        var minY = pattern.Min(p => p.Y);
        var maxY = pattern.Max(p => p.Y);
        // Scaling by the larger side keeps the aspect ratio; the floor of 1 avoids dividing by
        // zero when every point is identical.
        var span = Math.Max(Math.Max(maxX - minX, maxY - minY), 1);
        var scale = GridSize / span;
        // Centers the shorter side on the grid; for example, a 200 by 100 shape scales by 5 to
        // 1000 by 500 and gets offsetY 250.
        var offsetX = (GridSize - (maxX - minX) * scale) / 2;
        var offsetY = (GridSize - (maxY - minY) * scale) / 2;

        var points = new List<(double X, double Y)>(pattern.Count);
        foreach (var point in pattern) {
            var normalized = (offsetX + (point.X - minX) * scale, offsetY + (point.Y - minY) * scale);
            // Dropping consecutive duplicates keeps the spline's knot spacing nonzero where it
            // can.
            if (points.Count != 0) {
                var last = points[^1];
                if (last.X == normalized.Item1 && last.Y == normalized.Item2) {
                    continue;
                }
            }

            points.Add(normalized);
        }

        return points;
    }

    /// <summary>
    ///     Centripetal Catmull-Rom spline through <paramref name="points" />.
    ///     Unlike the plain variant it passes through every sample instead of the
    ///     midpoints of the polyline, so no part of the gesture gets clipped.
    ///     A recording that ends right where it started is treated as a closed
    ///     shape, so the average stays closed instead of chipping a notch in.
    /// </summary>
    private static List<(double X, double Y)> Spline(List<(double X, double Y)> points) {
        if (points.Count < 3) {
            return points;
        }

        var pathLength = 0.0;
        for (var i = 1; i < points.Count; i++) {
            pathLength += Distance(points[i - 1], points[i]);
        }

        // More than three points are required, because a closed loop drops its last point and
        // still needs at least three distinct control points.
        var closed = points.Count > 3 && Distance(points[0], points[^1]) < pathLength * ClosedLoopGapShare;
        // The closing point repeats the start, so it is removed and the loop is wrapped with real
        // neighbours instead.
        var loop = closed ? points.GetRange(0, points.Count - 1) : points;
        var n = loop.Count;
        var control = new List<(double X, double Y)>(n + 3);
        // Open ends get a mirrored phantom point, so the curve leaves the endpoint along the first
        // segment's direction.
        control.Add(closed ? loop[n - 1] : (2 * loop[0].X - loop[1].X, 2 * loop[0].Y - loop[1].Y));
        control.AddRange(loop);
        if (closed) {
            control.Add(loop[0]);
            control.Add(loop[1]);
        } else {
            control.Add((2 * loop[n - 1].X - loop[n - 2].X, 2 * loop[n - 1].Y - loop[n - 2].Y));
        }

        var spline = new List<(double X, double Y)>(n * SplineStepsPerSegment + 1);
        // Each pass draws the curve between control[i] and control[i + 1]; the phantom points at
        // both ends only shape the tangents.
        for (var i = 1; i < control.Count - 2; i++) {
            var a = control[i - 1];
            var b = control[i];
            var c = control[i + 1];
            var d = control[i + 2];
            const double ta = 0;
            // Square-root distances give the centripetal parameterization, which avoids cusps and
            // loops on uneven spacing.
            var tb = ta + Math.Sqrt(Distance(a, b));
            var tc = tb + Math.Sqrt(Distance(b, c));
            var td = tc + Math.Sqrt(Distance(c, d));
            // Coincident control points would divide by zero in Blend, so the segment falls back
            // to its start point.
            if (tb <= ta || tc <= tb || td <= tc) {
                spline.Add(b);
                continue;
            }

            for (var step = 0; step < SplineStepsPerSegment; step++) {
                var t = tb + (tc - tb) * step / SplineStepsPerSegment;
                var a1 = Blend(a, b, ta, tb, t);
                var b1 = Blend(b, c, tb, tc, t);
                var c1 = Blend(c, d, tc, td, t);
                var a2 = Blend(a1, b1, ta, tc, t);
                var b2 = Blend(b1, c1, tb, td, t);
                spline.Add(Blend(a2, b2, tb, tc, t));
            }
        }

        // The loop emits each segment from its start only, so the final endpoint is added once;
        // for a closed shape that is the start, closing the path.
        spline.Add(closed ? loop[0] : points[^1]);
        return spline;
    }

    private static (double X, double Y) Blend(
        (double X, double Y) a,
        (double X, double Y) b,
        double ta,
        double tb,
        double t
    ) {
        var mix = (t - ta) / (tb - ta);
        return (a.X + (b.X - a.X) * mix, a.Y + (b.Y - a.Y) * mix);
    }

    private static double Distance((double X, double Y) a, (double X, double Y) b) {
        return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    }

    /// <summary>
    ///     Walks the path and takes <paramref name="count" /> points spaced equally
    ///     along its total length, so equally recorded alternatives line up.
    /// </summary>
    private static (double X, double Y)[] Resample(List<(double X, double Y)> path, int count) {
        var resampled = new (double X, double Y)[count];
        // A single point is repeated for every sample; the caller never passes an empty path.
        if (path.Count < 2) {
            Array.Fill(resampled, path[0]);
            return resampled;
        }

        var cumulative = new double[path.Count];
        for (var i = 1; i < path.Count; i++) {
            cumulative[i] = cumulative[i - 1] + Distance(path[i - 1], path[i]);
        }

        var total = cumulative[^1];
        var segment = 1;
        for (var i = 0; i < count; i++) {
            // Spacing by total / (count - 1) puts the first sample at the start and the last
            // exactly at the end.
            var target = total * i / (count - 1);
            while (segment < path.Count - 1 && cumulative[segment] < target) {
                segment++;
            }

            var segmentLength = cumulative[segment] - cumulative[segment - 1];
            // Zero-length segments take the segment start, which avoids NaN.
            var mix = segmentLength <= 0 ? 0 : (target - cumulative[segment - 1]) / segmentLength;
            resampled[i] = (
                path[segment - 1].X + (path[segment].X - path[segment - 1].X) * mix,
                path[segment - 1].Y + (path[segment].Y - path[segment - 1].Y) * mix
            );
        }

        return resampled;
    }
}
