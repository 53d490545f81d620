/*
 * Lets a ScrollViewer pass mouse-wheel input it cannot use to an enclosing ScrollViewer. Setting
 * the attached Enabled property to true hooks the viewer's PreviewMouseWheel. The handler acts
 * only when this viewer is the innermost one around the event source and is already at the edge in
 * the wheel's direction. It then marks the event handled and raises a fresh MouseWheel event on
 * the nearest ancestor that can still scroll that way.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Input.Observer.UI.Controls;

public static class ScrollWheelBubbling
{
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled",
        typeof(bool),
        typeof(ScrollWheelBubbling),
        new PropertyMetadata(false, OnEnabledChanged));

    public static bool GetEnabled(DependencyObject d)
        => (bool)d.GetValue(EnabledProperty);

    public static void SetEnabled(DependencyObject d, bool value)
        => d.SetValue(EnabledProperty, value);

    private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only ScrollViewer targets are hooked; on any other element the value is stored but has
        // no effect. Removing before adding keeps a viewer from holding the handler twice when the
        // value goes back to true.
        if (d is not ScrollViewer viewer) return;
        viewer.PreviewMouseWheel -= OnPreviewMouseWheel;
        if ((bool)e.NewValue) viewer.PreviewMouseWheel += OnPreviewMouseWheel;
    }

    /// <summary>
    /// A wheel event that reaches an attached viewer first is either consumed here or
    /// handed to its nearest scrollable ancestor. Nested viewers therefore behave as
    /// one continuous panel: an outer viewer leaves events from a nested viewer to that viewer.
    /// </summary>
    private static void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        var viewer = (ScrollViewer)sender;
        if (e.Handled || e.Delta == 0) return;
        if (NearestScrollViewer(e.OriginalSource as DependencyObject) != viewer) return;
        // Example: Delta 120 (wheel up) at VerticalOffset 0 makes CanScroll false, so the event is
        // passed on; at offset 40 the viewer scrolls itself as usual.
        if (CanScroll(viewer, e.Delta)) return;

        // The event is handled even when no ancestor can scroll, so the wheel stops here. The new
        // event is the bubbling MouseWheel, not the preview, so the ancestor's own preview handler
        // does not run again for it.
        e.Handled = true;
        NearestScrollableAncestor(viewer, e.Delta)?.RaiseEvent(new MouseWheelEventArgs(
            e.MouseDevice,
            e.Timestamp,
            e.Delta)
        {
            RoutedEvent = UIElement.MouseWheelEvent,
            Source = viewer,
        });
    }

    private static bool CanScroll(ScrollViewer viewer, int delta)
        => delta > 0 ? viewer.VerticalOffset > 0
                     : viewer.VerticalOffset < viewer.ScrollableHeight;

    private static ScrollViewer? NearestScrollableAncestor(ScrollViewer viewer, int delta)
    {
        for (var parent = VisualTreeHelper.GetParent(viewer);
             parent is not null;
             parent = VisualTreeHelper.GetParent(parent))
        {
            if (parent is ScrollViewer ancestor && CanScroll(ancestor, delta)) return ancestor;
        }
        return null;
    }

    private static ScrollViewer? NearestScrollViewer(DependencyObject? node)
    {
        while (node is not null)
        {
            if (node is ScrollViewer viewer) return viewer;
            // Visual and Visual3D nodes climb the visual tree. Other nodes, such as text content
            // elements, have only a logical parent, and VisualTreeHelper does not accept them.
            node = node is Visual or Visual3D
                ? VisualTreeHelper.GetParent(node)
                : LogicalTreeHelper.GetParent(node);
        }

        return null;
    }
}
