/*
 * Builds the data behind the gallery's script editor sample: a short script, a catalog of
 * builtins, function namespaces and constant namespaces, and two diagnostics placed against that
 * script. The first five builtins are the same objects the step list sample uses, so both front
 * ends describe those calls the same way. The diagnostics and the window's highlighted line of 5
 * only make sense against the exact line layout of the sample script.
 */
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.UI.Gallery;

/// <summary>
/// Canned engine knowledge for the gallery's ScriptEditor sample -- a stand-in for what the
/// native script engine would eventually report.
/// </summary>
internal static class CannedScriptData
{
    internal const string SampleScript = """
        // Snap the window under the gesture to the right half.
        w = ContextGetWindow()
        if (w) {
            /* the hint shows for 900 ms */
            UIShowDisplayMessage("Split right", 900)
            WindowMove(w, 0x64, 1.5)
            KeyboardPressKey(VirtualKey.PrintScreen)
        } else {
            UtilityWait(50)
        }

        """;

    /// <summary>
    /// DisplayName is always set to the name, and the parameter tuples become ParameterInfo entries
    /// in order. A call with no tuples, such as ContextGetWindow, gets an empty list.
    /// </summary>
    private static BuiltinInfo Builtin(string name, string description, ParameterValueKind returns, params (string ParameterName, ParameterValueKind Kind)[] parameters) => new(
        Name: name,
        DisplayName: name,
        Description: description,
        Parameters: parameters.Select(p => new ParameterInfo(p.ParameterName, p.Kind)).ToList(),
        Returns: returns);

    internal static ScriptCatalog BuildCatalog()
    {
        // These five are the instances that CannedStepData takes from FakeBuiltinCatalog, so any
        // change to them shows in both samples.
        List<BuiltinInfo> builtins =
        [
            // Shared with the step list -- one registry, two front ends.
            CannedStepData.SendKeys,
            CannedStepData.Wait,
            CannedStepData.MoveWindow,
            CannedStepData.ShowHint,
            CannedStepData.Click,

            // Script-only builtins, for breadth.
            Builtin("WindowMove", "Moves the window to a screen position.", ParameterValueKind.None,
                ("window", ParameterValueKind.Window), ("x", ParameterValueKind.Integer), ("y", ParameterValueKind.Integer)),
            Builtin("ContextGetWindow", "The window the gesture started over.", ParameterValueKind.Window),
            Builtin("ContextGetActionName", "The name of the action that is running.", ParameterValueKind.String),
            Builtin("ContextGetApplicationName", "The executable name of the window under the gesture.", ParameterValueKind.String),
            Builtin("ContextGetPointCount", "How many points the gesture stroke has.", ParameterValueKind.Integer),
            Builtin("ClipboardGetText", "The clipboard's current text.", ParameterValueKind.String),
            Builtin("ClipboardSetText", "Replaces the clipboard text.", ParameterValueKind.None, ("text", ParameterValueKind.String)),
            Builtin("KeyboardIsKeyDown", "True while the given virtual key is held.", ParameterValueKind.None, ("vk", ParameterValueKind.Integer)),
            Builtin("KeyboardPressKey", "Presses and releases one virtual key.", ParameterValueKind.None, ("vk", ParameterValueKind.Integer)),
            Builtin("StringLength", "The number of characters in the text.", ParameterValueKind.Integer, ("text", ParameterValueKind.String)),
            Builtin("StringContains", "True when the text contains the needle.", ParameterValueKind.None, ("text", ParameterValueKind.String), ("needle", ParameterValueKind.String)),
            Builtin("WindowGetActive", "The foreground window.", ParameterValueKind.Window),
            Builtin("WindowMaximize", "Maximizes the window.", ParameterValueKind.None, ("window", ParameterValueKind.Window)),
            Builtin("WindowMinimize", "Minimizes the window.", ParameterValueKind.None, ("window", ParameterValueKind.Window)),
            Builtin("GestureProfileSwitch", "Makes the named gesture profile the active one.", ParameterValueKind.None, ("name", ParameterValueKind.String)),
            Builtin("MathAbs", "The absolute value.", ParameterValueKind.Real, ("value", ParameterValueKind.Real)),
        ];

        // The builtin names above begin with some of these prefixes (Window, Context, Clipboard
        // and others). A namespace here does not need a matching builtin in the list.
        string[] functionNamespaces =
        [
            "AutoHotkey", "Capture", "Clipboard", "Context", "DateTime", "Display", "Engine", "File",
            "Folder", "GestureProfile", "Keyboard", "Macro", "Math", "Mouse", "Multimedia", "Plugin",
            "Region", "Shell", "Snippet", "Storage", "String", "System", "Timer", "Tray", "UI",
            "Utility", "Window",
        ];

        // VirtualKey lists PrintScreen because the sample script refers to VirtualKey.PrintScreen.
        ScriptNamespace[] constantNamespaces =
        [
            new("VirtualKey", Members: [
                "Back", "Tab", "Enter", "ShiftKey", "ControlKey", "Menu", "Pause", "CapsLock",
                "Escape", "Space", "PageUp", "PageDown", "End", "Home", "PrintScreen", "LWin", "RWin",
            ]),
            new("FileNotify", Members: ["FileName", "DirName", "Attributes", "Size", "LastWrite"]),
            new("MouseButton", Members: ["Left", "Right", "Middle", "X1", "X2"]),
            new("WindowStyle", Members: ["Normal", "Minimized", "Maximized", "Hidden"]),
        ];

        return new ScriptCatalog(builtins, functionNamespaces, constantNamespaces);
    }

    /// <summary>
    /// The numbers fit the sample as line, 1-based column and length. For example, (5, 5, 20)
    /// covers the 20 characters of "UIShowDisplayMessage", which starts after four spaces of
    /// indent. (6, 25, 3) covers "1.5" in WindowMove. If the script is edited, these positions no
    /// longer match.
    /// </summary>
    internal static List<ScriptDiagnostic> BuildDiagnostics() =>
    [
        new(5, 5, 20, ScriptDiagnosticSeverity.Error, "Canned error: hovering a squiggle shows the host-supplied message."),
        new(6, 25, 3, ScriptDiagnosticSeverity.Warning, "1.5 is a Real; WindowMove's y is an Integer."),
    ];
}
