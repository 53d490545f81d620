using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.UI.Converters;

/// <summary>
/// Shows an element for a drag-wheel trigger: a gesture trigger (the first value, its kind) whose
/// modifiers (the second value) hold the wheel turned up or down; collapses it otherwise.
/// </summary>
public sealed class DragWheelVisibilityConverter : IMultiValueConverter
{
    public object Convert(object?[] values, Type targetType, object? parameter, CultureInfo culture) =>
        values is [TriggerKind.Gesture, ModifierKey modifiers] && (modifiers & (ModifierKey.WheelUp | ModifierKey.WheelDown)) != 0
            ? Visibility.Visible
            : Visibility.Collapsed;

    public object[] ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
