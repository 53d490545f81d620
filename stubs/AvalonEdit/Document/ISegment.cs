// Stand-in for AvalonEdit: a range of a text document.
namespace ICSharpCode.AvalonEdit.Document;

/// <summary>A range of text: its start offset, its length and the offset just past it.</summary>
public interface ISegment
{
    int Offset { get; }

    int Length { get; }

    int EndOffset { get; }
}

/// <summary>A fixed range, used where the stand-in hands a range to a caller.</summary>
internal sealed record SimpleSegment(int Offset, int Length) : ISegment
{
    public int EndOffset => Offset + Length;
}
