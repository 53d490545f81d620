using System.Globalization;
using System.Text;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Triggers;

/// <summary>Key-combo strings: <c>^+%@</c> modifier prefix chars + key token (letter, digit, or <c>{Name}</c> or <c>{0xNN}</c> for any-key VK 1-254).</summary>
public static class KeyComboGrammar
{
    /// <summary>
    /// Any other flag set on a combo makes TryFormat fail rather than silently dropping it.
    /// </summary>
    private const ModifierKey SupportedModifiers = ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win;
    /// <summary>
    /// Any-key codes stay within 1-254 so that "{0xNN}" always has exactly two hex digits.
    /// </summary>
    private const int MinAnyKeyVk = 1;
    private const int MaxAnyKeyVk = 254;

    /// <summary>
    /// Order matters: where several names share a code, the earliest one becomes the formatted
    /// name, so ESC wins over ESCAPE and DELETE over DEL.
    /// </summary>
    private static readonly KeyName[] KeyNames =
    [
        new("ENTER", 13), new("ESC", 27), new("ESCAPE", 27), new("TAB", 9), new("DELETE", 46), new("DEL", 46),
        new("BACKSPACE", 8), new("BS", 8), new("BKSP", 8), new("SPACE", 32), new("HOME", 36), new("END", 35),
        new("LEFT", 37), new("RIGHT", 39), new("UP", 38), new("DOWN", 40), new("F1", 112), new("F2", 113),
        new("F3", 114), new("F4", 115), new("F5", 116), new("F6", 117), new("F7", 118), new("F8", 119),
        new("F9", 120), new("F10", 121), new("F11", 122), new("F12", 123), new("F13", 124), new("F14", 125),
        new("F15", 126), new("F16", 127), new("F17", 128), new("F18", 129), new("F19", 130), new("F20", 131),
        new("F21", 132), new("F22", 133), new("F23", 134), new("F24", 135), new("PRTSC", 44), new("INSERT", 45),
        new("INS", 45), new("CAPSLOCK", 20), new("NUMLOCK", 144), new("SCROLLLOCK", 145), new("PGUP", 33),
        new("PGDN", 34), new("BREAK", 3), new("HELP", 47), new("CLEAR", 12), new("NUMPAD0", 96), new("NUMPAD1", 97),
        new("NUMPAD2", 98), new("NUMPAD3", 99), new("NUMPAD4", 100), new("NUMPAD5", 101), new("NUMPAD6", 102),
        new("NUMPAD7", 103), new("NUMPAD8", 104), new("NUMPAD9", 105), new("MULTIPLY", 106), new("ADD", 107),
        new("SEPARATOR", 108), new("SUBTRACT", 109), new("DECIMAL", 110), new("DIVIDE", 111),
    ];

    private static readonly Dictionary<string, int> VkByName = BuildVkByName();
    private static readonly Dictionary<int, string> NameByVk = BuildNameByVk();

    /// <summary>Looks up the Virtual-Key code for a key name such as <c>ENTER</c> or <c>F13</c>.</summary>
    public static bool TryGetKeyNameVk(string name, out int vk) => VkByName.TryGetValue(name, out vk);

    private static Dictionary<string, int> BuildVkByName()
    {
        // Case-insensitive, so "{enter}" and "{Enter}" parse the same as "{ENTER}".
        var result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        foreach (var entry in KeyNames)
        {
            result[entry.Name] = entry.Vk;
        }
        return result;
    }

    private static Dictionary<int, string> BuildNameByVk()
    {
        var result = new Dictionary<int, string>();
        foreach (var entry in KeyNames)
        {
            // TryAdd keeps the first (preferred) name for a code with more than one alias.
            result.TryAdd(entry.Vk, entry.Name);
        }
        return result;
    }

    /// <summary>Formats a key code as an unmodified key token — a bare character for A-Z/0-9, the canonical <c>{Name}</c> token for named keys, or <c>{0xNN}</c> for any-key codes within VK 1-254 when <paramref name="allowAnyKey"/> is <see langword="true"/>; <see langword="false"/> for an unrepresentable code.</summary>
    public static bool TryFormatKeyToken(int vk, out string token, bool allowAnyKey = false)
    {
        // Letters and digits have VK codes equal to their uppercase ASCII values, so the code
        // doubles as the character.
        if (vk is >= 'A' and <= 'Z' or >= '0' and <= '9')
        {
            token = ((char)vk).ToString();
            return true;
        }

        if (NameByVk.TryGetValue(vk, out var name))
        {
            token = "{" + name + "}";
            return true;
        }

        // Named keys are checked first, so a code such as 13 still formats as "{ENTER}" even when
        // any-key output is allowed.
        if (allowAnyKey && vk is >= MinAnyKeyVk and <= MaxAnyKeyVk)
        {
            token = "{0x" + vk.ToString("X2", CultureInfo.InvariantCulture) + "}";
            return true;
        }

        token = string.Empty;
        return false;
    }

    /// <summary>Composes modifier flags and a key code into a combo string, or <see langword="false"/> when a flag other than Ctrl/Shift/Alt/Win is set or the code cannot be represented.</summary>
    public static bool TryFormat(ModifierKey modifiers, int vk, out string combo, bool allowAnyKey = false)
    {
        if ((modifiers & ~SupportedModifiers) != 0)
        {
            combo = string.Empty;
            return false;
        }

        if (!TryFormatKeyToken(vk, out var token, allowAnyKey))
        {
            combo = string.Empty;
            return false;
        }

        // Prefixes are written in the fixed order ^ + % @, so the same flags always give the same
        // string, e.g. Ctrl|Alt with 'K' gives "^%K".
        var builder = new StringBuilder(4);
        if ((modifiers & ModifierKey.Ctrl) != 0)
        {
            builder.Append('^');
        }

        if ((modifiers & ModifierKey.Shift) != 0)
        {
            builder.Append('+');
        }

        if ((modifiers & ModifierKey.Alt) != 0)
        {
            builder.Append('%');
        }

        if ((modifiers & ModifierKey.Win) != 0)
        {
            builder.Append('@');
        }

        builder.Append(token);
        combo = builder.ToString();
        return true;
    }

    /// <summary>Parses a combo string (modifier prefixes then a key token) into its modifier flags and key code; <see langword="false"/> when the string is not a valid combo.</summary>
    public static bool TryParse(string combo, out ModifierKey modifiers, out int vk, bool allowAnyKey = false)
    {
        modifiers = ModifierKey.None;
        vk = 0;
        var index = 0;
        // Repeated prefixes are accepted and simply OR together, so "^^A" parses like "^A".
        while (index < combo.Length)
        {
            var modifier = combo[index] switch
            {
                '^' => ModifierKey.Ctrl,
                '+' => ModifierKey.Shift,
                '%' => ModifierKey.Alt,
                '@' => ModifierKey.Win,
                _ => ModifierKey.None,
            };
            if (modifier == ModifierKey.None)
            {
                break;
            }
            modifiers |= modifier;
            index++;
        }

        // A string of only prefixes, or an empty string, has no key token and is rejected.
        if (index >= combo.Length)
        {
            return false;
        }

        if (combo[index] == '{')
        {
            // Text after the closing brace is ignored, so "^{ENTER}x" parses as Ctrl+Enter.
            var close = combo.IndexOf('}', index);
            if (close < 0)
            {
                return false;
            }
            var name = combo.Substring(index + 1, close - index - 1);
            if (VkByName.TryGetValue(name, out vk))
            {
                return true;
            }
            // Requires at least one digit after "0x"; hex parsing allows no sign, so "{0x0D}"
            // gives 13 and "{0x}" fails.
            if (allowAnyKey && name.Length > 2 && name.StartsWith("0x", StringComparison.Ordinal)
                && int.TryParse(name.AsSpan(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out vk))
            {
                return vk is >= MinAnyKeyVk and <= MaxAnyKeyVk;
            }
            return false;
        }

        // Lowercase letters are accepted and map to the uppercase code; only the first character
        // after the prefixes is read, so "^ab" parses as Ctrl+A.
        var key = char.ToUpperInvariant(combo[index]);
        if (key is >= 'A' and <= 'Z' or >= '0' and <= '9')
        {
            vk = key;
            return true;
        }

        return false;
    }

    private readonly record struct KeyName(string Name, int Vk);
}
