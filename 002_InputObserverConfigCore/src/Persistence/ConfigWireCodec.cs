using System;
using System.Collections.Generic;
using System.IO;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Persistence;

/// <summary>
/// Encoding and decoding of the session channel's config messages. Shared
/// across the platform boundary: the protocol version is the only wire
/// identity, and both ends speak through this one codec.
/// </summary>
internal static class ConfigWireCodec
{
    /// <summary>The lowest protocol version this codec serves.</summary>
    public const ushort ProtocolMinVersion = 1;

    /// <summary>The highest protocol version this codec serves.</summary>
    public const ushort ProtocolMaxVersion = 3;

    /// <summary>First version that serves the autocorrect-list messages.</summary>
    public const ushort AutocorrectListProtocolVersion = 2;

    /// <summary>
    /// First version that serves the plugin event catalog and the monetization
    /// messages. A version-2 client never asks for either.
    /// </summary>
    public const ushort PluginEventsProtocolVersion = 3;

    /// <summary>The longest plugin identifier on the wire.</summary>
    public const int PluginIdChars = 40;

    /// <summary>The longest culture code on the catalog request.</summary>
    public const int PluginCultureChars = 85;

    /// <summary>At most this many plugins in one list response.</summary>
    public const int MaxPluginsPerListResponse = 32;

    /// <summary>At most this many events in one catalog response.</summary>
    public const int MaxPluginEvents = 128;

    /// <summary>At most this many values on one catalog event.</summary>
    public const int MaxPluginEventValues = 4;

    /// <summary>The longest event key on the wire.</summary>
    public const int PluginEventKeyChars = 32;

    /// <summary>The longest event name on the wire.</summary>
    public const int PluginEventNameChars = 96;

    /// <summary>The longest event description on the wire.</summary>
    public const int PluginEventDescriptionChars = 1024;

    /// <summary>The longest value name on the wire.</summary>
    public const int PluginEventValueNameChars = 64;

    /// <summary>The longest plugin product key on the wire.</summary>
    public const int PluginProductKeyChars = 32;

    /// <summary>The largest plugin product id the service assigns.</summary>
    public const uint MaxPluginProductId = 0x7FFF_FFFF;

    /// <summary>The largest purchase file the engine accepts — above this the file is corrupt.</summary>
    public const int MaxPurchaseBytes = 1560;

    /// <summary>The most style ids one purchase file names.</summary>
    public const int MaxPurchaseStyleIds = 256;

    /// <summary>The most plugin product ids one purchase file names.</summary>
    public const int MaxPurchaseProductIds = 256;

    private const byte PluginProductLicensed = 0b01;
    private const byte PluginProductClaimValid = 0b10;

    /// <summary>The largest autocorrect list the engine holds at once.</summary>
    public const uint MaxAutocorrectListBytes = 8u * 1024 * 1024;

    /// <summary>Bytes in the region's header (protocol version plus the two directions).</summary>
    public const int RegionHeaderBytes = 20;

    /// <summary>Bytes in every message header inside a slot.</summary>
    public const int MessageHeaderBytes = 28;

    /// <summary>A VARIABLE-length message's slot carries its exact payload length here, ahead of the payload.</summary>
    public const uint SlotLengthPrefixBytes = 2;

    /// <summary>The largest chunk a read or upload chunk message moves.</summary>
    public const int MaxSessionChunkBytes = 32640;

    /// <summary>The most characters one issue id carries on the wire; the engine clamps above this.</summary>
    public const int MaxConfigIssueIdChars = 128;

    /// <summary>The most characters an issue's key segment carries; longer keys ride truncated.</summary>
    public const int MaxConfigIssueKeyChars = 128;

    /// <summary>The most characters an issue's value segment carries; longer values ride truncated.</summary>
    public const int MaxConfigIssueValueChars = 256;

    /// <summary>The lowest version that serves a message type the original protocol did not have.</summary>
    public static ushort MinimumProtocolVersionFor(ushort messageType) => messageType switch
    {
        >= 118 and <= 125 => AutocorrectListProtocolVersion,
        >= 126 and <= 131 => PluginEventsProtocolVersion,
        _ => ProtocolMinVersion,
    };

    /// <summary>
    /// The slot at <paramref name="requestOffset"/> must hold a message's 30
    /// bytes — header plus length prefix — after the region's 20-byte header,
    /// fit the mapped view, and sit clear of the response slot. A peer
    /// committing offsets this does not hold commits a fault, not a message.
    /// </summary>
    public static void RequireUsableSlots(
        uint requestOffset, uint requestCapacity, uint responseOffset, uint responseCapacity, long viewBytes)
    {
        // Offsets are widened to ulong so offset plus capacity cannot wrap past uint.MaxValue and
        // pass the view check.
        bool Fits(uint offset, uint capacity, long limit) =>
            offset >= RegionHeaderBytes
            && capacity >= MessageHeaderBytes + SlotLengthPrefixBytes
            && (ulong)offset + capacity <= (ulong)limit;

        ulong requestEnd = (ulong)requestOffset + requestCapacity;
        ulong responseEnd = (ulong)responseOffset + responseCapacity;
        // Two slots are disjoint when one ends at or before the other starts; touching ends count
        // as clear.
        bool disjoint = requestEnd <= responseOffset || responseEnd <= requestOffset;
        // A view shorter than the region header fails here before any slot is tested against it.
        if (viewBytes < RegionHeaderBytes
            || !Fits(requestOffset, requestCapacity, viewBytes)
            || !Fits(responseOffset, responseCapacity, viewBytes)
            || !disjoint)
        {
            throw new InvalidDataException(
                $"Config channel region header describes unusable slots (request {requestOffset}+{requestCapacity}, " +
                $"response {responseOffset}+{responseCapacity}, view {viewBytes} bytes).");
        }
    }

    /// <summary>Read the version-negotiation response.</summary>
    public static HandshakeReply DecodeHandshakeResponse(byte[] payload)
    {
        // Seven bytes: one accepted flag, a two-byte version at offset 1, a four-byte reason at
        // offset 3. Extra bytes are ignored here.
        if (payload.Length < 7)
        {
            throw new InvalidDataException("Handshake response malformed or not received.");
        }

        return new HandshakeReply(
            payload[0] != 0,
            BitConverter.ToUInt16(payload, 1),
            BitConverter.ToUInt32(payload, 3));
    }

    /// <summary>True when the value is a version this codec serves.</summary>
    public static bool IsOfferedVersion(ushort negotiated) =>
        negotiated >= ProtocolMinVersion && negotiated <= ProtocolMaxVersion;

    /// <summary>Decodes the issue report a save and a watcher apply raise.</summary>
    public static ConfigIssueReport ReadIssueReport(SessionPayloadReader reader)
    {
        List<ConfigIssue> ReadIssueList(SessionPayloadReader reader)
        {
            ushort listed = reader.ReadUInt16();
            // The capacity is capped at 64 so a forged count cannot force a large allocation
            // before the reads run out.
            var items = new List<ConfigIssue>(Math.Min((int)listed, 64));
            for (ushort i = 0; i < listed; i++)
            {
                // Each issue is a two-byte code, a one-byte section, then six length-prefixed
                // strings in this fixed order.
                ConfigIssueCode code = (ConfigIssueCode)reader.ReadUInt16();
                ConfigIssueSection section = (ConfigIssueSection)reader.ReadByte();
                items.Add(new ConfigIssue(
                    code, section,
                    reader.ReadString(MaxConfigIssueIdChars), reader.ReadString(MaxConfigIssueIdChars),
                    reader.ReadString(MaxConfigIssueIdChars), reader.ReadString(MaxConfigIssueValueChars),
                    reader.ReadString(MaxConfigIssueKeyChars), reader.ReadString(MaxConfigIssueKeyChars)));
            }

            return items;
        }

        // Repairs come before advisories, and the truncated flag comes last; reordering these
        // reads misparses the report.
        var repairs = ReadIssueList(reader);
        var advisories = ReadIssueList(reader);
        bool truncated = reader.ReadByte() != 0;
        return new ConfigIssueReport(repairs, advisories, truncated);
    }

    /// <summary>Encode a request to read the engine's autocorrect list from a byte offset.</summary>
    public static byte[] EncodeAutocorrectListReadRequest(uint offset) =>
        BitConverter.GetBytes(offset);

    /// <summary>Decode one chunk of the current settings' bytes.</summary>
    public static ChunkReadReply DecodeSessionChunkResponse(byte[] payload)
    {
        var reader = new SessionPayloadReader(payload);
        byte outcome = reader.ReadByte();
        uint offset = reader.ReadUInt32();
        uint total = reader.ReadUInt32();
        uint length = reader.ReadUInt32();
        // A settings snapshot has no total cap beyond uint, so only the chunk size and offset
        // checks bind.
        RequireChunkReplyFits("Settings snapshot", outcome, offset, total, length, uint.MaxValue);
        // The cast is safe only because the length was just bounded by MaxSessionChunkBytes.
        byte[] bytes = reader.ReadBytes((int)length);
        // No RequireEnd on the issue report here; chunk replies reject trailing bytes.
        reader.RequireEnd();
        return new ChunkReadReply((ChunkReadOutcome)outcome, offset, total, bytes);
    }

    /// <summary>Decode one chunk of the engine's autocorrect list.</summary>
    public static AutocorrectListChunkReply DecodeAutocorrectListReadResponse(byte[] payload)
    {
        var reader = new SessionPayloadReader(payload);
        byte outcome = reader.ReadByte();
        ulong listRevision = reader.ReadUInt64();
        uint offset = reader.ReadUInt32();
        uint total = reader.ReadUInt32();
        uint length = reader.ReadUInt32();
        RequireChunkReplyFits("Autocorrect list", outcome, offset, total, length, MaxAutocorrectListBytes);
        byte[] bytes = reader.ReadBytes((int)length);
        reader.RequireEnd();
        return new AutocorrectListChunkReply((ChunkReadOutcome)outcome, listRevision, offset, total, bytes);
    }

    /// Bounds every read chunk reply has to satisfy before it's trusted, named for the failure text.
    private static void RequireChunkReplyFits(string what, byte outcome, uint offset, uint total, uint length, uint maxTotal)
    {
        // Outcomes are assumed to be numbered contiguously with SnapshotReleased as the highest.
        if (outcome > (byte)ChunkReadOutcome.SnapshotReleased)
        {
            throw new InvalidDataException($"{what}: unknown read outcome {outcome}.");
        }

        if (length > MaxSessionChunkBytes)
        {
            throw new InvalidDataException($"{what}: chunk length {length} exceeds the channel's chunk size.");
        }

        if (total > maxTotal)
        {
            throw new InvalidDataException($"{what}: total {total} exceeds the {maxTotal}-byte limit.");
        }

        // Only an Ok reply may carry bytes; every other outcome must carry none. Example: offset
        // 32000, length 640, total 32640 fits.
        bool fits = outcome == (byte)ChunkReadOutcome.Ok
            ? offset + (ulong)length <= total
            : length == 0;
        if (!fits)
        {
            throw new InvalidDataException(
                $"{what}: chunk of {length} bytes at offset {offset} doesn't fit its total {total}.");
        }
    }

    /// <summary>Encode a request to reserve an upload and declare its total length.</summary>
    public static byte[] EncodeAutocorrectListUploadBeginRequest(uint totalBytes) =>
        BitConverter.GetBytes(totalBytes);

    /// <summary>Decodes an upload's begin reply, carrying no count the begin has not already stated.</summary>
    public static UploadReply DecodeUploadBeginResponse(byte[] payload)
    {
        var reader = new SessionPayloadReader(payload);
        UploadOutcome outcome = ReadUploadOutcome(reader);
        reader.RequireEnd();
        // The begin reply reports no received count, so zero is recorded.
        return new UploadReply(outcome, 0);
    }

    /// <summary>Encode one chunk of the in-flight upload.</summary>
    public static byte[] EncodeChunkUploadRequest(uint offset, ReadOnlySpan<byte> bytes, uint maxTotal)
    {
        if (bytes.Length > MaxSessionChunkBytes)
        {
            throw new ArgumentOutOfRangeException(nameof(bytes), "Chunk larger than the channel's chunk size.");
        }

        // Example: offset 8388000 with a 1000-byte chunk against an 8 MiB limit (8388608) is
        // refused.
        if (offset + (ulong)bytes.Length > maxTotal)
        {
            throw new ArgumentOutOfRangeException(nameof(offset), $"Chunk runs past the transfer's {maxTotal}-byte limit.");
        }

        // Layout: four-byte offset, four-byte length, then the chunk bytes.
        var buffer = new byte[8 + bytes.Length];
        BitConverter.GetBytes(offset).CopyTo(buffer, 0);
        BitConverter.GetBytes((uint)bytes.Length).CopyTo(buffer, 4);
        bytes.CopyTo(buffer.AsSpan(8));
        return buffer;
    }

    /// <summary>Decode one chunk's verdict and how many bytes the upload holds now.</summary>
    public static UploadReply DecodeUploadChunkResponse(byte[] payload, uint maxTotal)
    {
        var reader = new SessionPayloadReader(payload);
        UploadOutcome outcome = ReadUploadOutcome(reader);
        uint received = reader.ReadUInt32();
        reader.RequireEnd();
        if (received > maxTotal)
        {
            throw new InvalidDataException($"Upload reports {received} bytes received, over the {maxTotal}-byte limit.");
        }

        return new UploadReply(outcome, received);
    }

    private static UploadOutcome ReadUploadOutcome(SessionPayloadReader reader)
    {
        byte code = reader.ReadByte();
        // Outcomes above Overflow are unknown; the enum is assumed contiguous from zero.
        if (code > (byte)UploadOutcome.Overflow)
        {
            throw new InvalidDataException($"Unknown upload outcome {code}.");
        }

        return (UploadOutcome)code;
    }

    /// <summary>Decode the engine's autocorrect-list status from its response.</summary>
    public static (bool Loaded, bool Exceeds) DecodeAutocorrectListStatusResponse(byte[] payload)
    {
        if (payload.Length != 1)
        {
            throw new InvalidDataException($"GetAutocorrectListStatusResponse is {payload.Length} bytes; 1 expected.");
        }

        byte flags = payload[0];
        // Only bits 0 and 1 may be set, and "exceeds" without "loaded" (0x02 alone) is refused as
        // inconsistent.
        if ((flags & ~0x03) != 0 || (flags & 0x03) == 0x02)
        {
            throw new InvalidDataException($"GetAutocorrectListStatusResponse has flags 0x{flags:X2}.");
        }

        return ((flags & 0x01) != 0, (flags & 0x02) != 0);
    }

    /// <summary>
    /// Encodes a page request: the caller's culture and the first entry wanted.
    /// A culture longer than <see cref="PluginCultureChars"/> rides empty.
    /// </summary>
    public static byte[] EncodeGetPluginEventsRequest(string pluginId, string culture, int firstEntry)
    {
        // The first entry must index into the 128-event catalog, which also keeps the ushort cast
        // below lossless.
        if (firstEntry is < 0 or >= MaxPluginEvents)
        {
            throw new ArgumentOutOfRangeException(nameof(firstEntry));
        }

        var writer = new SessionPayloadWriter();
        writer.WriteString(pluginId, PluginIdChars);
        // An over-long culture is sent empty rather than throwing, so a page request never fails
        // on the caller's culture.
        writer.WriteString(culture.Length <= PluginCultureChars ? culture : string.Empty, PluginCultureChars);
        writer.WriteUInt16((ushort)firstEntry);
        return writer.ToArray();
    }

    /// <summary>Decodes a page and enforces every bound the service promises.</summary>
    public static PluginEventPage DecodeGetPluginEventsResponse(byte[] payload)
    {
        var reader = new SessionPayloadReader(payload);
        var rawOutcome = reader.ReadByte();
        ushort total = reader.ReadUInt16();
        ushort firstEntry = reader.ReadUInt16();
        ushort count = reader.ReadUInt16();
        // The header is read in full before validation so the error reports all four fields from a
        // fixed layout.
        if (rawOutcome > (byte)PluginCatalogOutcome.Unavailable)
        {
            throw new InvalidDataException($"Unknown plugin event catalog outcome {rawOutcome}.");
        }

        // The limit caps count before it sizes the entry list below.
        if (total > MaxPluginEvents || count > MaxPluginEvents)
        {
            throw new InvalidDataException(
                $"A plugin event page of {count} entries out of {total} exceeds the {MaxPluginEvents}-event limit.");
        }

        // A non-Ok page must be entirely empty; an Ok page must end within its total, e.g. first
        // 120 plus 8 entries fits 128.
        bool fits = rawOutcome == (byte)PluginCatalogOutcome.Ok
            ? firstEntry + count <= total
            : total == 0 && firstEntry == 0 && count == 0;
        if (!fits)
        {
            throw new InvalidDataException($"A plugin event page of {count} entries from {firstEntry} doesn't fit its total {total}.");
        }

        var entries = new List<PluginEventInfo>(count);
        for (int i = 0; i < count; i++)
        {
            string key = reader.ReadString(PluginEventKeyChars);
            if (!PluginNaming.IsValidEventKey(key))
            {
                throw new InvalidDataException("A plugin event key breaks the naming rule.");
            }

            string name = reader.ReadString(PluginEventNameChars);
            string description = reader.ReadString(PluginEventDescriptionChars);
            byte valueCount = reader.ReadByte();
            if (valueCount > MaxPluginEventValues)
            {
                throw new InvalidDataException($"Plugin event {key} carries {valueCount} values; at most {MaxPluginEventValues}.");
            }

            var values = new List<PluginEventValueInfo>(valueCount);
            for (int v = 0; v < valueCount; v++)
            {
                string valueName = reader.ReadString(PluginEventValueNameChars);
                byte kind = reader.ReadByte();
                // Value kinds 0 to 4 are the only ones accepted.
                if (kind >= 5)
                {
                    throw new InvalidDataException($"Plugin event {key} has value kind {kind}.");
                }

                values.Add(new PluginEventValueInfo(valueName, (ParameterValueKind)kind));
            }

            entries.Add(new PluginEventInfo(key, name, description, values));
        }

        reader.RequireEnd();
        return new PluginEventPage((PluginCatalogOutcome)rawOutcome, total, firstEntry, entries);
    }

    /// <summary>Decodes the plugins the service has a claim on.</summary>
    public static IReadOnlyList<PluginProductInfo> DecodeGetPluginProductsResponse(byte[] payload)
    {
        var reader = new SessionPayloadReader(payload);
        ushort count = reader.ReadUInt16();
        if (count > MaxPluginsPerListResponse)
        {
            throw new InvalidDataException($"{count} plugin products exceed the {MaxPluginsPerListResponse}-plugin limit.");
        }

        var products = new List<PluginProductInfo>(count);
        for (int i = 0; i < count; i++)
        {
            string id = reader.ReadString(PluginIdChars);
            byte flags = reader.ReadByte();
            uint productId = reader.ReadUInt32();
            string productKey = reader.ReadString(PluginProductKeyChars);
            byte rawState = reader.ReadByte();
            ushort availableInStore = reader.ReadUInt16();
            bool licensed = (flags & PluginProductLicensed) != 0;
            bool hasClaim = (flags & PluginProductClaimValid) != 0;
            // Only the two known bits may be set, and a claim without a licence is refused.
            if ((flags & ~(PluginProductLicensed | PluginProductClaimValid)) != 0 || (hasClaim && !licensed))
            {
                throw new InvalidDataException($"Plugin product flags 0x{flags:X2} are malformed.");
            }

            // With a claim, the id must be 1 to 0x7FFFFFFF and the key well formed; without one,
            // both must be zero and empty.
            bool claimMalformed = hasClaim
                ? productId is 0 or > MaxPluginProductId || !PluginNaming.IsValidProductKey(productKey)
                : productId != 0 || productKey.Length != 0;
            if (claimMalformed)
            {
                throw new InvalidDataException("A plugin product's id or key doesn't match its claim.");
            }

            // An unlicensed product must report state 0; states above Trial are unknown.
            if (rawState > (byte)PluginProductState.Trial || (!licensed && rawState != 0))
            {
                throw new InvalidDataException($"Plugin product state {rawState} is malformed.");
            }

            products.Add(new PluginProductInfo(
                id, licensed, hasClaim, productId, productKey, (PluginProductState)rawState, availableInStore));
        }

        reader.RequireEnd();
        return products;
    }

    /// <summary>
    /// Encodes a purchase file input: the engine's verbatim bytes behind their
    /// 16-bit length, which is what frames a VARIABLE message's slot.
    /// </summary>
    public static byte[] EncodeAddPurchaseRequest(ReadOnlySpan<byte> bytes)
    {
        if (bytes.Length > MaxPurchaseBytes)
        {
            throw new ArgumentOutOfRangeException(nameof(bytes), $"A purchase file holds at most {MaxPurchaseBytes} bytes.");
        }

        // The two-byte length prefix is enough because MaxPurchaseBytes (1560) is far below 65535.
        var buffer = new byte[2 + bytes.Length];
        BitConverter.GetBytes((ushort)bytes.Length).CopyTo(buffer, 0);
        bytes.CopyTo(buffer.AsSpan(2));
        return buffer;
    }

    /// <summary>
    /// Decodes a purchase attempt's outcome and every product the file unlocked
    /// — styles and plugin products both.
    /// </summary>
    public static PurchaseResult DecodeAddPurchaseResponse(byte[] payload)
    {
        var reader = new SessionPayloadReader(payload);
        byte outcome = reader.ReadByte();
        if (outcome > (byte)StylePurchaseOutcome.SavedNoLicense)
        {
            throw new InvalidDataException($"Purchase outcome {outcome} is out of range.");
        }

        var styles = ReadIds(reader, MaxPurchaseStyleIds, "styles");
        var plugins = ReadIds(reader, MaxPurchaseProductIds, "plugin products");
        reader.RequireEnd();
        return new PurchaseResult((StylePurchaseOutcome)outcome, styles, plugins);

        // Each list is a two-byte count, then that many four-byte ids; styles come before plugin
        // products.
        static List<uint> ReadIds(SessionPayloadReader reader, int max, string what)
        {
            ushort count = reader.ReadUInt16();
            if (count > max)
            {
                throw new InvalidDataException($"A purchase of {count} {what} breaks the {max}-entry limit.");
            }

            var ids = new List<uint>(count);
            for (ushort i = 0; i < count; i++)
            {
                ids.Add(reader.ReadUInt32());
            }

            return ids;
        }
    }

    /// <summary>The negotiation result.</summary>
    public readonly record struct HandshakeReply(bool Accepted, ushort NegotiatedVersion, uint RejectReason);
}
