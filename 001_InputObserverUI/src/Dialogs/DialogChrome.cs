using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Themes;

namespace Input.Observer.UI.Dialogs;

/// <summary>
/// Shared window chrome for the config dialogs: a working close
/// command, a themed window frame and a re-measure on first render.
/// </summary>
public static class DialogChrome
{
    /// <summary>
    /// Takes effect only on a Window, and only when set to true.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(bool),
            typeof(DialogChrome),
            new PropertyMetadata(false, OnIsEnabledChanged));

    public static bool GetIsEnabled(DependencyObject element)
    {
        return (bool)element.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject element, bool value)
    {
        element.SetValue(IsEnabledProperty, value);
    }

    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Setting false undoes nothing that an earlier true set up. Each true adds another binding
        // and another set of handlers.
        if (d is not Window window || !(bool)e.NewValue)
        {
            return;
        }

        // The close command closes the window.
        window.CommandBindings.Add(new CommandBinding(
            SystemCommands.CloseWindowCommand,
            (_, _) => SystemCommands.CloseWindow(window)));

        // Theme the frame once the handle exists; re-measure on first render.
        window.SourceInitialized += (_, _) => ApplyFrameTheme(window);
        // SourceInitialized is the first point where the window handle exists, which the DWM calls
        // need.
        window.ContentRendered += (_, _) => RemeasureSizeToContent(window);
    }

    private static void ApplyFrameTheme(Window window)
    {
        nint hwnd = new System.Windows.Interop.WindowInteropHelper(window).Handle;
        // The theme is read once, when the handle is created. A later theme switch does not update
        // this frame.
        DwmNativeMethods.TrySetImmersiveDarkMode(hwnd, ThemeManager.CurrentIsDark);

        // Frame border color taken from the "Border" brush, when present.
        if (window.TryFindResource("Border") is SolidColorBrush border)
        {
            DwmNativeMethods.TrySetBorderColor(hwnd, border.Color);
        }
    }

    // Switching SizeToContent off and back on forces a fresh
    // size-to-content pass once the content has rendered.
    private static void RemeasureSizeToContent(Window window)
    {
        SizeToContent original = window.SizeToContent;
        // A Manual window has no size-to-content pass to redo.
        if (original == SizeToContent.Manual)
        {
            return;
        }

        window.SizeToContent = SizeToContent.Manual;
        window.SizeToContent = original;
    }
}
