using System.Globalization;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Scripts.AutoHotkey;

/// <summary>Writes a key chord as an AutoHotkey v2 <c>Send</c> statement.</summary>
public static class AhkKeyCombo
{
    /// <summary>The Send prefix of each keyboard modifier, in the order they are written.</summary>
    private static readonly (ModifierKey Bit, char Prefix)[] Prefixes =
    [
        (ModifierKey.Ctrl, '^'),
        (ModifierKey.Shift, '+'),
        (ModifierKey.Alt, '!'),
        (ModifierKey.Win, '#'),
    ];

    /// <summary>AutoHotkey's names of the keys that are not a letter or digit.</summary>
    private static readonly Dictionary<int, string> KeyNames = new()
    {
        [0x08] = "Backspace", [0x09] = "Tab", [0x0D] = "Enter", [0x10] = "Shift", [0x11] = "Ctrl",
        [0x12] = "Alt", [0x13] = "Pause", [0x14] = "CapsLock", [0x1B] = "Esc", [0x20] = "Space",
        [0x21] = "PgUp", [0x22] = "PgDn", [0x23] = "End", [0x24] = "Home", [0x25] = "Left",
        [0x26] = "Up", [0x27] = "Right", [0x28] = "Down", [0x2C] = "PrintScreen", [0x2D] = "Insert",
        [0x2E] = "Delete", [0x5B] = "LWin", [0x5C] = "RWin", [0x5D] = "AppsKey",
        [0x60] = "Numpad0", [0x61] = "Numpad1", [0x62] = "Numpad2", [0x63] = "Numpad3",
        [0x64] = "Numpad4", [0x65] = "Numpad5", [0x66] = "Numpad6", [0x67] = "Numpad7",
        [0x68] = "Numpad8", [0x69] = "Numpad9", [0x6A] = "NumpadMult", [0x6B] = "NumpadAdd",
        [0x6D] = "NumpadSub", [0x6E] = "NumpadDot", [0x6F] = "NumpadDiv", [0x90] = "NumLock",
        [0x91] = "ScrollLock", [0xA0] = "LShift", [0xA1] = "RShift", [0xA2] = "LCtrl",
        [0xA3] = "RCtrl", [0xA4] = "LAlt", [0xA5] = "RAlt", [0xAD] = "Volume_Mute",
        [0xAE] = "Volume_Down", [0xAF] = "Volume_Up", [0xB0] = "Media_Next", [0xB1] = "Media_Prev",
        [0xB2] = "Media_Stop", [0xB3] = "Media_Play_Pause",
    };

    /// <summary>
    /// The statement pressing <paramref name="vk"/> with the modifiers held, e.g. Ctrl+Shift+F5
    /// gives <c>Send "^+{F5}"</c>. Null when the chord holds a mouse or wheel bit, or the key is
    /// outside 1..254. A key without a name of its own is written as <c>{vkXX}</c>.
    /// </summary>
    public static string? SendStatement(ModifierKey modifiers, int vk)
    {
        const ModifierKey keyboard = ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win;
        if ((modifiers & ~keyboard) != 0 || vk < 1 || vk > 254)
            return null;

        var prefix = string.Concat(Prefixes.Where(p => modifiers.HasFlag(p.Bit)).Select(p => p.Prefix));
        return "Send \"" + prefix + KeyToken(vk) + "\"";
    }

    private static string KeyToken(int vk)
    {
        // Letters go lower case: an upper-case letter would make Send add Shift.
        if (vk is >= 0x41 and <= 0x5A)
            return ((char)(vk + 0x20)).ToString();
        if (vk is >= 0x30 and <= 0x39)
            return ((char)vk).ToString();
        if (vk is >= 0x70 and <= 0x87)
            return "{F" + (vk - 0x6F).ToString(CultureInfo.InvariantCulture) + "}";
        return KeyNames.TryGetValue(vk, out var name)
            ? "{" + name + "}"
            : "{vk" + vk.ToString("X2", CultureInfo.InvariantCulture) + "}";
    }
}
