// Stand-in for AvalonEdit: the on-screen rectangles of a text range.
using System.Windows;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering;

/// <summary>Turns a text range into one rectangle per shown line it covers, in view coordinates.</summary>
public static class BackgroundGeometryBuilder
{
    public static IEnumerable<Rect> GetRectsForSegment(TextView textView, ISegment segment)
    {
        List<Rect> rects = [];
        if (textView.Document is not { } document || !textView.VisualLinesValid)
            return rects;

        int segmentStart = Math.Clamp(segment.Offset, 0, document.TextLength);
        int segmentEnd = Math.Clamp(segment.EndOffset, segmentStart, document.TextLength);
        foreach (VisualLine visualLine in textView.VisualLines)
        {
            DocumentLine line = visualLine.FirstDocumentLine;
            int start = Math.Max(segmentStart, line.Offset);
            int end = Math.Min(segmentEnd, line.EndOffset);
            if (start > end || (start == end && segmentEnd > segmentStart))
                continue;

            Rect first = textView.GetCharacterRect(start);
            Rect last = textView.GetCharacterRect(end);
            if (first.IsEmpty || last.IsEmpty)
                continue;

            // At most one rectangle per document line, on the row of its first character;
            // AvalonEdit gives one per wrapped row.
            rects.Add(new Rect(first.Left, first.Top, Math.Max(0, last.Left - first.Left), first.Height));
        }

        return rects;
    }
}
