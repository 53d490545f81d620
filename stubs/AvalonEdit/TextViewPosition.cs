// Stand-in for AvalonEdit: a position in the view, given as a document location.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit;

/// <summary>A position in the text view.</summary>
public readonly struct TextViewPosition
{
    public TextViewPosition(TextLocation location)
    {
        Location = location;
    }

    public TextLocation Location { get; }
}

/// <summary>The editor's switches.</summary>
public class TextEditorOptions
{
    /// <summary>Kept for callers; the stand-in never turns links into clickable text.</summary>
    public bool EnableHyperlinks { get; set; } = true;

    /// <summary>Kept for callers; the stand-in never turns e-mail addresses into clickable text.</summary>
    public bool EnableEmailHyperlinks { get; set; } = true;

    /// <summary>Kept for callers; the text box keeps its own drag and drop of selected text.</summary>
    public bool EnableTextDragDrop { get; set; } = true;
}
