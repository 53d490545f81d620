/*
 * Searches the WPF visual tree through VisualTreeHelper: downward depth-first for the first
 * descendant of a type that passes an optional test, or upward along parents for the nearest
 * ancestor of a type.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Input.Observer.UI.Controls;

public static class VisualTreeSearch
{
    public static T? FindDescendant<T>(this DependencyObject root, Func<T, bool>? match = null) where T : DependencyObject
    {
        for (var index = 0; index < VisualTreeHelper.GetChildrenCount(root); index++)
        {
            var child = VisualTreeHelper.GetChild(root, index);
            if (child is T target && (match is null || match(target)))
            {
                return target;
            }

            // Recursing before the next sibling means a deep match under an earlier child wins
            // over a shallower later sibling.
            var found = FindDescendant<T>(child, match);
            if (found is not null)
            {
                return found;
            }
        }
        return null;
    }

    public static T? FindAncestor<T>(this DependencyObject start) where T : DependencyObject
    {
        // The walk begins at the parent, so start itself is never returned.
        for (var current = VisualTreeHelper.GetParent(start); current is not null; current = VisualTreeHelper.GetParent(current))
        {
            if (current is T target)
            {
                return target;
            }
        }
        return null;
    }
}
