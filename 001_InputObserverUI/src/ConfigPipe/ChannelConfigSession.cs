/*
 * Maps each IConfigSessionChannel step onto the matching static ConfigPipeClient call. Every call
 * goes through the same wrapper, which turns channel failures and NotSupportedException into
 * ConfigChannelUnavailableException. The heartbeat counter is the only state kept on the instance.
 * Heartbeat sequence numbers therefore count up across the lifetime of one instance, and a new
 * instance starts again from 1.
 */
using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.UI.ConfigPipe;

/// <summary>
/// One open ConfigPipe session held across the calls of a single edit
/// dialog (open → chunked read → dialog edits → heartbeat → chunked
/// upload → commit, or cancel). Channel failures and unsupported
/// operations surface as <see cref="ConfigChannelUnavailableException"/>.
/// </summary>
public sealed class ChannelConfigSession : IConfigSessionChannel
{
    /// <summary>
    /// This field is pre-incremented before each send, so the first heartbeat sends 1, the next
    /// sends 2, and so on. Nothing on this instance resets it.
    /// </summary>
    private uint _heartbeatSequence;

    /// <summary>
    /// Reads the client's limit on every access instead of caching a copy.
    /// </summary>
    public int MaxChunkBytes => ConfigPipeClient.MaxSessionChunkBytes;

    public Task<SessionOpenReply> OpenAsync(
        string password, CancellationToken cancellationToken = default)
        => Turn(() => ConfigPipeClient.OpenSessionAsync(password, cancellationToken));

    public Task<ChunkReadReply> ReadChunkAsync(
        uint offset, CancellationToken cancellationToken = default)
        => Turn(() => ConfigPipeClient.ReadSessionChunkAsync(offset, cancellationToken));

    public Task<UploadReply> BeginUploadAsync(
        uint totalBytes, CancellationToken cancellationToken = default)
        => Turn(() => ConfigPipeClient.BeginSessionUploadAsync(totalBytes, cancellationToken));

    public Task<UploadReply> UploadChunkAsync(
        uint offset, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default)
        => Turn(() => ConfigPipeClient.UploadSessionChunkAsync(offset, bytes, cancellationToken));

    public Task<CommitReply> CommitAsync(
        CommitFlags flags, string password, CancellationToken cancellationToken = default)
        => Turn(() => ConfigPipeClient.CommitSessionAsync(flags, password, cancellationToken));

    /// <summary>
    /// Reduces the heartbeat reply to a bool: true only for HeartbeatOutcome.Ok and false for any
    /// other outcome. Channel failures still throw through Turn.
    /// </summary>
    public Task<bool> HeartbeatAsync(CancellationToken cancellationToken = default)
        => Turn(async () =>
            (await ConfigPipeClient.SendSessionHeartbeatAsync(
                ++_heartbeatSequence, cancellationToken)).Outcome == HeartbeatOutcome.Ok);

    /// <summary>
    /// Cancel has no reply to return, so the lambda yields a placeholder true to fit Turn's
    /// Task&lt;T&gt; signature. The caller receives it only as a plain Task.
    /// </summary>
    public Task CancelAsync(CancellationToken cancellationToken = default)
        => Turn(async () =>
        {
            await ConfigPipeClient.CancelSessionAsync(cancellationToken);
            return true;
        });

    /// <summary>
    /// Exposes the client's flag directly. If an autocorrect-list call below throws
    /// NotSupportedException, Turn reports it as ConfigChannelUnavailableException.
    /// </summary>
    public bool SupportsAutocorrectList => ConfigPipeClient.SupportsAutocorrectList;

    public Task<AutocorrectListChunkReply> ReadAutocorrectListChunkAsync(
        uint offset, CancellationToken cancellationToken = default)
        => Turn(() => ConfigPipeClient.ReadAutocorrectListChunkAsync(offset, cancellationToken));

    public Task<UploadReply> BeginAutocorrectListUploadAsync(
        uint totalBytes, CancellationToken cancellationToken = default)
        => Turn(() => ConfigPipeClient.BeginAutocorrectListUploadAsync(totalBytes, cancellationToken));

    public Task<UploadReply> UploadAutocorrectListChunkAsync(
        uint offset, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default)
        => Turn(() => ConfigPipeClient.UploadAutocorrectListChunkAsync(offset, bytes, cancellationToken));

    private static async Task<T> Turn<T>(Func<Task<T>> call)
    {
        try { return await call(); }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex) || ex is NotSupportedException)
        { throw new ConfigChannelUnavailableException(ex.Message, ex); }
    }
}
