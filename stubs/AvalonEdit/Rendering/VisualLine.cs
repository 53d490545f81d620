// Stand-in for AvalonEdit: a document line as it is shown in the view.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering;

/// <summary>
/// One shown line. The stand-in never folds or wraps, so a visual line is exactly one document
/// line. <see cref="VisualTop"/> is in document coordinates (the view's scroll offset added).
/// </summary>
public sealed class VisualLine
{
    internal VisualLine(DocumentLine line, double visualTop, double height)
    {
        FirstDocumentLine = line;
        VisualTop = visualTop;
        Height = height;
    }

    public DocumentLine FirstDocumentLine { get; }

    public DocumentLine LastDocumentLine => FirstDocumentLine;

    public double VisualTop { get; }

    public double Height { get; }
}
