using System.Globalization;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>One keyboard call: the builtin to call and its single argument.</summary>
public sealed record SpKeyPress(string Function, string Argument);

/// <summary>Turns StrokesPlus key input into keyboard calls.</summary>
public static class SpKeys
{
    private const int ShiftVk = 16;
    private const int ControlVk = 17;
    private const int AltVk = 18;
    private const int WinVk = 91;

    /// <summary>
    /// A hotkey as key presses: the held modifiers go down in Ctrl, Alt, Shift, Win order, the key
    /// is pressed, and the modifiers come up in reverse order.
    /// </summary>
    public static IReadOnlyList<SpKeyPress> Chord(SpStepHotkey hotkey)
    {
        List<int> held = [];
        if (hotkey.Control) held.Add(ControlVk);
        if (hotkey.Alt) held.Add(AltVk);
        if (hotkey.Shift) held.Add(ShiftVk);
        if (hotkey.Win) held.Add(WinVk);

        List<SpKeyPress> presses = [.. held.Select(k => Press("KeyboardKeyDown", k))];
        if (hotkey.Key != 0)
        {
            presses.Add(Press("KeyboardPressKey", hotkey.Key));
        }

        presses.AddRange(Enumerable.Reverse(held).Select(k => Press("KeyboardKeyUp", k)));
        return presses;
    }

    /// <summary>
    /// A StrokesPlus send-keys string as one KeyboardSendKeys call. The two grammars share
    /// <c>^ + %</c> and <c>{NAME}</c> groups, but a bare <c>@</c> is the Win modifier here, so each
    /// <c>@</c> outside a brace group is sent as <c>{@}</c>. Null when a brace group is left open.
    /// </summary>
    public static SpKeyPress? SendKeys(string keys)
    {
        var result = new System.Text.StringBuilder(keys.Length);
        for (int i = 0; i < keys.Length; i++)
        {
            char c = keys[i];
            if (c == '{')
            {
                // "{}}" and "{{}" name a brace itself, so the group ends at the first '}' after
                // its first character.
                int close = keys.IndexOf('}', Math.Min(i + 2, keys.Length));
                if (close < 0)
                {
                    return null;
                }

                result.Append(keys, i, close - i + 1);
                i = close;
            }
            else
            {
                result.Append(c == '@' ? "{@}" : c.ToString());
            }
        }

        return new SpKeyPress("KeyboardSendKeys", result.ToString());
    }

    private static SpKeyPress Press(string function, int key) =>
        new(function, key.ToString(CultureInfo.InvariantCulture));
}

/// <summary>
/// The names StrokesPlus scripts give virtual keys (<c>vk.LCONTROL</c>, <c>vk.VK_C</c>): the
/// Win32 VK_ names, with or without the VK_ prefix, and KEY_0..KEY_9 / KEY_A..KEY_Z for the
/// digits and letters.
/// </summary>
public static class SpVirtualKeys
{
    private static readonly Dictionary<string, int> Codes = Build();

    /// <summary>The code of a key name, or null for a name that is not a key.</summary>
    public static int? Code(string name)
    {
        string key = name.StartsWith("VK_", StringComparison.OrdinalIgnoreCase) ? name[3..] : name;
        return Codes.TryGetValue(key, out int code) ? code : null;
    }

    private static Dictionary<string, int> Build()
    {
        var codes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["LBUTTON"] = 0x01, ["RBUTTON"] = 0x02, ["CANCEL"] = 0x03, ["MBUTTON"] = 0x04,
            ["XBUTTON1"] = 0x05, ["XBUTTON2"] = 0x06, ["BACK"] = 0x08, ["TAB"] = 0x09,
            ["CLEAR"] = 0x0C, ["RETURN"] = 0x0D, ["SHIFT"] = 0x10, ["CONTROL"] = 0x11,
            ["MENU"] = 0x12, ["PAUSE"] = 0x13, ["CAPITAL"] = 0x14, ["KANA"] = 0x15, ["HANGUL"] = 0x15,
            ["JUNJA"] = 0x17, ["FINAL"] = 0x18, ["HANJA"] = 0x19, ["KANJI"] = 0x19, ["ESCAPE"] = 0x1B,
            ["CONVERT"] = 0x1C, ["NONCONVERT"] = 0x1D, ["ACCEPT"] = 0x1E, ["MODECHANGE"] = 0x1F,
            ["SPACE"] = 0x20, ["PRIOR"] = 0x21, ["NEXT"] = 0x22, ["END"] = 0x23, ["HOME"] = 0x24,
            ["LEFT"] = 0x25, ["UP"] = 0x26, ["RIGHT"] = 0x27, ["DOWN"] = 0x28, ["SELECT"] = 0x29,
            ["PRINT"] = 0x2A, ["EXECUTE"] = 0x2B, ["SNAPSHOT"] = 0x2C, ["INSERT"] = 0x2D,
            ["DELETE"] = 0x2E, ["HELP"] = 0x2F, ["LWIN"] = 0x5B, ["RWIN"] = 0x5C, ["APPS"] = 0x5D,
            ["SLEEP"] = 0x5F, ["MULTIPLY"] = 0x6A, ["ADD"] = 0x6B, ["SEPARATOR"] = 0x6C,
            ["SUBTRACT"] = 0x6D, ["DECIMAL"] = 0x6E, ["DIVIDE"] = 0x6F, ["NUMLOCK"] = 0x90,
            ["SCROLL"] = 0x91, ["LSHIFT"] = 0xA0, ["RSHIFT"] = 0xA1, ["LCONTROL"] = 0xA2,
            ["RCONTROL"] = 0xA3, ["LMENU"] = 0xA4, ["RMENU"] = 0xA5, ["BROWSER_BACK"] = 0xA6,
            ["BROWSER_FORWARD"] = 0xA7, ["BROWSER_REFRESH"] = 0xA8, ["BROWSER_STOP"] = 0xA9,
            ["BROWSER_SEARCH"] = 0xAA, ["BROWSER_FAVORITES"] = 0xAB, ["BROWSER_HOME"] = 0xAC,
            ["VOLUME_MUTE"] = 0xAD, ["VOLUME_DOWN"] = 0xAE, ["VOLUME_UP"] = 0xAF,
            ["MEDIA_NEXT_TRACK"] = 0xB0, ["MEDIA_PREV_TRACK"] = 0xB1, ["MEDIA_STOP"] = 0xB2,
            ["MEDIA_PLAY_PAUSE"] = 0xB3, ["LAUNCH_MAIL"] = 0xB4, ["LAUNCH_MEDIA_SELECT"] = 0xB5,
            ["LAUNCH_APP1"] = 0xB6, ["LAUNCH_APP2"] = 0xB7, ["OEM_1"] = 0xBA, ["OEM_PLUS"] = 0xBB,
            ["OEM_COMMA"] = 0xBC, ["OEM_MINUS"] = 0xBD, ["OEM_PERIOD"] = 0xBE, ["OEM_2"] = 0xBF,
            ["OEM_3"] = 0xC0, ["OEM_4"] = 0xDB, ["OEM_5"] = 0xDC, ["OEM_6"] = 0xDD, ["OEM_7"] = 0xDE,
            ["OEM_8"] = 0xDF, ["OEM_102"] = 0xE2, ["PROCESSKEY"] = 0xE5, ["PACKET"] = 0xE7,
            ["ATTN"] = 0xF6, ["CRSEL"] = 0xF7, ["EXSEL"] = 0xF8, ["EREOF"] = 0xF9, ["PLAY"] = 0xFA,
            ["ZOOM"] = 0xFB, ["NONAME"] = 0xFC, ["PA1"] = 0xFD, ["OEM_CLEAR"] = 0xFE,
        };
        for (int digit = 0; digit <= 9; digit++)
        {
            codes["KEY_" + digit] = '0' + digit;
            codes["NUMPAD" + digit] = 0x60 + digit;
        }

        for (char letter = 'A'; letter <= 'Z'; letter++)
        {
            codes["KEY_" + letter] = letter;
            codes[letter.ToString()] = letter;
        }

        for (int f = 1; f <= 24; f++)
        {
            codes["F" + f] = 0x6F + f;
        }

        return codes;
    }
}
