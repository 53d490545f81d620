// Stand-in for AvalonEdit: the pop-up window listing completions under the caret.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion;

/// <summary>
/// A borderless window under the start of the word being completed. While it is open, Up, Down,
/// Page Up and Page Down move through the list, Enter, Tab or a double click put the selected entry
/// in place of the text from <see cref="StartOffset"/> to the caret, and Escape closes it. It also
/// closes when the caret leaves the word, and when the editor loses focus.
/// </summary>
public class CompletionWindow : Window
{
    private readonly TextArea _textArea;
    private readonly ToolTip _descriptionTip = new() { Placement = PlacementMode.Right };
    private readonly Window? _ownerWindow;
    private bool _closed;
    private bool _checkPending;

    public CompletionWindow(TextArea textArea)
    {
        ArgumentNullException.ThrowIfNull(textArea);
        _textArea = textArea;
        StartOffset = EndOffset = textArea.Caret.Offset;
        CompletionList = new CompletionList();

        WindowStyle = WindowStyle.None;
        ResizeMode = ResizeMode.NoResize;
        ShowInTaskbar = false;
        ShowActivated = false;
        SizeToContent = SizeToContent.Height;
        MaxHeight = 300;
        _ownerWindow = GetWindow(textArea);
        if (_ownerWindow is not null)
            Owner = _ownerWindow;
        Content = CompletionList.ListBox;

        CompletionList.ListBox.SelectionChanged += (_, _) => ShowDescription();
        CompletionList.ListBox.MouseDoubleClick += (_, e) =>
        {
            e.Handled = true;
            RequestInsertion(e);
        };
        CompletionList.ListBox.PreviewMouseLeftButtonUp += (_, _) => ReturnFocus();

        _textArea.Box.PreviewKeyDown += OnTextAreaPreviewKeyDown;
        _textArea.Caret.PositionChanged += OnCaretPositionChanged;
        _textArea.Document.Changed += OnDocumentChanged;
        _textArea.Box.LostKeyboardFocus += OnTextAreaLostFocus;
        if (_ownerWindow is not null)
        {
            _ownerWindow.Deactivated += OnOwnerDeactivated;
            _ownerWindow.LocationChanged += OnOwnerMoved;
        }
    }

    /// <summary>Whether moving the caret back onto <see cref="StartOffset"/> closes the window.</summary>
    public bool CloseWhenCaretAtBeginning { get; set; }

    /// <summary>Where the text an accepted entry replaces starts.</summary>
    public int StartOffset { get; set; }

    /// <summary>Where the text an accepted entry replaces ends; follows typing inside the word.</summary>
    public int EndOffset { get; set; }

    public CompletionList CompletionList { get; }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        PlaceUnderWord();
    }

    protected override void OnClosed(EventArgs e)
    {
        _closed = true;
        _descriptionTip.IsOpen = false;
        _textArea.Box.PreviewKeyDown -= OnTextAreaPreviewKeyDown;
        _textArea.Caret.PositionChanged -= OnCaretPositionChanged;
        _textArea.Document.Changed -= OnDocumentChanged;
        _textArea.Box.LostKeyboardFocus -= OnTextAreaLostFocus;
        if (_ownerWindow is not null)
        {
            _ownerWindow.Deactivated -= OnOwnerDeactivated;
            _ownerWindow.LocationChanged -= OnOwnerMoved;
        }

        base.OnClosed(e);
    }

    private void PlaceUnderWord()
    {
        TextBox box = _textArea.Box;
        Rect rect = box.GetRectFromCharacterIndex(Math.Clamp(StartOffset, 0, box.Text.Length));
        if (rect.IsEmpty || PresentationSource.FromVisual(box) is not { CompositionTarget: { } target })
            return;

        Point screen = box.PointToScreen(rect.BottomLeft);
        Point dips = target.TransformFromDevice.Transform(screen);
        Left = dips.X;
        Top = dips.Y;
    }

    private void OnTextAreaPreviewKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Down:
                CompletionList.MoveSelection(1);
                break;
            case Key.Up:
                CompletionList.MoveSelection(-1);
                break;
            case Key.PageDown:
                CompletionList.MoveSelection(8);
                break;
            case Key.PageUp:
                CompletionList.MoveSelection(-8);
                break;
            case Key.Enter or Key.Tab when CompletionList.SelectedItem is not null:
                RequestInsertion(e);
                break;
            case Key.Escape:
                Close();
                break;
            default:
                return;
        }

        e.Handled = true;
    }

    private void RequestInsertion(EventArgs e)
    {
        if (CompletionList.SelectedItem is not { } item)
        {
            Close();
            return;
        }

        int start = Math.Clamp(StartOffset, 0, _textArea.Document.TextLength);
        int end = Math.Clamp(Math.Max(EndOffset, _textArea.Caret.Offset), start, _textArea.Document.TextLength);
        item.Complete(_textArea, new SimpleSegment(start, end - start), e);
        Close();
        ReturnFocus();
    }

    private void OnDocumentChanged(object? sender, DocumentChange change)
    {
        // Typing inside the word moves its end; an edit before it moves the whole word.
        if (change.Offset < StartOffset)
        {
            StartOffset = change.MapOffset(StartOffset);
            EndOffset = change.MapOffset(EndOffset);
        }
        else if (change.Offset <= EndOffset)
        {
            EndOffset = Math.Max(StartOffset, EndOffset + change.InsertedText.Length - Math.Min(change.RemovedLength, EndOffset - change.Offset));
        }

        ScheduleCheck();
    }

    private void OnCaretPositionChanged(object? sender, EventArgs e) => ScheduleCheck();

    /// <summary>The text box moves its caret and changes its text in either order; the check runs once both are done.</summary>
    private void ScheduleCheck()
    {
        if (_checkPending || _closed)
            return;
        _checkPending = true;
        Dispatcher.BeginInvoke(DispatcherPriority.Input, () =>
        {
            _checkPending = false;
            if (!_closed)
                CheckCaret();
        });
    }

    private void CheckCaret()
    {
        int caret = _textArea.Caret.Offset;
        if (caret == StartOffset && CloseWhenCaretAtBeginning)
        {
            Close();
            return;
        }

        if (caret < StartOffset || caret > EndOffset)
        {
            Close();
            return;
        }

        CompletionList.SelectItem(_textArea.Document.GetText(StartOffset, caret - StartOffset));
        if (CompletionList.ShownCount == 0)
            Close();
    }

    private void ShowDescription()
    {
        if (CompletionList.SelectedItem?.Description is { } description
            && CompletionList.ListBox.ItemContainerGenerator.ContainerFromItem(CompletionList.SelectedItem) is UIElement container)
        {
            _descriptionTip.Content = description;
            _descriptionTip.PlacementTarget = container;
            _descriptionTip.IsOpen = false;
            _descriptionTip.IsOpen = true;
        }
        else
        {
            _descriptionTip.IsOpen = false;
        }
    }

    /// <summary>A click in the list activates this window; typing goes back to the editor.</summary>
    private void ReturnFocus() => Dispatcher.BeginInvoke(DispatcherPriority.Input, () =>
    {
        _ownerWindow?.Activate();
        _textArea.Box.Focus();
    });

    private void OnTextAreaLostFocus(object sender, KeyboardFocusChangedEventArgs e) => CloseUnlessFocusStays();

    private void OnOwnerDeactivated(object? sender, EventArgs e) => CloseUnlessFocusStays();

    private void OnOwnerMoved(object? sender, EventArgs e) => Close();

    private void CloseUnlessFocusStays() => Dispatcher.BeginInvoke(DispatcherPriority.Background, () =>
    {
        if (!_closed && !IsActive && !_textArea.IsKeyboardFocusWithin)
            Close();
    });
}
