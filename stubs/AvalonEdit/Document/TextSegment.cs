// Stand-in for AvalonEdit: a range that moves with the edits of its document.
namespace ICSharpCode.AvalonEdit.Document;

/// <summary>
/// A range kept in a <see cref="TextSegmentCollection{T}"/>; the collection moves it along as the
/// document is edited.
/// </summary>
public class TextSegment : ISegment
{
    private int _length;

    public int StartOffset { get; set; }

    public int Length
    {
        get => _length;
        set => _length = Math.Max(0, value);
    }

    public int EndOffset
    {
        get => StartOffset + Length;
        set => Length = value - StartOffset;
    }

    int ISegment.Offset => StartOffset;
}
