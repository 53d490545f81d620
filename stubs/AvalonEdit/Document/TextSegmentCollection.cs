// Stand-in for AvalonEdit: segments tied to a document, moved along with its edits.
using System.Collections.ObjectModel;

namespace ICSharpCode.AvalonEdit.Document;

/// <summary>
/// A collection of segments bound to a document: every edit of the document shifts the segments
/// after it, and shrinks the ones it cuts into.
/// </summary>
public sealed class TextSegmentCollection<T> : Collection<T> where T : TextSegment
{
    public TextSegmentCollection(TextDocument document)
    {
        ArgumentNullException.ThrowIfNull(document);
        document.Changing += OnDocumentChanging;
    }

    private void OnDocumentChanging(object? sender, DocumentChange change)
    {
        foreach (T segment in this)
        {
            int start = change.MapOffset(segment.StartOffset);
            int end = change.MapOffset(segment.EndOffset);
            // An insertion right at the start of a segment pushes it along rather than growing it.
            if (change.RemovedLength == 0 && segment.StartOffset == change.Offset && segment.Length > 0)
            {
                start += change.InsertedText.Length;
                end = Math.Max(end, start);
            }

            segment.StartOffset = start;
            segment.Length = end - start;
        }
    }

    /// <summary>The segments that share at least one character with the range, or touch an empty range.</summary>
    public IEnumerable<T> FindOverlappingSegments(int offset, int length)
    {
        int end = offset + length;
        return this.Where(s => s.StartOffset <= end && s.EndOffset >= offset).OrderBy(s => s.StartOffset).ToList();
    }

    /// <summary>The segments whose range holds <paramref name="offset"/>, ends included.</summary>
    public IEnumerable<T> FindSegmentsContaining(int offset)
        => this.Where(s => s.StartOffset <= offset && offset <= s.EndOffset).OrderBy(s => s.StartOffset).ToList();
}
