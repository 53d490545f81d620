// Stand-in for AvalonEdit: the brush a highlighting colour paints with.
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Highlighting;

/// <summary>The brush of a highlighting colour.</summary>
public abstract class HighlightingBrush
{
    internal abstract Brush GetBrush();
}

/// <summary>A single solid colour.</summary>
public sealed class SimpleHighlightingBrush : HighlightingBrush
{
    private readonly SolidColorBrush _brush;

    public SimpleHighlightingBrush(Color color)
    {
        _brush = new SolidColorBrush(color);
        _brush.Freeze();
    }

    internal override Brush GetBrush() => _brush;
}
