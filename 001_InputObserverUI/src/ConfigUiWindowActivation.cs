using Input.Observer.UI.Interop;

namespace Input.Observer.UI;

/// <summary>
/// Activates an already-running Config UI when a second launch happens (installer, Start menu, tray, etc.).
/// </summary>
internal static class ConfigUiWindowActivation
{
    /// <summary>
    /// Finds the top-level window carrying the Config UI main window marker property, restores it if minimized and brings it to the foreground.
    /// With <paramref name="activate"/> false it only tells whether one runs.
    /// </summary>
    internal static bool ActivateExistingInstance(bool activate = true)
    {
        var found = IntPtr.Zero;
        NativeMethods.EnumWindows((hWnd, _) =>
        {
            // The first top-level window carrying this property counts as the running instance;
            // returning false stops the enumeration there.
            if (NativeMethods.GetProp(hWnd, "InputObserver.ConfigUI.MainWindow") != IntPtr.Zero)
            {
                found = hWnd;
                return false;
            }

            return true;
        }, IntPtr.Zero);

        if (found == IntPtr.Zero || !activate)
        {
            return found != IntPtr.Zero;
        }

        // Restore it first, because bringing a minimized window to the foreground leaves it
        // minimized.
        if (NativeMethods.IsIconic(found))
        {
            NativeMethods.ShowWindow(found, NativeMethods.SW_RESTORE);
        }

        NativeMethods.SetForegroundWindow(found);
        return true;
    }
}
