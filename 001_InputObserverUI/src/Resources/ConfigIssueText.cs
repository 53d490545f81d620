/*
 * Turns config-load issue keys, global-event kind tokens and hotkeys into display text for the UI
 * culture. When there is no translation or the kind is unknown, it falls back to the raw key or
 * token. Hotkey text comes from the same builder that the key-capture control uses.
 */
using System.Globalization;
using System.Resources;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.GlobalEvents;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Resources;

/// <summary>
/// Looks load-failure messages up by their keys, in the UI culture, falling back to the key itself.
/// </summary>
public sealed class ConfigIssueText : IConfigIssueText
{
    private static readonly ResourceManager Resources = new("Input.Observer.UI.Resources.Strings", typeof(Strings).Assembly);
    private readonly GlobalEventTextProvider _events = new();

    public string Get(string key)
    {
        string? text = Resources.GetString($"ConfigIssue{key}", CultureInfo.CurrentUICulture);
        return text?.Length > 0 ? text : key;
    }

    public string GlobalEventTitle(string kindToken)
        => ConfigTomlCodec.ParseGlobalEventKind(kindToken) is { } kind ? _events.Title(kind) : kindToken;

    public string Hotkey(ModifierKey modifiers, uint virtualKey)
        => KeyComboCapture.BuildDisplayText(modifiers, (int)virtualKey);
}
