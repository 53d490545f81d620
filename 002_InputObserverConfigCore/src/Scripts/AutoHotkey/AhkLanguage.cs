namespace Input.Observer.Config.Core.Scripts.AutoHotkey;

/// <summary>
/// The AutoHotkey v2 words the editor highlights and completes: keywords, built-in functions and
/// built-in variables, and the identifier character class.
/// </summary>
public static class AhkLanguage
{
    /// <summary>Control-flow words, operators written as words, and the literal words.</summary>
    public static readonly IReadOnlyList<string> Keywords =
    [
        "and", "as", "break", "case", "catch", "class", "continue", "default", "else", "extends",
        "false", "finally", "for", "global", "goto", "if", "in", "is", "local", "loop", "not", "or",
        "return", "static", "super", "switch", "this", "throw", "true", "try", "unset", "until", "while",
    ];

    /// <summary>The built-in functions most scripts call.</summary>
    public static readonly IReadOnlyList<string> Functions =
    [
        "Abs", "Array", "Ceil", "Click", "ClipWait", "ControlClick", "ControlGetText", "ControlSend",
        "ControlSetText", "DirCreate", "DllCall", "Exit", "ExitApp", "FileAppend", "FileDelete",
        "FileExist", "FileRead", "Float", "Floor", "Format", "GetKeyState", "Hotkey", "Hotstring",
        "InStr", "InputBox", "Integer", "IsSet", "KeyWait", "LTrim", "Map", "Max", "Min", "MouseClick",
        "MouseGetPos", "MouseMove", "MsgBox", "Number", "OutputDebug", "PixelGetColor", "RTrim",
        "Random", "RegExMatch", "RegExReplace", "Round", "Run", "RunWait", "Send", "SendEvent",
        "SendInput", "SendPlay", "SendText", "SetTimer", "Sleep", "SoundBeep", "SplitPath", "StrLen",
        "StrLower", "StrReplace", "StrSplit", "StrUpper", "String", "SubStr", "ToolTip", "TrayTip",
        "Trim", "Type", "WinActivate", "WinActive", "WinClose", "WinExist", "WinGetClass", "WinGetID",
        "WinGetPos", "WinGetProcessName", "WinGetTitle", "WinKill", "WinMaximize", "WinMinimize",
        "WinMove", "WinRestore", "WinWait", "WinWaitActive", "WinWaitClose",
    ];

    /// <summary>The built-in <c>A_</c> variables most scripts read.</summary>
    public static readonly IReadOnlyList<string> BuiltinVariables =
    [
        "A_AppData", "A_CaretX", "A_CaretY", "A_Clipboard", "A_ComputerName", "A_Cursor", "A_DD",
        "A_Desktop", "A_Hour", "A_Index", "A_IsAdmin", "A_LastError", "A_LoopField", "A_MM", "A_Min",
        "A_MyDocuments", "A_Now", "A_OSVersion", "A_PriorHotkey", "A_ProgramFiles", "A_ScreenHeight",
        "A_ScreenWidth", "A_ScriptDir", "A_ScriptName", "A_Sec", "A_Space", "A_Tab", "A_Temp",
        "A_ThisHotkey", "A_TickCount", "A_TimeIdle", "A_TimeSincePriorHotkey", "A_UserName",
        "A_WinDir", "A_WorkingDir", "A_YYYY",
    ];

    /// <summary>Whether <paramref name="c"/> belongs to an AutoHotkey v2 name: ASCII letters, digits, underscore, or any non-ASCII character.</summary>
    public static bool IsIdentifierChar(char c) => char.IsAsciiLetterOrDigit(c) || c == '_' || c > '\u007F';
}
