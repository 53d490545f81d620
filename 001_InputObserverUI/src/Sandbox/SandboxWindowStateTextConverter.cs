/*
 * Converts the sandboxed window's initial state to a localized label for a one-way WPF binding.
 * ConvertBack returns Binding.DoNothing, so the source is never updated.
 */
using System.Globalization;
using System.Windows.Data;
using Input.Observer.Config.Core.Sandbox;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Sandbox;

/// <summary>
/// The sandboxed window's initial state, as text. Unknown values read as the normal state.
/// </summary>
public sealed class SandboxWindowStateTextConverter : IValueConverter
{
    /// <summary>
    /// Null, a non-state value and any state other than Minimized or Maximized all read as Normal.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is SandboxWindowState state ? state switch
        {
            SandboxWindowState.Minimized => Strings.SandboxWindowStateMinimized,
            SandboxWindowState.Maximized => Strings.SandboxWindowStateMaximized,
            _ => Strings.SandboxWindowStateNormal
        } : Strings.SandboxWindowStateNormal;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => Binding.DoNothing;
}
