using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Model;

/// <summary>
/// The result of <see cref="IConfigStore.SaveAsync"/>: the final state of the save
/// plus the issue report and commit outcome that went with it.
/// </summary>
public sealed record ConfigSaveResult(ConfigSaveOutcome Outcome, string Detail = "")
{
    /// <summary>
    /// The reason for a failed <paramref name="Outcome"/>.
    /// </summary>
    public ConfigSaveFailure Failure { get; init; }

    /// <summary>
    /// The outcome of the commit request this save sent, when one was sent.
    /// </summary>
    public CommitOutcome CommitOutcome { get; init; }

    /// <summary>The issues computed during the save; <see cref="ConfigIssueReport.Empty"/>
    /// when none were computed.</summary>
    public ConfigIssueReport Issues { get; init; } = ConfigIssueReport.Empty;

    /// <summary>
    /// Whether the document was reloaded during this save.
    /// </summary>
    public bool Reloaded { get; init; }

    /// <summary>
    /// Whether a reload was skipped during this save.
    /// </summary>
    public bool ReloadSkipped { get; init; }

    /// <summary>A successful save.</summary>
    public static ConfigSaveResult Saved { get; } = new(ConfigSaveOutcome.Saved);

    /// <summary>A failed save outcome — <see cref="ConfigSaveOutcome.Failed"/> plus its structured
    /// <see cref="Failure"/> reason.</summary>
    public static ConfigSaveResult Failed(ConfigSaveFailure failure, CommitOutcome commitOutcome = CommitOutcome.Ok) =>
        new(ConfigSaveOutcome.Failed) { Failure = failure, CommitOutcome = commitOutcome };
}
