using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Scrolls an opening <see cref="ComboBox"/> drop-down back to the start when the selection
/// doesn't warrant scrolling: <see cref="ComboBox.IsDropDownOpen"/> keeps the popup scrolled to
/// the selected item, which can leave the first entries out of view even though everything up to
/// the selection would fit. Attach it to each combo box that should behave this way.
/// </summary>
public static class ComboBoxOpenAtStart
{
    public static readonly DependencyProperty EnabledProperty =
        DependencyProperty.RegisterAttached(
            "Enabled",
            typeof(bool),
            typeof(ComboBoxOpenAtStart),
            new PropertyMetadata(false, OnEnabledChanged));

    public static bool GetEnabled(DependencyObject d) => (bool)d.GetValue(EnabledProperty);
    public static void SetEnabled(DependencyObject d, bool value) => d.SetValue(EnabledProperty, value);

    private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ComboBox comboBox)
        {
            return;
        }

        // Removed first so that setting true twice never attaches the handler twice. Removing a
        // handler that isn't attached does nothing.
        comboBox.DropDownOpened -= OnDropDownOpened;
        if ((bool)e.NewValue)
        {
            comboBox.DropDownOpened += OnDropDownOpened;
        }
    }

    private static void OnDropDownOpened(object? sender, EventArgs e)
    {
        var comboBox = (ComboBox)sender!;

        // DropDownOpened fires when the popup content is constructed, before the list has been
        // scrolled into place, so the adjustment has to wait until that has happened.
        comboBox.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
        {
            // The popup may have closed before this queued work ran. An index of 0, or -1 with no
            // selection, leaves nothing to scroll back past.
            if (!comboBox.IsDropDownOpen || comboBox.SelectedIndex <= 0)
            {
                return;
            }

            // A template without a "PART_Popup" popup, or without a ScrollViewer inside it, leaves
            // the list where it is.
            if (comboBox.Template?.FindName("PART_Popup", comboBox) is Popup popup &&
                popup.Child is { } content &&
                FindScrollViewer(content) is { } viewer &&
                viewer.VerticalOffset != 0 &&
                FitsFromStart(comboBox, viewer))
            {
                viewer.ScrollToVerticalOffset(0);
            }
        }));
    }

    /// <summary>
    /// Whether every entry from the start of the list down to the selected one fits in the
    /// viewport at once. That's the condition under which movement into view would have left the
    /// list where it is, so it's safe to move it back; anything taller genuinely needs the
    /// selected entry kept on screen.
    /// </summary>
    private static bool FitsFromStart(ComboBox comboBox, ScrollViewer viewer)
    {
        // With SelectedIndex 4, five entries must fit, so a viewport of 5 or more entries passes.
        if (viewer.CanContentScroll)
        {
            // Item-based scrolling measures the viewport in entries, not pixels.
            return comboBox.SelectedIndex + 1 <= viewer.ViewportHeight;
        }

        // No container means the entry hasn't been generated, as with virtualized rows. The scroll
        // position is then kept.
        if (comboBox.ItemContainerGenerator.ContainerFromIndex(comboBox.SelectedIndex) is not FrameworkElement item ||
            viewer.Content is not Visual content)
        {
            return false;
        }

        // ActualHeight alone would be the item's height, not the distance down to it, and
        // relying on the items host happening to start at zero would give the same wrong
        // answer whenever it doesn't.
        var bottom = item.TransformToAncestor(content).Transform(new Point(0, item.ActualHeight)).Y;
        // With an item bottom of 180 and a viewport of 200, the list is scrolled back to 0. At 220
        // it stays.
        return bottom <= viewer.ViewportHeight;
    }

    /// <summary>
    /// Depth-first search that returns the first ScrollViewer met, including the node itself.
    /// </summary>
    private static ScrollViewer? FindScrollViewer(DependencyObject node)
    {
        if (node is ScrollViewer viewer)
        {
            return viewer;
        }

        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(node); i++)
        {
            if (FindScrollViewer(VisualTreeHelper.GetChild(node, i)) is { } found)
            {
                return found;
            }
        }

        return null;
    }
}
