namespace Input.Observer.Config.Core.Gestures;

using Model;

/// <summary>
/// One finished stroke in Training mode: the points, and how every gesture scored.
/// </summary>
/// <param name="Sequence">Monotonic id, so UI can drop late results.</param>
/// <param name="Stroke">The drawn stroke in canvas coordinates.</param>
/// <param name="Matches">
/// Candidates ordered best-first, capped (see <see cref="TrainingRanking.MaxMatches"/>
/// and <see cref="TrainingRanking.MaxSavedPoints"/>).
/// </param>
public sealed record TrainingResult(
    long Sequence,
    IReadOnlyList<GesturePoint> Stroke,
    IReadOnlyList<TrainingMatch> Matches);

/// <summary>One gesture's score against a training stroke.</summary>
/// <param name="Score">Raw 0..1 similarity — not the actions' firing threshold.</param>
public sealed record TrainingMatch(string GestureId, string Name, double Score);

/// <summary>
/// The default scorer behind <see cref="IGestureScoringService"/>, using the document's
/// matching precision.
/// </summary>
public sealed class LocalGestureScoringService : IGestureScoringService
{
    /// <summary>
    /// The store is kept instead of the document so the current document is the one scored against.
    /// </summary>
    private readonly IConfigStore _store;

    /// <summary>Score against the document's current matching precision.</summary>
    public LocalGestureScoringService(IConfigStore store)
    {
        _store = store;
    }

    /// <inheritdoc />
    public double Score(IReadOnlyList<GesturePoint> stroke, IReadOnlyList<GesturePoint> pattern)
    {
        // The precision setting is read on every call, so a change in the document applies to the
        // next score without rebuilding this service.
        return GestureMathScoring.Score(
            stroke,
            pattern,
            (int)_store.Document.General.Matching.Precision);
    }
}
