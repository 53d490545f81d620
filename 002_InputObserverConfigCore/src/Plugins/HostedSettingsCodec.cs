/*
 * Turns settings requests and replies into byte bodies and back, and wraps a decoded reply in a
 * record with null-free list views. WriteRequest and ReadResponse serve the form's side, and
 * WriteResponse and the private field and value helpers serve the worker's side. Every body starts
 * with an op byte; replies add a status byte, and only an Ok or SaveFailed reply carries anything
 * after it. Numbers are little-endian, strings are a two-byte length followed by UTF-8, and a read
 * fails with InvalidDataException on any short, overlong or out-of-rule body.
 */
using System.Buffers.Binary;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>What a reply says beyond the bare op and status.</summary>
public sealed record HostedSettingsReply(
	PluginSettingsOutcome Outcome,
	SettingsStatus Status = SettingsStatus.Ok,
	IReadOnlyList<SettingsSection>? Sections = null,
	int TotalFields = 0,
	int FirstField = 0,
	IReadOnlyList<SettingField>? Fields = null,
	SettingValue? Value = null)
{
	/// <summary>True when the worker ran the read and reported how it went.</summary>
	public bool Succeeded => Outcome == PluginSettingsOutcome.Ok
		&& Status is SettingsStatus.Ok or SettingsStatus.SaveFailed;

	/// <remarks>Never null, so a caller has one less thing to get wrong.</remarks>
	public IReadOnlyList<SettingsSection> SectionList => Sections ?? [];

	/// <remarks>Never null, so a caller has one less thing to get wrong.</remarks>
	public IReadOnlyList<SettingField> FieldList => Fields ?? [];
}

/// <summary>
/// The bodies of a worker's settings requests and replies, on both sides of the pipe.
/// </summary>
/// <remarks>
/// Strings carry a byte count rather than ending at a zero, every count and length is
/// bounded, and a section's fields arrive in pages decoded one field at a time, so a
/// reply is never trusted beyond what its limits allow.
/// </remarks>
public static class HostedSettingsCodec
{
	/// <summary>
	/// Throwing on invalid bytes makes bad UTF-8 from a worker fail decoding, and makes a string
	/// with an unpaired surrogate fail encoding, instead of either being silently replaced.
	/// </summary>
	private static readonly System.Text.UTF8Encoding Utf8 = new(false, throwOnInvalidBytes: true);

	/// <summary>The longest a key can be.</summary>
	public const int MaxKeyBytes = 64;

	/// <summary>The longest a label or a note can be.</summary>
	public const int MaxLabelBytes = 512;

	/// <summary>The longest a text, file-path or choice value can be.</summary>
	public const int MaxTextBytes = 2_048;

	/// <summary>More sections than a balanced product's leaf form has.</summary>
	public const int MaxSections = 256;

	/// <summary>More fields in one section than a balanced product's leaf form has.</summary>
	public const int MaxFields = 1_024;

	/// <summary>The most options one Choice field's list may carry.</summary>
	public const int MaxChoices = 64;

	/// <summary>
	/// The only flag bit defined so far; FlagsKnown is the mask that ReadField checks incoming flag
	/// bytes against.
	/// </summary>
	private const byte FlagReadOnly = 1;
	private const byte FlagsKnown = FlagReadOnly;

	/// <summary>True when a kind is a note or a heading: nothing but a label to show.</summary>
	public static bool IsLabelOnly(SettingKind kind) => kind is SettingKind.Note or SettingKind.Heading;

	/// <summary>True when <paramref name="key"/> fits the codec's rules.</summary>
	/// <remarks>Lowercase ASCII, digits and underscores, between one and 64 of them.</remarks>
	public static bool IsValidKey(string key) =>
		key.Length is > 0 and <= MaxKeyBytes &&
		key.All(c => c is (>= 'a' and <= 'z') or (>= '0' and <= '9') or '_');

	/// <summary>Every bit of <paramref name="request"/>'s body.</summary>
	public static byte[] WriteRequest(HostedSettingsRequest request)
	{
		// BinaryWriter always writes little-endian, which matches the BinaryPrimitives reads in
		// Reader.
		using var stream = new MemoryStream();
		using var writer = new BinaryWriter(stream);
		writer.Write((byte)request.Op);

		// Every op except ListSections names a key. IsValidKey accepts ASCII only, so its
		// 64-character limit is also the 64-byte limit that WriteString enforces.
		if (request.Op != SettingsOp.ListSections && !IsValidKey(request.Key))
			throw new ArgumentException($"'{request.Key}' isn't a valid settings key.", nameof(request));

		switch (request.Op)
		{
			case SettingsOp.ListSections:
				break;

			case SettingsOp.GetSection:
				// FirstField goes out as two bytes, so anything outside 0 to 65535 is refused
				// rather than silently wrapped.
				if (request.FirstField is < 0 or > ushort.MaxValue)
					throw new ArgumentOutOfRangeException(nameof(request));
				WriteString(writer, request.Key, MaxKeyBytes);
				writer.Write((ushort)request.FirstField);
				break;

			case SettingsOp.SetValue:
				WriteString(writer, request.Key, MaxKeyBytes);
				WriteValue(writer, request.Value
					?? throw new ArgumentException("SetValue needs a value.", nameof(request)));
				break;

			case SettingsOp.ResetSection:
				WriteString(writer, request.Key, MaxKeyBytes);
				break;

			default:
				throw new ArgumentOutOfRangeException(nameof(request));
		}

		// Flush before ToArray, so nothing still held by the writer is left out of the array.
		writer.Flush();
		return stream.ToArray();
	}

	/// <summary>Every bit of a worker's reply to a settings call.</summary>
	public static HostedSettingsReply ReadResponse(ReadOnlySpan<byte> body, SettingsOp expectedOp)
	{
		// The body is copied into an array because Reader is a class that keeps its offset between
		// calls, and a span can't be stored in a class field.
		var reader = new Reader(body.ToArray());
		var op = reader.Byte();
		var rawStatus = reader.Byte();
		if (op != (byte)expectedOp)
			throw new InvalidDataException($"Settings response for op {op}, expected {expectedOp}.");
		// The raw byte is bounded before it is cast, so the enum never holds a number outside the
		// accepted range.
		if (rawStatus > 5)
			throw new InvalidDataException($"Unknown settings status {rawStatus}.");

		var status = (SettingsStatus)rawStatus;
		if (status is not (SettingsStatus.Ok or SettingsStatus.SaveFailed))
		{
			// A reply with any other status must end right after its two header bytes.
			reader.RequireEnd();
			return new HostedSettingsReply(PluginSettingsOutcome.Ok, status);
		}

		switch (expectedOp)
		{
			case SettingsOp.ListSections:
			{
				var count = reader.UInt16();
				// The count is checked before it sizes the list, so a bad count can't reserve a
				// large buffer.
				if (count > MaxSections)
					throw new InvalidDataException($"{count} settings sections exceed the {MaxSections}-section limit.");
				var sections = new List<SettingsSection>(count);
				for (var i = 0; i < count; i++)
				{
					var key = reader.String(MaxKeyBytes);
					var label = reader.String(MaxLabelBytes);
					var styleId = reader.UInt32();
					var toggleKey = reader.String(MaxKeyBytes);
					var soundOn = reader.Byte();
					// An empty toggle key is accepted as is, but a non-empty one must pass the key
					// rules. The sound byte must be exactly 0 or 1.
					if (!IsValidKey(key) || toggleKey.Length > 0 && !IsValidKey(toggleKey) || soundOn > 1)
						throw new InvalidDataException($"Settings section '{key}' breaks the rules.");
					sections.Add(new SettingsSection(key, label, styleId, toggleKey, soundOn is 1));
				}
				reader.RequireEnd();
				return new HostedSettingsReply(PluginSettingsOutcome.Ok, status, sections);
			}

			case SettingsOp.GetSection:
			{
				var total = reader.UInt16();
				var first = reader.UInt16();
				var count = reader.UInt16();
				// Because count can't exceed total, and total is capped at MaxFields, this caps
				// the loop as well. For example, total 10, first 8 and count 3 is rejected because
				// 11 > 10. An empty page is allowed only for an empty section.
				if (total > MaxFields || first + count > total || count == 0 && total != 0)
					throw new InvalidDataException($"A settings page of {count} fields from {first} out of {total} breaks the rules.");
				var fields = new List<SettingField>(count);
				for (var i = 0; i < count; i++)
					fields.Add(ReadField(reader));
				reader.RequireEnd();
				return new HostedSettingsReply(PluginSettingsOutcome.Ok, status, null, total, first, fields);
			}

			case SettingsOp.SetValue:
			{
				var value = ReadValue(reader);
				reader.RequireEnd();
				return new HostedSettingsReply(PluginSettingsOutcome.Ok, status, null, 0, 0, null, value);
			}

			// ResetSection, like any op the switch doesn't list, has no body after its status.
			default:
				reader.RequireEnd();
				return new HostedSettingsReply(PluginSettingsOutcome.Ok, status);
		}
	}

	/// <summary>The worker's side of a settings reply.</summary>
	public static byte[] WriteResponse(SettingsOp op, HostedSettingsReply reply)
	{
		using var stream = new MemoryStream();
		using var writer = new BinaryWriter(stream);
		writer.Write((byte)op);
		writer.Write((byte)reply.Status);

		// Mirrors ReadResponse: other statuses send only the two header bytes, and ResetSection
		// falls through the switch with nothing more.
		if (reply.Status is SettingsStatus.Ok or SettingsStatus.SaveFailed)
		{
			switch (op)
			{
				case SettingsOp.ListSections:
					writer.Write((ushort)reply.SectionList.Count);
					foreach (var section in reply.SectionList)
					{
						WriteString(writer, section.Key, MaxKeyBytes);
						WriteString(writer, section.Label, MaxLabelBytes);
						writer.Write(section.StyleId);
						WriteString(writer, section.SoundToggleKey, MaxKeyBytes);
						writer.Write(section.SoundOn ? (byte)1 : (byte)0);
					}
					break;

				case SettingsOp.GetSection:
					writer.Write((ushort)reply.TotalFields);
					writer.Write((ushort)reply.FirstField);
					writer.Write((ushort)reply.FieldList.Count);
					foreach (var field in reply.FieldList)
						WriteField(writer, field);
					break;

				case SettingsOp.SetValue:
					WriteValue(writer, reply.Value
						?? throw new ArgumentException("SetValue needs a value.", nameof(reply)));
					break;
			}
		}

		writer.Flush();
		return stream.ToArray();
	}

	private static SettingField ReadField(Reader reader)
	{
		var rawKind = reader.Byte();
		// The kind byte is bounded before the cast, for the same reason as the status byte.
		if (rawKind > 8)
			throw new InvalidDataException($"Unknown setting kind {rawKind}.");
		var kind = (SettingKind)rawKind;

		var key = reader.String(MaxKeyBytes);
		var label = reader.String(MaxLabelBytes);
		if (IsLabelOnly(kind))
		{
			if (key.Length != 0) throw new InvalidDataException("A note or heading has a key.");
			// A note or heading stops after its label, so its range, choices, values and read-only
			// flag take fixed empty defaults.
			return new SettingField(kind, key, label, 0, 0, 0, [], null, null, false);
		}

		var min = reader.Double();
		var max = reader.Double();
		var decimals = reader.Byte();
		var flags = reader.Byte();
		// Any bit outside FlagReadOnly rejects the field. For example, a flags byte of 0x03 fails,
		// while 0x01 marks the field read-only.
		if ((flags & ~FlagsKnown) != 0) throw new InvalidDataException($"Setting '{key}' has unknown flags 0x{flags:X2}.");

		var count = reader.Byte();
		// The count fits in one byte, so MaxChoices is a tighter limit than the wire format alone
		// would give.
		if (count > MaxChoices) throw new InvalidDataException($"{count} choices exceed the {MaxChoices}-choice limit.");
		var choices = new List<SettingChoice>(count);
		for (var i = 0; i < count; i++)
			choices.Add(new SettingChoice(reader.String(MaxTextBytes), reader.String(MaxLabelBytes)));

		var value = ReadValue(reader);
		var @default = ReadValue(reader);
		// Both values must share the field's kind, and !(min <= max) rejects NaN bounds as well as
		// reversed ones. In the last test, the two sides of != compare as booleans: a Choice field
		// must list options, and any other kind must list none.
		if (!IsValidKey(key) || value.Kind != kind || @default.Kind != kind || !(min <= max)
			|| kind == SettingKind.Choice != choices.Count > 0)
			throw new InvalidDataException($"Setting '{key}' breaks the rules.");

		return new SettingField(kind, key, label, min, max, decimals, choices, value, @default,
			(flags & FlagReadOnly) != 0);
	}

	private static void WriteField(BinaryWriter writer, SettingField field)
	{
		writer.Write((byte)field.Kind);
		WriteString(writer, field.Key, MaxKeyBytes);
		WriteString(writer, field.Label, MaxLabelBytes);
		if (IsLabelOnly(field.Kind)) return;

		writer.Write(field.Min);
		writer.Write(field.Max);
		writer.Write((byte)field.Decimals);
		// Only the read-only bit is ever written, so the flags byte that ReadField checks is
		// either 0 or 1.
		writer.Write(field.ReadOnly ? FlagReadOnly : (byte)0);

		writer.Write((byte)field.Choices.Count);
		foreach (var choice in field.Choices)
		{
			WriteString(writer, choice.Value, MaxTextBytes);
			WriteString(writer, choice.Label, MaxLabelBytes);
		}

		WriteValue(writer, field.Value);
		WriteValue(writer, field.Default);
	}

	private static SettingValue ReadValue(Reader reader)
	{
		var rawKind = reader.Byte();
		// Note, Heading and any unknown kind byte fall through to the default case, so a value of
		// one of those kinds is rejected.
		switch ((SettingKind)rawKind)
		{
			case SettingKind.Bool:
				var boolean = reader.Byte();
				if (boolean > 1) throw new InvalidDataException("A Bool value other than 0 or 1.");
				return SettingValue.Of(boolean is 1);
			case SettingKind.Int:
				return SettingValue.OfInt(reader.Int64());
			case SettingKind.Double:
				var d = reader.Double();
				// NaN is refused here, while infinities decode as they are.
				if (double.IsNaN(d)) throw new InvalidDataException("A NaN setting value.");
				return SettingValue.OfDouble(d);
			case SettingKind.Color:
				return SettingValue.OfColor(reader.UInt32());
			case SettingKind.Text:
			case SettingKind.FilePath:
			case SettingKind.Choice:
				return SettingValue.OfText((SettingKind)rawKind, reader.String(MaxTextBytes));
			default:
				throw new InvalidDataException($"Unknown setting value kind {rawKind}.");
		}
	}

	private static void WriteValue(BinaryWriter writer, SettingValue value)
	{
		writer.Write((byte)value.Kind);
		switch (value.Kind)
		{
			case SettingKind.Bool:
				writer.Write(value.Bool ? (byte)1 : (byte)0);
				break;
			case SettingKind.Int:
				writer.Write(value.Int);
				break;
			case SettingKind.Double:
				writer.Write(value.Double);
				break;
			case SettingKind.Color:
				writer.Write(value.Color);
				break;
			case SettingKind.Text:
			case SettingKind.FilePath:
			case SettingKind.Choice:
				WriteString(writer, value.Text!, MaxTextBytes);
				break;
			default:
				// Note and Heading are the kinds that reach this point, and WriteField returns
				// before calling this for either of them.
				throw new ArgumentException("A Note or Heading has no value.", nameof(value));
		}
	}

	private static void WriteString(BinaryWriter writer, string text, int maxBytes)
	{
		var bytes = Utf8.GetBytes(text);
		if (bytes.Length > maxBytes) throw new ArgumentOutOfRangeException(nameof(text), $"Longer than the {maxBytes}-byte limit.");
		// The length goes out as two bytes, so MaxTextBytes, the largest limit, stays well under
		// what the prefix can hold.
		writer.Write((ushort)bytes.Length);
		writer.Write(bytes);
	}

	private sealed class Reader(byte[] data)
	{
		private int _offset;

		public byte Byte() => Take(1)[0];
		public ushort UInt16() => BinaryPrimitives.ReadUInt16LittleEndian(Take(2));
		public uint UInt32() => BinaryPrimitives.ReadUInt32LittleEndian(Take(4));
		public long Int64() => BinaryPrimitives.ReadInt64LittleEndian(Take(8));
		public double Double() => BinaryPrimitives.ReadDoubleLittleEndian(Take(8));

		public string String(int maxBytes)
		{
			var length = UInt16();
			// The declared length is checked against the limit before any bytes are taken, so an
			// oversized prefix fails early.
			if (length > maxBytes)
				throw new InvalidDataException($"A string of {length} bytes exceeds the {maxBytes}-byte limit.");
			try { return Utf8.GetString(Take(length)); }
			catch (System.Text.DecoderFallbackException ex)
			{
				throw new InvalidDataException("A setting string that isn't UTF-8.", ex);
			}
		}

		public void RequireEnd()
		{
			// A body with bytes left over is as invalid as one that is cut short.
			if (_offset != data.Length) throw new InvalidDataException("Settings response longer than its fields.");
		}

		private ReadOnlySpan<byte> Take(int count)
		{
			// Comparing against the bytes that remain, instead of adding count to the offset,
			// can't overflow. A failed take leaves the offset unchanged.
			if (count > data.Length - _offset)
				throw new InvalidDataException("Settings response shorter than its fields.");
			var span = new ReadOnlySpan<byte>(data, _offset, count);
			_offset += count;
			return span;
		}
	}
}
