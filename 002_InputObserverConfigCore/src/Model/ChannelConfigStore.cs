using System.Text;
using Input.Observer.Config.Core.Autocorrect;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Shell;
using Tomlyn;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.Model;

public sealed class ChannelConfigStore : IConfigStore
{
	private readonly IConfigSessionChannel _channel;
	private readonly IConfigPasswordPrompt _passwordPrompt;
	private readonly SemaphoreSlim _gate = new(1, 1);

	private ConfigDocument? _document;
	private ConfigTomlSource? _source;
	private ConfigChangeTracker? _tracker;
	private ulong _fingerprint;
	private bool _sessionOpen;
	private bool _changedOnDiskPending;
	private bool _rejoinNeedsPassword;

	/// <summary>
	/// The commit in flight -- kept when its reply is lost, until a rejoin,
	/// where the verdict between the two can be a settled one rather than
	/// "different, ask".
	/// </summary>
	private PendingCommit? _pendingCommit;

	private ConfigConnectionState _connectionState;
	private CancellationTokenSource? _heartbeatCts;

	/// <summary>The opened file and opened list -- the revert target.</summary>
	private string? _openedText;

	private byte[]? _openedList;
	private bool _hasApplied;
	private AppThemeMode _committedTheme;

	public const int MaxConfigTransferBytes = 8 * 1024 * 1024;

	internal const uint MaxAutocorrectListBytes = 8 * 1024 * 1024;

	private static readonly UTF8Encoding StrictUtf8 = new(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: true);

	/// <summary>Tries per turn across engine restarts.</summary>
	private const int ChunkAttempts = 3;

	private Input.Observer.Config.Core.Persistence.ConfigIssueReport _engineIssues
		= Input.Observer.Config.Core.Persistence.ConfigIssueReport.Empty;

	private Input.Observer.Config.Core.Persistence.EngineIssueBaseline _issueBaseline
		= Input.Observer.Config.Core.Persistence.EngineIssueBaseline.Empty;

	public ChannelConfigStore(IConfigSessionChannel channel, IConfigPasswordPrompt passwordPrompt)
	{
		_channel = channel;
		_passwordPrompt = passwordPrompt;
	}

	public ConfigDocument Document => _document
		?? throw new InvalidOperationException("ChannelConfigStore.Document read before LoadAsync succeeded.");

	public bool IsLoaded => _document is not null;

	public int UnsavedChangeCount => _tracker?.ChangedObjectCount ?? 0;

	public ConfigTomlSource? TomlSource => _source;

	public ConfigConnectionState ConnectionState => _connectionState;

	/// <summary>
	/// What the engine reported the last time it read this file -- kind,
	/// location, fix for a file it would not read, repairs for one it did.
	/// Not a verdict on the tree the editor is showing.
	/// </summary>
	public Input.Observer.Config.Core.Persistence.ConfigIssueReport EngineIssues => _engineIssues;

	public Input.Observer.Config.Core.Persistence.ConfigIssueReport CurrentEngineIssues
		=> _document is { } document ? _issueBaseline.Current(document) : _engineIssues;

	public bool HasAppliedChanges => _hasApplied;

	public bool HasUnsavedTheme => _document is not null
		&& _document.General.General.Theme != _committedTheme;

	public event EventHandler<ConfigChangedEventArgs>? Changed;

	public event EventHandler? ConnectionStateChanged;

	public event EventHandler? EngineIssuesChanged;

	/// <summary>
	/// Takes the session and reads it once. Later reloads reopen the
	/// session; <see cref="CloseAsync"/> or <see cref="Dispose"/> give it back.
	/// </summary>
	public async Task<ConfigStoreLoadResult> LoadAsync(CancellationToken cancellationToken = default)
	{
		await _gate.WaitAsync(cancellationToken);
		try
		{
			var read = await OpenAndReadAsync(allowPrompt: true, cancellationToken);
			if (read.Result is { } stop)
				return stop;

			_document = read.Document!;
			_source = read.Source!;
			_openedText = read.Text;
			_openedList = read.List.Bytes;
			LoadList(read.List);
			_committedTheme = _document.General.General.Theme;
			// The throttle link is made on the fresh tree; a reload replaces the contents but
			// keeps this same object.
			_document.LinkWheelThrottle();
			_tracker = new ConfigChangeTracker(_document, changed => Changed?.Invoke(this, new ConfigChangedEventArgs(changed)));
			SetEngineIssues(read.Issues);
			return ConfigStoreLoadResult.Loaded;
		}
		catch (ConfigChannelUnavailableException exception)
		{
			return new ConfigStoreLoadResult(ConfigStoreLoadOutcome.Unreachable, exception.Message);
		}
		finally
		{
			_gate.Release();
		}
	}

	/// <summary>
	/// Validates staged toml, then commits it. <paramref name="overwrite"/>
	/// forces the commit past a change on disk.
	/// </summary>
	public async Task<ConfigSaveResult> SaveAsync(bool overwrite = false, bool leaveAutocorrectListUnsaved = false, CancellationToken cancellationToken = default)
	{
		if (_document is null || _tracker is null)
			return ConfigSaveResult.Failed(ConfigSaveFailure.NotLoaded, CommitOutcome.Ok);

		await _gate.WaitAsync(cancellationToken);
		try
		{
			var listEditor = _document.AutocorrectList;
			var listRevision = listEditor.Revision;
			var pendingList = listEditor.BytesToSave();
			// The size limit is enforced only for a list that would actually be staged; a
			// read-only list, or one left unsaved, never blocks the save.
			if (pendingList is not null && !leaveAutocorrectListUnsaved
				&& !listEditor.IsReadOnly && pendingList.Length > MaxAutocorrectListBytes)
				return new ConfigSaveResult(ConfigSaveOutcome.AutocorrectListTooLarge, string.Empty);

			var blocked = await CheckCommitReadyAsync(overwrite, cancellationToken);
			if (blocked is not null)
				return blocked;
			FollowListSupport();

			// Below the turns, so the box on Save agrees with the file written.
			var savedVersion = _tracker.Version;
			var theme = _document.General.General.Theme;
			var list = leaveAutocorrectListUnsaved ? null : ListToStage(pendingList);
			return await CommitAsync(ConfigTomlCodec.WriteText(_document, _source!),
				list, listRevision, savedVersion, theme, isRevert: false, overwrite,
				keepListUnsaved: pendingList is not null && list is null, cancellationToken);
		}
		catch (ConfigChannelUnavailableException exception)
		{
			SetConnectionState(ConfigConnectionState.Disconnected);
			return new ConfigSaveResult(ConfigSaveOutcome.Disconnected, exception.Message);
		}
		finally
		{
			_gate.Release();
		}
	}

	/// <summary>
	/// Restores the file as opened and rewrites it unless there is nothing to
	/// revert (<paramref name="closing"/>). The authored tree is replaced with
	/// the opened parse rather than patched, so a key the editor lost comes
	/// back; the COMMITTED theme carries over, not the opened parse's, so the
	/// window keeps what the engine is applying.
	/// </summary>
	public async Task<ConfigSaveResult> DiscardAsync(bool overwrite = false, bool closing = false, CancellationToken cancellationToken = default)
	{
		if (_document is null || _tracker is null || _openedText is null)
			return ConfigSaveResult.Failed(ConfigSaveFailure.NotLoaded, CommitOutcome.Ok);

		await _gate.WaitAsync(cancellationToken);
		try
		{
			var result = ConfigSaveResult.Saved;
			// A rewrite is needed only when something was applied or the theme differs from the
			// committed one; otherwise a close sends nothing.
			var needsRewrite = _hasApplied || HasUnsavedTheme;
			if (!closing || needsRewrite)
			{
				var openedSource = new ConfigTomlSource();
				var opened = ConfigTomlCodec.Read(_openedText, openedSource);
				// The committed theme replaces the opened file's theme before the rewrite.
				opened.General.General.Theme = _document.General.General.Theme;
				if (needsRewrite)
				{
					var blocked = await CheckCommitReadyAsync(overwrite, cancellationToken);
					if (blocked is not null)
						return blocked;
					FollowListSupport();

					// The opened list is restaged only when it differs from the saved bytes, so an
					// unchanged list costs no upload.
					var list = _openedList is not null
						&& !_openedList.AsSpan().SequenceEqual(_document.AutocorrectList.SavedBytes)
							? ListToStage(_openedList)
							: null;
					result = await CommitAsync(ConfigTomlCodec.WriteText(opened, openedSource),
						list, _document.AutocorrectList.Revision, _tracker.Version, opened.General.General.Theme,
						isRevert: true, overwrite, keepListUnsaved: false, cancellationToken);
					// If the commit does not save, the revert stops here and the tree is left as
					// the user had it.
					if (result.Outcome is not (ConfigSaveOutcome.Saved or ConfigSaveOutcome.SavedNotApplied))
						return result;
				}

				if (closing)
					return result;

				ConfigDocumentContent.ReplaceContents(_document, opened);
				if (_openedList is not null)
				{
					// Load resets the list's availability, so the current value is kept and put
					// back afterwards.
					var availability = _document.AutocorrectList.Availability;
					_document.AutocorrectList.Load(_openedList);
					_document.AutocorrectList.SetAvailability(availability);
				}
				_source = openedSource;
				_issueBaseline = new Input.Observer.Config.Core.Persistence.EngineIssueBaseline(_engineIssues, _document);
				_tracker.ClearChanges();
				Changed?.Invoke(this, new ConfigChangedEventArgs(_document));
			}
			return result;
		}
		catch (ConfigChannelUnavailableException exception)
		{
			SetConnectionState(ConfigConnectionState.Disconnected);
			return new ConfigSaveResult(ConfigSaveOutcome.Disconnected, exception.Message);
		}
		finally
		{
			_gate.Release();
		}
	}

	/// <summary>
	/// The commit's two blocking asks, before any turn: a session to commit on,
	/// and no unanswered change on disk unless the commit overwrites it.
	/// </summary>
	private async Task<ConfigSaveResult?> CheckCommitReadyAsync(bool overwrite, CancellationToken cancellationToken)
	{
		if (!await EnsureSessionAsync(allowPrompt: true, cancellationToken))
			return new ConfigSaveResult(ConfigSaveOutcome.PasswordCancelled, string.Empty);
		if (_changedOnDiskPending && !overwrite)
			return new ConfigSaveResult(ConfigSaveOutcome.ChangedOnDisk, string.Empty);
		return null;
	}

	/// <summary>
	/// Whether a commit stages a list. A read-only list, or an engine without
	/// the list verbs, stages nothing without failing the save.
	/// </summary>
	private byte[]? ListToStage(byte[]? bytes)
		=> bytes is not null && !_document!.AutocorrectList.IsReadOnly && _channel.SupportsAutocorrectList
			? bytes
			: null;

	/// <summary>
	/// An engine found without the list verbs turns an available list into
	/// one the engine is too old for.
	/// </summary>
	private void FollowListSupport()
	{
		var list = _document!.AutocorrectList;
		if (!_channel.SupportsAutocorrectList
			&& list.Availability == AutocorrectListAvailability.Available)
			list.SetAvailability(AutocorrectListAvailability.EngineTooOld);
	}

	private async Task<ConfigSaveResult> CommitAsync(string text, byte[]? list, long listRevision, long version, AppThemeMode theme, bool isRevert, bool overwrite, bool keepListUnsaved, CancellationToken cancellationToken)
	{
		if (!await UploadAsync(StrictUtf8.GetBytes(text), cancellationToken)
			|| (list is not null && !await UploadListAsync(list, cancellationToken)))
			return ConfigSaveResult.Failed(ConfigSaveFailure.UploadRefused, CommitOutcome.Ok);

		// Every commit asks the engine to apply the file live; Force is added only when the
		// caller chose to overwrite a change on disk.
		var flags = CommitFlags.ApplyLive
			| (overwrite ? CommitFlags.Force : CommitFlags.None);
		string? password = null;

		while (true)
		{
			// The commit is recorded before the call so that, if the reply is lost to a dropped
			// channel, the next rejoin can recognise the result on disk as this editor's own save.
			_pendingCommit = new PendingCommit(version, text, list, listRevision, theme, isRevert, keepListUnsaved);
			var reply = await _channel.CommitAsync(flags, password, cancellationToken);
			// It is cleared after any reply arrives, because a reply, whatever its outcome,
			// settles the commit without help from a rejoin.
			_pendingCommit = null;
			switch (reply.Outcome)
			{
				case CommitOutcome.Ok:
				case CommitOutcome.SavedApplyTimedOut:
					_fingerprint = reply.Fingerprint;
					if (list is not null)
						_document!.AutocorrectList.MarkSaved(list, listRevision);
					_changedOnDiskPending = false;
					_committedTheme = theme;
					// A successful revert leaves nothing applied, so a later close does not need
					// to rewrite the file.
					_hasApplied = !isRevert;
					var outcome = reply.Outcome == CommitOutcome.Ok
						? ConfigSaveOutcome.Saved
						: ConfigSaveOutcome.SavedNotApplied;
					if (isRevert)
					{
						// Reporting only: the revert's text is already the
						// opened shape, so nothing is reloaded.
						SetEngineIssues(reply.Issues);
						return new ConfigSaveResult(outcome, string.Empty) { Issues = reply.Issues };
					}
					// Only changes up to the saved version are cleared, so edits made while the
					// commit was in flight stay dirty.
					_tracker!.ClearChangesUpTo(version, keepListUnsaved ? _document!.AutocorrectList : null);
					Changed?.Invoke(this, new ConfigChangedEventArgs(_document!));
					// Issues lands once the attempt settles -- held across the
					// reload, which would otherwise answer for a report that
					// never described the file it read.
					SetEngineIssues(reply.Issues);

					// A reply carrying repairs or flags reloads the file the
					// engine actually kept, as long as no edit came in since.
					var repaired = reply.Issues.Repairs.Count > 0 || reply.ReplyFlags != 0;
					var reloaded = false;
					var reloadSkipped = false;
					if (repaired)
					{
						// The reload runs only when no edit arrived since the save and the list
						// was not left unsaved; a reload would otherwise wipe those edits.
						if (_tracker!.Version == version && !keepListUnsaved)
						{
							try
							{
								var reloadResult = await ReloadCoreAsync(keepIssues: true, cancellationToken);
								reloaded = reloadResult == ConfigReloadResult.Reloaded;
							}
							catch (ConfigChannelUnavailableException)
							{
								SetConnectionState(ConfigConnectionState.Disconnected);
							}
						}
						// A repair that could not be reloaded, whether skipped or failed, is
						// reported so the caller knows the tree differs from the file the engine
						// kept.
						reloadSkipped = !reloaded;
					}
					return new ConfigSaveResult(outcome, string.Empty) { Issues = reply.Issues, Reloaded = reloaded, ReloadSkipped = reloadSkipped };
				case CommitOutcome.ValidateFailed:
					return new ConfigSaveResult(ConfigSaveOutcome.Invalid, reply.Detail);
				case CommitOutcome.ConfigChangedOnDisk:
					_changedOnDiskPending = true;
					return new ConfigSaveResult(ConfigSaveOutcome.ChangedOnDisk, string.Empty);
				case CommitOutcome.NeedsPassword:
				case CommitOutcome.WrongPassword:
					// The password is re-asked on every NeedsPassword or WrongPassword reply, and
					// the loop continues until it succeeds or the user cancels.
					password = await _passwordPrompt.PromptAsync(
						reply.Outcome == CommitOutcome.NeedsPassword
							? ConfigPasswordPromptReason.SaveRequired
							: ConfigPasswordPromptReason.SaveWrongPassword);
					if (password is null)
						return new ConfigSaveResult(ConfigSaveOutcome.PasswordCancelled, string.Empty);
					continue;
				default:
					return ConfigSaveResult.Failed(ConfigSaveFailure.EngineRefused, reply.Outcome);
			}
		}
	}

	/// <summary>Validate-only: proves staged toml commits, touches nothing.</summary>
	public async Task<CommitReply> ValidateAsync(string configToml, CancellationToken cancellationToken = default)
	{
		await _gate.WaitAsync(cancellationToken);
		try
		{
			bool sessionReady;
			bool uploaded;
			CommitReply? reply;
			try
			{
				sessionReady = await EnsureSessionAsync(allowPrompt: true, cancellationToken);
				// A cancelled prompt or a refused upload is raised as an unavailable channel once
				// the gate logic finishes, so the caller gets no reply object in those cases.
				uploaded = sessionReady && await UploadAsync(StrictUtf8.GetBytes(configToml), cancellationToken);
				reply = uploaded
					? await _channel.CommitAsync(CommitFlags.ValidateOnly, null, cancellationToken)
					: null;
			}
			catch (ConfigChannelUnavailableException)
			{
				SetConnectionState(ConfigConnectionState.Disconnected);
				throw;
			}
			if (!sessionReady)
				throw new ConfigChannelUnavailableException("The config password prompt was cancelled.");
			if (!uploaded)
				throw new ConfigChannelUnavailableException("The engine refused the upload.");
			return reply!;
		}
		finally
		{
			_gate.Release();
		}
	}

	/// <summary>
	/// Re-reads the file INTO the authored tree -- the window keeps its tree
	/// object across reloads. Not a dirty edit, so it does not move the
	/// tracker's version.
	/// </summary>
	public async Task<ConfigReloadResult> ReloadAsync(CancellationToken cancellationToken = default)
	{
		if (_document is null || _tracker is null)
			return ConfigReloadResult.Failed;

		await _gate.WaitAsync(cancellationToken);
		try
		{
			return await ReloadCoreAsync(keepIssues: false, cancellationToken);
		}
		catch (ConfigChannelUnavailableException)
		{
			SetConnectionState(ConfigConnectionState.Disconnected);
			return ConfigReloadResult.Disconnected;
		}
		finally
		{
			_gate.Release();
		}
	}

	private async Task<ConfigReloadResult> ReloadCoreAsync(bool keepIssues, CancellationToken cancellationToken)
	{
		// The held session is given back first, because the open that follows would otherwise
		// receive AlreadyOpen.
		if (_sessionOpen)
		{
			await _channel.CancelAsync(cancellationToken);
			_sessionOpen = false;
		}
		var read = await OpenAndReadAsync(allowPrompt: true, cancellationToken);
		if (read.Result is { } stop)
			return stop.Outcome == ConfigStoreLoadOutcome.PasswordCancelled
				? ConfigReloadResult.PasswordCancelled
				: ConfigReloadResult.Failed;

		// The committed theme follows the file, while the window keeps the theme it is showing, so
		// an unsaved theme choice survives the reload.
		_committedTheme = read.Document!.General.General.Theme;
		read.Document.General.General.Theme = _document!.General.General.Theme;
		ConfigDocumentContent.ReplaceContents(_document, read.Document);
		_document.General.EffectiveConfig = read.Document.General.EffectiveConfig;
		_source = read.Source!;
		LoadList(read.List);
		// Apply wrote the file it just committed; keep reverting to the text
		// Load first saw until something has been saved through the editor.
		if (!_hasApplied)
		{
			_openedText = read.Text;
			_openedList = read.List.Bytes;
		}
		else if (_openedList is null)
		{
			_openedList = read.List.Bytes;
		}
		_changedOnDiskPending = false;
		// A reload replaces the state a lost reply would have settled against, so the pending
		// commit is dropped.
		_pendingCommit = null;
		_tracker!.ClearChanges();
		if (keepIssues)
			// Refresh against the new tree, empty report and all: a reload that
			// retired the last ERROR must read as retired, stripe included.
			_issueBaseline = new Input.Observer.Config.Core.Persistence.EngineIssueBaseline(_engineIssues, _document);
		Changed?.Invoke(this, new ConfigChangedEventArgs(_document));
		if (!keepIssues)
			SetEngineIssues(read.Issues);
		return ConfigReloadResult.Reloaded;
	}

	private void SetEngineIssues(Input.Observer.Config.Core.Persistence.ConfigIssueReport issues)
	{
		_issueBaseline = new Input.Observer.Config.Core.Persistence.EngineIssueBaseline(issues, _document);
		// Two empty reports are treated as equal so listeners are not notified for a change that
		// is not there; the baseline is still rebuilt against the current tree.
		if (ReferenceEquals(_engineIssues, issues)
			|| (_engineIssues.IsEmpty && issues.IsEmpty))
			return;
		_engineIssues = issues;
		EngineIssuesChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>Gives the session back so the engine returns to idle.</summary>
	public async Task CloseAsync(CancellationToken cancellationToken = default)
	{
		StopHeartbeat();
		await _gate.WaitAsync(cancellationToken);
		try
		{
			if (_sessionOpen)
			{
				// The flag is cleared before the cancel call, so a channel failure still leaves
				// the session marked closed.
				_sessionOpen = false;
				await _channel.CancelAsync(cancellationToken);
			}
		}
		catch (ConfigChannelUnavailableException)
		{
			// An engine that just died already gave the lock back.
		}
		finally
		{
			_gate.Release();
		}
	}

	/// <summary>
	/// Starts the liveness task. The engine re-arms its deadline on any verb,
	/// heartbeat included.
	/// </summary>
	public void StartHeartbeat(TimeSpan interval)
	{
		StopHeartbeat();
		_heartbeatCts = new CancellationTokenSource();
		_ = RunHeartbeatAsync(interval, _heartbeatCts.Token);
	}

	public void StopHeartbeat()
	{
		_heartbeatCts?.Cancel();
		_heartbeatCts?.Dispose();
		_heartbeatCts = null;
	}

	/// <summary>
	/// Pulses once: the liveness verb when idle, and a rejoin when the engine's
	/// deadline lapsed the session between pulses.
	/// </summary>
	public async Task PulseAsync(CancellationToken cancellationToken = default)
	{
		// A zero timeout skips the pulse whenever another operation holds the gate; that
		// operation's own verbs have already renewed the engine's deadline.
		if (_document is null || !await _gate.WaitAsync(0, cancellationToken))
			return;

		try
		{
			if (_sessionOpen && !await _channel.HeartbeatAsync(cancellationToken))
				_sessionOpen = false;

			// A rejoin that needs a password is not retried by later pulses;
			// the next prompted open clears the flag.
			if (!_sessionOpen && !_rejoinNeedsPassword)
				_rejoinNeedsPassword = !await EnsureSessionAsync(allowPrompt: false, cancellationToken);

			// Connected is set even when a rejoin needs a password, because the engine itself did
			// reply.
			SetConnectionState(ConfigConnectionState.Connected);
		}
		catch (ConfigChannelUnavailableException)
		{
			SetConnectionState(ConfigConnectionState.Disconnected);
		}
		finally
		{
			_gate.Release();
		}
	}

	public void Dispose()
	{
		StopHeartbeat();
		_tracker?.Dispose();
		_gate.Dispose();
	}

	private async Task RunHeartbeatAsync(TimeSpan interval, CancellationToken cancellationToken)
	{
		using var timer = new PeriodicTimer(interval);
		try
		{
			while (await timer.WaitForNextTickAsync(cancellationToken))
				await PulseAsync(cancellationToken);
		}
		catch (OperationCanceledException)
		{
		}
	}

	/// <summary>
	/// Takes the session if none is held, and folds the open into the seen
	/// state: a fingerprint or list that moved since the last commit marks the
	/// file changed on disk, unless it is the lost reply of this editor's own
	/// commit.
	/// </summary>
	private async Task<bool> EnsureSessionAsync(bool allowPrompt, CancellationToken cancellationToken)
	{
		if (_sessionOpen)
			return true;

		var opened = await OpenSessionAsync(allowPrompt, cancellationToken);
		if (opened is null)
			return false;
		if (opened.Outcome != SessionOpenOutcome.Ok)
			throw new ConfigChannelUnavailableException($"The engine refused to reopen the settings session ({opened.Outcome}).");

		var snapshot = await ReadSnapshotAsync(opened.SnapshotBytes, cancellationToken);
		var listRead = await ReadListSnapshotAsync(cancellationToken);
		// The pending commit is consumed on every rejoin, so a stale one cannot settle a later,
		// unrelated change.
		var pending = _pendingCommit;
		_pendingCommit = null;
		// With no document yet loaded, the list is not compared, so a first open never reports a
		// change on disk.
		var listChanged = _document is not null && RejoinList(listRead);
		if (opened.Fingerprint != _fingerprint || listChanged)
		{
			// The change is settled as this editor's own only when the fingerprint moved, the
			// snapshot matches the pending text, and the list agrees: the staged bytes if a list
			// was sent, or no list change otherwise.
			if (pending is not null
				&& opened.Fingerprint != _fingerprint
				&& IsPendingCommitOnDisk(pending, snapshot)
				&& (pending.List is not null
					? listRead.Bytes?.SequenceEqual(pending.List) == true
					: !listChanged))
			{
				// A commit whose reply was lost reads back as a foreign
				// change; settling it keeps the save.
				SettlePendingCommit(pending, opened.Fingerprint);
				return true;
			}
			// Any other movement in the fingerprint or the list blocks the next commit until the
			// user overwrites or reloads.
			_changedOnDiskPending = true;
		}
		return true;
	}

	/// <summary>
	/// List bytes become the saved snapshot when read, or a placeholder when
	/// they are not.
	/// </summary>
	private void LoadList(ListSnapshot snapshot)
	{
		if (snapshot.Bytes is { } bytes)
			_document!.AutocorrectList.Load(bytes);
		else
			_document!.AutocorrectList.MarkUnavailable(snapshot.Availability);
	}

	/// <summary>
	/// Folds an open's list verdict into the seen state and returns whether the
	/// list changed on disk. With no file loaded, the read becomes the saved
	/// list (and the revert target if none was held) and counts as no change.
	/// Otherwise a readable list changed when its bytes differ from the saved
	/// ones, and an unreadable one when it was readable before.
	/// </summary>
	private bool RejoinList(ListSnapshot snapshot)
	{
		var list = _document!.AutocorrectList;
		if (!list.HasFile)
		{
			// The first readable list is taken as the revert target only if none is held yet; an
			// earlier target is never replaced here.
			if (snapshot.Bytes is { } agreed && _openedList is null)
				_openedList = agreed;
			LoadList(snapshot);
			return false;
		}

		var previous = list.Availability;
		// The new availability is stored before the comparison, so the previous value is saved
		// first to detect a list that has just become unreadable.
		list.SetAvailability(snapshot.Availability);
		return snapshot.Availability switch
		{
			AutocorrectListAvailability.Available
				=> !snapshot.Bytes!.AsSpan().SequenceEqual(list.SavedBytes),
			AutocorrectListAvailability.Unreadable => previous == AutocorrectListAvailability.Available,
			_ => false,
		};
	}

	/// <summary>
	/// Whether the engine's snapshot holds the pending commit's text, compared
	/// after both are read and written back through the codec, so formatting
	/// and comments do not count.
	/// </summary>
	private static bool IsPendingCommitOnDisk(PendingCommit pending, byte[] snapshot)
	{
		TomlTable Normalize(string text)
		{
			var source = new ConfigTomlSource();
			return ConfigTomlCodec.Write(ConfigTomlCodec.Read(text, source), source);
		}

		try
		{
			// Both sides go through the same read and write path, so only differences in content
			// decide the match; any parse or decode failure counts as no match.
			return TomlNodes.SameContent(Normalize(StrictUtf8.GetString(snapshot)), Normalize(pending.Text));
		}
		catch (Exception exception) when (exception is DecoderFallbackException or TomlException or FormatException or InvalidOperationException)
		{
			return false;
		}
	}

	private void SettlePendingCommit(PendingCommit pending, ulong fingerprint)
	{
		_fingerprint = fingerprint;
		_changedOnDiskPending = false;
		_committedTheme = pending.Theme;
		_hasApplied = !pending.IsRevert;
		if (pending.List is not null)
			_document!.AutocorrectList.MarkSaved(pending.List, pending.ListRevision);
		if (!pending.IsRevert)
			_tracker!.ClearChangesUpTo(pending.Version, pending.KeepListUnsaved ? _document!.AutocorrectList : null);
		Changed?.Invoke(this, new ConfigChangedEventArgs(_document!));
	}

	/// <summary>Open, take the snapshot, read it back whole.</summary>
	private async Task<ReadOutcome> OpenAndReadAsync(bool allowPrompt, CancellationToken cancellationToken)
	{
		var opened = await OpenSessionAsync(allowPrompt, cancellationToken);
		if (opened is null)
			return new ReadOutcome(new ConfigStoreLoadResult(ConfigStoreLoadOutcome.PasswordCancelled, string.Empty));
		if (opened.Outcome != SessionOpenOutcome.Ok)
			return new ReadOutcome(new ConfigStoreLoadResult(ConfigStoreLoadOutcome.Refused, opened.Outcome.ToString(), opened.Outcome));

		var snapshot = await ReadSnapshotAsync(opened.SnapshotBytes, cancellationToken);
		string text;
		try
		{
			text = StrictUtf8.GetString(snapshot);
		}
		catch (DecoderFallbackException exception)
		{
			return new ReadOutcome(new ConfigStoreLoadResult(ConfigStoreLoadOutcome.Unreadable, exception.Message));
		}

		ConfigDocument document;
		var source = new ConfigTomlSource();
		try
		{
			document = ConfigTomlCodec.Read(text, source, new EffectiveConfigInfo
			{
				Path = opened.ConfigPath,
				IsRedirected = opened.Redirected,
				IsEncrypted = opened.Encrypted,
			});
		}
		catch (Exception exception) when (exception is TomlException or FormatException or InvalidOperationException)
		{
			return new ReadOutcome(new ConfigStoreLoadResult(ConfigStoreLoadOutcome.Unreadable, exception.Message));
		}

		var list = await ReadListSnapshotAsync(cancellationToken);
		// The fingerprint is recorded only after a full, parsed read, so a failed load leaves the
		// earlier value in place.
		_fingerprint = opened.Fingerprint;
		return new ReadOutcome(Result: null, document, source, opened.Issues, text, list);
	}

	/// <summary>
	/// The list as its own session read. A snapshot released before the first
	/// chunk reads as <see cref="AutocorrectListAvailability.Unreadable"/>; any
	/// other failed read throws.
	/// </summary>
	private async Task<ListSnapshot> ReadListSnapshotAsync(CancellationToken cancellationToken)
	{
		if (!_channel.SupportsAutocorrectList)
			return new ListSnapshot(AutocorrectListAvailability.EngineTooOld, null);

		byte[]? bytes = null;
		uint offset = 0;
		do
		{
			var read = await WithRetriesAsync(() => _channel.ReadAutocorrectListChunkAsync(offset, cancellationToken));
			// Only a release reported at offset zero, before any bytes arrived, counts as an
			// unreadable list; a release partway through a read throws like any other failed
			// chunk.
			if (bytes is null && read.Outcome == ChunkReadOutcome.SnapshotReleased && read.Offset == offset)
				return new ListSnapshot(AutocorrectListAvailability.Unreadable, null);
			// The first chunk fixes the total; a later chunk naming a different total means the
			// list changed mid-read, so the whole read fails rather than mixing two versions.
			if (read.Outcome != ChunkReadOutcome.Ok || read.Offset != offset || read.Total > MaxAutocorrectListBytes
				|| (bytes is not null && read.Total != (ulong)bytes.Length))
				throw new ConfigChannelUnavailableException($"Autocorrect list read failed at offset {offset} ({read.Outcome}).");
			// The buffer is sized from the first chunk's total, which has already been checked
			// against the 8 MiB cap, so the cast to int cannot overflow.
			bytes ??= new byte[(int)read.Total];
			// The length check runs after the buffer exists, so a chunk longer than the bytes
			// remaining, or an empty chunk before the end, is refused before the copy.
			if (read.Bytes.Length > bytes.Length - offset || (read.Bytes.Length == 0 && offset < bytes.Length))
				throw new ConfigChannelUnavailableException($"Autocorrect list read failed at offset {offset} (bad length).");
			read.Bytes.CopyTo(bytes.AsMemory((int)offset, read.Bytes.Length));
			offset += (uint)read.Bytes.Length;
		}
		while (offset < bytes.Length);

		return new ListSnapshot(AutocorrectListAvailability.Available, bytes);
	}

	/// <summary>
	/// Open, answering NEEDS_PASSWORD / WRONG_PASSWORD by prompting when
	/// allowed (null when cancelled), and reclaiming an ALREADY_OPEN lock this
	/// connection abandoned: an open without its close window means the close
	/// was lost, never that the connection holds a lock.
	/// </summary>
	private async Task<SessionOpenReply?> OpenSessionAsync(bool allowPrompt, CancellationToken cancellationToken)
	{
		string? password = null;
		var cancelledStale = false;
		while (true)
		{
			var reply = await _channel.OpenAsync(password, cancellationToken);
			switch (reply.Outcome)
			{
				case SessionOpenOutcome.Ok:
					_sessionOpen = true;
					_rejoinNeedsPassword = false;
					return reply;
				// An AlreadyOpen reply is cancelled and retried only once; a second AlreadyOpen
				// falls through to the default case and is returned as a failure.
				case SessionOpenOutcome.AlreadyOpen when !cancelledStale:
					cancelledStale = true;
					await _channel.CancelAsync(cancellationToken);
					continue;
				case SessionOpenOutcome.NeedsPassword:
				case SessionOpenOutcome.WrongPassword:
					// A background open never prompts and returns null, and the heartbeat keeps
					// that result in _rejoinNeedsPassword.
					if (!allowPrompt)
						return null;
					password = await _passwordPrompt.PromptAsync(reply.Outcome == SessionOpenOutcome.NeedsPassword
						? ConfigPasswordPromptReason.OpenRequired
						: ConfigPasswordPromptReason.OpenWrongPassword);
					if (password is null)
						return null;
					continue;
				default:
					return reply;
			}
		}
	}

	/// <summary>Straight chunks to Total; ok:false is loud.</summary>
	private async Task<byte[]> ReadSnapshotAsync(uint total, CancellationToken cancellationToken)
	{
		// The snapshot size is capped with the list's limit, which matches MaxConfigTransferBytes
		// at 8 MiB; checking before allocating keeps an oversized reply from allocating a huge
		// buffer.
		if (total > MaxAutocorrectListBytes)
			throw new ConfigChannelUnavailableException($"Snapshot size {total} is over the transfer cap.");

		var bytes = new byte[(int)total];
		uint offset = 0;
		do
		{
			var chunk = await WithRetriesAsync(() => _channel.ReadChunkAsync(offset, cancellationToken));
			// Every chunk must land at the expected offset, repeat the same total, fit the room
			// left and be non-empty while short; a zero-length chunk before the end would
			// otherwise loop forever.
			if (chunk.Outcome != ChunkReadOutcome.Ok || chunk.Offset != offset || chunk.Total != total
				|| chunk.Bytes.Length > total - offset || (chunk.Bytes.Length == 0 && offset < total))
				throw new ConfigChannelUnavailableException($"Snapshot read failed at offset {offset} ({chunk.Outcome}).");
			chunk.Bytes.CopyTo(bytes.AsMemory((int)offset, chunk.Bytes.Length));
			offset += (uint)chunk.Bytes.Length;
		}
		while (offset < total);
		return bytes;
	}

	/// <summary>
	/// Begins an upload of the whole size, then sends chunks from wherever the
	/// engine's acknowledged count stands.
	/// </summary>
	private Task<bool> UploadAsync(byte[] bytes, CancellationToken cancellationToken)
		=> UploadAsync(bytes, _channel.BeginUploadAsync, _channel.UploadChunkAsync, cancellationToken);

	private Task<bool> UploadListAsync(byte[] bytes, CancellationToken cancellationToken)
		=> bytes.Length > MaxAutocorrectListBytes
			? Task.FromResult(false)
			: UploadAsync(bytes, _channel.BeginAutocorrectListUploadAsync, _channel.UploadAutocorrectListChunkAsync, cancellationToken);

	private async Task<bool> UploadAsync(byte[] bytes, Func<uint, CancellationToken, Task<UploadReply>> beginUpload, Func<uint, ReadOnlyMemory<byte>, CancellationToken, Task<UploadReply>> uploadChunk, CancellationToken cancellationToken)
	{
		var begin = await WithRetriesAsync(() => beginUpload((uint)bytes.Length, cancellationToken));
		if (begin.Outcome != UploadOutcome.Ok)
			return false;

		uint sent = 0;
		while (sent < bytes.Length)
		{
			// Each chunk is at most MaxChunkBytes; for example, a 10,000-byte file with 4,096-byte
			// chunks goes out as 4,096, 4,096 and 1,808.
			var length = Math.Min(_channel.MaxChunkBytes, bytes.Length - (int)sent);
			var chunkOffset = sent;
			var reply = await WithRetriesAsync(() => uploadChunk(chunkOffset, bytes.AsMemory((int)chunkOffset, length), cancellationToken));
			// An out-of-sequence reply is accepted because the send resumes from the engine's
			// acknowledged count rather than from the local offset; a count past the end is
			// refused.
			if (reply.Outcome is not (UploadOutcome.Ok or UploadOutcome.OutOfSequence)
				|| reply.BytesReceived > (uint)bytes.Length)
				return false;
			// The cursor jumps to whatever the engine acknowledged, so a chunk repeated after a
			// retry is not sent twice.
			sent = reply.BytesReceived;
		}
		return true;
	}

	/// <summary>
	/// Retries a whole turn across engine restarts, up to
	/// <see cref="ChunkAttempts"/> tries.
	/// </summary>
	private static async Task<T> WithRetriesAsync<T>(Func<Task<T>> turn)
	{
		// A failure on the last attempt is not caught, so the third
		// ConfigChannelUnavailableException reaches the caller; any other exception escapes on the
		// first try.
		for (int attempt = 1; ; attempt++)
		{
			try
			{
				return await turn();
			}
			catch (ConfigChannelUnavailableException) when (attempt < ChunkAttempts)
			{
			}
		}
	}

	private void SetConnectionState(ConfigConnectionState state)
	{
		if (_connectionState == state)
			return;
		_connectionState = state;
		ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
	}

	private sealed record PendingCommit(long Version, string Text, byte[]? List, long ListRevision, AppThemeMode Theme, bool IsRevert, bool KeepListUnsaved);

	private sealed record ListSnapshot(AutocorrectListAvailability Availability, byte[]? Bytes);

	private sealed record ReadOutcome(ConfigStoreLoadResult? Result, ConfigDocument? Document = null, ConfigTomlSource? Source = null, Input.Observer.Config.Core.Persistence.ConfigIssueReport? OpenIssues = null, string? Text = null, ListSnapshot? ListRead = null)
	{
		public Input.Observer.Config.Core.Persistence.ConfigIssueReport Issues => OpenIssues ?? Input.Observer.Config.Core.Persistence.ConfigIssueReport.Empty;

		/// <summary>
		/// The list read, or a placeholder one the engine is too old for when
		/// none was taken.
		/// </summary>
		public ListSnapshot List => ListRead ?? new ListSnapshot(AutocorrectListAvailability.EngineTooOld, null);
	}
}
