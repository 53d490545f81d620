using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>Maps a script config's engine identifier to its editor language.</summary>
public static class ScriptEditorLanguages
{
    /// <summary>
    /// AutoHotkey is semantic; plugin-owned engines are plain text; other identifiers keep
    /// the Script fallback.
    /// </summary>
    public static ScriptEditorLanguage For(string engine) => engine switch
    {
        "ahk" => ScriptEditorLanguage.AutoHotkey,
        _ when ScriptEngines.IsPluginKey(engine) => ScriptEditorLanguage.Plain,
        _ => ScriptEditorLanguage.Script,
    };
}
