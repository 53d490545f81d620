/*
 * Maps each built-in IO_ variable name to its localized display text from the Strings resources.
 * One switch expression does all the work, so the class holds no state and needs no setup.
 */
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls.ScriptEditing;

/// <summary>The display text of an <c>IO_*</c> built-in variable.</summary>
internal static class AhkVariableText
{
    /// <summary>
    /// Matching is exact and case-sensitive, by gesture, hotkey, text expansion, mouse, wheel and
    /// plugin-event names. Any other name, including null, falls to the discard arm and yields an
    /// empty string instead of throwing. A new variable needs both an arm here and a matching
    /// Strings entry.
    /// </summary>
    public static string Describe(string name) => name switch
    {
        "IO_ActionName" => Strings.AhkVarActionName,
        "IO_AppGroupName" => Strings.AhkVarAppGroupName,
        "IO_TriggerKind" => Strings.AhkVarTriggerKind,
        "IO_GestureButton" => Strings.AhkVarGestureButton,
        "IO_GestureStartX" => Strings.AhkVarGestureStartX,
        "IO_GestureStartY" => Strings.AhkVarGestureStartY,
        "IO_GestureEndX" => Strings.AhkVarGestureEndX,
        "IO_GestureEndY" => Strings.AhkVarGestureEndY,
        "IO_GestureBoundsLeft" => Strings.AhkVarGestureBoundsLeft,
        "IO_GestureBoundsTop" => Strings.AhkVarGestureBoundsTop,
        "IO_GestureBoundsRight" => Strings.AhkVarGestureBoundsRight,
        "IO_GestureBoundsBottom" => Strings.AhkVarGestureBoundsBottom,
        "IO_GestureWindow" => Strings.AhkVarGestureWindow,
        "IO_GesturePoints" => Strings.AhkVarGesturePoints,
        "IO_HotkeyVkCode" => Strings.AhkVarHotkeyVkCode,
        "IO_HotkeyModifiers" => Strings.AhkVarHotkeyModifiers,
        "IO_HotkeyWindow" => Strings.AhkVarHotkeyWindow,
        "IO_TextExpansionPattern" => Strings.AhkVarTextExpansionPattern,
        "IO_TextExpansionWindow" => Strings.AhkVarTextExpansionWindow,
        "IO_MouseButton" => Strings.AhkVarMouseButton,
        "IO_MouseX" => Strings.AhkVarMouseX,
        "IO_MouseY" => Strings.AhkVarMouseY,
        "IO_MouseWindow" => Strings.AhkVarMouseWindow,
        "IO_WheelHorizontal" => Strings.AhkVarWheelHorizontal,
        "IO_WheelDelta" => Strings.AhkVarWheelDelta,
        "IO_WheelX" => Strings.AhkVarWheelX,
        "IO_WheelY" => Strings.AhkVarWheelY,
        "IO_WheelWindow" => Strings.AhkVarWheelWindow,
        "IO_WheelButton" => Strings.AhkVarWheelButton,
        "IO_PluginEventSource" => Strings.AhkVarPluginEventSource,
        "IO_PluginEventName" => Strings.AhkVarPluginEventName,
        "IO_PluginEventWindow" => Strings.AhkVarPluginEventWindow,
        "IO_PluginEventValues" => Strings.AhkVarPluginEventValues,
        _ => string.Empty,
    };
}
