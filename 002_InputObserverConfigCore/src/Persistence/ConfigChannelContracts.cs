using System;


namespace Input.Observer.Config.Core.Persistence;

/// <summary>
/// Outcome of an attach. <see cref="Redirected"/> mirrors
/// <see cref="ConfigSessionOpen.SessionFlags.Redirected"/>: the session was repointed to the
/// default at the operator's path (e.g. a tampered persisted selection), so the client may
/// warn that its path changed rather than merely loaded another.
/// </summary>
public sealed record SessionOpenReply(
    SessionOpenOutcome Outcome,
    ulong Fingerprint,
    uint SnapshotBytes,
    bool Encrypted,
    bool Redirected,
    string ConfigPath)
{
    /// <summary>Diagnostics keyed by field path and line; empty for a healthy load.</summary>
    public ConfigIssueReport Issues { get; init; } = ConfigIssueReport.Empty;
}

/// <summary>
/// One returned window plus the whole snapshot's length. The reply cannot be a single
/// datagram, so the client reassembles: request → reply → next offset →…→ until
/// <see cref="Offset"/> + length == <see cref="Total"/> (a zero-length body at end of
/// snapshot included). Integrity is end-to-end through the reassembled codec CRCs.
/// </summary>
public sealed record ChunkReadReply(
    ChunkReadOutcome Outcome,
    uint Offset,
    uint Total,
    byte[] Bytes);

/// <summary>
/// Autocorrect list bytes from the live snapshot's own assembly — the blob is never
/// round-tripped through the client's copied definition. The fingerprint lets a client
/// reject chunks of a snapshot it has moved past.
/// </summary>
public sealed record AutocorrectListChunkReply(
    ChunkReadOutcome Outcome,
    ulong Fingerprint,
    uint Offset,
    uint Total,
    byte[] Bytes);

/// <summary>
/// BytesReceived lets the client check how much of its upload the service has taken before it
/// commits.
/// </summary>
public sealed record UploadReply(UploadOutcome Outcome, uint BytesReceived);

/// <summary>
/// Fingerprint identifies the snapshot the commit produced, and Detail carries human-readable text
/// alongside Outcome; branch on Outcome and ReplyFlags, not on Detail.
/// </summary>
public sealed record CommitReply(CommitOutcome Outcome, ulong Fingerprint, string Detail)
{
    /// <summary>
    /// Defaults to the shared empty report so a reply built without issues never exposes a null
    /// list.
    /// </summary>
    public ConfigIssueReport Issues { get; init; } = ConfigIssueReport.Empty;

    /// <summary>
    /// Reply-level flags; see <see cref="CommitReplyFlags"/>.
    /// </summary>
    public CommitReplyFlags ReplyFlags { get; init; }
}

/// <summary>
/// The ACL-restricted pipe is unreachable: the owner is absent or closed the channel (write
/// ERROR_NO_DATA / ERROR_BROKEN_PIPE, or the connect deadline elapsed). Typed so the tab and
/// the session adapter branch on the exception itself instead of error-message
/// pattern-matching.
/// </summary>
public sealed class ConfigChannelUnavailableException : Exception
{
    /// <summary>
    /// Keeps the caller's message and the underlying pipe or timeout error together, so handlers
    /// that branch on this type can still read the root cause; inner stays null when no lower-level
    /// exception exists.
    /// </summary>
    public ConfigChannelUnavailableException(string message, Exception? inner = null)
        : base(message, inner)
    {
    }
}
