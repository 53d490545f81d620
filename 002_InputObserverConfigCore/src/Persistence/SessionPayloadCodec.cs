using System;
using System.IO;
using System.Text;

namespace Input.Observer.Config.Core.Persistence;

/// <summary>
/// Little-endian payload encoding for the session channel, whose message
/// payloads are plain fields — no serializer, and a fieldless message carries
/// no bytes at all. Shared, so both ends frame the same way.
/// </summary>
internal sealed class SessionPayloadWriter
{
    private readonly MemoryStream _stream = new();

    public void WriteByte(byte value) => _stream.WriteByte(value);

    public void WriteUInt16(ushort value) => _stream.Write(BitConverter.GetBytes(value));

    public void WriteUInt32(uint value) => _stream.Write(BitConverter.GetBytes(value));

    public void WriteInt32(int value) => _stream.Write(BitConverter.GetBytes(value));

    public void WriteBytes(byte[] bytes) => _stream.Write(bytes);

    /// <summary>
    /// A string on the wire is its length in UTF-16 units — one per char — so
    /// the engine's buffers and the service hold the value unaltered; the
    /// service hands the engine a wide string of exactly that many units.
    /// </summary>
    public void WriteString(string text, int maxChars)
    {
        // maxChars bounds UTF-16 units, and text.Length counts the same units, so surrogate pairs
        // count as two.
        if (text.Length > maxChars)
        {
            throw new ArgumentOutOfRangeException(nameof(text), $"Longer than the channel's {maxChars}-character limit.");
        }

        // The ushort cast is lossless only while every caller's maxChars stays within 65535.
        _stream.Write(BitConverter.GetBytes((ushort)text.Length));
        foreach (char c in text)
        {
            _stream.Write(BitConverter.GetBytes((ushort)c));
        }
    }

    public byte[] ToArray() => _stream.ToArray();
}

internal sealed class SessionPayloadReader
{
    private readonly byte[] _payload;
    private int _offset;

    public SessionPayloadReader(byte[] payload)
    {
        _payload = payload;
    }

    public byte ReadByte() => Take(1)[0];

    public uint ReadUInt32() => BitConverter.ToUInt32(Take(sizeof(uint)));

    public ulong ReadUInt64() => BitConverter.ToUInt64(Take(sizeof(ulong)));

    public ushort ReadUInt16() => BitConverter.ToUInt16(Take(sizeof(ushort)));

    public byte[] ReadBytes(int count) => Take(count).ToArray();

    public string ReadString(int maxChars)
    {
        // The count is checked before Take, so a forged length fails on the limit rather than
        // reading far.
        ushort count = BitConverter.ToUInt16(Take(sizeof(ushort)));
        if (count > maxChars)
        {
            throw new InvalidDataException($"String of {count} characters exceeds the {maxChars}-character limit.");
        }

        // Two bytes per char; Take rejects the read if the payload holds fewer.
        var raw = Take(count * sizeof(char));
        var chars = new char[count];
        for (int i = 0; i < count; i++)
        {
            chars[i] = (char)BitConverter.ToUInt16(raw.Slice(i * sizeof(char), sizeof(char)));
        }

        return new string(chars);
    }

    /// <summary>Fails on trailing bytes, so a shorter layout can't parse against a longer message.</summary>
    public void RequireEnd()
    {
        if (_offset != _payload.Length)
        {
            throw new InvalidDataException("Session payload longer than its fields.");
        }
    }

    private ReadOnlySpan<byte> Take(int count)
    {
        // The limit is written as payload length minus offset so a large count cannot overflow the
        // sum.
        if (count < 0 || count > _payload.Length - _offset)
        {
            throw new InvalidDataException("Session payload shorter than its fields.");
        }

        var span = _payload.AsSpan(_offset, count);
        _offset += count;
        return span;
    }
}
