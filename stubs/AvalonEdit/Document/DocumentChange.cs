// Stand-in for AvalonEdit: what one document edit did.
namespace ICSharpCode.AvalonEdit.Document;

/// <summary>One edit: at <see cref="Offset"/>, <see cref="RemovedLength"/> characters were replaced with <see cref="InsertedText"/>.</summary>
internal sealed class DocumentChange(int offset, int removedLength, string insertedText) : EventArgs
{
    public int Offset { get; } = offset;

    public int RemovedLength { get; } = removedLength;

    public string InsertedText { get; } = insertedText;

    /// <summary>Where an offset after the edit lands: offsets before the edit stay, ones inside it move to its end.</summary>
    public int MapOffset(int offset)
    {
        if (offset <= Offset)
            return offset;
        if (offset >= Offset + RemovedLength)
            return offset - RemovedLength + InsertedText.Length;
        return Offset + InsertedText.Length;
    }
}
