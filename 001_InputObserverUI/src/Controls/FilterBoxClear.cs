/*
 * Attached properties that make a button clear and focus a TextBox. Setting Target on a ButtonBase
 * subscribes a shared click handler, and setting it back to null unsubscribes it. On each click
 * the handler reads Target from the clicked button, so one static handler serves every button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Makes a FilterBox's trailing clear-X button functional (empties and focuses the
/// bound TextBox) without growing the control set.
/// </summary>
public static class FilterBoxClear
{
    /// <summary>
    /// The TextBox that the clear button empties and focuses when clicked.
    /// </summary>
    public static readonly DependencyProperty TargetProperty =
        DependencyProperty.RegisterAttached("Target", typeof(TextBox), typeof(FilterBoxClear),
            new PropertyMetadata(null, OnTargetChanged));

    public static readonly DependencyProperty IsActiveProperty =
        DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(FilterBoxClear),
            new PropertyMetadata(false));

    public static TextBox? GetTarget(DependencyObject element) =>
        (TextBox?)element.GetValue(TargetProperty);

    public static void SetTarget(DependencyObject element, TextBox? value) =>
        element.SetValue(TargetProperty, value);

    public static bool GetIsActive(DependencyObject element) =>
        (bool)element.GetValue(IsActiveProperty);

    public static void SetIsActive(DependencyObject element, bool value) =>
        element.SetValue(IsActiveProperty, value);

    private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Target on any element that is not a ButtonBase is stored but has no effect.
        if (d is not ButtonBase button)
            return;

        // Unsubscribing first keeps OnClick attached at most once when Target is replaced, so one
        // click clears only once.
        button.Click -= OnClick;
        if (e.NewValue is not null)
        {
            button.Click += OnClick;
        }
    }

    private static void OnClick(object? sender, RoutedEventArgs e)
    {
        if (sender is not DependencyObject d)
            return;

        // Target is read at click time, so the latest value is used; a null Target makes the click
        // do nothing.
        if (GetTarget(d) is { } target)
        {
            target.Clear();
            target.Focus();
        }
    }
}
