/*
 * Builds one row of a data table as a bordered grid, with either header text cells or data cells
 * for a single item, one grid column per column definition. Auto-width columns share a size group
 * named by column index, so rows in a common shared-size scope line up. A translucent tint spans
 * the whole row beneath the cells, and `RowState` controls that tint and the row's inherited
 * foreground. Data rows keep their item as both `Item` and `DataContext`, while header rows leave
 * `Item` null and use a muted background.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Input.Observer.Config.Core.Tables;
using Input.Observer.UI.Controls;
using Border = System.Windows.Controls.Border;
using Grid = System.Windows.Controls.Grid;

namespace Input.Observer.UI.Controls;

public sealed class DataTableRow : Border
{
    /// <summary>
    /// Defaults to Normal; the change callback redraws tint and foreground, so the state can be
    /// bound or set after construction.
    /// </summary>
    public static readonly DependencyProperty RowStateProperty = DependencyProperty.Register(
        nameof(RowState),
        typeof(DataTableRowState),
        typeof(DataTableRow),
        new PropertyMetadata(DataTableRowState.Normal, OnRowStateChanged));

    /// <summary>
    /// Warn-only overlay that is drawn under the cells and ignores hit testing, so clicks still
    /// reach whatever lies beneath it.
    /// </summary>
    private readonly Border _tint;
    private readonly Grid _grid;

    public DataTableRow(IReadOnlyList<DataTableColumn> columns, object item, bool isHeader)
    {
        _tint = new Border { Opacity = 0.55d, Visibility = Visibility.Collapsed, IsHitTestVisible = false };
        _grid = new Grid();

        BorderThickness = new Thickness(0d, 0d, 0d, 1d);
        SetResourceReference(BorderBrushProperty, "BorderRow");

        // An Auto column gets a group per index: column 2 becomes "DataTableColumn2", so it sizes
        // to the widest such cell across sharing rows; fixed and star widths take no group.
        for (var i = 0; i < columns.Count; i++)
        {
            var width = columns[i].Width;
            _grid.ColumnDefinitions.Add(
                width.IsAuto
                    ? new ColumnDefinition { Width = width, SharedSizeGroup = "DataTableColumn" + i }
                    : new ColumnDefinition { Width = width });
        }

        _tint.SetResourceReference(System.Windows.Controls.Border.BackgroundProperty, "WarnBg");
        // A column span must be at least 1, so with zero columns the tint still gets a valid span
        // of 1.
        Grid.SetColumnSpan(_tint, System.Math.Max(1, columns.Count));
        // Added before the cells so the cells render on top of the tint.
        _grid.Children.Add(_tint);

        for (var i = 0; i < columns.Count; i++)
        {
            var cell = isHeader ? BuildHeaderCell(columns[i]) : BuildCell(columns[i], item);
            Grid.SetColumn(cell, i);
            _grid.Children.Add(cell);
        }

        if (isHeader)
        {
            SetResourceReference(System.Windows.Controls.Border.BackgroundProperty, "SurfaceMuted");
        }
        else
        {
            Item = item;
            DataContext = item;
        }

        Child = _grid;
        // The property callback fires only on change, so the initial Normal state is applied here
        // once the grid is in place.
        UpdateRowState();
    }

    public object Item { get; }

    public DataTableRowState RowState
    {
        get => (DataTableRowState)GetValue(RowStateProperty);
        set => SetValue(RowStateProperty, value);
    }

    private static void OnRowStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((DataTableRow)d).UpdateRowState();
    }

    private void UpdateRowState()
    {
        _tint.Visibility = RowState == DataTableRowState.Warn ? Visibility.Visible : Visibility.Collapsed;
        // Foreground is set on the row and inherits into the cells. Header cells set their own
        // foreground, so Disabled does not dim them.
        SetResourceReference(TextElement.ForegroundProperty,
            RowState == DataTableRowState.Disabled ? "TextFaint" : "Text");
    }

    /// <summary>
    /// Header text uses the column's header and alignment; its own foreground reference overrides
    /// the row's inherited foreground.
    /// </summary>
    private FrameworkElement BuildHeaderCell(DataTableColumn column)
    {
        var text = new TextBlock
        {
            Text = column.Header,
            Style = (Style)Application.Current.FindResource("TableHeaderTextStyle"),
            Margin = new Thickness(12d, 8d, 12d, 8d),
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalAlignment = column.ContentAlignment
        };

        text.SetResourceReference(TextBlock.ForegroundProperty, "TextLabel");
        return text;
    }

    /// <summary>
    /// A column's cell template takes precedence and receives the item as content; otherwise a
    /// trimmed text block is bound to the column path, and both kinds get the same padding and
    /// centring.
    /// </summary>
    private FrameworkElement BuildCell(DataTableColumn column, object item)
    {
        FrameworkElement cell;
        var cellTemplate = column.CellTemplate;
        if (cellTemplate is not null)
        {
            cell = new ContentPresenter { Content = item, ContentTemplate = cellTemplate };
        }
        else
        {
            var text = new TextBlock
            {
                Style = (Style)Application.Current.FindResource(
                    column.IsMono ? "MonoTextStyle" : "BodySmallTextStyle"),
                TextTrimming = TextTrimming.CharacterEllipsis,
                HorizontalAlignment = column.ContentAlignment
            };

            var path = column.Path;
            // A null or empty path, or a null item, leaves the text block empty rather than
            // binding.
            if (path is not null && path.Length > 0 && item is not null)
            {
                // The binding names the item as its source, so it does not depend on the row's
                // DataContext.
                text.SetBinding(TextBlock.TextProperty, new Binding(path) { Source = item, Mode = BindingMode.OneWay });
            }

            cell = text;
        }

        cell.Margin = new Thickness(12d, 8d, 12d, 8d);
        cell.VerticalAlignment = VerticalAlignment.Center;
        return cell;
    }
}
