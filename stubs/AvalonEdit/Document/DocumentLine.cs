// Stand-in for AvalonEdit: one line of a text document.
namespace ICSharpCode.AvalonEdit.Document;

/// <summary>
/// One line of a document as it was when asked for: its start offset and its length without the
/// line break. The neighbouring lines are looked up in the document when asked for.
/// </summary>
public sealed class DocumentLine : ISegment
{
    private readonly TextDocument _document;

    internal DocumentLine(TextDocument document, int lineNumber, int offset, int length, int delimiterLength)
    {
        _document = document;
        LineNumber = lineNumber;
        Offset = offset;
        Length = length;
        DelimiterLength = delimiterLength;
    }

    public int Offset { get; }

    public int Length { get; }

    public int EndOffset => Offset + Length;

    /// <summary>The length of the line break after the line: 0 on the last line, else 1 or 2.</summary>
    internal int DelimiterLength { get; }

    public int LineNumber { get; }

    public DocumentLine? PreviousLine => LineNumber > 1 ? _document.GetLineByNumber(LineNumber - 1) : null;

    public DocumentLine? NextLine => LineNumber < _document.LineCount ? _document.GetLineByNumber(LineNumber + 1) : null;
}
