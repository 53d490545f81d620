namespace Input.Observer.Config.Core.TextExpansion;

/// <summary>What a text expansion puts in.</summary>
public enum ExpansionType
{
    /// <summary>
    /// Text is zero; Steps, Script and AutoHotkey run code rather than put in text.
    /// </summary>
    Text = 0,
    TextClipboard = 1,
    Rtf = 2,
    Html = 3,
    Steps = 4,
    Script = 5,
    AutoHotkey = 6,
}
