using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Attaches a <see cref="ContextMenu"/> to the rows of a DataGrid/ListView/table. Set it once on the host control: a
/// right click on a row focuses that row, makes it the selection (or runs <see cref="SelectCommandProperty"/> when the
/// host is not a <see cref="Selector"/>) and opens the menu for it.
/// </summary>
public static class RowMenu
{
    /// <summary>The menu, or <c>null</c>. Setting it on a <see cref="FrameworkElement"/> wires the right-click handling.</summary>
    public static readonly DependencyProperty MenuProperty =
        DependencyProperty.RegisterAttached("Menu", typeof(ContextMenu), typeof(RowMenu), new PropertyMetadata(null, OnMenuChanged));

    public static ContextMenu? GetMenu(DependencyObject d) => (ContextMenu?)d.GetValue(MenuProperty);
    public static void SetMenu(DependencyObject d, ContextMenu? value) => d.SetValue(MenuProperty, value);

    /// <summary>
    /// Optional command run with the row's item when the row is right-clicked on a host that is not a
    /// <see cref="Selector"/>. The menu opens regardless; this does not gate it.
    /// </summary>
    public static readonly DependencyProperty SelectCommandProperty =
        DependencyProperty.RegisterAttached("SelectCommand", typeof(ICommand), typeof(RowMenu), new PropertyMetadata(null));

    public static ICommand? GetSelectCommand(DependencyObject d) => (ICommand?)d.GetValue(SelectCommandProperty);
    public static void SetSelectCommand(DependencyObject d, ICommand? value) => d.SetValue(SelectCommandProperty, value);

    /// <summary>
    /// The row item type the right click applies to; rows whose item is not of this type get no menu.
    /// Leave unset to accept any item.
    /// </summary>
    public static readonly DependencyProperty ItemTypeProperty =
        DependencyProperty.RegisterAttached("ItemType", typeof(Type), typeof(RowMenu), new PropertyMetadata(null));

    public static Type? GetItemType(DependencyObject d) => (Type?)d.GetValue(ItemTypeProperty);
    public static void SetItemType(DependencyObject d, Type? value) => d.SetValue(ItemTypeProperty, value);

    /// <summary>
    /// Opens <paramref name="menu"/> for a right click on <paramref name="row"/>, bound to <paramref name="dataContext"/>.
    /// The menu opens at the mouse pointer, or below the row when the event carries no cursor position (keyboard menu key).
    /// </summary>
    public static void Open(ContextMenu? menu, UIElement row, object dataContext, ContextMenuEventArgs e)
    {
        // Marking the event handled keeps WPF from also opening the element's own ContextMenu for
        // the same click.
        e.Handled = true;
        // The menu is bound to the host's data context, not the row item, so its commands reach
        // the host's bindings while the row's item has already been selected or handed to the
        // select command.
        menu!.DataContext = dataContext;
        menu.PlacementTarget = row;
        // A keyboard-opened menu reports -1 for both cursor coordinates, so it is placed below the
        // row instead of at a stale pointer position.
        menu.Placement = e.CursorLeft < 0 && e.CursorTop < 0 ? PlacementMode.Bottom : PlacementMode.MousePoint;
        menu.IsOpen = true;
    }

    /// <summary>
    /// The nearest <see cref="Visual"/> (or Visual3D) at or above <paramref name="source"/>. ContextMenuOpening's
    /// OriginalSource can be a non-visual element such as a Run, and walking up from that with VisualTreeHelper.GetParent
    /// throws InvalidOperationException. This walks the logical parents until a Visual is found.
    /// </summary>
    public static DependencyObject? NearestVisual(object? source)
    {
        DependencyObject? current = source as DependencyObject;
        while (current is not null && current is not Visual && current is not System.Windows.Media.Media3D.Visual3D)
        {
            current = LogicalTreeHelper.GetParent(current);
        }
        return current;
    }

    static void OnMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not FrameworkElement fe)
        {
            return;
        }
        // Removing first keeps one handler per host when the menu is replaced, and clears it when
        // the menu is set to null.
        fe.ContextMenuOpening -= OnContextMenuOpening;
        if (e.NewValue is not null)
        {
            fe.ContextMenuOpening += OnContextMenuOpening;
        }
    }

    /// <summary>
    /// Handles a right click on the host: finds the row that was clicked, focuses and selects it, and opens the menu
    /// bound to the host's data context.
    /// </summary>
    static void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        if (sender is not FrameworkElement host)
        {
            return;
        }
        ContextMenu? menu = GetMenu(host);
        if (menu is null)
        {
            return;
        }
        // NearestVisual runs first because OriginalSource can be a non-visual element such as a
        // Run, and FindRow walks visual parents.
        FrameworkElement? row = FindRow(host, NearestVisual(e.OriginalSource));
        object? item = row?.DataContext;
        // Clicks on empty space, headers or rows without an item return without handling the
        // event, so the default context menu behaviour applies there.
        if (item is null)
        {
            return;
        }
        Type? required = GetItemType(host);
        if (required != null && !required.IsInstanceOfType(item))
        {
            return;
        }
        // Focus moves only when neither the row nor anything inside it holds keyboard focus, so an
        // editing cell inside the row keeps its focus.
        if (!row!.IsKeyboardFocusWithin)
        {
            row.Focus();
        }
        if (host is Selector selector)
        {
            // Reassigning the selection is skipped for an already-selected row, so a right click
            // inside a multi-row selection does not collapse it to one item.
            if (!Selector.GetIsSelected(row))
            {
                selector.SelectedItem = item;
            }
        }
        else
        {
            ICommand? command = GetSelectCommand(host);
            // The menu still opens when the command is missing or refuses the item.
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }
        Open(menu, row, host.DataContext, e);
    }

    /// <summary>
    /// The row the click was on, or null. On an ItemsControl host this is the item container holding the clicked
    /// element; otherwise the nearest <see cref="DataTableRow"/> below the host, provided it carries an item.
    /// </summary>
    static FrameworkElement? FindRow(FrameworkElement host, DependencyObject? source)
    {
        if (source is null)
        {
            return null;
        }
        if (host is ItemsControl itemsControl)
        {
            // ContainerFromElement returns null when the source is not inside one of this
            // control's item containers.
            return ItemsControl.ContainerFromElement(itemsControl, source) as FrameworkElement;
        }
        // The walk stops at the host so a DataTableRow that encloses the host is never picked.
        for (DependencyObject? visual = source; visual != null && visual != host; visual = VisualTreeHelper.GetParent(visual))
        {
            if (visual is DataTableRow dataTableRow)
            {
                return dataTableRow.Item is null ? null : dataTableRow;
            }
        }
        return null;
    }
}
