using System.Globalization;
using System.Runtime.InteropServices;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.UI.Interop;

/// <summary>Key names as the user's keyboard layout writes them (user32 GetKeyNameText).</summary>
internal static class KeyDisplayNames
{
    private const uint MapVkToVsc = 0;

    /// <summary>
    /// Keys whose scan code needs the extended bit, or the layout names their numeric-pad twin
    /// (e.g. "Num 7" for Home).
    /// </summary>
    private static readonly HashSet<int> ExtendedKeys =
    [
        0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x28, // PgUp, PgDn, End, Home, arrows
        0x2C, 0x2D, 0x2E, // PrintScreen, Insert, Delete
        0x5B, 0x5C, 0x5D, // LWin, RWin, Apps
        0x6F, 0x90, // Divide, NumLock
        0xA3, 0xA5, // RCtrl, RAlt
    ];

    /// <summary>
    /// The layout's name for a virtual key; keys the layout has no name for fall back to the key
    /// combo grammar's token, then to the hex code.
    /// </summary>
    public static string GetLocalizedKeyName(int vk)
    {
        if (vk is > 0 and < 256)
        {
            uint scanCode = MapVirtualKeyW((uint)vk, MapVkToVsc);
            if (scanCode != 0)
            {
                int lParam = (int)(scanCode << 16);
                if (ExtendedKeys.Contains(vk))
                    lParam |= 1 << 24;
                char[] buffer = new char[64];
                int length = GetKeyNameTextW(lParam, buffer, buffer.Length);
                if (length > 0)
                    return new string(buffer, 0, length);
            }
        }

        return KeyComboGrammar.TryFormatKeyToken(vk, out string token, allowAnyKey: true)
            ? token
            : "0x" + vk.ToString("X2", CultureInfo.InvariantCulture);
    }

    [DllImport("user32.dll")]
    private static extern uint MapVirtualKeyW(uint uCode, uint uMapType);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetKeyNameTextW(int lParam, [Out] char[] lpString, int cchSize);
}
