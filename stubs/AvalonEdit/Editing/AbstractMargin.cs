// Stand-in for AvalonEdit: a strip left of the text, told which text view it belongs to.
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing;

/// <summary>A margin beside the text; its top lines up with the text view's top.</summary>
public abstract class AbstractMargin : FrameworkElement
{
    private TextView? _textView;

    public TextView? TextView
    {
        get => _textView;
        internal set
        {
            if (ReferenceEquals(_textView, value))
                return;
            TextView? old = _textView;
            _textView = value;
            OnTextViewChanged(old, value);
        }
    }

    protected virtual void OnTextViewChanged(TextView? oldTextView, TextView? newTextView)
    {
    }
}

/// <summary>The line numbers of the shown lines, right-aligned.</summary>
internal sealed class LineNumberMargin : AbstractMargin
{
    protected override void OnTextViewChanged(TextView? oldTextView, TextView? newTextView)
    {
        if (oldTextView is not null)
            oldTextView.VisualLinesChanged -= OnVisualLinesChanged;
        base.OnTextViewChanged(oldTextView, newTextView);
        if (newTextView is not null)
            newTextView.VisualLinesChanged += OnVisualLinesChanged;
        InvalidateMeasure();
        InvalidateVisual();
    }

    private void OnVisualLinesChanged(object? sender, EventArgs e)
    {
        InvalidateMeasure();
        InvalidateVisual();
    }

    private FormattedText Format(string text) => new(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
        new Typeface(TextElement.GetFontFamily(this), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
        TextElement.GetFontSize(this), TextElement.GetForeground(this) ?? Brushes.Gray, VisualTreeHelper.GetDpi(this).PixelsPerDip);

    protected override Size MeasureOverride(Size availableSize)
    {
        int lineCount = TextView?.Document?.LineCount ?? 1;
        string widest = new('9', Math.Max(2, lineCount.ToString(CultureInfo.InvariantCulture).Length));
        return new Size(Format(widest).WidthIncludingTrailingWhitespace + 8, 0);
    }

    /// <summary>
    /// Only draws; unlike AvalonEdit's line number margin, clicking or dragging here selects no
    /// lines.
    /// </summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
        if (TextView is not { VisualLinesValid: true } textView)
            return;

        drawingContext.PushClip(new RectangleGeometry(new Rect(RenderSize)));
        drawingContext.PushOpacity(0.6);
        foreach (VisualLine line in textView.VisualLines)
        {
            FormattedText number = Format(line.FirstDocumentLine.LineNumber.ToString(CultureInfo.CurrentCulture));
            double top = line.VisualTop - textView.ScrollOffset.Y + (line.Height - number.Height) / 2;
            drawingContext.DrawText(number, new Point(RenderSize.Width - 4 - number.Width, top));
        }

        drawingContext.Pop();
        drawingContext.Pop();
    }
}
