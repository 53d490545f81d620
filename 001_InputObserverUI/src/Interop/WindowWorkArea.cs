using System.Runtime.InteropServices;
using static Input.Observer.UI.Interop.ScreenNativeMethods;

namespace Input.Observer.UI.Interop;

/// <summary>
/// Keeps a window without the system frame inside its monitor's work area when maximized
/// (WM_GETMINMAXINFO), and measures how far a maximized window hangs off that area.
/// </summary>
internal static class WindowWorkArea
{
    private const uint MONITOR_DEFAULTTONEAREST = 2;

    [DllImport("user32.dll")]
    private static extern nint MonitorFromWindow(nint hwnd, uint flags);

    /// <summary>Sets the maximized position and size in the MINMAXINFO at <paramref name="lParam"/> to the work area.</summary>
    public static void ApplyToMinMaxInfo(nint hwnd, nint lParam)
    {
        if (!TryGetMonitor(hwnd, out var monitor))
        {
            return;
        }

        var info = Marshal.PtrToStructure<MINMAXINFO>(lParam);
        info.ptMaxPosition = new POINT { X = monitor.rcWork.Left - monitor.rcMonitor.Left, Y = monitor.rcWork.Top - monitor.rcMonitor.Top };
        info.ptMaxSize = new POINT { X = monitor.rcWork.Right - monitor.rcWork.Left, Y = monitor.rcWork.Bottom - monitor.rcWork.Top };
        Marshal.StructureToPtr(info, lParam, false);
    }

    /// <summary>How many pixels the window reaches past each edge of its monitor's work area (never negative).</summary>
    public static bool TryGetOvershoot(nint hwnd, out RECT overshoot)
    {
        overshoot = default;
        if (!TryGetMonitor(hwnd, out var monitor) || !GetWindowRect(hwnd, out var window))
        {
            return false;
        }

        overshoot = new RECT
        {
            Left = Math.Max(0, monitor.rcWork.Left - window.Left),
            Top = Math.Max(0, monitor.rcWork.Top - window.Top),
            Right = Math.Max(0, window.Right - monitor.rcWork.Right),
            Bottom = Math.Max(0, window.Bottom - monitor.rcWork.Bottom),
        };
        return true;
    }

    private static bool TryGetMonitor(nint hwnd, out MONITORINFO info)
    {
        info = new MONITORINFO { cbSize = Marshal.SizeOf<MONITORINFO>() };
        var monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
        return monitor != nint.Zero && GetMonitorInfoW(monitor, ref info);
    }
}
