// Stand-in for AvalonEdit: the layer beneath the editor's text box that draws backgrounds and coloured text.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit.Rendering;

/// <summary>
/// Lies exactly beneath the text area's WPF text box and shares its coordinates. It reports the
/// shown lines and their positions from the text box's own layout, and on each render draws the
/// background renderers and, while a highlighting definition is set, the coloured text (the text
/// box then paints its own text transparent).
/// </summary>
public class TextView : FrameworkElement
{
    public static readonly RoutedEvent MouseHoverEvent = EventManager.RegisterRoutedEvent(
        nameof(MouseHover), RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextView));

    public static readonly RoutedEvent MouseHoverStoppedEvent = EventManager.RegisterRoutedEvent(
        nameof(MouseHoverStopped), RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextView));

    private readonly TextBox _box;
    private readonly Func<TextDocument> _document;
    private readonly ObservableCollection<IBackgroundRenderer> _backgroundRenderers = [];
    private ReadOnlyCollection<VisualLine>? _visualLines;
    private HighlightingDefinition? _highlighting;
    private IReadOnlyList<HighlightedSection>? _sections;
    private string? _sectionsText;
    private bool _visualLinesChangedPending;

    internal TextView(TextBox box, Func<TextDocument> document)
    {
        _box = box;
        _document = document;
        IsHitTestVisible = false;
        _backgroundRenderers.CollectionChanged += (_, _) => InvalidateVisual();
        _box.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler((_, _) => OnLayoutMoved()));
        _box.SizeChanged += (_, _) => OnLayoutMoved();
        _box.TextChanged += (_, _) => OnLayoutMoved();
    }

    public event MouseEventHandler MouseHover
    {
        add => AddHandler(MouseHoverEvent, value);
        remove => RemoveHandler(MouseHoverEvent, value);
    }

    public event MouseEventHandler MouseHoverStopped
    {
        add => AddHandler(MouseHoverStoppedEvent, value);
        remove => RemoveHandler(MouseHoverStoppedEvent, value);
    }

    /// <summary>Raised after the shown lines moved: a scroll, a resize or an edit.</summary>
    public event EventHandler? VisualLinesChanged;

    public IList<IBackgroundRenderer> BackgroundRenderers => _backgroundRenderers;

    public TextDocument? Document => _document();

    /// <summary>How far the text is scrolled, in device-independent pixels.</summary>
    public Vector ScrollOffset => new(_box.HorizontalOffset, _box.VerticalOffset);

    /// <summary>Whether the text box has a current layout the shown lines can be read from.</summary>
    public bool VisualLinesValid =>
        _box.IsMeasureValid && _box.IsArrangeValid && _box.ActualHeight > 0 && _box.GetFirstVisibleLineIndex() >= 0;

    /// <summary>The lines now on screen, top to bottom; empty while the layout is not valid.</summary>
    public ReadOnlyCollection<VisualLine> VisualLines => _visualLines ??= BuildVisualLines();

    internal HighlightingDefinition? Highlighting
    {
        get => _highlighting;
        set
        {
            _highlighting = value;
            _sections = null;
            InvalidateVisual();
        }
    }

    public VisualLine? GetVisualLine(int documentLineNumber)
        => VisualLines.FirstOrDefault(line => line.FirstDocumentLine.LineNumber == documentLineNumber);

    /// <summary>Repaints the view; the stand-in draws all layers in one pass.</summary>
    public void InvalidateLayer(KnownLayer knownLayer) => InvalidateVisual();

    /// <summary>Brings the text box's layout up to date, so the shown lines can be read.</summary>
    public void EnsureVisualLines()
    {
        if (!_box.IsMeasureValid || !_box.IsArrangeValid)
            _box.UpdateLayout();
        _visualLines = null;
    }

    /// <summary>The point of a position in document coordinates (the scroll offset added).</summary>
    public Point GetVisualPosition(TextViewPosition position, VisualYPosition yPositionMode)
    {
        if (Document is not { } document)
            return default;

        Rect rect = GetCharacterRect(document.GetOffset(position.Location));
        if (rect.IsEmpty)
            return default;
        return new Point(rect.Left, rect.Bottom) + ScrollOffset;
    }

    /// <summary>The position at or before a point given in document coordinates; null outside the text.</summary>
    public TextViewPosition? GetPositionFloor(Point visualPosition)
    {
        if (Document is not { } document || !VisualLinesValid)
            return null;

        Point inBox = visualPosition - ScrollOffset;
        if (IsConnectedTo(_box))
            inBox = TranslatePoint(inBox, _box);
        int index = _box.GetCharacterIndexFromPoint(inBox, true);
        if (index < 0 || index > document.TextLength)
            return null;

        // The text box answers the nearest character; a point on the right half of a character
        // still belongs to that character.
        Rect rect = GetCharacterRect(index);
        if (index > 0 && !rect.IsEmpty && visualPosition.X - ScrollOffset.X < rect.Left
            && document.GetLineByOffset(index - 1).LineNumber == document.GetLineByOffset(index).LineNumber)
        {
            index--;
        }

        return new TextViewPosition(document.GetLocation(index));
    }

    /// <summary>The caret rectangle before the character at <paramref name="offset"/>, in view coordinates.</summary>
    internal Rect GetCharacterRect(int offset)
    {
        if (Document is not { } document)
            return Rect.Empty;

        Rect rect = _box.GetRectFromCharacterIndex(Math.Clamp(offset, 0, document.TextLength));
        if (rect.IsEmpty || !IsConnectedTo(_box))
            return rect;
        return new Rect(_box.TranslatePoint(rect.TopLeft, this), rect.Size);
    }

    private bool IsConnectedTo(Visual other) =>
        PresentationSource.FromVisual(this) is not null && PresentationSource.FromVisual(other) is not null;

    private void OnLayoutMoved()
    {
        _visualLines = null;
        InvalidateVisual();
        if (_visualLinesChangedPending)
            return;

        // Raised once the text box has laid out its new lines.
        _visualLinesChangedPending = true;
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, () =>
        {
            _visualLinesChangedPending = false;
            _visualLines = null;
            InvalidateVisual();
            VisualLinesChanged?.Invoke(this, EventArgs.Empty);
        });
    }

    private ReadOnlyCollection<VisualLine> BuildVisualLines()
    {
        List<VisualLine> lines = [];
        if (Document is not { } document || !VisualLinesValid)
            return lines.AsReadOnly();

        int first = _box.GetFirstVisibleLineIndex();
        int last = Math.Min(_box.GetLastVisibleLineIndex(), document.LineCount - 1);
        for (int index = Math.Max(0, first); index <= last; index++)
        {
            DocumentLine line = document.GetLineByNumber(index + 1);
            Rect rect = GetCharacterRect(line.Offset);
            if (!rect.IsEmpty)
                lines.Add(new VisualLine(line, rect.Top + ScrollOffset.Y, rect.Height));
        }

        return lines.AsReadOnly();
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        _visualLines = null;
        drawingContext.PushClip(new RectangleGeometry(new Rect(RenderSize)));
        foreach (IBackgroundRenderer renderer in _backgroundRenderers.Where(r => r.Layer == KnownLayer.Background).ToList())
            renderer.Draw(this, drawingContext);
        DrawHighlightedText(drawingContext);
        foreach (IBackgroundRenderer renderer in _backgroundRenderers.Where(r => r.Layer == KnownLayer.Selection).ToList())
            renderer.Draw(this, drawingContext);
        drawingContext.Pop();
    }

    /// <summary>
    /// Draws the shown text in its colours. Each piece (a run of one colour without spaces) is
    /// drawn at the place the text box puts its first character, so the pieces line up with the
    /// text box's caret and selection.
    /// </summary>
    private void DrawHighlightedText(DrawingContext drawingContext)
    {
        if (_highlighting is null || Document is not { } document || !VisualLinesValid)
            return;

        string text = document.Text;
        if (_sections is null || !ReferenceEquals(_sectionsText, text))
        {
            _sections = _highlighting.Highlight(document);
            _sectionsText = text;
        }

        Brush defaultBrush = TextElement.GetForeground(this) ?? Brushes.Black;
        Typeface typeface = new(_box.FontFamily, _box.FontStyle, _box.FontWeight, _box.FontStretch);
        double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
        TextFormattingMode mode = TextOptions.GetTextFormattingMode(_box);
        int sectionIndex = 0;
        foreach (VisualLine visualLine in VisualLines)
        {
            DocumentLine line = visualLine.FirstDocumentLine;
            int pos = line.Offset;
            while (pos < line.EndOffset)
            {
                if (char.IsWhiteSpace(text[pos]))
                {
                    pos++;
                    continue;
                }

                while (sectionIndex < _sections.Count && _sections[sectionIndex].Offset + _sections[sectionIndex].Length <= pos)
                    sectionIndex++;
                Brush brush = defaultBrush;
                int limit = line.EndOffset;
                if (sectionIndex < _sections.Count)
                {
                    HighlightedSection section = _sections[sectionIndex];
                    if (section.Offset <= pos)
                    {
                        brush = section.Foreground;
                        limit = Math.Min(limit, section.Offset + section.Length);
                    }
                    else
                    {
                        limit = Math.Min(limit, section.Offset);
                    }
                }

                int end = pos;
                while (end < limit && !char.IsWhiteSpace(text[end]))
                    end++;

                Rect at = GetCharacterRect(pos);
                if (!at.IsEmpty)
                {
                    FormattedText piece = new(text[pos..end], CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        typeface, _box.FontSize, brush, null, mode, pixelsPerDip);
                    drawingContext.DrawText(piece, at.TopLeft);
                }

                pos = end;
            }
        }
    }
}
