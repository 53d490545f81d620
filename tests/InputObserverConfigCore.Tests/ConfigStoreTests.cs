/*
 * Drives ChannelConfigStore against a fake engine that holds the configuration file as text,
 * checking what save, overwrite, password retry and discard send to it. Each test builds its own
 * engine and store, loads, renames the first application group to make the document dirty, and
 * then saves. The engine records the flags and password of every commit. A queued reply makes the
 * next commit fail with that outcome and leaves the file as it was, which is how the tests stage
 * disk conflicts and password demands.
 */
using System.Text;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Tests;

/// <summary>The engine-backed store, as the app's start creates it, over an engine kept in memory.</summary>
public class ConfigStoreTests
{
    [Fact]
    public async Task SaveCommitsTheEditAndDiscardWritesBackTheOpenedFile()
    {
        var engine = new InMemoryEngine();
        var store = new ChannelConfigStore(engine, new AnswerPrompt(null));
        Assert.Equal(ConfigStoreLoadOutcome.Loaded, (await store.LoadAsync()).Outcome);
        // Snapshot taken right after loading, so the discard check can compare against exactly the
        // text that was opened.
        var opened = engine.FileText;

        store.Document.ApplicationGroups[0].Name = "Renamed";
        Assert.Equal(1, store.UnsavedChangeCount);
        Assert.Equal(ConfigSaveOutcome.Saved, (await store.SaveAsync()).Outcome);
        Assert.Equal(0, store.UnsavedChangeCount);
        Assert.Contains("Renamed", engine.FileText);
        // Commits[^1] is the latest commit; a plain save is expected to ask for live application
        // and no other flag.
        Assert.Equal(CommitFlags.ApplyLive, engine.Commits[^1]);
        Assert.True(store.HasAppliedChanges);

        // The saved rename has already replaced the engine's file, so discard has to push the
        // opened text back through another commit.
        await store.DiscardAsync();
        Assert.Equal(opened, engine.FileText);
        Assert.NotEqual("Renamed", store.Document.ApplicationGroups[0].Name);
        Assert.False(store.HasAppliedChanges);
    }

    [Fact]
    public async Task AFileChangedOnDiskIsReportedAndOverwrittenOnlyWhenAsked()
    {
        var engine = new InMemoryEngine();
        var store = new ChannelConfigStore(engine, new AnswerPrompt(null));
        await store.LoadAsync();
        store.Document.ApplicationGroups[0].Name = "Renamed";

        // The queued reply fails only the next commit and leaves FileText untouched, so the edit
        // is still counted as unsaved.
        engine.Replies.Enqueue(CommitOutcome.ConfigChangedOnDisk);
        Assert.Equal(ConfigSaveOutcome.ChangedOnDisk, (await store.SaveAsync()).Outcome);
        Assert.Equal(1, store.UnsavedChangeCount);

        // The retry is expected to add Force; with the queue now empty, the fake commit succeeds
        // and stores the upload.
        Assert.Equal(ConfigSaveOutcome.Saved, (await store.SaveAsync(overwrite: true)).Outcome);
        Assert.Equal(CommitFlags.ApplyLive | CommitFlags.Force, engine.Commits[^1]);
    }

    [Theory]
    [InlineData(null, ConfigSaveOutcome.PasswordCancelled)]
    [InlineData("secret", ConfigSaveOutcome.Saved)]
    public async Task ACommitThatNeedsAPasswordAsksForItOnSave(string? answer, ConfigSaveOutcome expected)
    {
        var engine = new InMemoryEngine();
        var prompt = new AnswerPrompt(answer);
        var store = new ChannelConfigStore(engine, prompt);
        await store.LoadAsync();
        store.Document.ApplicationGroups[0].Name = "Renamed";

        engine.Replies.Enqueue(CommitOutcome.NeedsPassword);
        Assert.Equal(expected, (await store.SaveAsync()).Outcome);
        // The prompt is asked once with SaveRequired either way. A null answer ends the save as
        // cancelled. Otherwise the retried commit carries the password, and LastPassword reflects
        // the last commit made.
        Assert.Equal([ConfigPasswordPromptReason.SaveRequired], prompt.Reasons);
        Assert.Equal(answer is null ? null : "secret", engine.LastPassword);
    }

    /// <summary>
    /// Prompt double that gives the same fixed answer to every request and logs each reason in call
    /// order.
    /// </summary>
    private sealed class AnswerPrompt(string? answer) : IConfigPasswordPrompt
    {
        public List<ConfigPasswordPromptReason> Reasons { get; } = [];

        public Task<string?> PromptAsync(ConfigPasswordPromptReason reason)
        {
            Reasons.Add(reason);
            return Task.FromResult(answer);
        }
    }

    /// <summary>An engine holding its configuration file as text; commits take the uploaded text.</summary>
    private sealed class InMemoryEngine : IConfigSessionChannel
    {
        /// <summary>
        /// Sized by BeginUploadAsync and filled at the offsets UploadChunkAsync receives; a commit
        /// with no queued reply decodes it as UTF-8 into FileText.
        /// </summary>
        private byte[] _upload = [];

        /// <summary>
        /// Starts as the fixture configuration written to TOML text, so a load sees the fixture's
        /// groups.
        /// </summary>
        public string FileText { get; private set; } = ConfigTomlCodec.WriteText(FixtureConfig.Build());

        public Queue<CommitOutcome> Replies { get; } = new();

        public List<CommitFlags> Commits { get; } = [];

        public string? LastPassword { get; private set; }

        public int MaxChunkBytes => 1024;

        public bool SupportsAutocorrectList => false;

        /// <summary>
        /// The size reported is the UTF-8 byte count rather than the character count, so it agrees
        /// with the offsets ReadChunkAsync slices by.
        /// </summary>
        public Task<SessionOpenReply> OpenAsync(string? password, CancellationToken cancellationToken = default) =>
            Task.FromResult(new SessionOpenReply(SessionOpenOutcome.Ok, 1, (uint)Encoding.UTF8.GetByteCount(FileText), false, false, "config.toml"));

        public Task<ChunkReadReply> ReadChunkAsync(uint offset, CancellationToken cancellationToken = default)
        {
            var bytes = Encoding.UTF8.GetBytes(FileText);
            // Re-encodes the current text on every call and returns up to 1024 bytes from the
            // offset; with 2500 bytes, offset 2048 yields the last 452.
            var chunk = bytes.Skip((int)offset).Take(MaxChunkBytes).ToArray();
            return Task.FromResult(new ChunkReadReply(ChunkReadOutcome.Ok, offset, (uint)bytes.Length, chunk));
        }

        public Task<UploadReply> BeginUploadAsync(uint totalBytes, CancellationToken cancellationToken = default)
        {
            _upload = new byte[totalBytes];
            return Task.FromResult(new UploadReply(UploadOutcome.Ok, 0));
        }

        public Task<UploadReply> UploadChunkAsync(uint offset, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default)
        {
            bytes.CopyTo(_upload.AsMemory((int)offset));
            // The reply carries the next expected offset, which is the end of the bytes just
            // written.
            return Task.FromResult(new UploadReply(UploadOutcome.Ok, offset + (uint)bytes.Length));
        }

        public Task<CommitReply> CommitAsync(CommitFlags flags, string? password, CancellationToken cancellationToken = default)
        {
            Commits.Add(flags);
            LastPassword = password;
            if (Replies.TryDequeue(out var outcome))
            {
                return Task.FromResult(new CommitReply(outcome, 1, string.Empty));
            }

            FileText = Encoding.UTF8.GetString(_upload);
            return Task.FromResult(new CommitReply(CommitOutcome.Ok, 2, string.Empty));
        }

        public Task<bool> HeartbeatAsync(CancellationToken cancellationToken = default) => Task.FromResult(true);

        public Task CancelAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;

        /// <summary>
        /// These throw, so a test fails at once if the store touches the autocorrect list while
        /// SupportsAutocorrectList reports false.
        /// </summary>
        public Task<AutocorrectListChunkReply> ReadAutocorrectListChunkAsync(uint offset, CancellationToken cancellationToken = default) =>
            throw new NotSupportedException();

        public Task<UploadReply> BeginAutocorrectListUploadAsync(uint totalBytes, CancellationToken cancellationToken = default) =>
            throw new NotSupportedException();

        public Task<UploadReply> UploadAutocorrectListChunkAsync(uint offset, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default) =>
            throw new NotSupportedException();
    }
}
