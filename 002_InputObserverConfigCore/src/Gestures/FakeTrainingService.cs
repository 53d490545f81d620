using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// A <see cref="ITrainingService"/> that never touches a device: candidates come straight from
/// <see cref="TrainingRanking.Rank"/> over the working document.
/// </summary>
public sealed class FakeTrainingService(IConfigStore store, IGestureScoringService scoring) : ITrainingService
{
    private long _sequence;

    public event EventHandler? StateChanged;

    public event EventHandler<TrainingResult>? ResultAvailable;

    public bool IsActive { get; private set; }

    /// <inheritdoc />
    /// <remarks>
    /// Never defers: candidates come straight from <see cref="TrainingRanking.Rank"/>, which ranks the working document,
    /// so the page may keep its strokes.
    /// </remarks>
    public bool DrawsInWindow => true;

    public Task<bool> SetActiveAsync(bool active, CancellationToken cancellationToken = default)
    {
        // Only a real change raises StateChanged; setting the same value again stays silent and
        // still reports success.
        if (IsActive != active)
        {
            IsActive = active;
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        return Task.FromResult(true);
    }

    public void SubmitStroke(IReadOnlyList<GesturePoint> stroke)
    {
        // Strokes drawn while inactive, and strokes under two points that give no direction to
        // rank, are dropped without raising a result.
        if (!IsActive || stroke.Count < 2)
        {
            return;
        }

        var matches = TrainingRanking.Rank(store.Document, stroke, scoring);
        // The sequence rises by one per submitted stroke, starting at 1, so a listener can tell
        // results apart and discard stale ones.
        ResultAvailable?.Invoke(this, new TrainingResult(++_sequence, stroke, matches));
    }
}
