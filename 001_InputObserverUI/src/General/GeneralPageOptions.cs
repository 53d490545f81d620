using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.General;

/// <summary>
/// Option lists for the General page's chips and combos, in the (value, localized label) shape.
/// Every property builds a new list on each read, so labels follow the current UI language.
/// </summary>
public static class GeneralPageOptions
{
    /// <summary>The mouse buttons a gesture can be drawn with, in button order; also the shared button labels.</summary>
    public static IReadOnlyList<LabeledOption<MouseButton>> DrawButtonOptions =>
    [
        new(MouseButton.Left, Strings.GeneralPageDrawButtonLeftOption),
        new(MouseButton.Right, Strings.GeneralPageDrawButtonRightOption),
        new(MouseButton.Middle, Strings.GeneralPageDrawButtonMiddleOption),
        new(MouseButton.X1, Strings.GeneralPageDrawButtonSideButton1Option),
        new(MouseButton.X2, Strings.GeneralPageDrawButtonSideButton2Option),
    ];

    /// <summary>The modifier keys the engine can ignore, matching GeneralPageViewModel.IgnorableModifierKeyOptions.</summary>
    public static IReadOnlyList<LabeledOption<ModifierKey>> IgnoreModifierKeyOptions =>
    [
        new(ModifierKey.Ctrl, Strings.ModifierPickerCtrlLabel),
        new(ModifierKey.Shift, Strings.ModifierPickerShiftLabel),
        new(ModifierKey.Alt, Strings.ModifierPickerAltLabel),
    ];

    /// <summary>The keys allowed as the draw key, "none" first.</summary>
    public static IReadOnlyList<LabeledOption<uint>> DrawKeyOptions =>
    [
        new(0u, Strings.GeneralPageDrawKeyNoneOption),
        .. DrawKeys.Allowed.Where(k => k.Code != 0).Select(k => new LabeledOption<uint>(k.Code, k.Token)),
    ];

    /// <summary>The label of one draw button; a button missing from the list shows its enum name.</summary>
    public static string ButtonLabel(MouseButton button) =>
        DrawButtonOptions.FirstOrDefault(o => o.Value == button)?.DisplayName ?? button.ToString();

    /// <summary>The label of one ignorable modifier.</summary>
    public static string ModifierLabel(ModifierKey key) =>
        IgnoreModifierKeyOptions.FirstOrDefault(o => o.Value == key)?.DisplayName ?? key.ToString();
}
