// Stand-in for AvalonEdit: a 1-based line and column in a document.
namespace ICSharpCode.AvalonEdit.Document;

/// <summary>A position as a 1-based line and 1-based column.</summary>
public readonly struct TextLocation
{
    public TextLocation(int line, int column)
    {
        Line = line;
        Column = column;
    }

    public int Line { get; }

    public int Column { get; }

    public override string ToString() => $"(Line {Line} Col {Column})";
}
