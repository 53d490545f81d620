/*
 * Shows one StepRow per StepRowModel in a panel and keeps the rows in step with the bound
 * collection. Single-item moves reposition the existing row, and any other change rebuilds every
 * row. ApplyRowState then pushes the index, selection, highlight, mode and detail content onto
 * each row. The row Index it assigns is what clicks, Delete, Alt+Up/Down and drops read back.
 * Reordering never touches the panel directly: it asks StepBlocks for the range that moves
 * together and lets StepReorder change the collection, whose Move notifications update the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Input.Observer.Config.Core.Steps;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

/// <summary>
/// The step-list mode: a flat list of step rows with disclosing details,
/// in-list reordering (drag, Alt+Up/Down) and removal of the focused row (Delete).
/// </summary>
public partial class StepList : UserControl
{
    /// <summary>
    /// Data format key for dragged rows. OnDragOver rejects drags without it and OnDrop ignores
    /// them; the payload under this key is read back as an int row index.
    /// </summary>
    private const string StepDragFormat = "Input.Observer.UI.StepRow.Index";

    /// <summary>
    /// Assigning a new collection goes through AttachSteps, which moves the subscription to it and
    /// rebuilds every row.
    /// </summary>
    public static readonly DependencyProperty StepsProperty =
        DependencyProperty.Register(nameof(Steps), typeof(ObservableCollection<StepRowModel>), typeof(StepList),
            new PropertyMetadata(null, OnStepsChanged));

    /// <summary>
    /// -1 means no row is selected. Binds two-way by default, so changes made here, such as
    /// clamping after a removal or toggling on a header click, flow back to the host.
    /// </summary>
    public static readonly DependencyProperty SelectedIndexProperty =
        DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(StepList),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedIndexChanged));

    /// <summary>
    /// A change restyles the rows and scrolls the highlighted row into view; an index with no row,
    /// such as -1, only clears the highlight.
    /// </summary>
    public static readonly DependencyProperty HighlightedIndexProperty =
        DependencyProperty.Register(nameof(HighlightedIndex), typeof(int), typeof(StepList),
            new PropertyMetadata(-1, OnHighlightedIndexChanged));

    /// <summary>
    /// DetailTemplate and IsAdvancedMode share OnDisplayChanged, which copies both onto every row
    /// again.
    /// </summary>
    public static readonly DependencyProperty DetailTemplateProperty =
        DependencyProperty.Register(nameof(DetailTemplate), typeof(DataTemplate), typeof(StepList),
            new PropertyMetadata(null, OnDisplayChanged));

    public static readonly DependencyProperty IsAdvancedModeProperty =
        DependencyProperty.Register(nameof(IsAdvancedMode), typeof(bool), typeof(StepList),
            new PropertyMetadata(false, OnDisplayChanged));

    /// <summary>
    /// Executed with the focused row's StepRowModel as the parameter, and only when CanExecute
    /// accepts that model.
    /// </summary>
    public static readonly DependencyProperty RemoveStepCommandProperty =
        DependencyProperty.Register(nameof(RemoveStepCommand), typeof(ICommand), typeof(StepList));

    /// <summary>
    /// The add button is shown only while this command is non-null, and is updated whenever the
    /// command changes.
    /// </summary>
    public static readonly DependencyProperty AddStepCommandProperty =
        DependencyProperty.Register(nameof(AddStepCommand), typeof(ICommand), typeof(StepList),
            new PropertyMetadata(null, (d, _) => ((StepList)d).UpdateAddStepVisibility()));

    public static readonly DependencyProperty MoveIntoVariableCommandProperty =
        DependencyProperty.Register(nameof(MoveIntoVariableCommand), typeof(ICommand), typeof(StepList));

    /// <summary>
    /// Changing the catalog rebuilds the rows, because the summary converter reads Catalog only
    /// when a row's summary is converted.
    /// </summary>
    public static readonly DependencyProperty CatalogProperty =
        DependencyProperty.Register(nameof(Catalog), typeof(IBuiltinCatalog), typeof(StepList),
            new PropertyMetadata(null, OnCatalogChanged));

    public StepList()
    {
        // The converter keeps a reference to this control so that it can read the current Catalog
        // each time it formats a summary.
        _summaryConverter = new RowSummaryConverter(this);
        InitializeComponent();
        // Runs after InitializeComponent, because AddStepButton exists only from then on. The
        // property callback does not fire for the default null, so the initial Collapsed state is
        // set here.
        UpdateAddStepVisibility();

        // Catches Click events bubbling up from any button inside the rows; OnRowClick then keeps
        // only clicks on a row's header button.
        AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnRowClick));
        // The preview (tunnelling) event reaches the list before the focused element inside a row,
        // so Delete and Alt+arrow keys can be handled here first.
        PreviewKeyDown += OnPreviewKeyDown;

        AllowDrop = true;
        DragOver += OnDragOver;
        DragLeave += (_, _) => ClearDropIndicator();
        Drop += OnDrop;
    }

    public ObservableCollection<StepRowModel>? Steps
    {
        get => (ObservableCollection<StepRowModel>?)GetValue(StepsProperty);
        set => SetValue(StepsProperty, value);
    }

    public int SelectedIndex
    {
        get => (int)GetValue(SelectedIndexProperty);
        set => SetValue(SelectedIndexProperty, value);
    }

    public int HighlightedIndex
    {
        get => (int)GetValue(HighlightedIndexProperty);
        set => SetValue(HighlightedIndexProperty, value);
    }

    public DataTemplate? DetailTemplate
    {
        get => (DataTemplate?)GetValue(DetailTemplateProperty);
        set => SetValue(DetailTemplateProperty, value);
    }

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }

    public ICommand? RemoveStepCommand
    {
        get => (ICommand?)GetValue(RemoveStepCommandProperty);
        set => SetValue(RemoveStepCommandProperty, value);
    }

    public ICommand? AddStepCommand
    {
        get => (ICommand?)GetValue(AddStepCommandProperty);
        set => SetValue(AddStepCommandProperty, value);
    }

    private void UpdateAddStepVisibility() =>
        AddStepButton.Visibility = AddStepCommand == null ? Visibility.Collapsed : Visibility.Visible;

    public ICommand? MoveIntoVariableCommand
    {
        get => (ICommand?)GetValue(MoveIntoVariableCommandProperty);
        set => SetValue(MoveIntoVariableCommandProperty, value);
    }

    public IBuiltinCatalog? Catalog
    {
        get => (IBuiltinCatalog?)GetValue(CatalogProperty);
        set => SetValue(CatalogProperty, value);
    }

    private static void OnStepsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((StepList)d).AttachSteps();

    private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((StepList)d).ApplyRowState();

    private static void OnDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((StepList)d).ApplyRowState();

    private static void OnCatalogChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((StepList)d).RebuildRows();

    private static void OnHighlightedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var list = (StepList)d;
        list.ApplyRowState();
        // ElementAtOrDefault returns null for -1 or any index past the last row, so nothing
        // scrolls in that case.
        var row = list.Rows.ElementAtOrDefault(list.HighlightedIndex);
        row?.BringIntoView();
    }

    /// <summary>
    /// The rows currently held in the panel, in order.
    /// </summary>
    private IEnumerable<StepRow> Rows
    {
        get
        {
            // The foreach casts each child to StepRow, so the panel must hold only StepRow
            // elements; RebuildRows and the move branch keep it that way.
            foreach (StepRow row in RowsPanel.Children)
            {
                yield return row;
            }
        }
    }

    // Which steps collection the rows were built from, for unsubscribing
    // when the host swaps collections.
    private ObservableCollection<StepRowModel>? _subscribed;

    // Renders each row's summary against the current catalog.
    private readonly IValueConverter _summaryConverter;

    private void AttachSteps()
    {
        // Unsubscribes from the previous collection first, so a collection the host has replaced
        // no longer rebuilds or moves these rows.
        if (_subscribed != null)
        {
            _subscribed.CollectionChanged -= OnStepsCollectionChanged;
        }
        _subscribed = Steps;
        if (_subscribed != null)
        {
            _subscribed.CollectionChanged += OnStepsCollectionChanged;
        }
        RebuildRows();
    }

    // A single-item move is applied in place, keeping the row's state; other
    // changes rebuild the rows and keep the selection in range.
    private void OnStepsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // The collection has already changed when this handler runs, so count is the new size.
        var count = Steps?.Count ?? 0;
        if (e.Action == NotifyCollectionChangedAction.Move && e.OldItems is { Count: 1 })
        {
            // Moves the existing row element instead of recreating it, so its bindings and any
            // state it holds survive the move.
            var row = RowsPanel.Children[e.OldStartingIndex];
            RowsPanel.Children.RemoveAt(e.OldStartingIndex);
            RowsPanel.Children.Insert(e.NewStartingIndex, row);
            SelectedIndex = StepReorder.SelectionAfterMove(SelectedIndex, e.OldStartingIndex, e.NewStartingIndex);
        }
        else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems is { Count: 1 })
        {
            // For a removal, the index is adjusted after the rebuild. With 5 steps and row 4
            // selected, removing index 4 gives Min(4, 3) = 3. With row 3 selected, removing index
            // 1 gives 2. Removing a row after the selection leaves it unchanged.
            RebuildRows();
            if (SelectedIndex == e.OldStartingIndex)
            {
                SelectedIndex = Math.Min(SelectedIndex, count - 1);
                return;
            }
            if (e.OldStartingIndex < SelectedIndex)
            {
                SelectedIndex--;
            }
            return;
        }
        else
        {
            // Adds, replaces, resets and multi-item moves all rebuild the rows. The selection is
            // then clamped, so an emptied list ends at -1.
            RebuildRows();
            if (SelectedIndex >= count)
            {
                SelectedIndex = count - 1;
            }
            return;
        }
        // Reached only from the move branch. It renumbers the rows even when SelectedIndex kept
        // its value and so its change callback did not run.
        ApplyRowState();
    }

    private void RebuildRows()
    {
        // Every row element is discarded and recreated with new bindings, so row state not held by
        // the model does not survive a rebuild.
        RowsPanel.Children.Clear();
        if (Steps != null)
        {
            foreach (var step in Steps)
            {
                // IsMarker comes from StepBlocks.IsBlockPart for the step's kind.
                var row = new StepRow { IsMarker = StepBlocks.IsBlockPart(step.Kind) };
                // Repeat rows name themselves by their options' kind.
                if (step.Kind == StepRowKind.Repeat)
                {
                    row.SetBinding(StepRow.FriendlyNameProperty,
                        new Binding(nameof(StepRowModel.RepeatKind))
                        {
                            Source = step,
                            Converter = RepeatNameConverter
                        });
                }
                else
                {
                    // Structural kinds get a fixed localised name; every other kind binds to the
                    // model's own FriendlyName.
                    var fixedName = RowName(step.Kind);
                    if (fixedName != null)
                    {
                        row.FriendlyName = fixedName;
                    }
                    else
                    {
                        row.SetBinding(StepRow.FriendlyNameProperty,
                            new Binding(nameof(StepRowModel.FriendlyName)) { Source = step });
                    }
                }
                // Exit repeat outside any repeat is flagged inline.
                if (step.Kind == StepRowKind.ExitRepeat)
                {
                    // The converter turns IsInsideRepeat = false into the warning text and any
                    // other value into null, so the warning follows the flag live.
                    row.SetBinding(StepRow.WarningTextProperty,
                        new Binding(nameof(StepRowModel.IsInsideRepeat))
                        {
                            Source = step,
                            Converter = OutsideRepeatWarningConverter
                        });
                }
                row.SetBinding(StepRow.DepthProperty,
                    new Binding(nameof(StepRowModel.Depth)) { Source = step });
                // The summary is rendered against the catalog with the
                // localised "on"/"off" words.
                row.SetBinding(StepRow.ArgSummaryProperty,
                    new Binding(nameof(StepRowModel.ArgSummary))
                    {
                        Source = step,
                        Converter = _summaryConverter,
                        ConverterParameter = step
                    });
                row.SetBinding(StepRow.BuiltinNameProperty,
                    new Binding(nameof(StepRowModel.BuiltinName)) { Source = step });
                RowsPanel.Children.Add(row);
            }
        }
        // The empty text shows only with zero rows. The reorder hint needs at least two rows,
        // since one row has nowhere to move.
        var count = RowsPanel.Children.Count;
        EmptyText.Visibility = count == 0 ? Visibility.Visible : Visibility.Collapsed;
        ReorderHint.Visibility = count >= 2 ? Visibility.Visible : Visibility.Collapsed;
        // The new rows have no Index or selection state until this runs.
        ApplyRowState();
    }

    private void ApplyRowState()
    {
        // i follows panel order, which matches Steps order: rows are built in collection order and
        // moves mirror collection moves. Steps[i] therefore belongs to row i.
        var i = 0;
        foreach (var row in Rows)
        {
            var selected = i == SelectedIndex;
            row.Index = i;
            row.IsSelected = selected;
            row.IsHighlighted = i == HighlightedIndex;
            row.IsAdvancedMode = IsAdvancedMode;
            row.DetailContentTemplate = DetailTemplate;
            // A row gets detail content only when a template is set, its index is within Steps and
            // its step reports HasDetail; otherwise the content is cleared to null.
            row.DetailContent = DetailTemplate != null && Steps != null && i < Steps.Count && Steps[i].HasDetail
                ? Steps[i]
                : null;
            i++;
        }
    }

    /// <summary>Row name for the structural kinds; null for the others.</summary>
    private static string? RowName(StepRowKind kind) => kind switch
    {
        StepRowKind.SetValue => Strings.StepRowSetVariableName,
        StepRowKind.If => Strings.StepRowIfName,
        StepRowKind.Else => Strings.StepRowElseName,
        StepRowKind.EndIf => Strings.StepRowEndIfName,
        StepRowKind.EndRepeat => Strings.StepRowEndRepeatName,
        StepRowKind.ExitRepeat => Strings.StepRowExitRepeatName,
        StepRowKind.Stop => Strings.StepRowStopName,
        _ => null
    };

    /// <summary>
    /// One stateless instance is shared by every repeat row.
    /// </summary>
    private static readonly IValueConverter RepeatNameConverter = new RepeatKindNameConverter();

    private sealed class RepeatKindNameConverter : IValueConverter
    {
        /// <summary>
        /// Any value that is not a StepRepeatKind, or a kind other than While or Until, falls back
        /// to the "times" name.
        /// </summary>
        public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) =>
            value is StepRepeatKind kind ? kind switch
            {
                StepRepeatKind.While => Strings.StepRowRepeatWhileName,
                StepRepeatKind.Until => Strings.StepRowRepeatUntilName,
                _ => Strings.StepRowRepeatTimesName
            } : Strings.StepRowRepeatTimesName;

        /// <summary>
        /// ConvertBack throws, so the bindings that use these converters must stay one-way.
        /// </summary>
        public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) =>
            throw new NotSupportedException();
    }

    private sealed class RowSummaryConverter : IValueConverter
    {
        private readonly StepList _owner;
        public RowSummaryConverter(StepList owner) => _owner = owner;
        /// <summary>
        /// Formats from the step passed as ConverterParameter, not from the bound value: a change
        /// to ArgSummary only triggers the refresh. If the parameter is not a step, the bound value
        /// is passed through unchanged.
        /// </summary>
        public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) =>
            parameter is StepRowModel step
                ? StepSummary.Format(step, _owner.Catalog, Strings.StepSummaryOn, Strings.StepSummaryOff)
                : value;
        public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) =>
            throw new NotSupportedException();
    }

    private static readonly IValueConverter OutsideRepeatWarningConverter = new InsideRepeatWarningConverter();

    private sealed class InsideRepeatWarningConverter : IValueConverter
    {
        /// <summary>
        /// Only a boxed false yields the warning; true or null yields null, which clears it.
        /// </summary>
        public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) =>
            value is false ? Strings.StepRowExitRepeatOutsideWarning : null;
        public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>
    /// Walks up visual parents from the event source to the nearest StepRow, and returns null when
    /// the source is null or lies outside every row.
    /// </summary>
    private static StepRow? FindRow(DependencyObject? source)
    {
        while (source != null)
        {
            if (source is StepRow row)
            {
                return row;
            }
            source = VisualTreeHelper.GetParent(source);
        }
        return null;
    }

    private void OnClipContentSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Clip at the outer edge of the border stroke so rows never cover it.
        var radius = ((CornerRadius)FindResource("RadiusCard")).TopLeft - 1;
        // For example, a RadiusCard top-left radius of 8 gives a clip radius of 7.
        ClipContent.Clip = new RectangleGeometry(
            new Rect(0, 0, e.NewSize.Width, e.NewSize.Height), radius, radius);
    }

    /// <summary>
    /// A drag within 24 units of the top or bottom of the scroll viewer scrolls it by 14 units on
    /// each DragOver event.
    /// </summary>
    private const double AutoScrollEdge = 24;
    private const double AutoScrollStep = 14;

    private void OnRowClick(object sender, RoutedEventArgs e)
    {
        var row = FindRow(e.OriginalSource as DependencyObject);
        if (row == null)
        {
            return;
        }

        // Only clicks on the row's header button toggle the selection.
        var fromHeader = false;
        DependencyObject? walk = e.OriginalSource as DependencyObject;
        // The walk stops at the row itself, so buttons inside the row's detail content never count
        // as header clicks.
        while (walk != null && !ReferenceEquals(walk, row))
        {
            if (ReferenceEquals(walk, row.HeaderButton))
            {
                fromHeader = true;
                break;
            }
            walk = VisualTreeHelper.GetParent(walk);
        }
        if (!fromHeader)
        {
            return;
        }

        // Clicking the header of the selected row deselects it (-1); clicking any other row's
        // header selects that row.
        SelectedIndex = row.Index == SelectedIndex ? -1 : row.Index;
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so Alt+Up
        // arrives that way.
        var key = e.Key == Key.System ? e.SystemKey : e.Key;

        // Delete removes the row holding the focus, unless a text box has it.
        if (key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None &&
            !(e.OriginalSource is TextBoxBase) &&
            Steps is { } steps && RemoveStepCommand is { } remove && FindRow(e.OriginalSource as DependencyObject) is { } target &&
            target.Index < steps.Count)
        {
            var model = steps[target.Index];
            // Delete is marked handled only when the command runs; otherwise the key passes on,
            // but Alt+arrow handling is still skipped.
            if (remove.CanExecute(model))
            {
                e.Handled = true;
                remove.Execute(model);
            }
            return;
        }

        // Only Alt on its own counts: Alt+Shift+Up and Ctrl+Alt+Down are ignored.
        if (Keyboard.Modifiers != ModifierKeys.Alt || key != Key.Up && key != Key.Down)
        {
            return;
        }
        if (Steps is not { } moveSteps || FindRow(e.OriginalSource as DependencyObject) is not { } row)
        {
            return;
        }
        // Marked handled before the range check, so Alt+arrow over a row is consumed even when
        // nothing moves.
        e.Handled = true;
        // StepBlocks gives the range of steps that moves together with this row; null means there
        // is nothing to move. The shift is -1 for Up and +1 for Down.
        if (StepBlocks.MoveRange(Kinds(), row.Index) is { } range)
        {
            StepReorder.TryShiftRange(moveSteps, range.Start, range.Length, key == Key.Up ? -1 : 1);
        }
    }

    private void OnDragOver(object sender, DragEventArgs e)
    {
        // Foreign drags are refused and left unhandled.
        if (!e.Data.GetDataPresent(StepDragFormat))
        {
            e.Effects = DragDropEffects.None;
            return;
        }
        e.Effects = DragDropEffects.Move;
        e.Handled = true;
        ShowDropIndicator(SlotAt(e.GetPosition(RowsPanel)));
        AutoScroll(e.GetPosition(RowsScroll));
    }

    private void OnDrop(object sender, DragEventArgs e)
    {
        // Clears the indicator first, so it disappears even when the drop is ignored.
        ClearDropIndicator();
        if (Steps == null || !e.Data.GetDataPresent(StepDragFormat))
        {
            return;
        }
        e.Handled = true;
        // The payload is the dragged row's index, which StepBlocks widens to the range that moves
        // with it.
        var sourceIndex = (int)e.Data.GetData(StepDragFormat)!;
        var targetSlot = SlotAt(e.GetPosition(RowsPanel));
        if (StepBlocks.MoveRange(Kinds(), sourceIndex) is { } range)
        {
            StepReorder.TryMoveRange(Steps, range.Start, range.Length, targetSlot);
        }
    }

    /// <summary>
    /// A fresh snapshot of kinds in collection order; it is empty when Steps is null.
    /// </summary>
    private List<StepRowKind> Kinds() => Steps?.Select(s => s.Kind).ToList() ?? new List<StepRowKind>();

    /// <summary>The slot a drop at this position would land in: before the
    /// first row whose midpoint is below it, or the end of the list.</summary>
    private int SlotAt(Point positionInRows)
    {
        // Example: three rows with midpoints at 10, 40 and 70. Y = 50 passes rows 0 and 1 and
        // returns 2, before the third row; Y = 80 passes all rows and returns 3, the end of the
        // list.
        var slot = 0;
        foreach (var row in Rows)
        {
            // Converts the row's midpoint into panel coordinates, the same space as the drop
            // position.
            var midY = row.TranslatePoint(
                new Point(0, row.ActualHeight / 2), RowsPanel).Y;
            if (positionInRows.Y < midY)
            {
                return slot;
            }
            slot++;
        }
        return slot;
    }

    private void ShowDropIndicator(int slot)
    {
        var i = 0;
        foreach (var row in Rows)
        {
            // Only the row at the slot is marked; every other row is cleared.
            row.IsDropTarget = i == slot;
            i++;
        }
        // A slot equal to the row count has no row to mark, so the end line shows instead, e.g.
        // slot 3 of 3 rows.
        EndDropLine.Visibility = slot >= RowsPanel.Children.Count ? Visibility.Visible : Visibility.Collapsed;
    }

    private void ClearDropIndicator()
    {
        // Used on leave and on drop, so no row keeps a stale drop mark.
        foreach (var row in Rows)
        {
            row.IsDropTarget = false;
        }
        EndDropLine.Visibility = Visibility.Collapsed;
    }

    private void AutoScroll(Point positionInScroll)
    {
        // Scrolls in fixed steps on each DragOver event, so holding the pointer near an edge keeps
        // scrolling while the drag continues.
        if (positionInScroll.Y < AutoScrollEdge)
        {
            RowsScroll.ScrollToVerticalOffset(RowsScroll.VerticalOffset - AutoScrollStep);
        }
        else if (positionInScroll.Y > RowsScroll.ActualHeight - AutoScrollEdge)
        {
            RowsScroll.ScrollToVerticalOffset(RowsScroll.VerticalOffset + AutoScrollStep);
        }
    }
}
