/*
 * Converts configuration values between their in-memory types and the strings and arrays stored in
 * TOML. Closed enums go through TokenMap instances, each built once when the class initialises.
 * Virtual-key codes, modifier flag sets, ARGB colours and mouse-button lists each have their own
 * encode and decode pair. The decoders signal unrecognised input by returning null,
 * ModifierKey.None or a caller-supplied fallback. The TokenMap encoder looks values up directly,
 * so encoding an enum value missing from its table throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Triggers;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.Persistence;

/// <summary>
/// Encode/decode helpers shared by the TOML codecs: closed enums as semantic strings, flag sets as arrays,
/// keys and colours in their canonical text forms. Virtual-key names follow the Windows virtual-key names;
/// raw OEM codes remain reachable through the canonical <c>0x..</c> code style.
/// </summary>
internal static class TomlValueFormats
{
    /// <summary>
    /// F1 through F24 are contiguous codes, so the name fN maps to VkF1 + N - 1; for example, F5
    /// becomes 0x74.
    /// </summary>
    private const uint VkF1 = 0x70;
    private const uint VkF24 = 0x87;

    /// <summary>Named keys recognised by the vocabulary; letters, digits and F1..F24 are generated.</summary>
    private static readonly (uint Vk, string Name)[] NamedKeys =
    [
        (0x11, "ctrl"), (0xA2, "left_ctrl"), (0xA3, "right_ctrl"),
        (0x10, "shift"), (0xA0, "left_shift"), (0xA1, "right_shift"),
        (0x12, "alt"), (0xA4, "left_alt"), (0xA5, "right_alt"),
        (0x5B, "left_win"), (0x5C, "right_win"),
        (0x20, "space"), (0x0D, "enter"), (0x1B, "escape"), (0x09, "tab"), (0x08, "backspace"), (0x2E, "delete"), (0x2D, "insert"),
        (0x24, "home"), (0x23, "end"), (0x21, "page_up"), (0x22, "page_down"),
        (0x25, "left"), (0x27, "right"), (0x26, "up"), (0x28, "down"),
        (0x14, "caps_lock"),
    ];

    /// <summary>
    /// The order of this table fixes the order of tokens in written modifier arrays. Its ctrl,
    /// shift and alt tokens are separate from the identically spelled key names in NamedKeys.
    /// </summary>
    private static readonly (ModifierKey Flag, string Token)[] ModifierTokens =
    [
        (ModifierKey.Ctrl, "ctrl"), (ModifierKey.Shift, "shift"), (ModifierKey.Alt, "alt"), (ModifierKey.Win, "win"),
        (ModifierKey.WheelUp, "wheelup"), (ModifierKey.WheelDown, "wheeldown"),
        (ModifierKey.MouseLeft, "mouseleft"), (ModifierKey.MouseMiddle, "mousemiddle"), (ModifierKey.MouseRight, "mouseright"),
        (ModifierKey.MouseX1, "mousex1"), (ModifierKey.MouseX2, "mousex2"),
    ];

    /// <summary>
    /// Has no Key entry, so ButtonsFromToml drops a "key" token unless allowKey selects
    /// CaptureSources instead.
    /// </summary>
    public static readonly TokenMap<MouseButton> MouseButtons = new(
        (MouseButton.Left, "left"), (MouseButton.Right, "right"), (MouseButton.Middle, "middle"), (MouseButton.X1, "x1"), (MouseButton.X2, "x2"));

    /// <summary>Closed capture-source set: mouse buttons plus the keyboard as the final member.</summary>
    public static readonly TokenMap<MouseButton> CaptureSources = new(
        (MouseButton.Left, "left"), (MouseButton.Right, "right"), (MouseButton.Middle, "middle"), (MouseButton.X1, "x1"),
        (MouseButton.X2, "x2"), (MouseButton.Key, "key"));

    public static readonly TokenMap<QualifierKind> QualifierKinds = new(
        (QualifierKind.WindowTitle, "window_title"), (QualifierKind.WindowClassName, "window_class_name"),
        (QualifierKind.ExecutableName, "executable_name"), (QualifierKind.ExecutablePath, "executable_path"));

    public static readonly TokenMap<QualifierMatchType> QualifierMatchTypes = new(
        (QualifierMatchType.Exact, "exact"), (QualifierMatchType.Contains, "contains"), (QualifierMatchType.StartsWith, "starts_with"),
        (QualifierMatchType.EndsWith, "ends_with"), (QualifierMatchType.Wildcard, "wildcard"), (QualifierMatchType.Regex, "regex"));

    public static readonly TokenMap<QualifierMatchMode> QualifierMatchModes = new((QualifierMatchMode.All, "all"), (QualifierMatchMode.Any, "any"));
    public static readonly TokenMap<VariantScoringMode> VariantScoringModes = new((VariantScoringMode.BestVariant, "best_variant"), (VariantScoringMode.AverageVariants, "average_variants"));
    public static readonly TokenMap<HintWindowPosition> HintWindowPositions = new(
        (HintWindowPosition.FollowCursor, "follow_cursor"), (HintWindowPosition.TopLeft, "top_left"), (HintWindowPosition.TopCenter, "top_center"), (HintWindowPosition.TopRight, "top_right"),
        (HintWindowPosition.MiddleLeft, "middle_left"), (HintWindowPosition.MiddleCenter, "middle_center"), (HintWindowPosition.MiddleRight, "middle_right"),
        (HintWindowPosition.BottomLeft, "bottom_left"), (HintWindowPosition.BottomCenter, "bottom_center"), (HintWindowPosition.BottomRight, "bottom_right"),
        (HintWindowPosition.Custom, "custom"));
    public static readonly TokenMap<HintWindowMonitor> HintWindowMonitors = new((HintWindowMonitor.PrimaryMonitor, "primary_monitor"), (HintWindowMonitor.GestureStartMonitor, "gesture_start_monitor"));
    public static readonly TokenMap<PresentationOwner> PresentationOwners = new((PresentationOwner.Internal, "internal"), (PresentationOwner.Disabled, "disabled"), (PresentationOwner.Plugin, "plugin"));
    public static readonly TokenMap<AppThemeMode> Themes = new((AppThemeMode.Light, "light"), (AppThemeMode.Dark, "dark"), (AppThemeMode.System, "system"));
    public static readonly TokenMap<ConsoleMessageAction> ConsoleMessageActions = new((ConsoleMessageAction.DoNothing, "do_nothing"), (ConsoleMessageAction.ShowMessageBox, "show_messagebox"), (ConsoleMessageAction.OpenConsole, "open_console"));
    public static readonly TokenMap<ModifierTiming> ModifierTimings = new((ModifierTiming.Before, "before"), (ModifierTiming.After, "after"), (ModifierTiming.Either, "either"));
    public static readonly TokenMap<HotkeyMode> HotkeyModes = new((HotkeyMode.Registered, "registered"), (HotkeyMode.Unregistered, "unregistered"));
    public static readonly TokenMap<ModifierHandling> ModifierHandlings = new((ModifierHandling.ReleaseAndRestore, "release_and_restore"), (ModifierHandling.LeaveHeld, "leave_held"));
    public static readonly TokenMap<BeforeAfterMode> BeforeAfterModes = new((BeforeAfterMode.Inherited, "inherited"), (BeforeAfterMode.Explicit, "explicit"), (BeforeAfterMode.None, "none"));
    /// <summary>
    /// Tokens only need to be unique within one map, which lets these exclusion-zone maps reuse
    /// "scale", "fixed" and "fixed_edge".
    /// </summary>
    public static readonly TokenMap<Model.ExclusionZoneAnchor> ExclusionZoneAnchors = new(
        (Model.ExclusionZoneAnchor.Fixed, "fixed"), (Model.ExclusionZoneAnchor.RelativeToScreen, "relative_to_screen"), (Model.ExclusionZoneAnchor.RelativeToWindow, "relative_to_window"));
    public static readonly TokenMap<Model.ExclusionZoneEdgePosition> ExclusionZoneEdgePositions = new((Model.ExclusionZoneEdgePosition.Scale, "scale"), (Model.ExclusionZoneEdgePosition.FixedEdge, "fixed_edge"));
    public static readonly TokenMap<Model.ExclusionZoneEdgeSize> ExclusionZoneEdgeSizes = new((Model.ExclusionZoneEdgeSize.Scale, "scale"), (Model.ExclusionZoneEdgeSize.Fixed, "fixed"), (Model.ExclusionZoneEdgeSize.FixedEdge, "fixed_edge"));

    /// <summary>
    /// Expansion is written as "text_expansion", so the stored token differs from the enum member
    /// name.
    /// </summary>
    public static readonly TokenMap<TriggerKind> TriggerKinds = new(
        (TriggerKind.Gesture, "gesture"), (TriggerKind.Hotkey, "hotkey"), (TriggerKind.Expansion, "text_expansion"), (TriggerKind.Wheel, "wheel"),
        (TriggerKind.Chord, "chord"), (TriggerKind.MouseSequence, "mouse_sequence"), (TriggerKind.PluginEvent, "plugin_event"));

    public static readonly TokenMap<WheelDirection> WheelDirections = new((WheelDirection.Up, "up"), (WheelDirection.Down, "down"), (WheelDirection.Left, "left"), (WheelDirection.Right, "right"));

    /// <summary>Renders a virtual-key code as its canonical name (or <c>0x..</c> for unnamed codes).</summary>
    public static string VkToName(uint vk)
    {
        // The named table is checked before the generated ranges, and each code appears in it only
        // once.
        foreach (var (code, name) in NamedKeys)
        {
            if (code == vk) return name;
        }

        // Letter codes 0x41..0x5A are the uppercase characters, so 0x41 gives "A" and 0x35 gives
        // "5".
        if (vk is >= 0x41 and <= 0x5A or >= 0x30 and <= 0x39) return ((char)vk).ToString();
        // For example, 0x7B gives 0x7B - 0x70 + 1 = 12, which produces "f12".
        if (vk is >= VkF1 and <= VkF24) return "f" + (vk - VkF1 + 1).ToString(CultureInfo.InvariantCulture);
        // "X" adds no padding, so 0xBA gives "0xBA" and 0x7 gives "0x7". NameToVk reads both forms
        // back to the same code.
        return "0x" + vk.ToString("X", CultureInfo.InvariantCulture);
    }

    /// <summary>Parses a key name or a <c>0x..</c> code; null when unrecognised.</summary>
    public static uint? NameToVk(string? name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        // Lower-casing first means "Ctrl", "CTRL" and "ctrl" all match the lowercase table names.
        var lower = name.ToLowerInvariant();
        foreach (var (code, key) in NamedKeys)
        {
            if (lower == key) return code;
        }

        if (lower.Length == 1)
        {
            // Upper-casing turns the character into its key code, so "a" gives 'A', which is 0x41.
            var c = char.ToUpperInvariant(lower[0]);
            if (c is >= 'A' and <= 'Z' or >= '0' and <= '9') return (uint)c;
        }

        // A lone "f" was already taken as the letter key above. NumberStyles.None rejects signs
        // and spaces, and "f0" and "f25" fall through as out of range.
        if (lower.Length >= 2 && lower[0] == 'f' && int.TryParse(lower.AsSpan(1), NumberStyles.None, CultureInfo.InvariantCulture, out var f) && f is >= 1 and <= 24)
        {
            // For example, "f12" gives 0x70 + 12 - 1 = 0x7B.
            return (uint)(VkF1 + f - 1);
        }

        // Requiring more than two characters rejects a bare "0x". Lower-casing lets "0XBA" through
        // as well. More than eight hex digits overflow a uint, so TryParse fails and the method
        // returns null.
        if (lower.Length > 2 && lower.StartsWith("0x", StringComparison.Ordinal)
            && uint.TryParse(lower.AsSpan(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var hex))
        {
            return hex;
        }

        return null;
    }

    /// <summary>
    /// ModifierKey.None produces an empty array.
    /// </summary>
    public static TomlArray ModifiersToToml(ModifierKey modifiers)
    {
        var array = new TomlArray();
        foreach (var (flag, token) in ModifierTokens)
        {
            if (modifiers.HasFlag(flag)) array.Add(token);
        }

        return array;
    }

    public static ModifierKey ModifiersFromToml(object? value)
    {
        var result = ModifierKey.None;
        // A missing value or a value of the wrong type yields None; there is no fallback here.
        if (value is not TomlArray array)
        {
            return result;
        }

        foreach (var item in array)
        {
            foreach (var (flag, token) in ModifierTokens)
            {
                // Tokens match ordinally and case-sensitively. Unknown tokens and non-string items
                // are ignored, and a repeated token just sets the same flag again.
                if (item is string s && s == token) result |= flag;
            }
        }

        return result;
    }

    /// <summary>Renders ARGB as <c>#AARRGGBB</c>.</summary>
    public static string ColorToHex(uint argb) => "#" + argb.ToString("X8", CultureInfo.InvariantCulture);

    /// <summary>Parses <c>#RRGGBB</c> (fully opaque) or <c>#AARRGGBB</c>; null when malformed.</summary>
    public static uint? ColorFromHex(string? text)
    {
        // Requiring length 2 or more rejects a lone "#" before slicing.
        if (text is null || text.Length < 2 || text[0] != '#')
        {
            return null;
        }

        var rest = text.AsSpan(1);
        // The length check rejects forms such as 7-digit values. AllowHexSpecifier accepts neither
        // a "0x" prefix nor a sign.
        if (rest.Length is not (6 or 8) || !uint.TryParse(rest, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var value))
        {
            return null;
        }

        // Six digits get full alpha; for example, "#FF8000" gives 0x00FF8000 | 0xFF000000 =
        // 0xFFFF8000. ColorToHex always writes eight digits, so a written value, even one with
        // alpha 00, reads back unchanged.
        return rest.Length == 6 ? value | 0xFF000000u : value;
    }

    public static TomlArray ButtonsToToml(IEnumerable<MouseButton> buttons)
    {
        var array = new TomlArray();
        foreach (var button in buttons)
        {
            // Uses CaptureSources so that Key can be written. A button missing from that map makes
            // ToToken throw.
            array.Add(CaptureSources.ToToken(button));
        }

        return array;
    }

    /// <summary>Reads an ordered button array; an empty array is an explicit empty list, a missing value uses the fallback.</summary>
    public static List<MouseButton> ButtonsFromToml(object? value, IEnumerable<MouseButton> fallback, bool allowKey = false)
    {
        // A missing or non-array value uses a new list copied from the fallback, so callers can
        // change the result without touching the fallback.
        if (value is not TomlArray array)
        {
            return [.. fallback];
        }

        // An explicit empty array stays empty; it is not replaced by the fallback.
        if (array.Count == 0)
        {
            return [];
        }

        var map = allowKey ? CaptureSources : MouseButtons;
        // Non-string items and unknown tokens are dropped while order and duplicates are kept. For
        // example, ["left","key","bogus"] with allowKey false gives [Left].
        var parsed = array.OfType<string>().Select(map.Parse).OfType<MouseButton>().ToList();
        // If every entry was dropped, the fallback is used instead of an empty list, unlike the
        // explicit empty array above.
        return parsed.Count > 0 ? parsed : [.. fallback];
    }

    /// <summary>Bidirectional token table for one closed enum.</summary>
    public sealed class TokenMap<TEnum>
        where TEnum : struct, Enum
    {
        private readonly Dictionary<TEnum, string> _toToken;
        private readonly Dictionary<string, TEnum> _fromToken;

        public TokenMap(params (TEnum Value, string Token)[] entries)
        {
            // ToDictionary throws on a duplicate value or token. A bad table therefore fails while
            // TomlValueFormats initialises its static fields.
            _toToken = entries.ToDictionary(e => e.Value, e => e.Token);
            // Ordinal comparison makes parsing case-sensitive, so "Left" does not parse.
            _fromToken = entries.ToDictionary(e => e.Token, e => e.Value, StringComparer.Ordinal);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a value not listed in the constructor entries.
        /// </summary>
        public string ToToken(TEnum value) => _toToken[value];

        /// <summary>
        /// Returns null for a null or unknown token, which lets each caller choose its own default.
        /// </summary>
        public TEnum? Parse(string? token) => token is not null && _fromToken.TryGetValue(token, out var value) ? value : null;
    }
}
