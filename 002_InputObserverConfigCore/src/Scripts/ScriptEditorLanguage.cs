namespace Input.Observer.Config.Core.Scripts;

/// <summary>The language the editor highlights.</summary>
public enum ScriptEditorLanguage
{
    /// <summary>
    /// Plain gets no syntax highlighting.
    /// </summary>
    Script = 0,
    AutoHotkey = 1,
    Plain = 2,
}
