/*
 * Compares a drawn stroke with a pattern by turning each into a list of direction angles and
 * measuring how closely those angles agree. Points are copied into the private Pt struct, smoothed
 * with a three-point average, resampled into pieces of equal path length, and each pair of
 * consecutive samples becomes an atan2 angle. Score runs both inputs through this pipeline and
 * then compares them, while Margins and ScoreMargins expose the two halves separately. The result
 * is 100 for identical angle lists and drops to 0 as the mean angular difference reaches pi.
 */
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Gestures;

public static class GestureMathScoring {
    public static double Score(
        IReadOnlyList<GesturePoint> stroke,
        IReadOnlyList<GesturePoint> pattern,
        int precision
    ) {
        var strokeMargins = GetResampledAngularMargins(stroke, precision);
        var patternMargins = GetResampledAngularMargins(pattern, precision);

        return ScoreAngularMargins(strokeMargins, patternMargins);
    }

    public static IReadOnlyList<double> Margins(IReadOnlyList<GesturePoint> points, int precision) {
        return GetResampledAngularMargins(points, precision);
    }

    public static double ScoreMargins(IReadOnlyList<double> strokeMargins, IReadOnlyList<double> patternMargins) {
        return ScoreAngularMargins(strokeMargins, patternMargins);
    }

    private static double ScoreAngularMargins(IReadOnlyList<double> strokeMargins, IReadOnlyList<double> patternMargins) {
        // Resampling can stop short of precision samples, so equal precision alone does not
        // guarantee equal angle counts. Lists with mismatched counts score 0 rather than being
        // compared partially.
        if (strokeMargins.Count == 0 || patternMargins.Count == 0 || strokeMargins.Count != patternMargins.Count) {
            return 0;
        }

        double totalAngularDelta = 0;
        for (var i = 0; i < strokeMargins.Count; i++) {
            totalAngularDelta += GetAngularDelta(strokeMargins[i], patternMargins[i]);
        }

        return GetProbabilityFromAngularDelta(totalAngularDelta / strokeMargins.Count);
    }

    private static List<double> GetResampledAngularMargins(IReadOnlyList<GesturePoint> points, int precision) {
        return GetPointArrayAngularMargins(ResamplePoints(SmoothPoints(ToPt(points)), precision));
    }

    private static List<Pt> ToPt(IReadOnlyList<GesturePoint> points) {
        return points.Select(p => new Pt(p.X, p.Y)).ToList();
    }

    /// <summary>
    /// Folds the raw difference into the range 0 to pi so that angles on either side of the atan2
    /// seam count as close. For example, 3.0 and -3.0 differ by 6.0, which is returned as 2*pi -
    /// 6.0, about 0.28.
    /// </summary>
    private static double GetAngularDelta(double angle1, double angle2) {
        var distance = Math.Abs(angle1 - angle2);
        if (distance <= Math.PI) {
            return distance;
        }

        return Math.PI * 2 - distance;
    }

    /// <summary>
    /// Maps a mean delta in the range 0 to pi linearly onto 100 to 0. A delta of 0 gives 100, pi/2
    /// gives |50 - 100| = 50, and pi gives 0.
    /// </summary>
    private static double GetProbabilityFromAngularDelta(double angularDelta) {
        return Math.Abs(angularDelta * (100.0 / Math.PI) - 100.0);
    }

    private static double GetDistance(Pt a, Pt b) {
        var dx = b.X - a.X;
        var dy = b.Y - a.Y;

        return Math.Sqrt(dx * dx + dy * dy);
    }

    private static double GetAngularGradient(Pt lineStart, Pt lineEnd) {
        return Math.Atan2(lineEnd.Y - lineStart.Y, lineEnd.X - lineStart.X);
    }

    private static double GetPointArrayLength(IReadOnlyList<Pt> points) {
        double pathLength = 0;
        for (var i = 1; i < points.Count; i++) {
            pathLength += GetDistance(points[i - 1], points[i]);
        }

        return pathLength;
    }

    private static Pt GetInterpolatedPoint(Pt lineStart, Pt lineEnd, double interpolatePosition) {
        return new Pt(
            (1 - interpolatePosition) * lineStart.X + interpolatePosition * lineEnd.X,
            (1 - interpolatePosition) * lineStart.Y + interpolatePosition * lineEnd.Y
        );
    }

    private static List<double> GetPointArrayAngularMargins(IReadOnlyList<Pt> points) {
        var margins = new List<double>();
        // A single point or an empty list yields no angles, so any score against it is 0.
        if (points.Count < 2) {
            return margins;
        }

        for (var i = 1; i < points.Count; i++) {
            margins.Add(GetAngularGradient(points[i - 1], points[i]));
        }

        return margins;
    }

    private static List<Pt> ResamplePoints(IReadOnlyList<Pt> points, int segmentCount) {
        var sampledPoints = new List<Pt>();
        if (points.Count == 0 || segmentCount <= 0) {
            return sampledPoints;
        }

        // Each sample lies segmentLength further along the path. For example, a path of length 10
        // with segmentCount 5 places a sample every 2 units.
        var pathLength = GetPointArrayLength(points);
        var segmentLength = pathLength / segmentCount;
        var previousPoint = points[0];
        sampledPoints.Add(previousPoint);

        var accumulatedLength = 0.0;
        // Once the running length would reach segmentLength, the loop interpolates the exact point
        // on the current segment, restarts measuring from it, and decrements i. The decrement
        // re-examines the same original segment, because a long segment can hold several samples.
        for (var i = 1; i < points.Count; i++) {
            var nextPoint = points[i];
            var segment = GetDistance(previousPoint, nextPoint);
            var nextAccumulatedLength = accumulatedLength + segment;

            if (nextAccumulatedLength < segmentLength) {
                accumulatedLength = nextAccumulatedLength;
                previousPoint = nextPoint;
                continue;
            }

            var interpolatePosition = (segmentLength - accumulatedLength) / segment;
            var interpolatedPoint = GetInterpolatedPoint(previousPoint, nextPoint, interpolatePosition);

            sampledPoints.Add(interpolatedPoint);
            // The first point counts toward segmentCount, so at most segmentCount points and
            // segmentCount - 1 angles are produced.
            if (sampledPoints.Count == segmentCount) {
                break;
            }

            previousPoint = interpolatedPoint;
            accumulatedLength = 0;
            --i;
        }

        return sampledPoints;
    }

    /// <summary>
    ///     Three point centered averaging.
    /// </summary>
    private static List<Pt> SmoothPoints(List<Pt> points) {
        // At the two ends the window is clipped, so the first and last points are averaged over
        // only two samples instead of three.
        if (points.Count < 3) {
            return points;
        }

        var smoothed = new List<Pt>(points.Count);
        var n = points.Count;
        for (var i = 0; i < n; i++) {
            var sumX = 0d;
            var sumY = 0d;
            var samples = 0;
            for (var j = Math.Max(0, i - 1); j <= Math.Min(n - 1, i + 1); j++) {
                sumX += points[j].X;
                sumY += points[j].Y;
                samples++;
            }

            smoothed.Add(new Pt(sumX / samples, sumY / samples));
        }

        return smoothed;
    }

    private readonly record struct Pt(double X, double Y);
}
