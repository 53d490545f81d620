using Input.Observer.Config.Core.Shell;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>
/// The shell's persistent left navigation rail. Pure presentation: takes a <see cref="Sections"/>
/// collection of <see cref="NavRailSection"/>/<see cref="NavRailItem"/> definitions and displays
/// them together with a client-provided <see cref="ActionContent"/>. Clicking an item either
/// makes it the <see cref="SelectedItem"/> or, for items that open a window, raises
/// <see cref="WindowItemInvoked"/>; the caller owns the item definitions and reacts to both.
/// </summary>
public partial class NavRail : UserControl
{
    /// <summary>
    /// The sections and their items shown by the rail. Replacing it re-syncs every item's
    /// <see cref="NavRailItem.IsSelected"/> flag against <see cref="SelectedItem"/>.
    /// </summary>
    public static readonly DependencyProperty SectionsProperty =
        DependencyProperty.Register(
            nameof(Sections),
            typeof(IEnumerable<NavRailSection>),
            typeof(NavRail),
            new PropertyMetadata(null, (d, _) => ((NavRail)d).SyncIsSelected()));

    /// <summary>
    /// Null is allowed, and it is the default; SyncIsSelected then does nothing.
    /// </summary>
    public IEnumerable<NavRailSection> Sections
    {
        get => (IEnumerable<NavRailSection>)GetValue(SectionsProperty);
        set => SetValue(SectionsProperty, value);
    }

    /// <summary>
    /// Whether the shell is in Advanced mode.
    /// </summary>
    public static readonly DependencyProperty IsAdvancedModeProperty =
        DependencyProperty.Register(nameof(IsAdvancedMode), typeof(bool), typeof(NavRail), new PropertyMetadata(false));

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }

    /// <summary>
    /// The selected item. Two-way by default; every change re-syncs each item's
    /// <see cref="NavRailItem.IsSelected"/> flag.
    /// </summary>
    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register(
            nameof(SelectedItem),
            typeof(NavRailItem),
            typeof(NavRail),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, _) => ((NavRail)d).SyncIsSelected()));

    public NavRailItem? SelectedItem
    {
        get => (NavRailItem?)GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    /// <summary>
    /// Client-provided content shown by the rail alongside the navigation items.
    /// </summary>
    public static readonly DependencyProperty ActionContentProperty =
        DependencyProperty.Register(nameof(ActionContent), typeof(object), typeof(NavRail), new PropertyMetadata(null));

    public object? ActionContent
    {
        get => GetValue(ActionContentProperty);
        set => SetValue(ActionContentProperty, value);
    }

    /// <summary>
    /// Collapses the rail to its icon-only column. Two-way by default; it flips internally
    /// when the collapse toggle is clicked.
    /// </summary>
    public static readonly DependencyProperty IsCollapsedProperty =
        DependencyProperty.Register(
            nameof(IsCollapsed),
            typeof(bool),
            typeof(NavRail),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public bool IsCollapsed
    {
        get => (bool)GetValue(IsCollapsedProperty);
        set => SetValue(IsCollapsedProperty, value);
    }

    public NavRail()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Flips <see cref="IsCollapsed"/> with <c>SetCurrentValue</c>, so a binding on it stays in place.
    /// </summary>
    private void CollapseToggle_Click(object sender, RoutedEventArgs e) => SetCurrentValue(IsCollapsedProperty, !IsCollapsed);

    /// <summary>
    /// Relays a clicked item to the owning host. Items that open a window raise
    /// <see cref="WindowItemInvoked"/> and are not selected; everything else becomes the
    /// <see cref="SelectedItem"/>.
    /// </summary>
    private void NavItem_Click(object sender, RoutedEventArgs e)
    {
        // Only senders whose DataContext is a NavRailItem are handled. Any other click is ignored.
        if (sender is FrameworkElement { DataContext: NavRailItem item })
        {
            // Window items never become SelectedItem, so the current page stays selected and
            // marked.
            if (item.OpensWindow)
            {
                // With no subscriber, clicking a window item has no effect at all.
                WindowItemInvoked?.Invoke(this, item);
                return;
            }

            // With the default two-way binding, this choice flows back to the source. The change
            // callback then re-marks the items.
            SelectedItem = item;
        }
    }

    /// <summary>
    /// Raised only for items with OpensWindow set. The clicked item is the event argument.
    /// </summary>
    public event EventHandler<NavRailItem>? WindowItemInvoked;

    /// <summary>
    /// Runs only when Sections or SelectedItem is replaced. Items added to the current Sections
    /// afterwards are not marked until one of those two changes.
    /// </summary>
    private void SyncIsSelected()
    {
        if (Sections is not { } sections)
        {
            return;
        }

        foreach (var section in sections)
        {
            foreach (var item in section.Items)
            {
                // Matching is by reference, so an equal but distinct instance is not marked. A
                // null SelectedItem clears every flag, and an item listed in two sections is
                // marked in both.
                item.IsSelected = ReferenceEquals(item, SelectedItem);
            }
        }
    }
}
