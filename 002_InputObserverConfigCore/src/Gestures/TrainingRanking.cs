namespace Input.Observer.Config.Core.Gestures;

using General;
using Model;

/// <summary>
/// Ranks every gesture against one stroke for Training mode.
/// </summary>
public static class TrainingRanking
{
    /// <summary>Maximum candidates kept for the Training list.</summary>
    public const int MaxMatches = 16;

    /// <summary>
    /// Maximum stroke points kept for recognition — uniform time-downsample beyond this.
    /// </summary>
    public const int MaxSavedPoints = 256;

    /// <summary>
    /// Ordered best-first, capped at <see cref="MaxMatches"/>.
    /// </summary>
    public static IReadOnlyList<TrainingMatch> Rank(
        ConfigDocument document,
        IReadOnlyList<GesturePoint> stroke,
        IGestureScoringService scoring)
    {
        var mode = document.General.Matching.VariantScoring;
        return document.Gestures
            .Where(g => g.PointPatterns.Count > 0)
            .Select(g => new TrainingMatch(g.Id, g.Name, Score(g, stroke, mode, scoring)))
            .OrderByDescending(static m => m.Score)
            .Take(MaxMatches)
            .ToArray();
    }

    /// <summary>Best or average variant score, depending on <paramref name="mode"/>.</summary>
    public static double Score(
        GestureDefinitionModel gesture,
        IReadOnlyList<GesturePoint> stroke,
        VariantScoringMode mode,
        IGestureScoringService scoring)
    {
        // This guard stops Average and Max from throwing on an empty sequence when Score is called
        // directly.
        if (gesture.PointPatterns.Count == 0)
        {
            return 0d;
        }

        // The scores are evaluated lazily, and each pattern is scored once by Average or Max.
        var scores = gesture.PointPatterns.Select(p => scoring.Score(stroke, p));
        return mode == VariantScoringMode.AverageVariants ? scores.Average() : scores.Max();
    }

    /// <summary>Uniformly downsamples in time when the stroke is longer than <see cref="MaxSavedPoints"/>.</summary>
    public static IReadOnlyList<GesturePoint> Thin(IReadOnlyList<GesturePoint> stroke, int maxPoints = MaxSavedPoints)
    {
        // At least two points are kept so the first and last samples always survive, and the
        // divisor below is never zero.
        maxPoints = Math.Max(2, maxPoints);
        if (stroke.Count <= maxPoints)
        {
            return stroke;
        }

        var result = new GesturePoint[maxPoints];
        // Using long keeps i * last from overflowing int on very long strokes.
        long last = stroke.Count - 1;
        for (var i = 0; i < maxPoints; i++)
        {
            // Even in time across [0, last] — never past the final sample.
            result[i] = stroke[(int)((i * last) / (maxPoints - 1))];
        }

        return result;
    }
}
