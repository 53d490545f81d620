// Stand-in for AvalonEdit: the layers a background renderer can draw into.
namespace ICSharpCode.AvalonEdit.Rendering;

/// <summary>Where a background renderer draws: the background first, then the selection layer, both beneath the text.</summary>
public enum KnownLayer
{
    Background,
    Selection,
}

/// <summary>Which vertical point of a line a visual position names.</summary>
public enum VisualYPosition
{
    LineBottom,
}
