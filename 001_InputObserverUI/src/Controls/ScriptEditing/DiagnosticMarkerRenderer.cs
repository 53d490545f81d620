/*
 * Draws wavy underlines under script diagnostics in an AvalonEdit text view. Each DiagnosticMarker
 * is a text segment carrying its diagnostic and lives in a shared TextSegmentCollection that the
 * renderer only reads. ResolveRange turns a diagnostic's 1-based line, column and length into a
 * document range for building a marker. At answers which markers lie under an offset. The pen
 * colour comes from the severity-to-brush delegate on each draw.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using Input.Observer.Config.Core.Scripts;

namespace Input.Observer.UI.Controls.ScriptEditing;

/// <summary>A squiggle under the range of a <see cref="ScriptDiagnostic"/>.</summary>
internal sealed class DiagnosticMarker:TextSegment
{
    public DiagnosticMarker(ScriptDiagnostic diagnostic)
    {
        Diagnostic=diagnostic;
    }

    public ScriptDiagnostic Diagnostic{get;}
}

/// <summary>Draws a wavy underline under every marked range in view, coloured by severity.</summary>
internal sealed class DiagnosticMarkerRenderer:IBackgroundRenderer
{
    private readonly TextSegmentCollection<DiagnosticMarker> _markers;
    private readonly Func<ScriptDiagnosticSeverity,System.Windows.Media.Brush> _brushFor;

    public DiagnosticMarkerRenderer(TextSegmentCollection<DiagnosticMarker> markers,
        Func<ScriptDiagnosticSeverity,System.Windows.Media.Brush> brushFor)
    {
        _markers=markers;
        _brushFor=brushFor;
    }

    public KnownLayer Layer=>KnownLayer.Selection;

    public void Draw(TextView textView,System.Windows.Media.DrawingContext drawingContext)
    {
        // Offsets and rectangles can't be computed without laid-out lines, so an unready or empty
        // view draws nothing.
        if(!textView.VisualLinesValid||textView.VisualLines.Count==0)
            return;

        // Only markers overlapping the span from the first visible line's start to the last
        // visible line's end are fetched, so off-screen markers cost nothing.
        var start=textView.VisualLines.First().FirstDocumentLine.Offset;
        var end=textView.VisualLines.Last().LastDocumentLine.EndOffset;
        foreach(var marker in _markers.FindOverlappingSegments(start,end-start))
        {
            // A fresh 1-unit pen per marker takes the brush for that severity; freezing it makes
            // it immutable, which WPF can render more cheaply.
            var pen=new System.Windows.Media.Pen(_brushFor(marker.Diagnostic.Severity),1);
            pen.Freeze();
            // A marker spanning several lines yields one rectangle per visual line, each getting
            // its own squiggle along its bottom edge.
            foreach(var rect in BackgroundGeometryBuilder.GetRectsForSegment(textView,marker))
                drawingContext.DrawGeometry(null,pen,Squiggle(rect.BottomLeft,rect.BottomRight));
        }
    }

    /// <summary>
    /// Zigzags one unit above the baseline, flipping between y-1 and y-3 every 2 units, with the
    /// last x clamped to the end. For start.X=0 and end.X=5 the points are (0,y-1), (2,y-3),
    /// (4,y-1), (5,y-3). The figure is open and unfilled.
    /// </summary>
    private static System.Windows.Media.Geometry Squiggle(System.Windows.Point start,System.Windows.Point end)
    {
        var geometry=new System.Windows.Media.StreamGeometry();
        using(var context=geometry.Open())
        {
            var up=false;
            context.BeginFigure(new System.Windows.Point(start.X,start.Y-1),false,false);
            for(var x=start.X+2;x<end.X+2;x+=2)
            {
                up=!up;
                context.LineTo(new System.Windows.Point(System.Math.Min(x,end.X),start.Y-1-(up?2:0)),true,false);
            }
        }

        geometry.Freeze();
        return geometry;
    }

    /// <summary>The document offsets a diagnostic's line/column/length map onto, clamped to real lines; null for no usable range.</summary>
    public static (int Offset,int Length)? ResolveRange(TextDocument document,ScriptDiagnostic diagnostic)
    {
        // An empty document has no line to anchor a range on.
        if(document.TextLength==0)
            return null;

        // Out-of-range line numbers pin to the first or last line instead of throwing.
        var line=document.GetLineByNumber(Math.Clamp(diagnostic.Line,1,document.LineCount));
        // Column is 1-based and is clamped to 0..line length, so it never leaves the line.
        var offset=line.Offset+Math.Clamp(diagnostic.Column-1,0,line.Length);
        // An offset at the line end would point past the last character, so it steps back one. An
        // empty line keeps its end offset.
        if(offset>=line.EndOffset&&line.Length>0)
            offset=line.EndOffset-1;

        var length=Math.Max(1,diagnostic.Length);
        length=Math.Min(length,document.TextLength-offset);
        return length>0 ? (offset,length) : null;
    }

    /// <summary>The diagnostics covering <paramref name="offset"/> — the hover lookup.</summary>
    public static IReadOnlyList<DiagnosticMarker> At(TextSegmentCollection<DiagnosticMarker> markers,int offset)
        => markers.FindSegmentsContaining(offset).ToList();
}
