/*
 * Paints two full-width bands, one for the caret line and one for a separately chosen highlighted
 * line. They appear in the text view's background layer and, through HighlightedLineMargin, in a
 * narrow strip beside the text. Both classes take line numbers and brushes as delegates read on
 * every draw, so a change shows on the next repaint without rebuilding anything. LineBounds is the
 * shared geometry both use. The caret band is drawn first, so the highlighted band paints over it
 * when both fall on one line.
 */
using ICSharpCode.AvalonEdit.Rendering;

namespace Input.Observer.UI.Controls.ScriptEditing;

/// <summary>The caret-line band and the highlighted line band, drawn into the text view.</summary>
internal sealed class HighlightedLineRenderer:IBackgroundRenderer
{
    private readonly Func<int> _line;
    private readonly Func<System.Windows.Media.Brush> _band;
    private readonly Func<int> _caretLine;
    private readonly Func<System.Windows.Media.Brush> _caretBand;

    public HighlightedLineRenderer(Func<int> line,Func<System.Windows.Media.Brush> band,
        Func<int> caretLine,Func<System.Windows.Media.Brush> caretBand)
    {
        _line=line;
        _band=band;
        _caretLine=caretLine;
        _caretBand=caretBand;
    }

    /// <summary>
    /// The background layer lies beneath text and selection, so the bands never hide characters or
    /// the selection.
    /// </summary>
    public KnownLayer Layer=>KnownLayer.Background;

    public void Draw(TextView textView,System.Windows.Media.DrawingContext drawingContext)
    {
        (double Top,double Height)? bounds=LineBounds(textView,_caretLine());
        if(bounds!=null)
            drawingContext.DrawRectangle(_caretBand(),null,
                new System.Windows.Rect(0,bounds.Value.Top,textView.ActualWidth,bounds.Value.Height));

        // Drawn after the caret band so it wins where the two coincide.
        bounds=LineBounds(textView,_line());
        if(bounds!=null)
            drawingContext.DrawRectangle(_band(),null,
                new System.Windows.Rect(0,bounds.Value.Top,textView.ActualWidth,bounds.Value.Height));
    }

    /// <summary>The top and height of a 1-based line within the scrolled view; null when not on screen.</summary>
    public static (double Top,double Height)? LineBounds(TextView textView,int lineNumber)
    {
        // Rejects line numbers below 1 or past the line count, a null view or document, and lines
        // not yet laid out.
        if(lineNumber<1||textView?.Document is not {} document||lineNumber>document.LineCount||!textView.VisualLinesValid)
            return null;

        // GetVisualLine gives null for lines not currently built, such as ones scrolled out of
        // view.
        if(textView.GetVisualLine(lineNumber) is not {} visualLine)
            return null;

        // VisualTop is measured from the document top, so the vertical scroll is subtracted.
        // VisualTop 300 with ScrollOffset.Y 280 puts the band at 20.
        return (visualLine.VisualTop-textView.ScrollOffset.Y,visualLine.Height);
    }
}

/// <summary>A margin strip outside the text column: the caret-line strip, and the highlighted line with its accent bar.</summary>
internal sealed class HighlightedLineMargin:ICSharpCode.AvalonEdit.Editing.AbstractMargin
{
    /// <summary>
    /// The strip is 6 units wide, and the accent bar fills its left 3.
    /// </summary>
    private const double StripWidth=6;
    private const double BarWidth=3;
    private readonly Func<int> _line;
    private readonly Func<System.Windows.Media.Brush> _band;
    private readonly Func<System.Windows.Media.Brush> _bar;
    private readonly Func<int> _caretLine;
    private readonly Func<System.Windows.Media.Brush> _caretBand;

    public HighlightedLineMargin(Func<int> line,Func<System.Windows.Media.Brush> band,Func<System.Windows.Media.Brush> bar,
        Func<int> caretLine,Func<System.Windows.Media.Brush> caretBand)
    {
        _line=line;
        _band=band;
        _bar=bar;
        _caretLine=caretLine;
        _caretBand=caretBand;
    }

    /// <summary>
    /// Fixed width and zero desired height; the editor's layout decides the height.
    /// </summary>
    protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)=>new(StripWidth,0);

    /// <summary>
    /// Moves the VisualLinesChanged subscription from the old view to the new one so the strip
    /// repaints on scroll or edit. Without it the strip would lag behind the text.
    /// </summary>
    protected override void OnTextViewChanged(TextView? oldTextView,TextView? newTextView)
    {
        if(oldTextView!=null)
            oldTextView.VisualLinesChanged-=OnVisualLinesChanged;
        base.OnTextViewChanged(oldTextView,newTextView);
        if(newTextView!=null)
            newTextView.VisualLinesChanged+=OnVisualLinesChanged;
        InvalidateVisual();
    }

    private void OnVisualLinesChanged(object? sender,EventArgs e)=>InvalidateVisual();

    protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
    {
        (double Top,double Height)? bounds=HighlightedLineRenderer.LineBounds(TextView,_caretLine());
        if(bounds!=null)
            drawingContext.DrawRectangle(_caretBand(),null,
                new System.Windows.Rect(0,bounds.Value.Top,RenderSize.Width,bounds.Value.Height));

        bounds=HighlightedLineRenderer.LineBounds(TextView,_line());
        if(bounds!=null)
        {
            drawingContext.DrawRectangle(_band(),null,
                new System.Windows.Rect(0,bounds.Value.Top,RenderSize.Width,bounds.Value.Height));
            // The accent bar is drawn last, at the left edge, and only for the highlighted line.
            drawingContext.DrawRectangle(_bar(),null,
                new System.Windows.Rect(0,bounds.Value.Top,BarWidth,bounds.Value.Height));
        }
    }
}
