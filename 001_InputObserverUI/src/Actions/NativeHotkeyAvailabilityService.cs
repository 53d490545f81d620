using System.Runtime.InteropServices;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.UI.Actions;

/// <summary>
/// Tells whether another program holds a hotkey by trying to register it for a moment. Only
/// keyboard modifiers can be registered system-wide; a combination with mouse or wheel modifiers
/// gives <see cref="HotkeyAvailability.Unknown"/>.
/// </summary>
public sealed class NativeHotkeyAvailabilityService : IHotkeyAvailabilityService
{
    private const int ProbeId = 0x7F01;
    private const uint MOD_ALT = 0x1, MOD_CONTROL = 0x2, MOD_SHIFT = 0x4, MOD_WIN = 0x8, MOD_NOREPEAT = 0x4000;
    private const int ERROR_HOTKEY_ALREADY_REGISTERED = 1409;
    private const ModifierKey KeyboardModifiers = ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win;

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool RegisterHotKey(nint hWnd, int id, uint modifiers, uint virtualKey);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool UnregisterHotKey(nint hWnd, int id);

    public HotkeyAvailability Probe(ModifierKey modifiers, uint virtualKey)
    {
        if ((modifiers & ~KeyboardModifiers) != 0)
        {
            return HotkeyAvailability.Unknown;
        }

        var native = MOD_NOREPEAT
            | (modifiers.HasFlag(ModifierKey.Alt) ? MOD_ALT : 0)
            | (modifiers.HasFlag(ModifierKey.Ctrl) ? MOD_CONTROL : 0)
            | (modifiers.HasFlag(ModifierKey.Shift) ? MOD_SHIFT : 0)
            | (modifiers.HasFlag(ModifierKey.Win) ? MOD_WIN : 0);
        if (RegisterHotKey(nint.Zero, ProbeId, native, virtualKey))
        {
            UnregisterHotKey(nint.Zero, ProbeId);
            return HotkeyAvailability.Available;
        }

        return Marshal.GetLastWin32Error() == ERROR_HOTKEY_ALREADY_REGISTERED
            ? HotkeyAvailability.Taken
            : HotkeyAvailability.Unknown;
    }
}
