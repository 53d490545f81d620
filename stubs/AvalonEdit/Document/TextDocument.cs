// Stand-in for AvalonEdit: the text of the editor, with lines, offsets and edits.
using System.Text;

namespace ICSharpCode.AvalonEdit.Document;

/// <summary>
/// The editor's text. Lines end at "\r\n", "\n" or "\r". Every edit goes through
/// <see cref="Replace(int, int, string)"/>, which tells the segments and the editor about it.
/// </summary>
public sealed class TextDocument
{
    private readonly StringBuilder _text = new();
    private List<int>? _lineStarts;
    private string? _cachedText;
    private int _updateDepth;
    private bool _changedDuringUpdate;

    public TextDocument()
    {
    }

    public TextDocument(string text)
    {
        _text.Append(text);
    }

    /// <summary>Raised before an edit is made, while the old text is still in place.</summary>
    internal event EventHandler<DocumentChange>? Changing;

    /// <summary>Raised after each edit.</summary>
    internal event EventHandler<DocumentChange>? Changed;

    /// <summary>Raised when the outermost <see cref="RunUpdate"/> opens.</summary>
    internal event EventHandler? UpdateStarted;

    /// <summary>Raised when the outermost <see cref="RunUpdate"/> closes; the flag tells whether the text changed in it.</summary>
    internal event EventHandler<bool>? UpdateFinished;

    /// <summary>Raised after an edit made outside an update, or when an update that changed the text closes.</summary>
    internal event EventHandler? TextChanged;

    public string Text
    {
        get => _cachedText ??= _text.ToString();
        set => Replace(0, _text.Length, value ?? string.Empty);
    }

    public int TextLength => _text.Length;

    public int LineCount => LineStarts.Count;

    internal bool IsInUpdate => _updateDepth > 0;

    private List<int> LineStarts => _lineStarts ??= ComputeLineStarts();

    private List<int> ComputeLineStarts()
    {
        List<int> starts = [0];
        string text = Text;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '\r')
            {
                if (i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                starts.Add(i + 1);
            }
            else if (text[i] == '\n')
            {
                starts.Add(i + 1);
            }
        }

        return starts;
    }

    public DocumentLine GetLineByNumber(int number)
    {
        List<int> starts = LineStarts;
        if (number < 1 || number > starts.Count)
            throw new ArgumentOutOfRangeException(nameof(number), number, $"Value must be between 1 and {starts.Count}");

        int start = starts[number - 1];
        int next = number < starts.Count ? starts[number] : _text.Length;
        int delimiter = 0;
        if (number < starts.Count)
            delimiter = next - start >= 2 && _text[next - 2] == '\r' && _text[next - 1] == '\n' ? 2 : 1;
        return new DocumentLine(this, number, start, next - start - delimiter, delimiter);
    }

    /// <summary>The line holding <paramref name="offset"/>; the text length gives the last line.</summary>
    public DocumentLine GetLineByOffset(int offset)
    {
        CheckOffset(offset);
        List<int> starts = LineStarts;
        int index = starts.BinarySearch(offset);
        if (index < 0)
            index = ~index - 1;
        return GetLineByNumber(index + 1);
    }

    public string GetText(int offset, int length)
    {
        CheckRange(offset, length);
        return Text.Substring(offset, length);
    }

    public string GetText(ISegment segment) => GetText(segment.Offset, segment.Length);

    public void Insert(int offset, string text) => Replace(offset, 0, text);

    public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

    public void Replace(ISegment segment, string text) => Replace(segment.Offset, segment.Length, text);

    public void Replace(int offset, int length, string text)
    {
        CheckRange(offset, length);
        text ??= string.Empty;
        if (length == 0 && text.Length == 0)
            return;

        DocumentChange change = new(offset, length, text);
        Changing?.Invoke(this, change);
        _text.Remove(offset, length).Insert(offset, text);
        _cachedText = null;
        _lineStarts = null;
        Changed?.Invoke(this, change);
        if (_updateDepth > 0)
            _changedDuringUpdate = true;
        else
            TextChanged?.Invoke(this, EventArgs.Empty);
    }

    public TextLocation GetLocation(int offset)
    {
        DocumentLine line = GetLineByOffset(offset);
        return new TextLocation(line.LineNumber, offset - line.Offset + 1);
    }

    /// <summary>The offset of a location; lines and columns outside the text are clamped to it.</summary>
    public int GetOffset(TextLocation location)
    {
        DocumentLine line = GetLineByNumber(Math.Clamp(location.Line, 1, LineCount));
        return line.Offset + Math.Clamp(location.Column - 1, 0, line.Length);
    }

    /// <summary>Groups the edits made until the returned object is disposed into one change (one undo step in the editor).</summary>
    public IDisposable RunUpdate()
    {
        if (_updateDepth++ == 0)
        {
            _changedDuringUpdate = false;
            UpdateStarted?.Invoke(this, EventArgs.Empty);
        }

        return new UpdateScope(this);
    }

    private void EndUpdate()
    {
        if (--_updateDepth > 0)
            return;

        bool changed = _changedDuringUpdate;
        _changedDuringUpdate = false;
        UpdateFinished?.Invoke(this, changed);
        if (changed)
            TextChanged?.Invoke(this, EventArgs.Empty);
    }

    private void CheckOffset(int offset)
    {
        if (offset < 0 || offset > _text.Length)
            throw new ArgumentOutOfRangeException(nameof(offset), offset, $"Value must be between 0 and {_text.Length}");
    }

    private void CheckRange(int offset, int length)
    {
        CheckOffset(offset);
        if (length < 0 || offset + length > _text.Length)
            throw new ArgumentOutOfRangeException(nameof(length), length, $"Range {offset}+{length} is outside the text of length {_text.Length}");
    }

    private sealed class UpdateScope(TextDocument document) : IDisposable
    {
        private bool _disposed;

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            document.EndUpdate();
        }
    }
}
