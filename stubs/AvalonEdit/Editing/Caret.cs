// Stand-in for AvalonEdit: the caret of the text area.
namespace ICSharpCode.AvalonEdit.Editing;

/// <summary>The caret: the text box's caret index, seen as a document line.</summary>
public sealed class Caret
{
    private readonly TextArea _textArea;

    internal Caret(TextArea textArea)
    {
        _textArea = textArea;
    }

    /// <summary>Raised whenever the caret or the selection moves.</summary>
    public event EventHandler? PositionChanged;

    public int Offset => Math.Clamp(_textArea.Box.CaretIndex, 0, _textArea.Document.TextLength);

    /// <summary>The 1-based line the caret is on.</summary>
    public int Line => _textArea.Document.GetLineByOffset(Offset).LineNumber;

    internal void RaisePositionChanged() => PositionChanged?.Invoke(this, EventArgs.Empty);
}
