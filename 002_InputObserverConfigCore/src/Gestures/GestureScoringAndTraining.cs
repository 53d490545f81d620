using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// Which gestures the list shows.
/// </summary>
public enum GestureFilter
{
    /// <summary>
    /// All is zero and so the default filter.
    /// </summary>
    All,
    Bound,
    Unused
}

/// <summary>
/// Where a lead sits on the confidence scale.
/// </summary>
public enum GestureLeadKind
{
    Clear,
    Close,
    Beaten,
}

/// <summary>
/// Scores a drawn stroke against a gesture pattern.
/// </summary>
public interface IGestureScoringService
{
    /// <summary>
    /// Both arguments have the same type, so swapping stroke and pattern still compiles. Keep the
    /// order.
    /// </summary>
    double Score(IReadOnlyList<GesturePoint> stroke, IReadOnlyList<GesturePoint> pattern);
}

/// <summary>
/// The channel to the engine's training mode.
/// </summary>
public interface ITrainingChannel
{
    Task<TrainingSwitchOutcome> SetActiveAsync(bool active);

    Task<bool> GetActiveAsync();

    /// <summary>
    /// The capture id of the last stroke (0 before any) and its points.
    /// </summary>
    Task<(long CaptureId, IReadOnlyList<GesturePoint> Points)> GetLastStrokeAsync();
}

/// <summary>
/// Gesture training: switching it on and off, and scoring the strokes drawn while it runs.
/// </summary>
public interface ITrainingService
{
    event EventHandler? StateChanged;

    event EventHandler<TrainingResult>? ResultAvailable;

    bool IsActive { get; }

    bool DrawsInWindow { get; }

    Task<bool> SetActiveAsync(bool active, CancellationToken cancellationToken = default);

    void SubmitStroke(IReadOnlyList<GesturePoint> stroke);
}

/// <summary>
/// How switching training mode came back.
/// </summary>
public enum TrainingSwitchOutcome : uint
{
    /// <summary>
    /// Values are explicit and skip 1, so a raw 1 converts to an unnamed value for which
    /// Enum.IsDefined returns false.
    /// </summary>
    Ok = 0,
    MainThreadCallTimedOut = 2,
    NoSessionOpen = 3,
}
