using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Profiles;
using Input.Observer.Config.Core.Recorder;
using Input.Observer.Config.Core.Sandbox;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.UI.ConfigPipe;

/// <summary>
/// The app's channel to the engine instance it launched -- the client half
/// of the same-user mutex + shared-memory channel the engine hosts. Every
/// method handshakes itself first.
/// </summary>
public static class ConfigPipeClient
{
	/// <summary>
	/// Base of the four kernel object names that ObjectName builds, for example
	/// "Local\InputObserver.ConfigControl.Mutex" for the channel mutex.
	/// </summary>
	private const string ChannelName = "InputObserver.ConfigControl";
	/// <summary>
	/// Five seconds. SendAndReceiveCore always uses it as the wait for the channel mutex, and it is
	/// the response wait for every command that passes no longer timeout.
	/// </summary>
	private const int WaitTimeoutMs = 5000;
	/// <summary>
	/// Response wait for AddPluginAsync only, four times the default wait.
	/// </summary>
	private const int AddPluginTimeoutMs = 20000;
	/// <summary>
	/// Bit value 1 of the one-byte flag field in each ListPluginsAsync record; the six flags below
	/// take the bit values 2 through 64.
	/// </summary>
	private const byte PluginFlagEnabled = 1;
	private const byte PluginFlagAutoDisabled = 2;
	private const byte PluginFlagHealthy = 4;
	private const byte PluginFlagStarting = 8;
	private const byte PluginFlagAllowEngineCallbacks = 16;
	private const byte PluginFlagStoppedByPlugin = 32;
	private const byte PluginFlagDormant = 64;
	/// <summary>
	/// Twelve-second response wait shared by OpenPluginSettingsAsync, both preview starts,
	/// StartStyleDemoAsync and PluginSettingsAsync.
	/// </summary>
	private const int PluginLaunchOnDemandTimeoutMs = 12000;
	/// <summary>
	/// Lowest version offered in the handshake. It is also the version field of the handshake frame
	/// itself, and the floor stamped into command frames before any version is negotiated.
	/// </summary>
	private const ushort ProtocolMinVersion = 1;

	/// The highest protocol version this client offers.
	private const ushort ProtocolMaxVersion = 3;
	/// <summary>
	/// The autocorrect-list read, upload and status commands need a negotiated version of at least
	/// 2. ProtocolMaxVersion, 3, gates the plugin-events and purchase commands.
	/// </summary>
	private const ushort AutocorrectListProtocolVersion = 2;

	/// <summary>
	/// The largest autocorrect list this client uploads or accepts.
	/// </summary>
	public const uint MaxAutocorrectListBytes = 8 * 1024 * 1024;

	/// Set only from inside <see cref="HandshakeAsync"/>.
	private static int _negotiatedVersion;

	/// <summary>
	/// Cap on a whole frame, 28-byte header plus payload, in both directions. A request payload
	/// above 32740 bytes is refused before anything is written, and a response whose length prefix
	/// exceeds the cap is rejected.
	/// </summary>
	private const uint MaxConfigMessageBytes = 32768u;
	/// <summary>
	/// The region starts with five 32-bit fields: layout version, request slot offset, request slot
	/// capacity, response slot offset and response slot capacity.
	/// </summary>
	private const int RegionHeaderBytes = 20;
	/// <summary>
	/// SendAndReceiveCore accepts only this value in the first region field; any other value aborts
	/// the call before the slots are touched.
	/// </summary>
	private const uint RegionHeaderLayoutVersion = 1u;
	/// <summary>
	/// Frame header layout: u32 payload length at 0, u16 message type at 4, u16 protocol version at
	/// 6, 16-byte session token at 8, and u32 request id at 24.
	/// </summary>
	private const int MessageHeaderBytes = 28;
	/// <summary>
	/// The request id is also the slot stamp. The writer stores it last and the reader matches on
	/// it, both at this offset inside the frame.
	/// </summary>
	private const int RequestIdOffset = 24;
	public const int MaxSessionChunkBytes = 32640;
	/// <summary>
	/// This cap and the other character caps are passed as the maximum length to WriteString or
	/// ReadString for the matching field.
	/// </summary>
	private const int MaxSessionPasswordChars = 128;
	private const int MaxSessionPathChars = 1024;
	private const int MaxSessionDetailChars = 2048;
	private const int MaxProfileIdChars = 128;
	/// <summary>
	/// Bits of the flags byte in the OpenSessionAsync reply: value 1 sets the encrypted result and
	/// value 2 sets the redirected result.
	/// </summary>
	private const byte SessionFlagEncrypted = 1;
	private const byte SessionFlagRedirected = 2;
	/// <summary>
	/// Bit value 1 of the flags byte in the GetMacroRecordingStateAsync reply; it sets the
	/// temporary-recording result.
	/// </summary>
	private const byte RecordingFlagTemporary = 1;
	private const int CommitTimeoutMs = 60000;  // a save waits out a busy editor
	/// <summary>
	/// Sixty-second response wait shared by the set, change, remove and reconcile password
	/// commands, license activation and the password-cache setting.
	/// </summary>
	private const int PasswordOperationTimeoutMs = 60000;
	/// <summary>
	/// Counter behind NextRequestId. It is advanced only through Interlocked.Increment, so
	/// concurrent callers receive distinct ids.
	/// </summary>
	private static int _lastRequestId;
	private const int PluginIdChars = 40;
	private const int PluginDisplayNameChars = 128;
	private const int PluginExePathChars = 260;
	/// <summary>
	/// ListPluginsAsync rejects a reply that claims more plugin records than this.
	/// </summary>
	private const int MaxPluginsPerListResponse = 32;
	/// <summary>
	/// AddPluginAsync rejects a reply that names more colliding plugins than this.
	/// </summary>
	private const int MaxCollidingPluginNames = 4;
	private const int PluginBuiltinPrefixChars = 16;
	private const int PluginEngineKeyChars = 16;
	private const int PluginCultureChars = 85;
	/// <summary>
	/// Entry ceiling for catalogs: firstEntry must be below 256, and the reply's total and page
	/// counts may not exceed 256.
	/// </summary>
	private const int PluginCatalogMaxEntries = 256;
	private const int PluginBuiltinNameChars = 64;
	private const int PluginParamNameChars = 32;
	/// <summary>
	/// A catalog builtin may declare at most 16 parameters; a higher argument count rejects the
	/// whole page.
	/// </summary>
	private const int PluginMaxParams = 16;
	private const int PluginDescriptionChars = 1024;
	private const int PluginSignatureChars = 256;
	/// <summary>
	/// Eight-second response wait for catalog pages and plugin-events pages.
	/// </summary>
	private const int PluginCatalogTimeoutMs = 8000;

	/// <summary>
	/// A point is 8 bytes; a normal training gesture is far shorter.
	/// </summary>
	private const int MaxTrainingStrokePoints = 2048;

	/// <summary>
	/// Cap for the password fields of the password, reconcile and license commands; session open
	/// and commit use MaxSessionPasswordChars instead.
	/// </summary>
	private const int MaxPasswordChars = 128;
	private const int MaxEmailChars = 254;
	private const int MaxLicenseKeyChars = 32;

	/// <summary>
	/// Cap on one reply's failed-hotkey list; a count past it is rejected as
	/// malformed rather than allocated for.
	/// </summary>
	private const int MaxFailedHotkeys = 4096;

	/// <summary>
	/// AddStylePurchaseAsync refuses a longer blob before any round trip. The blob's length is sent
	/// as a u16, which 1304 fits.
	/// </summary>
	public const int MaxStylePurchaseBytes = 1304;

	/// <summary>
	/// GetTrailChoicesAsync accepts at most five button records, which matches its button range of
	/// 0 to 4.
	/// </summary>
	private const int MaxButtonStyles = 5;

	/// <summary>PartFlags bits this client renders.</summary>
	private const byte KnownStyleDemoParts = 7;

	/// <summary>The plugin registry's own cap.</summary>
	private const int MaxStyles = 256;

	private const int StyleKeyChars = 32;
	private const int StyleNameChars = 96;
	/// <summary>
	/// Bits 0 through 8 together, 0x1FF. ListStylesPageAsync rejects a style record with any higher
	/// flag bit set.
	/// </summary>
	private const ushort KnownStyleFlags = 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4
		| 1 << 5 | 1 << 6 | 1 << 7 | 1 << 8;

	/// <summary>
	/// The character cap applied to a compile-check body, and also to a qualifier pattern.
	/// </summary>
	public const int MaxCompileCheckChars = 16000;
	/// <summary>
	/// ReadCompileErrors rejects a reply that lists more diagnostics than this.
	/// </summary>
	private const int MaxCompileDiagnostics = 16;
	private const int MaxCompileArgChars = 128;

	/// <summary>
	/// Engine selector byte written first in a compile-check request: 0 for a script, 1 for steps,
	/// 2 for a qualifier regex.
	/// </summary>
	private const byte CompileEngineScript = 0;
	private const byte CompileEngineSteps = 1;
	private const byte CompileEngineQualifierRegex = 2;

	/// <summary>Response outcomes of a compile check.</summary>
	public const byte CompileCheckCompiles = 0; // the body compiles under the checked engine
	public const byte CompileCheckDiagnostics = 1; // nonempty diagnostic list, capped
	public const byte CompileCheckTooLarge = 2;   // skipped, no diagnostics

	private const uint SlotLengthPrefixBytes = 2; // per-slot u16 length prefix

	private const uint NoRequestId = 0;  // valid frames never carry this id

	/// The failure types that mean "the channel broke" rather than "the engine
	/// answered with a problem" -- the ones where retrying after a re-handshake
	/// can succeed.
	internal static bool IsChannelFailure(Exception ex) =>
		ex is TimeoutException or IOException or InvalidDataException or InvalidOperationException
			or UnauthorizedAccessException or WaitHandleCannotBeOpenedException
			or ArgumentOutOfRangeException;

	/// <summary>
	/// The version both ends negotiated, once <see cref="HandshakeAsync"/> has
	/// succeeded -- the single source an optional command consults before
	/// sending.
	/// </summary>
	public static ushort NegotiatedVersion => (ushort)Volatile.Read(ref _negotiatedVersion);

	/// <summary>Whether the engine this app reached speaks the autocorrect-list
	/// commands.</summary>
	public static bool SupportsAutocorrectList => NegotiatedVersion >= AutocorrectListProtocolVersion;

	/// <summary>Whether the engine speaks the plugin-events commands.</summary>
	public static bool SupportsPluginEvents => NegotiatedVersion >= ProtocolMaxVersion;

	/// <summary>
	/// The session token every command frame carries in its own header.
	/// </summary>
	public static Guid SessionToken { get; set; }

	/// <summary>
	/// Compiles a script or steps body on the engine and returns the outcome
	/// with its diagnostics.
	/// </summary>
	public static Task<(byte Outcome, IReadOnlyList<CompileError> Errors)> CompileCheckAsync(
		bool steps, string body, CancellationToken cancellationToken = default) =>
		CompileCheckAsync(steps ? CompileEngineSteps : CompileEngineScript, body, cancellationToken);

	/// <summary>
	/// Probes a text's <c>{qualifier}</c> regex against the engine's real .NET
	/// <c>Regex</c> -- `true` when it compiles.
	/// </summary>
	public static async Task<bool> QualifierRegexCompilesAsync(
		string pattern, CancellationToken cancellationToken = default)
	{
		// The pattern goes through the general compile-check path with engine byte 2, so it gets
		// the same handshake, timeout and diagnostic parsing as script bodies.
		var (outcome, errors) = await CompileCheckAsync(
			CompileEngineQualifierRegex, pattern, cancellationToken).ConfigureAwait(false);
		// Both conditions must hold. Outcome 0 is not taken as success if diagnostics came back
		// with it.
		return outcome == CompileCheckCompiles && errors.Count == 0;
	}

	/// <summary>
	/// The script, steps and regex checks all end up here. The payload is the engine byte followed
	/// by the body, and the reply is an outcome byte followed by the diagnostic list.
	/// </summary>
	private static async Task<(byte Outcome, IReadOnlyList<CompileError> Errors)> CompileCheckAsync(
		byte engine, string body, CancellationToken cancellationToken)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteByte(engine);
		writer.WriteString(body, MaxCompileCheckChars);
		var response = await SendSessionAsync(
			MessageType.CompileCheckRequest, MessageType.CompileCheckResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = reader.ReadByte();
		var errors = ReadCompileErrors(reader);
		reader.RequireEnd();
		return (outcome, errors);
	}

	/// <summary>
	/// Runs a body in the engine's sandbox against the given simulated
	/// monitors, windows, cursor, clipboard and message-box answers.
	/// </summary>
	public static async Task<(byte, IReadOnlyList<CompileError>, string, ushort, bool, IReadOnlyList<SandboxEvent>)>
		SandboxRunAsync(SandboxRunRequest run, CancellationToken cancellationToken = default)
	{
		// The request is a positional byte sequence: body, engine, monitors, windows, trigger and
		// active ids, cursor, clipboard, then message-box answers. Reordering any write changes
		// the wire layout.
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(run.Body, 8000);
		writer.WriteByte((byte)run.Engine);
		// This is a checked cast, so more than 255 monitors throws OverflowException before
		// anything is sent, instead of wrapping the count. The window and answer counts below work
		// the same way.
		writer.WriteByte(checked((byte)run.Monitors.Count));
		foreach (var monitor in run.Monitors)
		{
			WriteRect(writer, monitor.Bounds);
			WriteRect(writer, monitor.WorkArea);
			writer.WriteString(monitor.FriendlyName, 128);
			// DPI is clamped to 96..480 before it is narrowed to a u16; for example, 72 is sent as
			// 96 and 600 as 480.
			writer.WriteUInt16((ushort)Math.Clamp(monitor.Dpi, 96, 480));
		}
		writer.WriteByte(checked((byte)run.Windows.Count));
		foreach (var window in run.Windows)
		{
			writer.WriteUInt32(window.Id);
			writer.WriteString(window.Title, 128);
			writer.WriteString(window.ClassName, 128);
			writer.WriteString(window.ExeName, 128);
			WriteRect(writer, window.Rect);
			writer.WriteByte((byte)window.State);
			writer.WriteByte(window.Topmost ? (byte)1 : (byte)0);
		}
		writer.WriteUInt32(run.TriggerId);
		writer.WriteUInt32(run.ActiveId);
		writer.WriteInt32(run.CursorX);
		writer.WriteInt32(run.CursorY);
		writer.WriteString(run.ClipboardText, 256);
		// A null answer list is sent as a count of zero.
		var answers = run.MessageBoxAnswers ?? Array.Empty<SandboxMessageBoxAnswer>();
		writer.WriteByte(checked((byte)answers.Count));
		foreach (var answer in answers)
			writer.WriteByte((byte)answer);
		var response = await SendSessionAsync(
			MessageType.SandboxRunRequest, MessageType.SandboxRunResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);

		var reader = new SessionPayloadReader(response);
		var outcome = reader.ReadByte();
		var errors = ReadCompileErrors(reader);
		var message = reader.ReadString(512);
		var failedStep = reader.ReadUInt16();
		var truncated = reader.ReadByte() != 0;
		// Nothing here caps the event count, but the response frame is capped at 32768 bytes, and
		// each event takes at least 29 fixed bytes before its text.
		var eventCount = reader.ReadUInt16();
		var events = new List<SandboxEvent>(eventCount);
		for (var i = 0; i < eventCount; i++)
		{
			var timeMs = reader.ReadUInt32();
			var line = reader.ReadUInt16();
			var kind = (SandboxEventKind)reader.ReadByte();
			var state = reader.ReadByte();
			var flags = reader.ReadByte();
			var windowId = reader.ReadUInt32();
			// Geometry travels as u32 and is cast back to int. Under the default unchecked cast, a
			// coordinate left of or above the origin keeps its sign.
			var x = (int)reader.ReadUInt32();
			var y = (int)reader.ReadUInt32();
			var width = (int)reader.ReadUInt32();
			var height = (int)reader.ReadUInt32();
			var text = reader.ReadString(256);
			events.Add(new SandboxEvent(timeMs, line, kind, state, flags, windowId, x, y, width, height, text));
		}
		reader.RequireEnd();
		return (outcome, errors, message, failedStep, truncated, events);
	}

	/// <summary>Decodes a count-prefixed run of <c>CompileError</c> records.</summary>
	private static List<CompileError> ReadCompileErrors(SessionPayloadReader reader)
	{
		// The count is checked before the list is allocated, so a corrupt count fails without
		// allocating for it.
		var count = reader.ReadUInt16();
		if (count > MaxCompileDiagnostics)
			throw new InvalidDataException(
				$"{count} compile diagnostics exceed the {MaxCompileDiagnostics} limit.");
		var errors = new List<CompileError>(count);
		for (var i = 0; i < count; i++)
		{
			var code = reader.ReadUInt16();
			var line = reader.ReadUInt32();
			var column = reader.ReadUInt32();
			// The argument count is a single byte, so a diagnostic carries up to 255 arguments,
			// each read with a cap of 128 characters.
			var argCount = reader.ReadByte();
			var args = new string[argCount];
			for (var j = 0; j < argCount; j++)
				args[j] = reader.ReadString(MaxCompileArgChars);
			// Line and column arrive as u32 and are clamped to int.MaxValue rather than wrapping
			// negative; for example, 0xFFFFFFFF becomes 2147483647.
			errors.Add(new CompileError(code, (int)Math.Min(line, (uint)int.MaxValue),
				(int)Math.Min(column, (uint)int.MaxValue), args));
		}
		return errors;
	}

	/// <summary>
	/// The engine's plugin list, in discovery order, at most
	/// <see cref="MaxPluginsPerListResponse"/> entries.
	/// </summary>
	public static async Task<PluginListStatus> ListPluginsAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The request payload is a single zero byte.
		var response = await SendSessionAsync(
			MessageType.ListPluginsRequest,
			MessageType.ListPluginsResponse,
			[0], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);

		var reader = new SessionPayloadReader(response);
		var pluginCount = reader.ReadUInt16();
		// A reply claiming more than 32 records is rejected before the list is allocated.
		if (pluginCount > MaxPluginsPerListResponse)
			throw new InvalidDataException(
				$"{pluginCount} plugins exceed the {MaxPluginsPerListResponse}-plugin limit.");

		var plugins = new List<PluginStatus>(pluginCount);
		for (var i = 0; i < pluginCount; i++)
		{
			var id = reader.ReadString(PluginIdChars);
			var displayName = reader.ReadString(PluginDisplayNameChars);
			var exePath = reader.ReadString(PluginExePathChars);
			// One flags byte carries the seven independent status bits decoded into the
			// PluginStatus below.
			var flags = reader.ReadByte();
			var capabilities = reader.ReadUInt32();
			var claims = reader.ReadUInt32();
			var owned = reader.ReadUInt32();
			var builtinPrefix = reader.ReadString(PluginBuiltinPrefixChars);
			var engineKey = reader.ReadString(PluginEngineKeyChars);

			plugins.Add(new PluginStatus
			{
				Id = id,
				DisplayName = displayName,
				ExePath = exePath,
				Enabled = (flags & PluginFlagEnabled) != 0,
				AutoDisabledDueToFailure = (flags & PluginFlagAutoDisabled) != 0,
				CurrentlyHealthy = (flags & PluginFlagHealthy) != 0,
				Starting = (flags & PluginFlagStarting) != 0,
				StoppedByPlugin = (flags & PluginFlagStoppedByPlugin) != 0,
				Dormant = (flags & PluginFlagDormant) != 0,
				Capabilities = capabilities,
				LastKnownClaims = claims,
				OwnedCapabilities = owned,
				BuiltinPrefix = builtinPrefix,
				EngineKey = engineKey,
				AllowEngineCallbacks = (flags & PluginFlagAllowEngineCallbacks) != 0
			});
		}

		// After the plugin records come the renderer's plugin id, then three presentation modes in
		// trail, hint and message order.
		var rendererId = reader.ReadString(PluginIdChars);
		// ReadPresentationMode rejects any mode other than 0, 1 or 2, so one bad mode fails the
		// whole list.
		var trailMode = ReadPresentationMode(ref reader);
		var hintMode = ReadPresentationMode(ref reader);
		var messageMode = ReadPresentationMode(ref reader);
		reader.RequireEnd();
		return new PluginListStatus(plugins, rendererId, trailMode, hintMode, messageMode);
	}

	/// <summary>
	/// Designates -- or releases -- the program behind one of the
	/// presentation capabilities.
	/// </summary>
	public static async Task<bool> SetPresentationOwnerAsync(
		byte capability, byte mode, CancellationToken cancellationToken = default)
	{
		// This command reads the raw reply from SendAndReceiveAsync, not through
		// SessionPayloadReader. Only the first byte decides the result, and any bytes after it are
		// ignored.
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);

		var writer = new SessionPayloadWriter();
		writer.WriteByte(capability);
		writer.WriteByte(mode);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.SetPresentationOwnerRequest, writer.ToArray(),
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);
		// A wrong message type and an empty payload are both reported as the same malformed-reply
		// error.
		if (typeValue != (ushort)MessageType.SetPresentationOwnerResponse || response.Length < 1)
			throw new InvalidDataException(
				$"Expected SetPresentationOwnerResponse, got message type {typeValue}.");
		return response[0] != 0;
	}

	/// <summary>
	/// Names the renderer plugin by id.
	/// </summary>
	public static Task<bool> SetRendererAsync(
		string pluginId, CancellationToken cancellationToken = default) =>
		SendPluginIdRequestAsync(MessageType.SetRendererRequest, MessageType.SetRendererResponse,
			pluginId, cancellationToken);

	/// <summary>
	/// Installs a plugin from an <c>.exe</c> the user picked. A collision
	/// hands back the names of the plugins it overlaps with.
	/// </summary>
	public static async Task<AddPluginResult> AddPluginAsync(
		string exePath, CancellationToken cancellationToken = default)
	{
		// The path is capped at 260 characters, and the reply wait is 20 seconds instead of the
		// default 5.
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);

		var writer = new SessionPayloadWriter();
		writer.WriteString(exePath, PluginExePathChars);
		var response = await SendSessionAsync(
			MessageType.AddPluginRequest,
			MessageType.AddPluginResponse,
			writer.ToArray(), AddPluginTimeoutMs, cancellationToken).ConfigureAwait(false);

		var reader = new SessionPayloadReader(response);
		var outcome = (AddPluginOutcome)reader.ReadByte();
		var newPluginId = reader.ReadString(PluginIdChars);
		var collisionCount = reader.ReadByte();
		// At most four colliding names are accepted; the list is allocated only after this check.
		if (collisionCount > MaxCollidingPluginNames)
			throw new InvalidDataException(
				$"{collisionCount} colliding plugin names exceed the {MaxCollidingPluginNames} limit.");
		var collidingNames = new List<string>(collisionCount);
		for (var i = 0; i < collisionCount; i++)
			collidingNames.Add(reader.ReadString(PluginDisplayNameChars));
		reader.RequireEnd();
		// NewPluginId is reported only for an Ok outcome; for any other outcome the id read is
		// dropped.
		return new AddPluginResult
		{
			Outcome = outcome,
			NewPluginId = outcome == AddPluginOutcome.Ok ? newPluginId : null,
			CollidingPluginNames = collidingNames
		};
	}

	/// <summary>
	/// The payload is only the plugin id. Through SendPluginIdRequestAsync, with the default
	/// 5-second wait, the first reply byte becomes the result.
	/// </summary>
	public static Task<bool> RemovePluginAsync(
		string pluginId, CancellationToken cancellationToken = default) =>
		SendPluginIdRequestAsync(MessageType.RemovePluginRequest, MessageType.RemovePluginResponse,
			pluginId, cancellationToken);

	/// <summary>
	/// Enables/disables a plugin.
	/// </summary>
	public static async Task<bool> SetPluginEnabledAsync(
		string pluginId, bool enabled, CancellationToken cancellationToken = default)
	{
		// The payload is the plugin id and then one byte, 1 or 0. The raw reply is checked only
		// for its type and at least one byte.
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);

		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		writer.WriteByte(enabled ? (byte)1 : (byte)0);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.SetPluginEnabledRequest, writer.ToArray(),
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);

		if (typeValue != (ushort)MessageType.SetPluginEnabledResponse || response.Length < 1)
			throw new InvalidDataException(
				$"Expected SetPluginEnabledResponse, got message type {typeValue}.");
		return response[0] != 0;
	}

	/// <summary>
	/// Same shape as RemovePluginAsync: an id-only request, and the first reply byte as the result.
	/// </summary>
	public static Task<bool> RetryPluginAsync(
		string pluginId, CancellationToken cancellationToken = default) =>
		SendPluginIdRequestAsync(MessageType.RetryPluginRequest, MessageType.RetryPluginResponse,
			pluginId, cancellationToken);

	/// <summary>
	/// Asks the engine to launch the plugin's settings window and waits until
	/// the engine has tried.
	/// </summary>
	public static Task<bool> OpenPluginSettingsAsync(
		string pluginId, CancellationToken cancellationToken = default) =>
		SendPluginIdRequestAsync(MessageType.OpenPluginSettingsRequest,
			MessageType.OpenPluginSettingsResponse, pluginId, cancellationToken,
			PluginLaunchOnDemandTimeoutMs);

	/// <summary>
	/// Switches one plugin's allow-engine-callbacks bit. True when the engine
	/// recognized the plugin.
	/// </summary>
	public static async Task<bool> SetPluginAllowEngineCallbacksAsync(
		string pluginId, bool allow, CancellationToken cancellationToken = default)
	{
		// Unlike SetPluginEnabledAsync, the reply is parsed with SessionPayloadReader rather than
		// read as raw bytes.
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		writer.WriteByte(allow ? (byte)1 : (byte)0);
		var response = await SendSessionAsync(
			MessageType.SetPluginAllowEngineCallbacksRequest,
			MessageType.SetPluginAllowEngineCallbacksResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var recognized = reader.ReadByte();
		reader.RequireEnd();
		return recognized != 0;
	}

	/// <summary>
	/// One page of the plugin's built-in catalog. Counts past the catalog
	/// limit are rejected here.
	/// </summary>
	public static async Task<PluginCatalogPage> GetPluginCatalogPageAsync(
		string pluginId, string culture, int firstEntry,
		CancellationToken cancellationToken = default)
	{
		// This range check runs before the handshake, so an index outside 0..255 fails without
		// touching the channel; for example, 256 throws.
		if (firstEntry is < 0 or >= PluginCatalogMaxEntries)
			throw new ArgumentOutOfRangeException(nameof(firstEntry));
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		// A culture longer than 85 characters is sent as an empty string rather than truncated.
		writer.WriteString(
			culture.Length <= PluginCultureChars ? culture : "",
			PluginCultureChars);
		// The cast is lossless because firstEntry was already limited to 0..255.
		writer.WriteUInt16((ushort)firstEntry);
		var response = await SendSessionAsync(
			MessageType.GetPluginCatalogRequest,
			MessageType.GetPluginCatalogResponse,
			writer.ToArray(), PluginCatalogTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = reader.ReadByte();
		var catalogCount = reader.ReadUInt16();
		var firstReported = reader.ReadUInt16();
		var pageCount = reader.ReadUInt16();
		// Only outcomes 0 to 3 are known. The byte is cast to PluginCatalogOutcome only after this
		// check passes.
		if (outcome > 3)
			throw new InvalidDataException($"Unknown plugin catalog outcome {outcome}.");
		// Both counts are limited to 256 before the page list is allocated.
		if (catalogCount > PluginCatalogMaxEntries || pageCount > PluginCatalogMaxEntries)
			throw new InvalidDataException(
				$"A plugin catalog page of {pageCount} entries out of {catalogCount} "
				+ $"exceeds the {PluginCatalogMaxEntries}-entry limit.");
		var entries = new List<BuiltinInfo>(pageCount);
		for (var index = 0; index < pageCount; index++)
		{
			var name = reader.ReadString(PluginBuiltinNameChars);
			var availability = reader.ReadByte();
			var armCount = reader.ReadByte();
			var argCount = reader.ReadByte();
			// For each entry, availability must be 0 or 1, at most 16 parameters are allowed, and
			// armCount may not exceed argCount. For example, armCount 3 with argCount 2 rejects
			// the whole page.
			if (availability > 1 || argCount > PluginMaxParams || armCount > argCount)
				throw new InvalidDataException(
					$"Plugin builtin {name} has an invalid audience or argument count.");
			var parameters = new List<ParameterInfo>(argCount);
			for (var i = 0; i < argCount; i++)
			{
				var parameterName = reader.ReadString(PluginParamNameChars);
				var kind = ReadPluginKind(reader);
				parameters.Add(new ParameterInfo(
					parameterName.Length > 0 ? parameterName : $"arg{i + 1}", kind, null, false));
			}
			var returnKind = ReadPluginKind(reader);
			var description = reader.ReadString(PluginDescriptionChars);
			var displaySignature = reader.ReadString(PluginSignatureChars);
			// The builtin's name is passed as both of the first two constructor arguments.
			entries.Add(new BuiltinInfo(name, name, description, parameters, returnKind)
			{
				IsAdvanced = availability != 0,
				DisplaySignature = displaySignature.Length > 0 ? displaySignature : null
			});
		}
		reader.RequireEnd();
		return new PluginCatalogPage((PluginCatalogOutcome)outcome, catalogCount, firstReported, entries);
	}

	/// <summary>The wire value is a bare byte, so an out-of-range value must be
	/// rejected rather than cast through.</summary>
	private static ParameterValueKind ReadPluginKind(SessionPayloadReader reader)
	{
		// Only kinds 0 to 5 are accepted, checked before the cast to ParameterValueKind.
		var kind = reader.ReadByte();
		if (kind > 5)
			throw new InvalidDataException($"Unknown plugin value kind {kind}.");
		return (ParameterValueKind)kind;
	}

	/// <summary>
	/// One page of the plugin's styles, with the active style's id.
	/// </summary>
	public static async Task<StyleListPage> ListStylesPageAsync(
		string pluginId, int firstEntry, CancellationToken cancellationToken = default)
	{
		// firstEntry may be 0 through 256 inclusive. The check runs before the handshake, so
		// out-of-range input never reaches the channel.
		if (firstEntry is < 0 or > MaxStyles)
			throw new ArgumentOutOfRangeException(nameof(firstEntry));
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		writer.WriteUInt16((ushort)firstEntry);
		var response = await SendSessionAsync(
			MessageType.ListStylesRequest, MessageType.ListStylesResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = reader.ReadByte();
		var activeId = reader.ReadUInt32();
		var totalCount = reader.ReadUInt16();
		var firstReported = reader.ReadUInt16();
		var reportedCount = reader.ReadUInt16();
		// Only outcomes 0 and 1 are known.
		if (outcome > 1)
			throw new InvalidDataException($"Unknown style list outcome {outcome}.");
		// The page must lie within the total, firstReported + reportedCount ≤ totalCount, added as
		// int so two u16 values cannot overflow. For example, with a total of 40 and a first of
		// 32, a count of 8 passes and a count of 9 fails.
		if (totalCount > MaxStyles || reportedCount > MaxStyles
			|| firstReported + reportedCount > totalCount)
			throw new InvalidDataException(
				$"A style page of {reportedCount} styles from {firstReported} out of {totalCount} "
				+ $"breaks the {MaxStyles}-style limit.");
		var styles = new List<StyleInfo>(reportedCount);
		for (var i = 0; i < reportedCount; i++)
		{
			var id = reader.ReadUInt32();
			var flags = reader.ReadUInt16();
			var key = reader.ReadString(StyleKeyChars);
			var name = reader.ReadString(StyleNameChars);
			// A style id of 0, an unknown flag bit or an empty key rejects the whole page.
			if (id == 0 || (flags & ~KnownStyleFlags) != 0 || key.Length == 0)
				throw new InvalidDataException(
					$"Style {id} '{key}' has an invalid id, flags or key.");
			styles.Add(new StyleInfo(id, (StyleFlags)flags, key, name));
		}
		reader.RequireEnd();
		return new StyleListPage((StyleListOutcome)outcome, activeId, totalCount, firstReported,
			styles);
	}

	/// <summary>
	/// The payload is the plugin id and then a u32 style id; a nonzero first reply byte means the
	/// engine accepted it.
	/// </summary>
	public static async Task<bool> SetStyleAsync(
		string pluginId, uint styleId, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		writer.WriteUInt32(styleId);
		var response = await SendSessionAsync(
			MessageType.SetStyleRequest, MessageType.SetStyleResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var accepted = reader.ReadByte() != 0;
		reader.RequireEnd();
		return accepted;
	}

	/// <summary>
	/// The per-button style choices and the Shuffle set.
	/// </summary>
	public static async Task<TrailChoices> GetTrailChoicesAsync(
		string pluginId, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		var response = await SendSessionAsync(
			MessageType.GetTrailChoicesRequest, MessageType.GetTrailChoicesResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		// The reply holds the button records, then a u16-counted list of Shuffle style ids.
		var count = reader.ReadByte();
		if (count > MaxButtonStyles)
			throw new InvalidDataException($"{count} button styles break the {MaxButtonStyles}-button limit.");
		var styles = new List<ButtonStyle>(count);
		for (var i = 0; i < count; i++)
		{
			var button = reader.ReadByte();
			var trail = reader.ReadByte();
			var ownerId = reader.ReadString(PluginIdChars);
			var styleId = reader.ReadUInt32();
			// The button must be 0..4 and the trail 1..3, so a trail of 0 is rejected as well as 4
			// and above.
			if (button > 4 || trail is 0 or > 3)
				throw new InvalidDataException($"Button style {button}/{trail} is out of range.");
			styles.Add(new ButtonStyle((MouseButton)button, (ButtonTrail)trail, ownerId, styleId));
		}
		var shuffleCount = reader.ReadUInt16();
		// The Shuffle set is limited to 256 ids before its list is allocated.
		if (shuffleCount > MaxStyles)
			throw new InvalidDataException(
				$"A Shuffle set of {shuffleCount} breaks the {MaxStyles}-style limit.");
		var shuffleStyleIds = new List<uint>(shuffleCount);
		for (var i = 0; i < shuffleCount; i++)
			shuffleStyleIds.Add(reader.ReadUInt32());
		reader.RequireEnd();
		return new TrailChoices(styles, shuffleStyleIds);
	}

	public static async Task<bool> SetButtonStyleAsync(
		MouseButton button, ButtonTrail trail, string pluginId,
		uint styleId, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		// Fields go out in the order GetTrailChoicesAsync reads them: button byte, trail byte,
		// owner plugin id, then the u32 style id.
		writer.WriteByte((byte)button);
		writer.WriteByte((byte)trail);
		writer.WriteString(pluginId, PluginIdChars);
		writer.WriteUInt32(styleId);
		var response = await SendSessionAsync(
			MessageType.SetButtonStyleRequest, MessageType.SetButtonStyleResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var accepted = reader.ReadByte();
		reader.RequireEnd();
		return accepted != 0;
	}

	/// <summary>
	/// Replaces the whole Shuffle set.
	/// </summary>
	public static async Task<bool> SetShuffleStylesAsync(
		string pluginId, IReadOnlyList<uint> styleIds,
		CancellationToken cancellationToken = default)
	{
		// The count is checked before the handshake, which also keeps the u16 cast below lossless.
		if (styleIds.Count > MaxStyles)
			throw new ArgumentOutOfRangeException(nameof(styleIds));
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		writer.WriteUInt16((ushort)styleIds.Count);
		foreach (var id in styleIds)
			writer.WriteUInt32(id);
		var response = await SendSessionAsync(
			MessageType.SetShuffleStylesRequest, MessageType.SetShuffleStylesResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var accepted = reader.ReadByte();
		reader.RequireEnd();
		return accepted != 0;
	}

	/// <summary>
	/// Offers the signed purchase blob; the engine verifies it and reports
	/// the granted style ids.
	/// </summary>
	public static async Task<StylePurchaseResult> AddStylePurchaseAsync(
		byte[] bytes, CancellationToken cancellationToken = default)
	{
		// An oversized blob is refused before the handshake.
		if (bytes.Length > MaxStylePurchaseBytes)
			throw new ArgumentOutOfRangeException(nameof(bytes));
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		// The blob travels as a u16 length followed by its raw bytes.
		writer.WriteUInt16((ushort)bytes.Length);
		writer.WriteBytes(bytes);
		var response = await SendSessionAsync(
			MessageType.AddStylePurchaseRequest, MessageType.AddStylePurchaseResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = reader.ReadByte();
		// Only outcomes 0 to 5 are known.
		if (outcome > 5)
			throw new InvalidDataException($"Style purchase outcome {outcome} is out of range.");
		var count = reader.ReadUInt16();
		// The granted-id list is limited to 256 entries before allocation.
		if (count > MaxStyles)
			throw new InvalidDataException(
				$"A purchase of {count} styles breaks the {MaxStyles}-style limit.");
		var granted = new List<uint>(count);
		for (var i = 0; i < count; i++)
			granted.Add(reader.ReadUInt32());
		reader.RequireEnd();
		return new StylePurchaseResult((StylePurchaseOutcome)outcome, granted);
	}

	public static async Task<PluginEventPage> GetPluginEventsPageAsync(
		string pluginId, string culture, int firstEntry,
		CancellationToken cancellationToken = default)
	{
		// The request is encoded first, so an encoding exception happens before any traffic. The
		// version check comes after the handshake, so a version below 3 throws
		// NotSupportedException without sending the request.
		var request = ConfigWireCodec.EncodeGetPluginEventsRequest(pluginId, culture, firstEntry);
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		RequirePluginEventsVersion();
		var response = await SendSessionAsync(
			MessageType.GetPluginEventsRequest, MessageType.GetPluginEventsResponse,
			request, PluginCatalogTimeoutMs, cancellationToken).ConfigureAwait(false);
		return ConfigWireCodec.DecodeGetPluginEventsResponse(response);
	}

	/// <summary>
	/// The purchases register. <c>null</c> when the negotiated version
	/// predates purchases.
	/// </summary>
	public static async Task<IReadOnlyList<PluginProductInfo>?> GetPluginProductsAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// Below version 3 this returns null instead of throwing. The check runs after the
		// handshake, so it uses the version just negotiated. The request payload is empty.
		if (!SupportsPluginEvents) return null;
		var response = await SendSessionAsync(
			MessageType.GetPluginProductsRequest, MessageType.GetPluginProductsResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		return ConfigWireCodec.DecodeGetPluginProductsResponse(response);
	}

	/// <summary>
	/// Offers one signed purchase blob.
	/// </summary>
	public static async Task<PurchaseResult> AddPurchaseAsync(
		byte[] bytes, CancellationToken cancellationToken = default)
	{
		// Same order as GetPluginEventsPageAsync: encode, handshake, version check, then send.
		var request = ConfigWireCodec.EncodeAddPurchaseRequest(bytes);
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		RequirePluginEventsVersion();
		var response = await SendSessionAsync(
			MessageType.AddPurchaseRequest, MessageType.AddPurchaseResponse,
			request, WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		return ConfigWireCodec.DecodeAddPurchaseResponse(response);
	}

	/// <summary>
	/// Every caller runs this after HandshakeAsync, so it judges the freshly negotiated version
	/// rather than one left over from an earlier engine.
	/// </summary>
	private static void RequirePluginEventsVersion()
	{
		if (!SupportsPluginEvents)
			throw new NotSupportedException(
				$"The engine negotiated config channel version {NegotiatedVersion}; this needs version "
				+ $"{ProtocolMaxVersion}.");
	}

	/// <summary>
	/// Passing a null style id selects the plugin-preview message pair and leaves the payload as
	/// just the plugin id.
	/// </summary>
	public static async Task<PluginPreviewStartOutcome> StartPluginPreviewAsync(
		string pluginId, CancellationToken cancellationToken = default) =>
		await StartPreviewAsync(pluginId, null, cancellationToken).ConfigureAwait(false);

	/// <summary>
	/// Previews exactly one of the plugin's own styles.
	/// </summary>
	public static async Task<PluginPreviewStartOutcome> StartStylePreviewAsync(
		string pluginId, uint styleId, CancellationToken cancellationToken = default) =>
		await StartPreviewAsync(pluginId, styleId, cancellationToken).ConfigureAwait(false);

	/// <summary>
	/// Whether styleId is present picks the request type, the response type, and whether a u32 is
	/// appended. For example, styleId 7 sends the id plus 7 under StartStylePreviewRequest.
	/// </summary>
	private static async Task<PluginPreviewStartOutcome> StartPreviewAsync(
		string pluginId, uint? styleId, CancellationToken cancellationToken)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		if (styleId is { } id) writer.WriteUInt32(id);
		var response = await SendSessionAsync(
			styleId is null ? MessageType.StartPluginPreviewRequest : MessageType.StartStylePreviewRequest,
			styleId is null ? MessageType.StartPluginPreviewResponse
				: MessageType.StartStylePreviewResponse,
			writer.ToArray(), PluginLaunchOnDemandTimeoutMs, cancellationToken)
			.ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = reader.ReadByte();
		reader.RequireEnd();
		// Only outcomes 0 to 5 are known, checked before the cast to PluginPreviewStartOutcome.
		if (outcome > 5)
			throw new InvalidDataException($"Unknown start-preview outcome {outcome}.");
		return (PluginPreviewStartOutcome)outcome;
	}

	/// <summary>
	/// Renders a style demo inside the given region. The region must be valid
	/// and at least one known part must be asked for.
	/// </summary>
	public static async Task<PluginPreviewStartOutcome> StartStyleDemoAsync(
		string pluginId, uint styleId, PixelRect region, byte parts,
		CancellationToken cancellationToken = default)
	{
		// parts must be nonzero and use only bits 0 to 2: 5 passes, while 0 or 8 throws. Both this
		// and the region check run before the handshake.
		if (parts is 0 || (parts & ~KnownStyleDemoParts) != 0)
			throw new ArgumentOutOfRangeException(nameof(parts));
		if (!StyleDemoRegion.IsValid(region))
			throw new ArgumentOutOfRangeException(nameof(region));
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		writer.WriteUInt32(styleId);
		// The region is sent as its edges, left, top, right and bottom, not as x, y, width and
		// height the way WriteRect sends rectangles.
		writer.WriteInt32(region.X);
		writer.WriteInt32(region.Y);
		writer.WriteInt32(region.Right);
		writer.WriteInt32(region.Bottom);
		writer.WriteByte(parts);
		var response = await SendSessionAsync(
			MessageType.StartStyleDemoRequest, MessageType.StartStyleDemoResponse,
			writer.ToArray(), PluginLaunchOnDemandTimeoutMs, cancellationToken)
			.ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = reader.ReadByte();
		reader.RequireEnd();
		if (outcome > 5)
			throw new InvalidDataException($"Unknown start-preview outcome {outcome}.");
		return (PluginPreviewStartOutcome)outcome;
	}

	/// <summary>
	/// The plugin's configuration surface -- the request and answer bodies are
	/// the plugin's own, passed verbatim. A refusal carries no body.
	/// </summary>
	public static async Task<(PluginSettingsOutcome Outcome, byte[] Body)> PluginSettingsAsync(
		string pluginId, byte[] requestBody,
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		// The request body is appended raw after the plugin id, with no length prefix of its own.
		writer.WriteBytes(requestBody);
		var response = await SendSessionAsync(
			MessageType.PluginSettingsRequest, MessageType.PluginSettingsResponse,
			writer.ToArray(), PluginLaunchOnDemandTimeoutMs, cancellationToken)
			.ConfigureAwait(false);
		// An empty reply, or a first byte above 2, is rejected.
		if (response.Length < 1 || response[0] > 2)
			throw new InvalidDataException("Malformed or unknown plugin settings outcome.");
		var outcome = response[0];
		// A nonzero outcome must arrive alone. For outcome 0 the returned body is everything after
		// the first byte, and a refusal returns an empty slice.
		if (outcome != 0 && response.Length != 1)
			throw new InvalidDataException("A plugin settings refusal with a body.");
		return ((PluginSettingsOutcome)outcome, response[1..]);
	}

	public static async Task<bool> StopPluginPreviewAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.StopPluginPreviewRequest, MessageType.StopPluginPreviewResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = reader.ReadByte();
		reader.RequireEnd();
		// Outcome 2 becomes a TimeoutException, which IsChannelFailure counts as a channel
		// failure. Unknown values raise InvalidDataException.
		return outcome switch
		{
			0 => true,
			1 => false,
			2 => throw new TimeoutException(
				"The engine's main thread didn't stop the preview in time."),
			_ => throw new InvalidDataException($"Unknown stop-preview outcome {outcome}.")
		};
	}

	/// <summary>
	/// Id of the running preview, or "".
	/// </summary>
	public static async Task<string> GetPluginPreviewStateAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The request payload is empty; the reply is a single plugin-id string.
		var response = await SendSessionAsync(
			MessageType.GetPluginPreviewStateRequest, MessageType.GetPluginPreviewStateResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var pluginId = reader.ReadString(PluginIdChars);
		reader.RequireEnd();
		return pluginId;
	}

	/// <summary>
	/// Switches training mode.
	/// </summary>
	public static async Task<SetTrainingModeResult> SetTrainingModeAsync(
		bool enabled, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The payload is one byte, 1 or 0. The reply needs at least 5 bytes: a u32 outcome, then
		// the current state byte.
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.SetTrainingModeRequest, [enabled ? (byte)1 : (byte)0],
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);

		if (typeValue != (ushort)MessageType.SetTrainingModeResponse || response.Length < 5)
			throw new InvalidDataException(
				$"Expected SetTrainingModeResponse, got message type {typeValue}.");
		return new SetTrainingModeResult
		{
			Outcome = (MainThreadCallOutcome)(int)BitConverter.ToUInt32(response, 0),
			CurrentState = response[4] != 0
		};
	}

	/// <summary>Returns just whether training mode is on.</summary>
	public static async Task<bool> GetTrainingModeStateAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The payload is a single zero byte; only the first reply byte is read.
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.GetTrainingModeStateRequest, [0],
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);

		if (typeValue != (ushort)MessageType.GetTrainingModeStateResponse || response.Length < 1)
			throw new InvalidDataException(
				$"Expected GetTrainingModeStateResponse, got message type {typeValue}.");
		return response[0] != 0;
	}

	/// <summary>
	/// The engine's last finished training stroke. A count past the wire
	/// limit is a malformed response and the whole read fails.
	/// </summary>
	public static async Task<(long CaptureId, IReadOnlyList<GesturePoint> Points)>
		GetLastTrainingStrokeAsync(
			CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.GetLastTrainingResultRequest,
			MessageType.GetLastTrainingResultResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);

		var reader = new SessionPayloadReader(response);
		// The first reply byte is read and discarded, which keeps the reader aligned on the
		// capture id that follows.
		_ = reader.ReadByte();
		var captureId = reader.ReadUInt64();
		var count = reader.ReadUInt16();
		// With the 2048-point cap, the longest accepted reply is 1 + 8 + 2 + 2048 × 8 = 16395
		// bytes, well under the frame limit.
		if (count > MaxTrainingStrokePoints)
			throw new InvalidDataException(
				$"Training stroke of {count} points exceeds the {MaxTrainingStrokePoints}-point limit.");
		var points = new GesturePoint[count];
		for (var i = 0; i < count; i++)
			points[i] = new GesturePoint((int)reader.ReadUInt32(), (int)reader.ReadUInt32());
		reader.RequireEnd();
		// The capture id is clamped into long range rather than wrapping: a u64 above long.MaxValue
		// becomes long.MaxValue.
		return ((long)Math.Min(captureId, (ulong)long.MaxValue), points);
	}

	/// <summary>Opens an editing session.</summary>
	public static async Task<SessionOpenReply> OpenSessionAsync(
		string password, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		// A null password is sent as an empty string.
		writer.WriteString(password ?? "", MaxSessionPasswordChars);
		var response = await SendSessionAsync(
			MessageType.OpenSessionRequest, MessageType.OpenSessionResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = (SessionOpenOutcome)reader.ReadByte();
		var fingerprint = reader.ReadUInt64();
		var totalBytes = reader.ReadUInt32();
		var flags = reader.ReadByte();
		var path = reader.ReadString(MaxSessionPathChars);
		// ConfigWireCodec decodes the issue report from the same reader, between the path and the
		// end of the reply.
		var issues = ConfigWireCodec.ReadIssueReport(reader);
		reader.RequireEnd();
		// The two flag bits become the encrypted and redirected arguments; other bits in the byte
		// are ignored.
		return new SessionOpenReply(outcome, fingerprint, totalBytes,
			(flags & SessionFlagEncrypted) != 0, (flags & SessionFlagRedirected) != 0,
			path) { Issues = issues };
	}

	/// <summary>One chunk of the open session's file.</summary>
	public static async Task<ChunkReadReply> ReadSessionChunkAsync(
		uint offset, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The offset is sent as the 4 raw bytes from BitConverter, in the machine's byte order;
		// the reply is decoded by ConfigWireCodec.
		var response = await SendSessionAsync(
			MessageType.ReadSessionChunkRequest, MessageType.ReadSessionChunkResponse,
			BitConverter.GetBytes(offset), WaitTimeoutMs, cancellationToken)
			.ConfigureAwait(false);
		return ConfigWireCodec.DecodeSessionChunkResponse(response);
	}

	public static async Task<UploadReply> BeginSessionUploadAsync(
		uint totalBytes, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The total size is sent as 4 raw bytes, the same way ReadSessionChunkAsync sends its
		// offset.
		var response = await SendSessionAsync(
			MessageType.SaveSessionBeginRequest, MessageType.SaveSessionBeginResponse,
			BitConverter.GetBytes(totalBytes), WaitTimeoutMs, cancellationToken)
			.ConfigureAwait(false);
		return ConfigWireCodec.DecodeUploadBeginResponse(response);
	}

	public static async Task<UploadReply> UploadSessionChunkAsync(
		uint offset, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default)
	{
		// This is encoded before the handshake. It passes uint.MaxValue as the limit where
		// UploadAutocorrectListChunkAsync passes its 8 MiB cap, and the response decoder gets the
		// same value.
		var request = ConfigWireCodec.EncodeChunkUploadRequest(offset, bytes.Span, uint.MaxValue);
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.SaveSessionChunkRequest, MessageType.SaveSessionChunkResponse,
			request, WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		return ConfigWireCodec.DecodeUploadChunkResponse(response, uint.MaxValue);
	}

	/// <summary>Saves the open session; the response wait is sized for a busy
	/// editor rather than the default.
	/// </summary>
	public static async Task<CommitReply> CommitSessionAsync(
		CommitFlags flags, string? password, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		// The payload is the commit flags as one byte, then the password, with null sent as empty;
		// the reply wait is 60 seconds.
		writer.WriteByte((byte)flags);
		writer.WriteString(password ?? "", MaxSessionPasswordChars);
		var response = await SendSessionAsync(
			MessageType.SaveSessionRequest, MessageType.SaveSessionResponse,
			writer.ToArray(), CommitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		// Reply order is outcome, fingerprint, failed field, issue report, and last the reply
		// flags.
		var outcome = (CommitOutcome)reader.ReadByte();
		var fingerprint = reader.ReadUInt64();
		var failedField = reader.ReadString(MaxSessionDetailChars);
		var issues = ConfigWireCodec.ReadIssueReport(reader);
		var replyFlags = (CommitReplyFlags)reader.ReadByte();
		reader.RequireEnd();
		return new CommitReply(outcome, fingerprint, failedField) { Issues = issues, ReplyFlags = replyFlags };
	}

	/// <summary>Checks <see cref="SupportsAutocorrectList"/> first, so a stale
	/// engine surfaces as a clean <see cref="NotSupportedException"/>.</summary>
	public static async Task<AutocorrectListChunkReply> ReadAutocorrectListChunkAsync(
		uint offset, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The version check follows the handshake, so an engine below version 2 fails with
		// NotSupportedException before the read request is sent.
		RequireAutocorrectListVersion();
		var response = await SendSessionAsync(
			MessageType.AutocorrectListReadRequest,
			MessageType.AutocorrectListReadResponse,
			ConfigWireCodec.EncodeAutocorrectListReadRequest(offset),
			WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		return ConfigWireCodec.DecodeAutocorrectListReadResponse(response);
	}

	public static async Task<UploadReply> BeginAutocorrectListUploadAsync(
		uint totalBytes, CancellationToken cancellationToken = default)
	{
		// 8 × 1024 × 1024 = 8388608 bytes. A larger total is refused before the handshake.
		if (totalBytes > MaxAutocorrectListBytes)
			throw new ArgumentOutOfRangeException(nameof(totalBytes),
				$"An autocorrect list may hold at most {MaxAutocorrectListBytes} bytes.");
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		RequireAutocorrectListVersion();
		var response = await SendSessionAsync(
			MessageType.AutocorrectListUploadBeginRequest,
			MessageType.AutocorrectListUploadBeginResponse,
			ConfigWireCodec.EncodeAutocorrectListUploadBeginRequest(totalBytes),
			WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		return ConfigWireCodec.DecodeUploadBeginResponse(response);
	}

	public static async Task<UploadReply> UploadAutocorrectListChunkAsync(
		uint offset, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default)
	{
		// Encoding runs before the handshake and version check, with the 8 MiB cap passed to both
		// the encoder and the decoder.
		var request = ConfigWireCodec.EncodeChunkUploadRequest(
			offset, bytes.Span, MaxAutocorrectListBytes);
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		RequireAutocorrectListVersion();
		var response = await SendSessionAsync(
			MessageType.AutocorrectListUploadChunkRequest,
			MessageType.AutocorrectListUploadChunkResponse,
			request, WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		return ConfigWireCodec.DecodeUploadChunkResponse(
			response, MaxAutocorrectListBytes);
	}

	/// <summary>
	/// Called only after HandshakeAsync, so it tests the version negotiated for this call.
	/// </summary>
	private static void RequireAutocorrectListVersion()
	{
		if (!SupportsAutocorrectList)
			throw new NotSupportedException(
				$"The engine negotiated config channel version {NegotiatedVersion}; the "
				+ $"autocorrect list needs version {AutocorrectListProtocolVersion}.");
	}

	/// <summary>Confirms or declines the engine's own exit confirmation.</summary>
	public static async Task<bool> ConfirmEngineExitAsync(
		byte answer, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The answer byte is sent unchanged as the whole payload.
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.ConfirmEngineExitRequest, [answer],
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);
		// Unlike most raw replies, this one must be exactly one byte long, not merely at least
		// one.
		if (typeValue != (ushort)MessageType.ConfirmEngineExitResponse || response.Length != 1)
			throw new InvalidDataException(
				$"Expected ConfirmEngineExitResponse, got message type {typeValue}.");
		// The mapping is inverted: a reply byte of 0 yields true, and any other value yields
		// false.
		return response[0] == 0;
	}

	/// <summary>Read-only snapshot of the engine's active profile and every
	/// discovered profile's id.</summary>
	public static async Task<(string ActiveProfileId, IReadOnlyList<string> ProfileIds)> GetActiveProfileAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.GetActiveProfileRequest, MessageType.GetActiveProfileResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var activeProfileId = reader.ReadString(MaxProfileIdChars);
		var count = reader.ReadUInt16();
		// The claimed count has no cap, so the initial capacity is limited to 64. The loop still
		// reads all count entries and grows the list as needed.
		var profileIds = new List<string>(Math.Min((int)count, 64));
		for (var i = 0; i < count; i++)
			profileIds.Add(reader.ReadString(MaxProfileIdChars));
		reader.RequireEnd();
		return (activeProfileId, profileIds);
	}

	/// <summary>The registered hotkey combos the engine failed to register.</summary>
	public static async Task<IReadOnlyList<(ModifierKey, uint)>> GetFailedRegisteredHotkeysAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.GetHotkeyRegistrationRequest, MessageType.GetHotkeyRegistrationResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var count = reader.ReadUInt16();
		// Up to 4096 combos are accepted; a larger count is rejected before allocation.
		if (count > MaxFailedHotkeys)
			throw new InvalidDataException(
				$"GetHotkeyRegistrationResponse claims {count} combos, over the {MaxFailedHotkeys} limit.");
		var hotkeys = new List<(ModifierKey, uint)>(count);
		for (var i = 0; i < count; i++)
		{
			var modifiers = (ModifierKey)reader.ReadByte();
			// The key is a single byte widened to uint, so accepted keys range from 1 to 255.
			uint key = reader.ReadByte();
			// Only the low four modifier bits may be set, and key 0 is refused. For example,
			// modifiers 0x12 are rejected, while 0x03 with key 0x41 passes.
			if (((int)modifiers & 0xFFF0) != 0 || key == 0)
				throw new InvalidDataException(
					$"Failed hotkey modifiers 0x{(byte)modifiers:X2}, key 0x{key:X2} isn't a Registered combo.");
			hotkeys.Add((modifiers, key));
		}
		reader.RequireEnd();
		return hotkeys;
	}

	public static async Task<ActiveProfileSwitchOutcome> SwitchActiveProfileAsync(
		string profileId, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		// A null profile id is sent as an empty string.
		writer.WriteString(profileId ?? "", MaxProfileIdChars);
		var response = await SendSessionAsync(
			MessageType.SwitchActiveProfileRequest, MessageType.SwitchActiveProfileResponse,
			writer.ToArray(), WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = (ActiveProfileSwitchOutcome)reader.ReadByte();
		reader.RequireEnd();
		return outcome;
	}

	public static async Task<RecorderStartOutcome> StartMacroRecordingAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.StartMacroRecordingRequest, MessageType.StartMacroRecordingResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		// The outcome byte is cast straight to RecorderStartOutcome.
		var outcome = (RecorderStartOutcome)reader.ReadByte();
		reader.RequireEnd();
		return outcome;
	}

	public static async Task<(RecorderStopOutcome Outcome, string Path)>
		StopMacroRecordingAsync(CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.StopMacroRecordingRequest, MessageType.StopMacroRecordingResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var outcome = (RecorderStopOutcome)reader.ReadByte();
		// The recording path is read with a cap of 1024 characters.
		var recordingPath = reader.ReadString(1024);
		reader.RequireEnd();
		return (outcome, recordingPath);
	}

	/// <summary>Polled on this client's own timer, not pushed.</summary>
	public static async Task<RecorderEngineState> GetMacroRecordingStateAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.GetMacroRecordingStateRequest, MessageType.GetMacroRecordingStateResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var state = reader.ReadByte();
		var flags = reader.ReadByte();
		var elapsedMs = reader.ReadUInt32();
		reader.RequireEnd();
		// States 0 to 2 are the only known ones. The check comes after the whole reply has been
		// read.
		if (state > 2)
			throw new InvalidDataException($"Unknown recording state {state}.");
		return new RecorderEngineState(
			(RecorderEngineStateKind)state, (flags & RecordingFlagTemporary) != 0, elapsedMs);
	}

	/// <summary>The engine's own runtime identity and derived paths.</summary>
	public static async Task<EngineInfo> GetEngineInfoAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.GetEngineInfoRequest, MessageType.GetEngineInfoResponse,
			[], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var flags = reader.ReadByte();
		var configPath = reader.ReadString(MaxSessionPathChars);
		var recordingsPath = reader.ReadString(MaxSessionPathChars);
		reader.RequireEnd();
		// Bit value 2 feeds the second constructor argument and bit value 1 the third, so bit
		// order is not argument order.
		return new EngineInfo(
			configPath,
			(flags & 2) != 0,
			(flags & 1) != 0,
			recordingsPath);
	}

	/// <summary>
	/// Only the response type is validated here. Payload length and content checks belong to each
	/// caller, mostly through SessionPayloadReader.
	/// </summary>
	private static async Task<byte[]> SendSessionAsync(
		MessageType requestType, MessageType responseType, byte[] request,
		int timeoutMs, CancellationToken cancellationToken)
	{
		var (typeValue, response) = await SendAndReceiveAsync(
			requestType, request, cancellationToken, timeoutMs).ConfigureAwait(false);
		if (typeValue != (ushort)responseType)
			throw new InvalidDataException(
				$"Expected {responseType}, got message type {typeValue}.");
		return response;
	}

	/// <summary>
	/// One session heartbeat; the engine echoes the sequence number.
	/// </summary>
	public static async Task<HeartbeatResult> SendSessionHeartbeatAsync(
		uint sequence, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The sequence goes out as 4 raw bytes. The reply needs at least 8 bytes: a u32 outcome at
		// 0 and the echoed sequence at 4.
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.SessionHeartbeatRequest, BitConverter.GetBytes(sequence),
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);

		if (typeValue != (ushort)MessageType.SessionHeartbeatResponse || response.Length < 8)
			throw new InvalidDataException(
				$"Expected SessionHeartbeatResponse, got message type {typeValue}.");
		return new HeartbeatResult
		{
			Outcome = (HeartbeatOutcome)(int)BitConverter.ToUInt32(response, 0),
			Sequence = BitConverter.ToUInt32(response, 4)
		};
	}

	/// <summary>
	/// Cancels the operation of the session the header's token names.
	/// </summary>
	public static async Task<CancelSessionResult> CancelSessionAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.CancelSessionRequest, [0],  // Its session token rides the header.
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);
		// The reply must hold at least a u32 outcome; extra bytes are ignored.
		if (typeValue != (ushort)MessageType.CancelSessionResponse || response.Length < 4)
			throw new InvalidDataException(
				$"Expected CancelSessionResponse, got message type {typeValue}.");
		return new CancelSessionResult
		{
			Outcome = (CancelSessionOutcome)(int)BitConverter.ToUInt32(response, 0)
		};
	}

	/// <summary>
	/// Closes the app's editing session.
	/// </summary>
	public static async Task<CloseSessionResult> CloseSessionAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.CloseSessionRequest, [0],  // Its session token rides the header.
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);
		// Same reply shape as CancelSessionAsync: a u32 outcome in the first four bytes.
		if (typeValue != (ushort)MessageType.CloseSessionResponse || response.Length < 4)
			throw new InvalidDataException(
				$"Expected CloseSessionResponse, got message type {typeValue}.");
		return new CloseSessionResult
		{
			Outcome = (CloseSessionOutcome)(int)BitConverter.ToUInt32(response, 0)
		};
	}

	/// <summary>
	/// Reads the engine's security facts: which files exist and are
	/// encrypted, the divergence indicator, and the password cache interval.
	/// </summary>
	public static async Task<SecurityStatus> GetSecurityStatusAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.GetSecurityStatusRequest, [0],  // Its session token rides the header.
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);

		// Eleven bytes are needed: seven flag bytes at 0 to 6, then the u32 cache interval at 7.
		if (typeValue != (ushort)MessageType.GetSecurityStatusResponse || response.Length < 11)
			throw new InvalidDataException(
				$"Expected GetSecurityStatusResponse, got message type {typeValue}.");
		return new SecurityStatus
		{
			ConfigExists = response[0] != 0,
			LicenseExists = response[1] != 0,
			ConsoleExists = response[2] != 0,
			ConfigEncrypted = response[3] != 0,
			LicenseEncrypted = response[4] != 0,
			ConsoleEncrypted = response[5] != 0,
			HasDisparity = response[6] != 0,
			PasswordCacheSeconds = BitConverter.ToUInt32(response, 7)
		};
	}

	/// <summary>
	/// <c>null</c> when the negotiated version predates the autocorrect list.
	/// </summary>
	public static async Task<AutocorrectListStatus?> GetAutocorrectListStatusAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// Below version 2 this returns null instead of throwing, judged after the handshake
		// refreshes the version.
		if (!SupportsAutocorrectList) return null;
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.GetAutocorrectListStatusRequest, [],
			cancellationToken, WaitTimeoutMs).ConfigureAwait(false);
		if (typeValue != (ushort)MessageType.GetAutocorrectListStatusResponse)
			throw new InvalidDataException(
				$"Expected GetAutocorrectListStatusResponse, got message type {typeValue}.");
		var (exists, encrypted) = ConfigWireCodec.DecodeAutocorrectListStatusResponse(response);
		return new AutocorrectListStatus { Exists = exists, Encrypted = encrypted };
	}

	/// <summary>
	/// First-ever protection only.
	/// </summary>
	public static async Task<SetPasswordOutcome> SetPasswordAsync(
		string newPassword, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(newPassword, MaxPasswordChars);
		// The 60-second password wait applies. The reply's first four bytes are a u32 that is cast
		// to the outcome enum without a range check.
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.SetPasswordRequest, writer.ToArray(),
			cancellationToken, PasswordOperationTimeoutMs).ConfigureAwait(false);
		if (typeValue != (ushort)MessageType.SetPasswordResponse || response.Length < 4)
			throw new InvalidDataException(
				$"Expected SetPasswordResponse, got message type {typeValue}.");
		return (SetPasswordOutcome)(int)BitConverter.ToUInt32(response, 0);
	}

	/// <summary>
	/// Replaces an existing config password.
	/// </summary>
	public static async Task<PasswordVerifiedActionOutcome> ChangePasswordAsync(
		string currentPassword, string newPassword, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		// The current password goes first and the new one second; both use the 128-character cap.
		writer.WriteString(currentPassword, MaxPasswordChars);
		writer.WriteString(newPassword, MaxPasswordChars);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.ChangePasswordRequest, writer.ToArray(),
			cancellationToken, PasswordOperationTimeoutMs).ConfigureAwait(false);
		if (typeValue != (ushort)MessageType.ChangePasswordResponse || response.Length < 4)
			throw new InvalidDataException(
				$"Expected ChangePasswordResponse, got message type {typeValue}.");
		return (PasswordVerifiedActionOutcome)(int)BitConverter.ToUInt32(response, 0);
	}

	/// <summary>
	/// Removes the config password.
	/// </summary>
	public static async Task<PasswordVerifiedActionOutcome> RemovePasswordAsync(
		string currentPassword, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(currentPassword, MaxPasswordChars);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.RemovePasswordRequest, writer.ToArray(),
			cancellationToken, PasswordOperationTimeoutMs).ConfigureAwait(false);
		if (typeValue != (ushort)MessageType.RemovePasswordResponse || response.Length < 4)
			throw new InvalidDataException(
				$"Expected RemovePasswordResponse, got message type {typeValue}.");
		return (PasswordVerifiedActionOutcome)(int)BitConverter.ToUInt32(response, 0);
	}

	/// <summary>
	/// Converges a password divergence by the given choice.
	/// </summary>
	public static async Task<ReconcileDisparityOutcome> ReconcileDisparityAsync(
		DisparityChoice choice, string password,
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		// The choice goes first as a single byte, then the password.
		writer.WriteByte((byte)choice);
		writer.WriteString(password, MaxPasswordChars);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.ReconcileDisparityRequest, writer.ToArray(),
			cancellationToken, PasswordOperationTimeoutMs).ConfigureAwait(false);
		if (typeValue != (ushort)MessageType.ReconcileDisparityResponse || response.Length < 4)
			throw new InvalidDataException(
				$"Expected ReconcileDisparityResponse, got message type {typeValue}.");
		return (ReconcileDisparityOutcome)(int)BitConverter.ToUInt32(response, 0);
	}

	/// <summary>
	/// Reads the engine's own license state.
	/// </summary>
	public static async Task<LicenseInfoResult> GetLicenseInfoAsync(
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var response = await SendSessionAsync(
			MessageType.GetLicenseInfoRequest, MessageType.GetLicenseInfoResponse,
			new byte[1], WaitTimeoutMs, cancellationToken).ConfigureAwait(false);
		var reader = new SessionPayloadReader(response);
		var status = (LicenseStatus)reader.ReadByte();
		// The trial-day count arrives as a u32 and is cast to int.
		var trialDaysRemaining = (int)reader.ReadUInt32();
		var licensedEmail = reader.ReadString(MaxEmailChars);
		var licenseKey = reader.ReadString(MaxLicenseKeyChars);
		reader.RequireEnd();
		return new LicenseInfoResult
		{
			Status = status,
			TrialDaysRemaining = trialDaysRemaining,
			LicensedEmail = licensedEmail,
			LicenseKey = licenseKey
		};
	}

	/// <summary>
	/// Asks the engine to activate a license with the given email and key.
	/// </summary>
	public static async Task<ActivateLicenseResult> ActivateLicenseAsync(
		string email, string licenseKey, string password,
		CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		// Fields are ordered email, license key, then password, each with its own cap; the reply
		// wait is the 60-second password wait.
		writer.WriteString(email, MaxEmailChars);
		writer.WriteString(licenseKey, MaxLicenseKeyChars);
		writer.WriteString(password, MaxPasswordChars);
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.ActivateLicenseRequest, writer.ToArray(),
			cancellationToken, PasswordOperationTimeoutMs).ConfigureAwait(false);
		if (typeValue != (ushort)MessageType.ActivateLicenseResponse || response.Length < 4)
			throw new InvalidDataException(
				$"Expected ActivateLicenseResponse, got message type {typeValue}.");
		return new ActivateLicenseResult
		{
			Outcome = (ActivateLicenseOutcome)(int)BitConverter.ToUInt32(response, 0)
		};
	}

	/// <summary>
	/// Sets the password-caching interval; the reply carries the value now in
	/// effect.
	/// </summary>
	public static async Task<SetPasswordCacheSecondsResult> SetPasswordCacheSecondsAsync(
		uint seconds, CancellationToken cancellationToken = default)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		// The seconds go out as 4 raw bytes. The reply needs 8 bytes: a u32 outcome, then the u32
		// value now in effect.
		var (typeValue, response) = await SendAndReceiveAsync(
			MessageType.SetPasswordCacheSecondsRequest, BitConverter.GetBytes(seconds),
			cancellationToken, PasswordOperationTimeoutMs).ConfigureAwait(false);
		if (typeValue != (ushort)MessageType.SetPasswordCacheSecondsResponse || response.Length < 8)
			throw new InvalidDataException(
				$"Expected SetPasswordCacheSecondsResponse, got message type {typeValue}.");
		return new SetPasswordCacheSecondsResult
		{
			Outcome = (SetPasswordCacheSecondsOutcome)(int)BitConverter.ToUInt32(response, 0),
			CurrentValue = BitConverter.ToUInt32(response, 4)
		};
	}

	/// <summary>
	/// Shared body for commands whose payload is just a plugin id. The wait defaults to 5 seconds,
	/// and OpenPluginSettingsAsync passes 12.
	/// </summary>
	private static async Task<bool> SendPluginIdRequestAsync(
		MessageType requestType, MessageType expectedResponseType, string pluginId,
		CancellationToken cancellationToken,
		int responseTimeoutMs = WaitTimeoutMs)
	{
		await HandshakeAsync(cancellationToken).ConfigureAwait(false);
		var writer = new SessionPayloadWriter();
		writer.WriteString(pluginId, PluginIdChars);
		var (typeValue, response) = await SendAndReceiveAsync(
			requestType, writer.ToArray(), cancellationToken,
			responseTimeoutMs).ConfigureAwait(false);
		// The error message reports numeric types, because the expected type arrives as a
		// parameter.
		if (typeValue != (ushort)expectedResponseType || response.Length < 1)
			throw new InvalidDataException(
				$"Expected message type {(ushort)expectedResponseType}, got {typeValue}.");
		return response[0] != 0;
	}

	/// <summary>
	/// Every public command calls this first, so each command costs two mutex-guarded round trips.
	/// The handshake uses the default 5-second response wait.
	/// </summary>
	private static async Task HandshakeAsync(CancellationToken cancellationToken)
	{
		using var requestStream = new MemoryStream();
		// BinaryWriter writes the two u16 values little-endian, giving a 4-byte payload of min 1
		// then max 3. Disposing the writer closes the stream, but MemoryStream.ToArray still works
		// on a closed stream.
		using (var writer = new BinaryWriter(requestStream))
		{
			writer.Write(ProtocolMinVersion);
			writer.Write(ProtocolMaxVersion);
		}
		var (type, response) = await SendAndReceiveAsync(
			MessageType.HandshakeRequest, requestStream.ToArray(),
			cancellationToken).ConfigureAwait(false);

		if (type != (ushort)MessageType.HandshakeResponse)
			throw new InvalidDataException("Handshake response malformed or not received.");
		var reply = ConfigWireCodec.DecodeHandshakeResponse(response);
		if (!reply.Accepted)
		{
			// A stale value from an earlier engine instance must not survive a
			// refused handshake.
			Volatile.Write(ref _negotiatedVersion, 0);
			throw new InvalidOperationException(
				$"Config channel handshake rejected (reason {reply.RejectReason}).");
		}
		// Even an accepted reply is checked. A negotiated version the client never offered clears
		// the stored version and throws.
		if (!ConfigWireCodec.IsOfferedVersion(reply.NegotiatedVersion))
		{
			Volatile.Write(ref _negotiatedVersion, 0);
			throw new InvalidDataException(
				$"Config channel handshake negotiated version {reply.NegotiatedVersion}, outside "
				+ $"{ProtocolMinVersion}-{ProtocolMaxVersion}.");
		}
		// The version is stored only on full success; NegotiatedVersion reads it back with
		// Volatile.Read.
		Volatile.Write(ref _negotiatedVersion, reply.NegotiatedVersion);
	}

	/// <summary>
	/// Sends one request frame for messageType and waits for its response, all
	/// while holding the named mutex that serializes this channel. Wrapped in
	/// Task.Run since the mutex and event waits are synchronous OS waits that
	/// must not block the UI thread.
	/// </summary>
	private static Task<(ushort Type, byte[] Payload)> SendAndReceiveAsync(
		MessageType type, byte[] requestPayload, CancellationToken cancellationToken,
		int responseTimeoutMs = WaitTimeoutMs)
	{
		// A command outside the base version needs an engine that negotiated
		// it; fail with a specific error rather than an unknown-command fault.
		var minimumVersion = ConfigWireCodec.MinimumProtocolVersionFor((ushort)type);
		// Messages whose minimum is the base version skip this check. Others need
		// NegotiatedVersion at least that minimum, and NotSupportedException is not one of the
		// types IsChannelFailure counts.
		if (minimumVersion > ProtocolMinVersion && NegotiatedVersion < minimumVersion)
			throw new NotSupportedException(
				$"The engine negotiated config channel version {NegotiatedVersion}; message type {type} "
				+ $"needs version {minimumVersion}.");
		// The token passed to Task.Run only prevents a run that has not started yet. Once
		// SendAndReceiveCore is running, it finishes or times out on its own waits.
		return Task.Run(() => SendAndReceiveCore(type, requestPayload, responseTimeoutMs), cancellationToken);
	}

	private static (ushort Type, byte[] Payload) SendAndReceiveCore(
		MessageType type, byte[] requestPayload, int responseTimeoutMs)
	{
		// OpenExisting throws WaitHandleCannotBeOpenedException when no engine has created the
		// mutex, and IsChannelFailure counts that type.
		using var mutex = Mutex.OpenExisting(ObjectName("Mutex"));
		bool gotMutex;
		try
		{
			// The mutex wait is always 5 seconds, whatever responseTimeoutMs the caller gave.
			gotMutex = mutex.WaitOne(WaitTimeoutMs);
		}
		catch (AbandonedMutexException)
		{
			gotMutex = true; // engine instance died holding it -- mutex is now ours
		}

		if (!gotMutex)
			throw new TimeoutException("Timed out waiting for the config channel to become free.");

		try
		{
			// The mapping, view and both events are opened fresh on every call and disposed when
			// it ends.
			using var mmf = MemoryMappedFile.OpenExisting(ObjectName("Mmf"));
			using var view = mmf.CreateViewAccessor();
			using var requestReady = EventWaitHandle.OpenExisting(ObjectName("RequestReady"));
			using var responseReady = EventWaitHandle.OpenExisting(ObjectName("ResponseReady"));

			var header = new byte[RegionHeaderBytes];
			view.ReadArray(0, header, 0, header.Length);
			// The five header fields are read from offsets 0, 4, 8, 12 and 16 of the region.
			var layoutVersion = BitConverter.ToUInt32(header, 0);
			if (layoutVersion != RegionHeaderLayoutVersion)
				throw new InvalidDataException(
					$"Unrecognized config channel region layout version {layoutVersion} (expected "
					+ $"{RegionHeaderLayoutVersion}).");
			var requestOffset = BitConverter.ToUInt32(header, 4);
			var requestCapacity = BitConverter.ToUInt32(header, 8);
			var responseOffset = BitConverter.ToUInt32(header, 12);
			var responseCapacity = BitConverter.ToUInt32(header, 16);
			// ConfigWireCodec checks the slot offsets and capacities against the view's size
			// before anything is written.
			ConfigWireCodec.RequireUsableSlots(
				requestOffset, requestCapacity, responseOffset, responseCapacity,
				view.Capacity);

			// For example, a payload of 32741 bytes gives 28 + 32741 = 32769, over the 32768
			// limit, and is refused.
			if (MessageHeaderBytes + requestPayload.Length > MaxConfigMessageBytes)
				throw new InvalidOperationException(
					"Request payload too large for the config channel's request slot.");

			// The inner finally zeroes both slots on every exit path, success, timeout or
			// malformed reply, while the mutex is still held; the outer finally then releases the
			// mutex.
			try
			{
				// Each attempt gets a fresh id, so a response left from an earlier attempt cannot
				// match this one.
				var requestId = NextRequestId();
				var frame = new byte[MessageHeaderBytes + requestPayload.Length];
				BitConverter.GetBytes((uint)requestPayload.Length).CopyTo(frame, 0);
				BitConverter.GetBytes((ushort)type).CopyTo(frame, 4);
				// Handshake frames always carry version 1. Command frames carry the negotiated
				// version, raised to at least 1 when nothing has been negotiated yet.
				BitConverter.GetBytes(
					type == MessageType.HandshakeRequest
						? ProtocolMinVersion
						// Command frames stamp the negotiated version.
						: Math.Max(NegotiatedVersion, ProtocolMinVersion)).CopyTo(frame, 6);
				// Every frame, the handshake included, carries the current SessionToken in bytes 8
				// to 23.
				SessionToken.ToByteArray().CopyTo(frame, 8);
				BitConverter.GetBytes(requestId).CopyTo(frame, RequestIdOffset);
				requestPayload.CopyTo(frame, MessageHeaderBytes);

				// A stale signal from an earlier request must not stay latched
				// for this one.
				requestReady.Reset();
				responseReady.Reset();
				WriteSlotStamped(view, requestOffset, requestCapacity, frame, requestId);
				// requestReady is set only after WriteSlotStamped has stored the stamp, so the
				// request is complete before it is signalled.
				requestReady.Set();

				// One deadline covers the whole loop, so time spent skipping stale responses
				// counts against the same budget.
				var deadline = Environment.TickCount64 + responseTimeoutMs;
				// The stamp sits after the slot's 2-byte length prefix, at frame offset 24; for a
				// response slot at offset 4096, it is read at 4122.
				var stampPosition = responseOffset + SlotLengthPrefixBytes + RequestIdOffset;
				byte[] response;
				while (true)
				{
					var remaining = deadline - Environment.TickCount64;
					// remaining always fits an int, because it never exceeds responseTimeoutMs.
					if (remaining <= 0 || !responseReady.WaitOne((int)remaining))
						throw new TimeoutException("Timed out waiting for a response from the engine.");

					if (view.ReadUInt32(stampPosition) != requestId)
						continue; // a response to an earlier request -- discard it.

					// Re-check the stamp after reading, so a frame rewritten
					// mid-read is never returned.
					Thread.MemoryBarrier();
					var candidate = ReadSlot(view, responseOffset, responseCapacity);
					Thread.MemoryBarrier();
					if (view.ReadUInt32(stampPosition) != requestId)
						continue;
					if (candidate.Length < MessageHeaderBytes)
						throw new InvalidDataException("Response frame shorter than a message header.");
					// This third check compares the id inside the copied frame itself, not the
					// live slot.
					if (BitConverter.ToUInt32(candidate, RequestIdOffset) != requestId) continue;
					response = candidate;
					break;
				}

				// The frame's own length prefix says how long its payload
				// actually is -- never trust the slot's padded tail.
				var responseLength = BitConverter.ToUInt32(response, 0);
				var responseType = BitConverter.ToUInt16(response, 4);
				if (responseLength > MaxConfigMessageBytes
					|| MessageHeaderBytes + responseLength > response.Length)
					throw new InvalidDataException(
						$"Response length prefix ({responseLength}) is inconsistent with the frame actually "
						+ "read -- rejecting rather than trusting it.");
				var responsePayload = new byte[responseLength];
				Array.Copy(response, MessageHeaderBytes, responsePayload, 0, (int)responseLength);
				return (responseType, responsePayload);
			}
			finally
			{
				// Wipe BOTH slots before releasing, so nothing from this command
				// is left for the next holder.
				ZeroSlot(view, requestOffset, requestCapacity);
				ZeroSlot(view, responseOffset, responseCapacity);
			}
		}
		finally
		{
			// The mutex is released on every path once it was acquired, including the
			// abandoned-mutex case.
			mutex.ReleaseMutex();
		}
	}

	/// <summary>
	/// The "Local\" prefix places the mutex, mapping and events in the caller's session namespace.
	/// </summary>
	private static string ObjectName(string suffix) => "Local\\" + ChannelName + "." + suffix;

	/// <summary>
	/// The usable payload is the capacity minus the 2-byte prefix, but no more than a u16 can
	/// express. For example, capacity 40000 gives 39998 and capacity 70000 gives 65535.
	/// </summary>
	private static uint SlotPayloadCapacity(uint capacity) =>
		Math.Min(capacity - SlotLengthPrefixBytes, ushort.MaxValue);

	/// <summary>
	/// The next request id; skips 0 on wrap, since 0 means no id.
	/// </summary>
	private static uint NextRequestId()
	{
		// When the int counter reaches -1 (0xFFFFFFFF as uint), the next increment yields 0, which
		// is skipped, and the loop returns 1.
		uint requestId;
		do
			requestId = (uint)Interlocked.Increment(ref _lastRequestId);
		while (requestId == NoRequestId);
		return requestId;
	}

	private static void WriteSlotStamped(
		MemoryMappedViewAccessor view, uint offset, uint capacity, byte[] frame, uint requestId)
	{
		// The frame must fit the slot and hold at least a full 28-byte header.
		if (frame.Length > SlotPayloadCapacity(capacity) || frame.Length < MessageHeaderBytes)
			throw new InvalidOperationException("Frame doesn't fit this slot's capacity.");
		var slotBase = offset + SlotLengthPrefixBytes;
		// Clear the stamp FIRST so a reader can't match the new frame to a
		// stale stamp value.
		view.Write(slotBase + RequestIdOffset, 0u);
		Thread.MemoryBarrier();
		// The u16 length prefix sits at the start of the slot, ahead of the frame.
		view.Write(offset, (ushort)frame.Length);
		// Only header bytes 0 to 23 are copied here and the payload from 28 onward. Bytes 24 to 27
		// stay zero until the final stamp write.
		view.WriteArray(slotBase, frame, 0, RequestIdOffset);
		view.WriteArray(slotBase + MessageHeaderBytes, frame, MessageHeaderBytes, frame.Length - MessageHeaderBytes);
		// Data complete strictly before the reader observes the new stamp.
		Thread.MemoryBarrier();
		view.Write(slotBase + RequestIdOffset, requestId);
	}

	private static void ZeroSlot(MemoryMappedViewAccessor view, uint offset, uint capacity)
	{
		// One reusable zero buffer covers both slots, grown to the larger
		// capacity.
		var zero = _zeroSlot;
		// The buffer is static but touched only while the named mutex is held, which serializes
		// threads in this process too. It grows to the largest capacity seen and is then reused.
		if (zero.Length < capacity) zero = _zeroSlot = new byte[capacity];
		// Invalidate the stamp first.
		view.Write(offset + SlotLengthPrefixBytes + RequestIdOffset, 0u);
		Thread.MemoryBarrier();
		// The whole slot is cleared, length prefix included, so ReadSlot on a wiped slot returns
		// an empty array.
		view.WriteArray(offset, zero, 0, (int)capacity);
	}

	private static byte[] ReadSlot(MemoryMappedViewAccessor view, uint offset, uint capacity)
	{
		// A length prefix larger than the slot can hold is clamped, so reading never runs past the
		// slot.
		var payloadLength = Math.Min((uint)view.ReadUInt16(offset), SlotPayloadCapacity(capacity));
		var payload = new byte[payloadLength];
		if (payloadLength > 0)
			view.ReadArray(offset + SlotLengthPrefixBytes, payload, 0, (int)payloadLength);
		return payload;
	}

	/// <summary>
	/// Starts empty; ZeroSlot replaces it on first use with a buffer of the slot's capacity.
	/// </summary>
	private static byte[] _zeroSlot = [];

	/// <summary>
	/// Writes x, y, width and height as four int32 values, the rectangle layout used by the sandbox
	/// monitors and windows.
	/// </summary>
	internal static void WriteRect(SessionPayloadWriter writer, SandboxRect rect)
	{
		writer.WriteInt32(rect.X);
		writer.WriteInt32(rect.Y);
		writer.WriteInt32(rect.Width);
		writer.WriteInt32(rect.Height);
	}

	private static byte ReadPresentationMode(ref SessionPayloadReader reader)
	{
		// Modes 0, 1 and 2 are accepted. The value stays a raw byte for PluginListStatus.
		var mode = reader.ReadByte();
		if (mode > 2)
			throw new InvalidDataException($"Presentation mode {mode} is not 0, 1 or 2.");
		return mode;
	}

	/// <summary>
	/// Wire message types, where each response is its request's value plus one. Values are sent as
	/// the u16 at frame offset 4, so existing numbers must keep their values.
	/// </summary>
	private enum MessageType : ushort
	{
		HandshakeRequest = 1,
		HandshakeResponse = 2,
		ListPluginsRequest = 10,
		ListPluginsResponse = 11,
		AddPluginRequest = 12,
		AddPluginResponse = 13,
		RemovePluginRequest = 14,
		RemovePluginResponse = 15,
		SetPluginEnabledRequest = 16,
		SetPluginEnabledResponse = 17,
		RetryPluginRequest = 18,
		RetryPluginResponse = 19,
		TriggerReloadConfigRequest = 20,
		TriggerReloadConfigResponse = 21,
		SetTrainingModeRequest = 22,
		SetTrainingModeResponse = 23,
		GetTrainingModeStateRequest = 24,
		GetTrainingModeStateResponse = 25,
		GetLastTrainingResultRequest = 26,
		GetLastTrainingResultResponse = 27,
		OpenSessionRequest = 30,
		OpenSessionResponse = 31,
		SessionHeartbeatRequest = 32,
		SessionHeartbeatResponse = 33,
		SaveSessionRequest = 34,
		SaveSessionResponse = 35,
		CancelSessionRequest = 36,
		CancelSessionResponse = 37,
		CloseSessionRequest = 38,
		CloseSessionResponse = 39,
		GetSecurityStatusRequest = 40,
		GetSecurityStatusResponse = 41,
		SetPasswordRequest = 42,
		SetPasswordResponse = 43,
		ChangePasswordRequest = 44,
		ChangePasswordResponse = 45,
		RemovePasswordRequest = 46,
		RemovePasswordResponse = 47,
		ReconcileDisparityRequest = 48,
		ReconcileDisparityResponse = 49,
		GetLicenseInfoRequest = 50,
		GetLicenseInfoResponse = 51,
		ActivateLicenseRequest = 52,
		ActivateLicenseResponse = 53,
		SetPasswordCacheSecondsRequest = 54,
		SetPasswordCacheSecondsResponse = 55,
		ReadSessionChunkRequest = 56,
		ReadSessionChunkResponse = 57,
		SaveSessionBeginRequest = 58,
		SaveSessionBeginResponse = 59,
		SaveSessionChunkRequest = 60,
		SaveSessionChunkResponse = 61,
		ConfirmEngineExitRequest = 62,
		ConfirmEngineExitResponse = 63,
		GetActiveProfileRequest = 64,
		GetActiveProfileResponse = 65,
		SwitchActiveProfileRequest = 66,
		SwitchActiveProfileResponse = 67,
		StartMacroRecordingRequest = 68,
		StartMacroRecordingResponse = 69,
		StopMacroRecordingRequest = 70,
		StopMacroRecordingResponse = 71,
		GetMacroRecordingStateRequest = 72,
		GetMacroRecordingStateResponse = 73,
		GetEngineInfoRequest = 74,
		GetEngineInfoResponse = 75,
		CompileCheckRequest = 76,
		CompileCheckResponse = 77,
		StartPluginPreviewRequest = 78,
		StartPluginPreviewResponse = 79,
		StopPluginPreviewRequest = 80,
		StopPluginPreviewResponse = 81,
		GetPluginPreviewStateRequest = 82,
		GetPluginPreviewStateResponse = 83,
		SetPluginAllowEngineCallbacksRequest = 84,
		SetPluginAllowEngineCallbacksResponse = 85,
		GetPluginCatalogRequest = 86,
		GetPluginCatalogResponse = 87,
		SandboxRunRequest = 88,
		SandboxRunResponse = 89,
		OpenPluginSettingsRequest = 90,
		OpenPluginSettingsResponse = 91,
		SetPresentationOwnerRequest = 94,
		SetPresentationOwnerResponse = 95,
		SetRendererRequest = 96,
		SetRendererResponse = 97,
		ListStylesRequest = 98,
		ListStylesResponse = 99,
		SetStyleRequest = 100,
		SetStyleResponse = 101,
		StartStylePreviewRequest = 102,
		StartStylePreviewResponse = 103,
		StartStyleDemoRequest = 104,
		StartStyleDemoResponse = 105,
		PluginSettingsRequest = 106,
		PluginSettingsResponse = 107,
		GetTrailChoicesRequest = 108,
		GetTrailChoicesResponse = 109,
		SetButtonStyleRequest = 110,
		SetButtonStyleResponse = 111,
		SetShuffleStylesRequest = 112,
		SetShuffleStylesResponse = 113,
		AddStylePurchaseRequest = 114,
		AddStylePurchaseResponse = 115,
		GetHotkeyRegistrationRequest = 116,
		GetHotkeyRegistrationResponse = 117,
		AutocorrectListReadRequest = 118,
		AutocorrectListReadResponse = 119,
		AutocorrectListUploadBeginRequest = 120,
		AutocorrectListUploadBeginResponse = 121,
		AutocorrectListUploadChunkRequest = 122,
		AutocorrectListUploadChunkResponse = 123,
		GetAutocorrectListStatusRequest = 124,
		GetAutocorrectListStatusResponse = 125,
		GetPluginEventsRequest = 126,
		GetPluginEventsResponse = 127,
		GetPluginProductsRequest = 128,
		GetPluginProductsResponse = 129,
		AddPurchaseRequest = 130,
		AddPurchaseResponse = 131,
	}
}
