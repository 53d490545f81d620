// Stand-in for AvalonEdit: the editing surface, a WPF TextBox kept in step with the document.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing;

/// <summary>
/// The editing surface: the left margins, then a WPF <see cref="TextBox"/> over the
/// <see cref="Rendering.TextView"/>. Typing in the text box is copied into the document, and every
/// edit made through the document is made in the text box (so the text box's undo covers both).
/// </summary>
public class TextArea : Control
{
    public static readonly DependencyProperty SelectionBrushProperty = DependencyProperty.Register(
        nameof(SelectionBrush), typeof(Brush), typeof(TextArea),
        new FrameworkPropertyMetadata(null, (d, e) => ((TextArea)d).ApplySelectionBrush()));

    private readonly DockPanel _root = new();
    private readonly StackPanel _marginsPanel = new() { Orientation = Orientation.Horizontal };
    private readonly List<UIElement> _shownMargins = [];
    private readonly DispatcherTimer _hoverTimer;
    private TextDocument _document = new();
    private HighlightingDefinition? _highlighting;
    private bool _syncing;
    private bool _hovering;
    private Point _hoverPoint;

    static TextArea()
    {
        IsTabStopProperty.OverrideMetadata(typeof(TextArea), new FrameworkPropertyMetadata(false));
    }

    public TextArea()
    {
        Box = new TextBox
        {
            // An empty style of its own keeps the application's implicit text box style away.
            Style = new Style(typeof(TextBox)),
            AcceptsReturn = true,
            AcceptsTab = true,
            TextWrapping = TextWrapping.NoWrap,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(2, 0, 0, 0),
            Background = Brushes.Transparent,
            // The selection stays shown while the find bar has the focus.
            IsInactiveSelectionHighlightEnabled = true,
        };
        Box.SetBinding(TextBox.CaretBrushProperty, new Binding(nameof(Foreground)) { Source = this });
        ApplyForeground();
        Attach(_document);
        Caret = new Caret(this);
        TextView = new TextView(Box, () => _document);

        Grid textGrid = new();
        textGrid.Children.Add(TextView);
        textGrid.Children.Add(Box);
        DockPanel.SetDock(_marginsPanel, Dock.Left);
        _root.Children.Add(_marginsPanel);
        _root.Children.Add(textGrid);
        AddVisualChild(_root);
        AddLogicalChild(_root);

        LeftMargins.CollectionChanged += OnLeftMarginsChanged;
        Box.TextChanged += OnBoxTextChanged;
        Box.SelectionChanged += (_, _) =>
        {
            if (!_syncing)
                Caret.RaisePositionChanged();
        };
        Box.PreviewTextInput += (_, e) => TextEntering?.Invoke(this, e);
        // The text box's own handling inserts the text first, so TextEntered sees it in the document.
        Box.AddHandler(TextInputEvent, new TextCompositionEventHandler((_, e) => TextEntered?.Invoke(this, e)), true);

        _hoverTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher) { Interval = SystemParameters.MouseHoverTime };
        _hoverTimer.Tick += OnHoverTimerTick;
        Box.MouseMove += OnBoxMouseMove;
        Box.MouseLeave += (_, _) => StopHover();

        // Undo and Redo here run the text box's own undo history. In AvalonEdit they step through
        // the document's undo stack instead.
        Forward(ApplicationCommands.Undo);
        Forward(ApplicationCommands.Redo);
        Forward(ApplicationCommands.Cut);
        Forward(ApplicationCommands.Copy);
        Forward(ApplicationCommands.Paste);
        Forward(ApplicationCommands.SelectAll);
        CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete,
            (_, e) =>
            {
                Box.SelectedText = string.Empty;
                e.Handled = true;
            },
            (_, e) =>
            {
                e.CanExecute = !Box.IsReadOnly && Box.SelectionLength > 0;
                e.Handled = true;
            }));
    }

    /// <summary>Text typed by the user, before it goes in; handling it stops it.</summary>
    public event TextCompositionEventHandler? TextEntering;

    /// <summary>Text typed by the user, after it went in.</summary>
    public event TextCompositionEventHandler? TextEntered;

    public Brush? SelectionBrush
    {
        get => (Brush?)GetValue(SelectionBrushProperty);
        set => SetValue(SelectionBrushProperty, value);
    }

    /// <summary>Kept for callers: the text box keeps the text colours inside the selection in any case.</summary>
    public Brush? SelectionForeground { get; set; }

    public TextView TextView { get; }

    public ObservableCollection<UIElement> LeftMargins { get; } = [];

    public Caret Caret { get; }

    public TextDocument Document
    {
        get => _document;
        // The setter is internal in this stub. In AvalonEdit, Document is a public dependency
        // property that any caller can set.
        internal set
        {
            if (ReferenceEquals(_document, value))
                return;

            Detach(_document);
            _document = value;
            Attach(_document);
            _syncing = true;
            try
            {
                Box.Text = _document.Text;
            }
            finally
            {
                _syncing = false;
            }
        }
    }

    /// <summary>The WPF text box doing the editing.</summary>
    internal TextBox Box { get; }

    internal HighlightingDefinition? Highlighting
    {
        get => _highlighting;
        set
        {
            _highlighting = value;
            TextView.Highlighting = value;
            ApplyForeground();
        }
    }

    protected override int VisualChildrenCount => 1;

    protected override IEnumerator LogicalChildren => new object[] { _root }.GetEnumerator();

    protected override Visual GetVisualChild(int index) => index == 0 ? _root : throw new ArgumentOutOfRangeException(nameof(index));

    protected override Size MeasureOverride(Size constraint)
    {
        _root.Measure(constraint);
        return _root.DesiredSize;
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        _root.Arrange(new Rect(arrangeBounds));
        return arrangeBounds;
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnGotKeyboardFocus(e);
        // Focus given to the area goes on to its text box.
        if (ReferenceEquals(e.NewFocus, this))
            Box.Focus();
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        if (e.Property == ContextMenuProperty)
            Box.ContextMenu = e.NewValue as ContextMenu;
    }

    internal void Attach(TextDocument document)
    {
        document.Changed += OnDocumentChanged;
        document.UpdateStarted += OnUpdateStarted;
        document.UpdateFinished += OnUpdateFinished;
    }

    private void Detach(TextDocument document)
    {
        document.Changed -= OnDocumentChanged;
        document.UpdateStarted -= OnUpdateStarted;
        document.UpdateFinished -= OnUpdateFinished;
    }

    private void OnUpdateStarted(object? sender, EventArgs e) => Box.BeginChange();

    private void OnUpdateFinished(object? sender, bool changed) => Box.EndChange();

    /// <summary>An edit made through the document is made in the text box too; the selection moves along with it.</summary>
    private void OnDocumentChanged(object? sender, DocumentChange change)
    {
        if (_syncing)
            return;

        _syncing = true;
        try
        {
            int selectionStart = Box.SelectionStart;
            int selectionEnd = selectionStart + Box.SelectionLength;
            if (change.Offset == 0 && change.RemovedLength == Box.Text.Length)
            {
                Box.Text = change.InsertedText;
            }
            else
            {
                Box.Select(change.Offset, change.RemovedLength);
                Box.SelectedText = change.InsertedText;
            }

            int start = Math.Min(change.MapOffset(selectionStart), _document.TextLength);
            int end = Math.Min(change.MapOffset(selectionEnd), _document.TextLength);
            Box.Select(start, Math.Max(0, end - start));
        }
        finally
        {
            _syncing = false;
        }

        Caret.RaisePositionChanged();
    }

    /// <summary>Text changed in the text box (typing, paste, undo) goes into the document as one replacement.</summary>
    private void OnBoxTextChanged(object sender, TextChangedEventArgs e)
    {
        if (_syncing)
            return;

        string oldText = _document.Text;
        string newText = Box.Text;
        if (string.Equals(oldText, newText, StringComparison.Ordinal))
            return;

        int prefix = 0;
        int max = Math.Min(oldText.Length, newText.Length);
        while (prefix < max && oldText[prefix] == newText[prefix])
            prefix++;
        int suffix = 0;
        while (suffix < max - prefix && oldText[oldText.Length - 1 - suffix] == newText[newText.Length - 1 - suffix])
            suffix++;

        _syncing = true;
        try
        {
            _document.Replace(prefix, oldText.Length - prefix - suffix, newText.Substring(prefix, newText.Length - prefix - suffix));
        }
        finally
        {
            _syncing = false;
        }
    }

    private void ApplySelectionBrush()
    {
        if (SelectionBrush is { } brush)
            Box.SelectionBrush = brush;
        else
            Box.ClearValue(TextBox.SelectionBrushProperty);
    }

    /// <summary>With highlighting on, the text view draws the coloured text and the text box's own text is transparent.</summary>
    private void ApplyForeground()
    {
        if (_highlighting is not null)
            Box.Foreground = Brushes.Transparent;
        else
            Box.SetBinding(ForegroundProperty, new Binding(nameof(Foreground)) { Source = this });
    }

    private void Forward(RoutedUICommand command)
    {
        CommandBindings.Add(new CommandBinding(command,
            (_, e) =>
            {
                // A command already coming from the text box was not its to handle.
                if (ReferenceEquals(e.OriginalSource, Box))
                    return;
                // Cut, Copy, Paste and Select All simply hand the command on to the text box.
                // AvalonEdit runs its own editing command handlers against the document and
                // selection.
                command.Execute(e.Parameter, Box);
                e.Handled = true;
            },
            (_, e) =>
            {
                if (ReferenceEquals(e.OriginalSource, Box))
                    return;
                e.CanExecute = command.CanExecute(e.Parameter, Box);
                e.Handled = true;
            }));
    }

    private void OnLeftMarginsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (UIElement old in _shownMargins.Except(LeftMargins).ToList())
        {
            if (old is AbstractMargin margin)
                margin.TextView = null;
        }

        _marginsPanel.Children.Clear();
        _shownMargins.Clear();
        foreach (UIElement element in LeftMargins)
        {
            _marginsPanel.Children.Add(element);
            _shownMargins.Add(element);
            if (element is AbstractMargin margin)
                margin.TextView = TextView;
        }
    }

    private void OnBoxMouseMove(object sender, MouseEventArgs e)
    {
        Point point = e.GetPosition(Box);
        Vector moved = point - _hoverPoint;
        if (Math.Abs(moved.X) <= SystemParameters.MouseHoverWidth / 2 && Math.Abs(moved.Y) <= SystemParameters.MouseHoverHeight / 2)
            return;

        _hoverPoint = point;
        if (_hovering)
        {
            _hovering = false;
            RaiseHover(TextView.MouseHoverStoppedEvent);
        }

        _hoverTimer.Stop();
        _hoverTimer.Start();
    }

    private void OnHoverTimerTick(object? sender, EventArgs e)
    {
        _hoverTimer.Stop();
        if (!Box.IsMouseOver)
            return;
        _hovering = true;
        RaiseHover(TextView.MouseHoverEvent);
    }

    private void StopHover()
    {
        _hoverTimer.Stop();
        if (!_hovering)
            return;
        _hovering = false;
        RaiseHover(TextView.MouseHoverStoppedEvent);
    }

    private void RaiseHover(RoutedEvent routedEvent) =>
        TextView.RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, Environment.TickCount) { RoutedEvent = routedEvent, Source = TextView });
}
