namespace Input.Observer.Config.Core.Recorder;

/// <summary>
/// One saved recording as the list shows it. The id is the file name without its extension;
/// CountsTowardCap marks the <c>macro_</c> recordings the retention cap deletes.
/// </summary>
public sealed record RecordingSummary(
    string Id,
    string Name,
    int EventCount,
    TimeSpan Duration,
    DateTimeOffset CreatedAt,
    bool CountsTowardCap);
