// Stand-in for AvalonEdit: the editor control, a text area over a document.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit;

/// <summary>
/// The editor control: a <see cref="Editing.TextArea"/> showing a <see cref="TextDocument"/>, with
/// optional line numbers and syntax highlighting. Its selection and caret are those of the text
/// area's WPF text box.
/// </summary>
public class TextEditor : Control
{
    private readonly LineNumberMargin _lineNumbers = new();
    private TextDocument _document;
    private IHighlightingDefinition? _syntaxHighlighting;
    private bool _showLineNumbers;

    static TextEditor()
    {
        FocusableProperty.OverrideMetadata(typeof(TextEditor), new FrameworkPropertyMetadata(false));
        IsTabStopProperty.OverrideMetadata(typeof(TextEditor), new FrameworkPropertyMetadata(false));
    }

    public TextEditor()
    {
        TextArea = new TextArea();
        _document = TextArea.Document;
        _document.TextChanged += OnDocumentTextChanged;
        AddVisualChild(TextArea);
        AddLogicalChild(TextArea);
    }

    /// <summary>Raised after the text changed: after each edit, or once when an update closes.</summary>
    public event EventHandler? TextChanged;

    public TextDocument Document
    {
        get => _document;
        set
        {
            ArgumentNullException.ThrowIfNull(value);
            if (ReferenceEquals(_document, value))
                return;

            _document.TextChanged -= OnDocumentTextChanged;
            _document = value;
            _document.TextChanged += OnDocumentTextChanged;
            TextArea.Document = value;
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public TextArea TextArea { get; }

    public TextEditorOptions Options { get; } = new();

    public string Text
    {
        get => _document.Text;
        set => _document.Text = value ?? string.Empty;
    }

    public int SelectionStart
    {
        get => TextArea.Box.SelectionStart;
        // Out-of-range values are clamped here; AvalonEdit throws ArgumentOutOfRangeException for
        // a selection outside the document.
        set => TextArea.Box.SelectionStart = Math.Clamp(value, 0, _document.TextLength);
    }

    public int SelectionLength
    {
        get => TextArea.Box.SelectionLength;
        set => TextArea.Box.SelectionLength = Math.Clamp(value, 0, _document.TextLength - SelectionStart);
    }

    /// <summary>The selected text; setting it replaces the selection.</summary>
    public string SelectedText
    {
        get => TextArea.Box.SelectedText;
        set => TextArea.Box.SelectedText = value ?? string.Empty;
    }

    public int CaretOffset
    {
        get => TextArea.Caret.Offset;
        set => TextArea.Box.CaretIndex = Math.Clamp(value, 0, _document.TextLength);
    }

    /// <summary>The definition the text is coloured with; null shows plain text.</summary>
    public IHighlightingDefinition? SyntaxHighlighting
    {
        get => _syntaxHighlighting;
        set
        {
            _syntaxHighlighting = value;
            // A definition that is not this stub's HighlightingDefinition leaves the text
            // uncoloured here, while AvalonEdit colours with any IHighlightingDefinition.
            TextArea.Highlighting = value as HighlightingDefinition;
        }
    }

    public bool ShowLineNumbers
    {
        get => _showLineNumbers;
        set
        {
            if (_showLineNumbers == value)
                return;
            _showLineNumbers = value;
            if (value)
                TextArea.LeftMargins.Insert(0, _lineNumbers);
            else
                TextArea.LeftMargins.Remove(_lineNumbers);
        }
    }

    protected override int VisualChildrenCount => 1;

    protected override IEnumerator LogicalChildren => new object[] { TextArea }.GetEnumerator();

    /// <summary>Selects a range; the caret goes to its end.</summary>
    public void Select(int start, int length)
    {
        // Start and length are clamped into the document here, whereas AvalonEdit's Select throws
        // ArgumentOutOfRangeException when either falls outside it.
        int clampedStart = Math.Clamp(start, 0, _document.TextLength);
        TextArea.Box.Select(clampedStart, Math.Clamp(length, 0, _document.TextLength - clampedStart));
    }

    /// <summary>Scrolls a 1-based line into view.</summary>
    public void ScrollToLine(int line)
    {
        if (line < 1 || line > _document.LineCount)
            return;
        TextArea.Box.UpdateLayout();
        if (line - 1 < TextArea.Box.LineCount)
            TextArea.Box.ScrollToLine(line - 1);
    }

    /// <summary>Scrolls a 1-based line and column into view.</summary>
    public void ScrollTo(int line, int column)
    {
        ScrollToLine(line);
        if (line < 1 || line > _document.LineCount)
            return;

        TextBox box = TextArea.Box;
        int offset = _document.GetOffset(new TextLocation(line, column));
        Rect rect = box.GetRectFromCharacterIndex(offset);
        if (rect.IsEmpty)
            return;
        if (rect.Left < 0)
            box.ScrollToHorizontalOffset(Math.Max(0, box.HorizontalOffset + rect.Left - 20));
        else if (rect.Right > box.ViewportWidth)
            box.ScrollToHorizontalOffset(box.HorizontalOffset + rect.Right - box.ViewportWidth + 20);
    }

    protected override Visual GetVisualChild(int index) => index == 0 ? TextArea : throw new ArgumentOutOfRangeException(nameof(index));

    protected override Size MeasureOverride(Size constraint)
    {
        TextArea.Measure(constraint);
        return TextArea.DesiredSize;
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        TextArea.Arrange(new Rect(arrangeBounds));
        return arrangeBounds;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        if (Background is { } background)
            drawingContext.DrawRectangle(background, null, new Rect(RenderSize));
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        // The editor's context menu replaces the text box's built-in one.
        if (e.Property == ContextMenuProperty)
            TextArea.Box.ContextMenu = e.NewValue as ContextMenu;
        else if (e.Property == BackgroundProperty)
            InvalidateVisual();
    }

    private void OnDocumentTextChanged(object? sender, EventArgs e) => TextChanged?.Invoke(this, EventArgs.Empty);
}
