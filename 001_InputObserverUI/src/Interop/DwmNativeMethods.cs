using System.Runtime.InteropServices;
using System.Windows.Media;

namespace Input.Observer.UI.Interop;

/// <summary>
/// Window frame attributes through the desktop window manager (dwmapi DwmSetWindowAttribute).
/// Each call answers whether the system took it; Windows versions without an attribute refuse
/// it, which leaves the default frame.
/// </summary>
internal static class DwmNativeMethods
{
    private const int DwmwaUseImmersiveDarkMode = 20;
    private const int DwmwaBorderColor = 34;

    /// <summary>DWMWA_COLOR_NONE: no border drawn at all.</summary>
    private const uint ColorNone = 0xFFFFFFFE;

    /// <summary>Dark or light title bar and frame.</summary>
    public static bool TrySetImmersiveDarkMode(nint hwnd, bool isDark)
    {
        int value = isDark ? 1 : 0;
        return Set(hwnd, DwmwaUseImmersiveDarkMode, ref value);
    }

    /// <summary>The frame border in <paramref name="color"/> (COLORREF, alpha ignored).</summary>
    public static bool TrySetBorderColor(nint hwnd, Color color)
    {
        int value = color.R | (color.G << 8) | (color.B << 16);
        return Set(hwnd, DwmwaBorderColor, ref value);
    }

    /// <summary>No system frame border, for windows that draw their own edge.</summary>
    public static bool TryRemoveFrameBorder(nint hwnd)
    {
        int value = unchecked((int)ColorNone);
        return Set(hwnd, DwmwaBorderColor, ref value);
    }

    private static bool Set(nint hwnd, int attribute, ref int value)
    {
        if (hwnd == nint.Zero)
            return false;
        return DwmSetWindowAttribute(hwnd, attribute, ref value, sizeof(int)) == 0;
    }

    [DllImport("dwmapi.dll")]
    private static extern int DwmSetWindowAttribute(nint hwnd, int attribute, ref int value, int size);
}
