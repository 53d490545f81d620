using System.Runtime.CompilerServices;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Persistence;

/// <summary>
/// The Config's half of the configuration-IO wire.
/// </summary>
/// <remarks>
/// The view model never sees a pipe: everything goes through here, implemented by the UI assembly
/// and by fakes in tests.
/// </remarks>
public interface IConfigSessionChannel
{
    /// <summary>Largest body per chunk.</summary>
    int MaxChunkBytes { get; }

    /// <summary>Opens the session; the text arrives in chunks via <see cref="ReadChunkAsync"/>.</summary>
    /// <remarks>
    /// <paramref name="password"/> retries after <see cref="SessionOpenOutcome.NeedsPassword"/>
    /// or <see cref="SessionOpenOutcome.WrongPassword"/>.
    /// </remarks>
    Task<SessionOpenReply> OpenAsync(string? password, CancellationToken cancellationToken = default);

    /// <summary>Reads one chunk of the configuration text from the given offset.</summary>
    Task<ChunkReadReply> ReadChunkAsync(uint offset, CancellationToken cancellationToken = default);

    /// <summary>Starts an upload and declares its length.</summary>
    Task<UploadReply> BeginUploadAsync(uint totalBytes, CancellationToken cancellationToken = default);

    /// <summary>Uploads one chunk of the configuration text at the given offset.</summary>
    Task<UploadReply> UploadChunkAsync(uint offset, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default);

    /// <summary>Commits the uploaded text.</summary>
    Task<CommitReply> CommitAsync(CommitFlags flags, string? password, CancellationToken cancellationToken = default);

    /// <summary>The Config's liveness probe.</summary>
    Task<bool> HeartbeatAsync(CancellationToken cancellationToken = default);

    /// <summary>Drops the session without writing.</summary>
    Task CancelAsync(CancellationToken cancellationToken = default);

    /// <summary>Whether the connected holder supports the autocorrect list.</summary>
    bool SupportsAutocorrectList { get; }

    /// <summary>Reads one chunk of the autocorrect list from the given offset.</summary>
    Task<AutocorrectListChunkReply> ReadAutocorrectListChunkAsync(uint offset, CancellationToken cancellationToken = default);

    /// <summary>Starts an autocorrect list upload and declares its length.</summary>
    Task<UploadReply> BeginAutocorrectListUploadAsync(uint totalBytes, CancellationToken cancellationToken = default);

    /// <summary>Uploads one chunk of the autocorrect list at the given offset.</summary>
    Task<UploadReply> UploadAutocorrectListChunkAsync(uint offset, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default);
}

/// <summary>
/// How <see cref="IConfigSessionChannel.OpenAsync"/> came back.
/// </summary>
public enum SessionOpenOutcome : byte
{
    /// <summary>
    /// Byte-sized with implicit values, Ok 0 to ConfigMissing 7. Add members at the end so existing
    /// values keep their meaning.
    /// </summary>
    Ok,
    AlreadyOpen,
    BackupCopyFailed,
    /// <summary>
    /// NeedsPassword and WrongPassword are the two outcomes after which OpenAsync is called again
    /// with a password.
    /// </summary>
    NeedsPassword,
    WrongPassword,

    /// <summary>The file cannot be read.</summary>
    ConfigUnreadable,

    /// <summary>The file is too large.</summary>
    TooLarge,

    /// <summary>Nothing at the configuration's path.</summary>
    ConfigMissing,
}

/// <summary>
/// How an upload chunk came back.
/// </summary>
public enum UploadOutcome : byte
{
    /// <summary>
    /// Byte-sized, Ok 0 to Overflow 5; both upload methods return this.
    /// </summary>
    Ok,

    /// <summary>
    /// A chunk or begin call can get this, so a session must be open before uploading.
    /// </summary>
    NoSessionOpen,

    TooLarge,

    NoUpload,

    OutOfSequence,

    Overflow,
}

/// <summary>
/// How a chunk read came back.
/// </summary>
public enum ChunkReadOutcome : byte
{
    /// <summary>
    /// NoSessionOpen means reads also need an open session. Offsets are uint, so they cannot go
    /// negative.
    /// </summary>
    Ok,
    NoSessionOpen,
    BadOffset,
    SnapshotReleased,
}

/// <summary>
/// What a commit should do.
/// </summary>
[Flags]
public enum CommitFlags : byte
{
    /// <summary>
    /// Single bits within a byte: ApplyLive | Force is 3, and all three set is 7.
    /// </summary>
    None = 0,
    ApplyLive = 1,
    Force = 2,
    /// <summary>
    /// This bit can be sent alone or combined with the others.
    /// </summary>
    ValidateOnly = 4,
}

/// <summary>
/// How a commit came back.
/// </summary>
public enum CommitOutcome : byte
{
    /// <summary>
    /// Ok is 0 and ValidateRefused 9. CommitAsync takes a password, so the two password outcomes
    /// can be retried with one.
    /// </summary>
    Ok,
    NoSessionOpen,
    UploadIncomplete,
    ValidateFailed,
    ConfigChangedOnDisk,
    NeedsPassword,
    WrongPassword,
    WriteFailed,
    SavedApplyTimedOut,
    ValidateRefused,
}

/// <summary>
/// Further facts a commit reply reports.
/// </summary>
[Flags]
public enum CommitReplyFlags : byte
{
    /// <summary>
    /// Both bits can be set in one reply, giving 3; test each with &amp;.
    /// </summary>
    None = 0,
    EngineValuesKept = 1,
    RewrittenDuringApply = 2,
}

/// <summary>
/// An issue the engine reports about the configuration.
/// </summary>
public enum ConfigIssueCode : ushort
{
    /// <summary>
    /// Codes are explicit and come in two blocks, 1 to 13 and 100 to 113. A number between them,
    /// such as 50, has no member.
    /// </summary>
    ValueNotRecognized = 1,
    EntryDropped = 2,
    EntryMissingValue = 3,
    GestureExampleDropped = 4,
    ModifiersStripped = 5,
    IgnoreKeysStripped = 6,
    HintLabelsMigrated = 7,
    TrailColorNudged = 8,
    DuplicateGlobalEvent = 9,
    DuplicateGlobalGroup = 10,
    StaleProfilesRemoved = 11,
    ConsumeTurnedOff = 12,
    StopAllNeedsModifier = 13,
    /// <summary>
    /// The second block starts at 100, so new codes go after 13 or after 113, never in the gap.
    /// </summary>
    ModifierIsDrawButton = 100,
    ModifierIsIgnoreKey = 101,
    NoRegionCells = 102,
    GestureTriggersTie = 103,
    HotkeyBothModes = 104,
    BeforeAfterNotRunnable = 105,
    HotkeyTriggersTie = 106,
    RegexQualifierInvalid = 107,
    HotkeyIsDrawKey = 108,
    WheelTriggersTie = 109,
    ChordTriggersTie = 110,
    TextExpansionTriggersTie = 111,
    AutocorrectLinesSkipped = 112,
    WheelModifierShadowed = 113,
}

/// <summary>
/// The section of the configuration an issue is about.
/// </summary>
public enum ConfigIssueSection : byte
{
    /// <summary>
    /// Byte-sized with implicit values, Config 0 to Autocorrect 16.
    /// </summary>
    Config,
    General,
    HintWindow,
    GestureTrail,
    DisplayMessage,
    GestureMatching,
    TextExpansion,
    Gesture,
    Profile,
    AppGroup,
    Action,
    ExclusionZone,
    GlobalEvent,
    GlobalBeforeAfter,
    Plugin,
    Snippet,
    Autocorrect,
}

