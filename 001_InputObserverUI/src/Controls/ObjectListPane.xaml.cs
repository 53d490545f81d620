using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Shell;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

/// <summary>
/// The list pane: name filter, "n of m", scrollable rows with collapsible section headers,
/// and New / Duplicate / Delete in a footer. It drives ObjectListLayout for the display
/// order and count.
/// </summary>
public partial class ObjectListPane : UserControl
{
    /// <summary>
    /// The CollapsedSectionSet that gives the pane its collapse state.
    /// Null — every section shows.
    /// </summary>
    public static readonly DependencyProperty CollapsedSectionsProperty =
        DependencyProperty.Register(
            nameof(CollapsedSections),
            typeof(CollapsedSectionSet),
            typeof(ObjectListPane),
            new PropertyMetadata(null, OnCollapsedSectionsChanged));

    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(ObjectListPane),
                                    new PropertyMetadata(null));

    public static readonly DependencyProperty ItemsProperty =
        DependencyProperty.Register(nameof(Items), typeof(ObservableCollection<ObjectListItem>), typeof(ObjectListPane),
                                    new PropertyMetadata(null, OnItemsChanged));

    /// <summary>
    /// An outside selection change may clear the filter to show the item.
    /// </summary>
    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register(nameof(SelectedItem), typeof(ObjectListItem),
                                    typeof(ObjectListPane),
                                    new FrameworkPropertyMetadata(
                                        null,
                                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                        (d, _) => ((ObjectListPane)d).ScheduleScrollToSelected()));

    /// <summary>
    /// Filter edits rebuild at once, without the deferral used for collection changes.
    /// </summary>
    public static readonly DependencyProperty FilterTextProperty =
        DependencyProperty.Register(nameof(FilterText), typeof(string), typeof(ObjectListPane),
                                    new FrameworkPropertyMetadata(
                                        string.Empty,
                                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                        OnDisplayChanged));

    public static readonly DependencyProperty NewCommandProperty =
        DependencyProperty.Register(nameof(NewCommand), typeof(ICommand), typeof(ObjectListPane),
                                    new PropertyMetadata(null));

    public static readonly DependencyProperty DuplicateCommandProperty =
        DependencyProperty.Register(nameof(DuplicateCommand), typeof(ICommand), typeof(ObjectListPane),
                                    new PropertyMetadata(null));

    public static readonly DependencyProperty DeleteCommandProperty =
        DependencyProperty.Register(nameof(DeleteCommand), typeof(ICommand), typeof(ObjectListPane),
                                    new PropertyMetadata(null));

    public static readonly DependencyProperty ShowFooterProperty =
        DependencyProperty.Register(nameof(ShowFooter), typeof(bool), typeof(ObjectListPane),
                                    new PropertyMetadata(true));

    public static readonly DependencyProperty HeaderContentProperty =
        DependencyProperty.Register(nameof(HeaderContent), typeof(object), typeof(ObjectListPane),
                                    new PropertyMetadata(null));

    public static readonly DependencyProperty ShowsHelpButtonProperty =
        DependencyProperty.Register(nameof(ShowsHelpButton), typeof(bool), typeof(ObjectListPane),
                                    new PropertyMetadata(false));

    public static readonly DependencyProperty RowContextMenuProperty =
        DependencyProperty.Register(nameof(RowContextMenu), typeof(ContextMenu), typeof(ObjectListPane),
                                    new PropertyMetadata(null));

    // Handled is never set here.
    private void OnRowContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        var menu = RowContextMenu;
        if (menu is null
            || RowMenu.NearestVisual(e.OriginalSource) is not DependencyObject from
            || (from as ObjectListRow ?? VisualTreeSearch.FindAncestor<ObjectListRow>(from)) is not ObjectListRow row
            || row.Tag is not ObjectListItem item)
        {
            return;
        }

        if (!row.IsKeyboardFocusWithin)
        {
            row.FocusRow();   // the press, like a click, moves the selection first
        }
        SelectedItem = item;
        RowMenu.Open(menu, row, DataContext, e);
    }

    /// <summary>
    /// Re-bind to the new set's Changed — detach from the old, attach to the new, rebuild.
    /// </summary>
    private static void OnCollapsedSectionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var pane = (ObjectListPane)d;
        // The old set is detached so that its changes no longer rebuild this pane.
        if (e.OldValue is CollapsedSectionSet oldSet)
        {
            oldSet.Changed -= pane.OnCollapsedChanged;
        }
        if (e.NewValue is CollapsedSectionSet newSet)
        {
            newSet.Changed += pane.OnCollapsedChanged;
        }
        pane.Rebuild();
    }

    private void OnCollapsedChanged(object? sender, System.EventArgs e) => Rebuild();

    private ObservableCollection<ObjectListItem>? _subscribed;
    private bool _rebuildPending;
    private bool _scrollPending;

    // The current scroll request may clear a filter hiding the selected item.
    private bool _scrollMayClearFilter;

    // The items whose PropertyChanged is hooked.
    private readonly List<ObjectListItem> _hooked = new();

    public ObjectListPane()
    {
        InitializeComponent();
        // This catches clicks bubbling from every button in the pane, including headers and the
        // footer. OnRowClick acts only when the source sits inside a row.
        AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnRowClick));
        RowsList.ContextMenuOpening += OnRowContextMenuOpening;
        Loaded += (_, _) =>
        {
            // A scroll requested before the pane was loaded runs now.
            if (_scrollPending)
            {
                // This is a pending request, so filter permission and state are unchanged, and the
                // new pass picks them up.
                ScheduleScrollToSelected();
            }
        };
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public ObservableCollection<ObjectListItem>? Items
    {
        get => (ObservableCollection<ObjectListItem>?)GetValue(ItemsProperty);
        set => SetValue(ItemsProperty, value);
    }

    public ObjectListItem? SelectedItem
    {
        get => (ObjectListItem?)GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public string FilterText
    {
        get => (string)GetValue(FilterTextProperty);
        set => SetValue(FilterTextProperty, value);
    }

    public ICommand? NewCommand
    {
        get => (ICommand?)GetValue(NewCommandProperty);
        set => SetValue(NewCommandProperty, value);
    }

    public ICommand? DuplicateCommand
    {
        get => (ICommand?)GetValue(DuplicateCommandProperty);
        set => SetValue(DuplicateCommandProperty, value);
    }

    public ICommand? DeleteCommand
    {
        get => (ICommand?)GetValue(DeleteCommandProperty);
        set => SetValue(DeleteCommandProperty, value);
    }

    /// <summary>
    /// Whether the New / Duplicate / Delete commit bar shows.
    /// </summary>
    public bool ShowFooter
    {
        get => (bool)GetValue(ShowFooterProperty);
        set => SetValue(ShowFooterProperty, value);
    }

    /// <summary>
    /// Content above the list; null (the default) shows nothing there.
    /// </summary>
    public object? HeaderContent
    {
        get => GetValue(HeaderContentProperty);
        set => SetValue(HeaderContentProperty, value);
    }

    /// <summary>
    /// Whether the footer holds a Help button.
    /// </summary>
    public bool ShowsHelpButton
    {
        get => (bool)GetValue(ShowsHelpButtonProperty);
        set => SetValue(ShowsHelpButtonProperty, value);
    }

    public CollapsedSectionSet? CollapsedSections
    {
        get => (CollapsedSectionSet?)GetValue(CollapsedSectionsProperty);
        set => SetValue(CollapsedSectionsProperty, value);
    }

    /// <summary>The context menu a right-press on a row opens.</summary>
    public ContextMenu? RowContextMenu
    {
        get => (ContextMenu?)GetValue(RowContextMenuProperty);
        set => SetValue(RowContextMenuProperty, value);
    }

    private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs _) =>
        ((ObjectListPane)d).AttachItems();

    private static void OnDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs _) =>
        ((ObjectListPane)d).Rebuild();

    /// <summary>
    /// Re-point the collection subscription at the new Items and refresh.
    /// </summary>
    private void AttachItems()
    {
        // The old collection is detached so that only the current Items drives rebuilds.
        if (_subscribed is not null)
        {
            _subscribed.CollectionChanged -= OnItemsCollectionChanged;
        }

        _subscribed = Items;
        if (_subscribed is not null)
        {
            _subscribed.CollectionChanged += OnItemsCollectionChanged;
        }

        Rebuild();
    }

    /// <summary>
    /// Observe the items' property changes, which don't raise a collection change;
    /// re-attached per rebuild.
    /// </summary>
    private void HookItems()
    {
        foreach (var item in _hooked)
        {
            item.PropertyChanged -= OnItemPropertyChanged;
        }

        _hooked.Clear();

        if (Items is null)
        {
            return;
        }

        foreach (var item in Items)
        {
            item.PropertyChanged += OnItemPropertyChanged;
            _hooked.Add(item);
        }
    }

    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Only section properties change the layout. Every other property change is ignored.
            case nameof(ObjectListItem.GroupHeader)
                or nameof(ObjectListItem.GroupHeaderKey)
                or nameof(ObjectListItem.OuterHeader)
                or nameof(ObjectListItem.OuterHeaderKey):
                ScheduleRebuild();
                // A selected row's section key changed — it may now sit in a collapsed section.
                if (ReferenceEquals(sender, SelectedItem)
                    && e.PropertyName is nameof(ObjectListItem.GroupHeaderKey)
                                      or nameof(ObjectListItem.OuterHeaderKey))
                {
                    // A header text change cannot hide the row, but a key change can move it under
                    // a collapsed header.
                    ScheduleScrollToSelected(mayClearFilter: false);
                }
                break;
        }
    }

    private void OnItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // This check runs for every change kind, including Reset and Replace, so a selection that
        // has left the collection is never kept.
        if (SelectedItem is not null && Items?.Contains(SelectedItem) != true)
        {
            // The selected item was removed from the collection; the selection is cleared.
            SelectedItem = null;
        }

        ScheduleRebuild();

        // A moved selection is brought back into view.
        if (e.Action == NotifyCollectionChangedAction.Move && SelectedItem is not null)
        {
            ScheduleScrollToSelected(mayClearFilter: false);
        }
    }

    /// <summary>
    /// A burst of changes queues a single rebuild. If Rebuild runs directly in the meantime, it
    /// clears the flag and the queued callback does nothing.
    /// </summary>
    private void ScheduleRebuild()
    {
        if (_rebuildPending)
        {
            return;
        }

        _rebuildPending = true;
        _ = Dispatcher.InvokeAsync(() =>
        {
            if (_rebuildPending)
            {
                Rebuild();
            }
        }, System.Windows.Threading.DispatcherPriority.DataBind);
    }

    private void Rebuild()
    {
        // The flag is cleared first so that an already queued deferred rebuild becomes a no-op.
        _rebuildPending = false;
        // All previous hooks are dropped before new ones are added, so no item is subscribed
        // twice. Removed items stop raising into the pane.
        HookItems();

        // Build once; the count and the no-matches text read the same result.
        var layout = Items is null
            ? null
            : ObjectListLayout.Build(Items, FilterText, CollapsedSections);
        var visible = layout?.Visible ?? 0;
        // Without a collection the rows are replaced with an empty list, so old rows do not
        // linger.
        RowsList.ItemsSource = layout?.Entries ?? [];

        var total = Items?.Count ?? 0;
        // For example, with 3 of 10 items listed the text uses the filtered format with 3 and 10.
        // With all 10 listed it shows just "10".
        CountText.Text = visible == total
            ? total.ToString(System.Globalization.CultureInfo.CurrentCulture)
            : string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            Strings.ObjectListFilteredCountFormat, visible, total);

        // This appears only when there are items but none are listed. An empty or null collection
        // shows no message.
        NoMatchesText.Visibility = visible == 0 && total > 0
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    /// <summary>
    /// Every non-empty section key of both levels.
    /// </summary>
    private IEnumerable<string> AllSectionKeys()
        => Items?.SelectMany(i => new[] { i.OuterHeaderKey, i.GroupHeaderKey })
                .Where(k => k.Length > 0)
                .Distinct(StringComparer.Ordinal)
           ?? [];

    private void OnHeaderClick(object sender, RoutedEventArgs e)
    {
        // The collapse state comes from the set, not the button, so a header with nothing to
        // toggle, or a pane without a set, ignores the click.
        if (sender is not FrameworkElement
            { DataContext: ObjectListHeader header } button
            || !header.CanToggle
            || CollapsedSections is not { } collapse)
        {
            return;
        }

        // A header button that had keyboard focus gets it back after the change.
        var refocus = button.IsKeyboardFocusWithin ? header.Key : null;
        KeepScrollPosition(() => collapse.SetCollapsed(header.Key, !header.IsCollapsed), refocus);
    }

    private void OnExpandAllClick(object sender, RoutedEventArgs e) => SetAllCollapsed(false);

    private void OnCollapseAllClick(object sender, RoutedEventArgs e) => SetAllCollapsed(true);

    private void SetAllCollapsed(bool collapsed)
    {
        if (CollapsedSections is { } collapse)
        {
            // The keys are materialised before the change so that the set is not enumerated while
            // it is being modified.
            KeepScrollPosition(() => collapse.SetCollapsed(AllSectionKeys().ToList(), collapsed), refocusKey: null);
        }
    }

    /// <summary>
    /// Holds the rows scroller's offset across a change to the displayed rows, plus an
    /// optional refocus of the header with the given key once the change is laid out.
    /// </summary>
    private void KeepScrollPosition(System.Action change, string? refocusKey)
    {
        // Before the template is applied there is no scroller. The offset is then 0 and nothing is
        // restored.
        var scroller = RowsList.Template?.FindName("RowsScroller", RowsList) as ScrollViewer;
        var offset = scroller?.VerticalOffset ?? 0;
        change();
        // The offset is restored at Loaded priority, after the rebuild and layout, so the new
        // extent already exists.
        _ = Dispatcher.InvokeAsync(() =>
        {
            scroller?.ScrollToVerticalOffset(offset);
            if (refocusKey is not null)
            {
                // One pass later, once the header containers are realised.
                _ = Dispatcher.InvokeAsync(() => FocusHeader(refocusKey),
                                           System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }, System.Windows.Threading.DispatcherPriority.Loaded);
    }

    /// <summary>
    /// Focuses the realised header button for <paramref name="key"/>.
    /// </summary>
    private void FocusHeader(string key)
    {
        if (RowsList.ItemsSource is not System.Collections.Generic.IList<object?> sorted)
        {
            return;
        }

        for (var i = 0; i < sorted.Count; i++)
        {
            // Rows that are not realised have no container, so a header that has scrolled out of
            // view is not focused.
            if (sorted[i] is ObjectListHeader header && header.CanToggle && header.Key == key
                && RowsList.ItemContainerGenerator.ContainerFromIndex(i) is { } container
                && VisualTreeSearch.FindDescendant<ToggleButton>(container) is ToggleButton button)
            {
                _ = button.Focus();
                return;
            }
        }
    }

    /// <summary>
    /// Brings the selected item's row into view. Rebuilds and layout complete first, so it is
    /// deferred to a later dispatcher pass; a selection whose rows are collapsed first opens
    /// their sections, and a filter hiding it is cleared.
    /// </summary>
    private void ScheduleScrollToSelected() => ScheduleScrollToSelected(mayClearFilter: true);

    private void ScheduleScrollToSelected(bool mayClearFilter)
    {
        // Scroll requests coalesce until one completes. If any pending request allows clearing the
        // filter, that permission stands, because the OR keeps a true until it is reset.
        _scrollMayClearFilter |= mayClearFilter;
        _scrollPending = true;
        _ = Dispatcher.InvokeAsync(ScrollToSelected, System.Windows.Threading.DispatcherPriority.Loaded);
    }

    private void ScrollToSelected()
    {
        // Not yet loaded: the request stays pending for the Loaded handler.
        if (!_scrollPending || SelectedItem is not { } item || !IsLoaded)
        {
            // A request survives only while a selection exists and the pane is still unloaded.
            // Otherwise it is dropped, and its permission to clear the filter goes with it.
            _scrollPending = _scrollPending && SelectedItem is not null && !IsLoaded;
            _scrollMayClearFilter &= _scrollPending;
            return;
        }

        // A rebuild is queued at DataBind priority, which runs ahead of this Loaded-priority pass.
        // Retrying therefore lets the rebuild land first, so the index is not read from stale
        // entries.
        if (RowsList.ItemsSource is not System.Collections.Generic.IList<object?> sorted || _rebuildPending)
        {
            _ = Dispatcher.InvokeAsync(ScrollToSelected, System.Windows.Threading.DispatcherPriority.Loaded);
            return;
        }

        var index = sorted.IndexOf(item);
        if (index < 0)
        {
            // Hidden — reveal it: clear a filter or open its sections, one pass at a time.
            if (Items?.Contains(item) == true)
            {
                if (!string.IsNullOrWhiteSpace(FilterText))
                {
                    // Only a request that permits it may wipe the user's filter, and only when the
                    // item fails that filter. Collection moves and section-key changes pass false.
                    if (_scrollMayClearFilter && !ObjectListFilter.Matches(item, FilterText))
                    {
                        // Setting FilterText rebuilds at once through OnDisplayChanged. The retry
                        // then finds the item in the new entries.
                        FilterText = string.Empty;
                        _ = Dispatcher.InvokeAsync(ScrollToSelected, System.Windows.Threading.DispatcherPriority.Loaded);
                        return;
                    }
                }
                else if (CollapsedSections is { } collapse
                    && (collapse.IsCollapsed(item.OuterHeaderKey)
                        || collapse.IsCollapsed(item.GroupHeaderKey)))
                {
                    // Both levels are opened together, because a row inside an open group is still
                    // hidden while its outer section is collapsed.
                    collapse.SetCollapsed([item.OuterHeaderKey, item.GroupHeaderKey], false);
                    _ = Dispatcher.InvokeAsync(ScrollToSelected, System.Windows.Threading.DispatcherPriority.Loaded);
                    return;
                }
            }
            // The item is not in Items, or nothing here can reveal it, so the request ends instead
            // of retrying forever.
            _scrollPending = false;
            _scrollMayClearFilter = false;
            return;
        }

        _scrollPending = false;
        _scrollMayClearFilter = false;
        if (VisualTreeSearch.FindDescendant<VirtualizingStackPanel>(RowsList) is { } rows)
        {
            // The index counts header entries as well as items, which matches the panel's item
            // positions. This also works for rows that are not realised yet.
            rows.BringIndexIntoViewPublic(index);
        }
    }

    private void OnNewClick(object sender, RoutedEventArgs e)
    {
        // Click is raised before the button runs its command. The check is therefore deferred, and
        // it compares against the selection from before the command ran.
        var before = SelectedItem;
        Dispatcher.BeginInvoke(new System.Action(() =>
        {
            if (SelectedItem is not null && !ReferenceEquals(SelectedItem, before))
            {
                // The focus target lives in the hosting page's subtree.
                if (VisualTreeSearch.FindAncestor<UserControl>(this) is UserControl page)
                {
                    NameFieldFocus.Focus(page);
                }
            }
        }), System.Windows.Threading.DispatcherPriority.Input);
    }

    /// <summary>
    /// A click on a row moves the selection to the row's item.
    /// </summary>
    private void OnRowClick(object sender, RoutedEventArgs e)
    {
        // The walk stops at the first enclosing row. A click outside any row leaves the selection
        // as it is.
        for (DependencyObject? visual = e.OriginalSource as DependencyObject;
             visual is not null;
             visual = System.Windows.Media.VisualTreeHelper.GetParent(visual))
        {
            if (visual is ObjectListRow { Tag: ObjectListItem item })
            {
                SelectedItem = item;
                return;
            }
        }
    }
}

/// <summary>
/// Sizes a section header's margin: nested headers are indented further, and the first
/// section has no top inset.
/// </summary>
public sealed class SectionHeaderMarginConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // A missing or non-bool value counts as false. For example, a nested header that is not
        // the first section gets 14, 6, 4, 2.
        var firstSection = values.Length > 0 && values[0] is bool first && first;
        var nested = values.Length > 1 && values[1] is bool n && n;
        return new Thickness(
            left: nested ? 14 : 4,
            top: firstSection ? 0 : 6,
            right: 4,
            bottom: 2);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}

/// <summary>
/// True iff both values are the same non-null reference; values[0] is the row's item,
/// values[1] the pane's.
/// </summary>
public sealed class SameReferenceConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => values.Length == 2 && values[0] is not null && ReferenceEquals(values[0], values[1]);

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
