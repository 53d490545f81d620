using System.Windows;
using System.Windows.Interop;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.UI.Interop;

namespace Input.Observer.UI.Qualifiers;

/// <summary>
/// The WPF-side window pick. The pick is a press-drag-release gesture with the primary button.
/// While the button is held, the settings window is minimized and a near-invisible topmost
/// overlay covers the virtual screen. The point where the button is released is translated
/// into an [IdentifiedWindow]. Escape abandons the gesture.
/// </summary>
internal sealed class NativeWindowIdentifyService : IWindowIdentifyService
{
    /// <summary>
    /// Delay between reads of the primary button and Escape state while the gesture is held.
    /// </summary>
    private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(15);

    /// <summary>
    /// Returns null whenever the gesture yields no window: button already up, Escape pressed, no
    /// cursor position, or cancellation. Cancellation is never rethrown.
    /// </summary>
    public async Task<IdentifiedWindow?> IdentifyAsync(CancellationToken cancellationToken)
    {
        var owner = Application.Current.MainWindow;
        // Captured before minimizing so the finally block can restore it; without an owner it
        // defaults to Normal and is never used.
        var previousState = owner?.WindowState ?? WindowState.Normal;
        var overlay = CreateOverlay();
        try
        {
            if (owner is not null)
            {
                owner.WindowState = WindowState.Minimized;
            }

            // Show the overlay so its window handle exists, then stretch it over the virtual screen.
            overlay.Show();
            WindowPickNativeMethods.CoverVirtualScreen(new WindowInteropHelper(overlay).Handle);

            // The gesture must still be in progress: a primary button that is already up ends the
            // pick with nothing.
            if (!WindowPickNativeMethods.IsPrimaryButtonDown)
            {
                return null;
            }

            while (WindowPickNativeMethods.IsPrimaryButtonDown)
            {
                // Escape abandons the gesture while the button is still held.
                if (WindowPickNativeMethods.IsEscapeDown)
                {
                    return null;
                }

                // A cancelled token throws here; the catch turns that into null, and the finally
                // block still closes the overlay and restores the owner.
                await Task.Delay(PollInterval, cancellationToken);
            }

            if (!WindowPickNativeMethods.TryGetCursorPosition(out var x, out var y))
            {
                return null;
            }

            // Hide the overlay so the release point resolves to the window beneath it.
            overlay.Hide();
            return WindowPickNativeMethods.IdentifyWindowAt(x, y);
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        finally
        {
            // Runs on every exit path, including the early returns, so the topmost overlay does
            // not outlive the gesture.
            overlay.Close();
            if (owner is not null)
            {
                // Restore the settings window; one that was minimized before the gesture comes
                // back as Normal.
                owner.WindowState = previousState == WindowState.Minimized ? WindowState.Normal : previousState;
                owner.Activate();
            }
        }
    }

    private static Window CreateOverlay()
    {
        var overlay = new Window
        {
            WindowStyle = WindowStyle.None,
            ResizeMode = ResizeMode.NoResize,
            AllowsTransparency = true,

            // Near-invisible rather than fully transparent: alpha 1 of 255 is imperceptible but
            // still hit-testable.
            Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(1, 0, 0, 0)),
            ShowInTaskbar = false,
            ShowActivated = false,
            Topmost = true,
            Cursor = System.Windows.Input.Cursors.Cross,
            Left = 0,
            Top = 0,
            // Re-sized to the virtual screen once the handle exists, so the coarse size here only
            // has to be non-zero while the window is shown for handle creation.
            Width = 1,
            Height = 1
        };

        // A monitor-DPI change scales the coarse 1x1 above. Keep covering the whole virtual
        // screen for the duration of the gesture.
        overlay.DpiChanged += (_, _) => WindowPickNativeMethods.CoverVirtualScreen(new WindowInteropHelper(overlay).Handle);
        // Returned unshown; the caller shows it so that the handle exists before it is stretched.
        return overlay;
    }
}
