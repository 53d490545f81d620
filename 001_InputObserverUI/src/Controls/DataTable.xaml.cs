using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Input.Observer.Config.Core.Tables;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A static data table: a ruled grid where each item of <see cref="ItemsSource"/> becomes a row
/// of <see cref="DataTableColumn"/>s, its state bound through <see cref="RowStatePath"/>. Rows
/// are rebuilt whole when the columns, the source or the state path change. Item-set changes,
/// such as rows being added or removed while running, arrive as
/// <see cref="INotifyCollectionChanged"/> events; these are coalesced into a single rebuild at
/// <see cref="System.Windows.Threading.DispatcherPriority.DataBind"/>.
/// </summary>
public partial class DataTable : UserControl
{
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(
            nameof(ItemsSource),
            typeof(IEnumerable),
            typeof(DataTable),
            new PropertyMetadata(null, OnItemsSourceChanged));

    /// <summary>
    /// Defaults to "RowState". A null or empty path binds nothing, and rows keep their own default
    /// state.
    /// </summary>
    public static readonly DependencyProperty RowStatePathProperty =
        DependencyProperty.Register(
            nameof(RowStatePath),
            typeof(string),
            typeof(DataTable),
            new PropertyMetadata("RowState", OnLayoutInputChanged));

    /// <summary>
    /// Kept so the old source can be unsubscribed. A source without change notifications leaves
    /// this null and is only read on rebuild.
    /// </summary>
    private INotifyCollectionChanged? _subscribed;
    private bool _rebuildPending;

    public DataTable()
    {
        InitializeComponent();
        Columns = new ObservableCollection<DataTableColumn>();
        // Each column change rebuilds at once, so adding three columns one by one rebuilds three
        // times.
        Columns.CollectionChanged += (_, _) => Rebuild();
    }

    public ObservableCollection<DataTableColumn> Columns { get; }

    /// <summary>The rows' data objects; each is data-bound through <see cref="RowStatePath"/> for its state.</summary>
    public IEnumerable? ItemsSource
    {
        get => (IEnumerable?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public string? RowStatePath
    {
        get => (string?)GetValue(RowStatePathProperty);
        set => SetValue(RowStatePathProperty, value);
    }

    private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((DataTable)d).AttachItems();
    }

    private static void OnLayoutInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((DataTable)d).Rebuild();
    }

    /// <summary>
    /// Detaches from the previous source, attaches to the new one, then rebuilds.
    /// </summary>
    private void AttachItems()
    {
        if (_subscribed is not null)
        {
            _subscribed.CollectionChanged -= OnItemsCollectionChanged;
        }

        _subscribed = ItemsSource as INotifyCollectionChanged;
        if (_subscribed is not null)
        {
            _subscribed.CollectionChanged += OnItemsCollectionChanged;
        }

        Rebuild();
    }

    private void OnItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // The first change queues one rebuild. Later ones before it runs add nothing, because the
        // rebuild re-reads the whole source.
        if (_rebuildPending)
        {
            return;
        }

        _rebuildPending = true;
        Dispatcher.InvokeAsync(() =>
        {
            // A rebuild from another path in the meantime has cleared the flag, so the queued one
            // is skipped.
            if (_rebuildPending)
            {
                Rebuild();
            }
        }, System.Windows.Threading.DispatcherPriority.DataBind);
    }

    private void Rebuild()
    {
        // Cleared here so that any direct rebuild also cancels a queued one.
        _rebuildPending = false;
        RowsPanel.Children.Clear();
        HeaderHost.Content = null;
        // Without columns there is neither a header nor rows, even when items exist.
        if (Columns.Count == 0)
        {
            return;
        }

        // The header row is built with no item and the header flag set.
        HeaderHost.Content = new DataTableRow(Columns, null, true);
        if (ItemsSource is null)
        {
            return;
        }

        foreach (var item in ItemsSource)
        {
            var row = new DataTableRow(Columns, item, false);
            var statePath = RowStatePath;
            if (!string.IsNullOrEmpty(statePath))
            {
                row.SetBinding(DataTableRow.RowStateProperty, new Binding(statePath)
                {
                    Source = item,
                    Mode = BindingMode.OneWay,
                    FallbackValue = DataTableRowState.Normal
                });
            }
            RowsPanel.Children.Add(row);
        }
    }

    /// <summary>Keeps the rows' corners inside the rounded frame — they paint edge-to-edge.</summary>
    private void OnClipHostSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // One less than the card radius, to sit inside the 1px border. A radius of 6 gives 5. A
        // missing resource gives 0, and -1 is raised to 0.
        var radius = Math.Max(0, ((Application.Current.TryFindResource("RadiusCard") as CornerRadius?)?.TopLeft ?? 0) - 1);
        // The geometry has a fixed size, so it is rebuilt on every size change.
        ClipHost.Clip = new RectangleGeometry(new Rect(0, 0, ClipHost.ActualWidth, ClipHost.ActualHeight), radius, radius);
    }
}

/// <summary>One column: its header, the path its cell text comes from, and presentation bits.</summary>
public sealed class DataTableColumn
{
    public string? Header { get; set; }

    /// <summary>
    /// Binding path for the cell, resolved against the row's data object (e.g. "Placement.Top").
    /// Ignored when <see cref="CellTemplate"/> is set.
    /// </summary>
    public string? Path { get; set; }

    /// <summary>Shows the built-in cell's text in the monospaced font.</summary>
    public bool IsMono { get; set; }

    /// <summary>
    /// One star by default, so columns left unset share the width equally.
    /// </summary>
    public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);

    /// <summary>
    /// What goes in the cell once the built-in text is no longer what's wanted — a status
    /// badge, a button, text wrapping to several lines, anything a
    /// <see cref="System.Windows.DataTemplate"/> can express. When set, <see cref="IsMono"/>
    /// doesn't apply: the template owns its own presentation.
    /// </summary>
    public DataTemplate? CellTemplate { get; set; }

    /// <summary>
    /// How the cell is placed inside its column when its content is narrower than it — for
    /// instance an icon in an otherwise empty cell. <see cref="HorizontalAlignment.Stretch"/>,
    /// the default, leaves text filling the column.
    /// </summary>
    public HorizontalAlignment ContentAlignment { get; set; } = HorizontalAlignment.Stretch;
}
