namespace Input.Observer.Config.Core.Triggers;

/// <summary>
/// What one key-combination capture attempt produced.
/// <para>
/// OS-free by design: the window owns the OS key events and hands them to
/// <see cref="KeyComboCapture"/>.
/// </para>
/// </summary>
public sealed class KeyComboCaptureResult
{
    ///<summary>The captured combination, or null when none was captured.</summary>
    public string? Combo { get; }

    ///<summary>Why the key press was rejected, or null when it was not.</summary>
    public string? RejectReason { get; }

    ///<summary>True when the capture was abandoned without producing anything.</summary>
    public bool IsCancelled { get; }

    /// <summary>
    /// Private so only the three factories build results, keeping exactly one state: a combo, a
    /// reason, or cancellation.
    /// </summary>
    private KeyComboCaptureResult(string? combo, string? rejectReason, bool isCancelled)
    {
        Combo = combo;
        RejectReason = rejectReason;
        IsCancelled = isCancelled;
    }

    /// <summary>
    /// Captured and Rejected both leave IsCancelled false; only Cancelled sets it, with neither a
    /// combo nor a reason.
    /// </summary>
    public static KeyComboCaptureResult Captured(string combo) => new(combo, null, false);

    public static KeyComboCaptureResult Rejected(string reason) => new(null, reason, false);

    ///<summary>The capture was closed or cancelled before a key press.</summary>
    public static KeyComboCaptureResult Cancelled() => new(null, null, true);
}
