using System.Collections.Generic;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Actions;

/// <summary>One row in a plugin/value pickerlist — an index plus its display name.</summary>
public sealed record PluginEventValueRow(int Index, string Name);

/// <summary>
/// Derives the human rows for a trigger — its summary, detail, tags,
/// qualifiers and keycaps.
/// </summary>
public interface ITriggerDescriber
{
    /// <summary>
    /// Both Summary and Detail take the document, so the text can use data beyond the trigger
    /// itself.
    /// </summary>
    string Summary(TriggerModel trigger, ConfigDocument document);
    string Detail(TriggerModel trigger, ConfigDocument document);

    /// <summary>"Other conditions" tags.</summary>
    IReadOnlyList<string> AdvancedTags(TriggerModel trigger);

    /// <summary>The trigger's qualifiers; none by default.</summary>
    IReadOnlyList<string> Qualifiers(TriggerModel trigger) => [];

    /// <summary>The trigger's keycaps; none by default.</summary>
    IReadOnlyList<TriggerKeycap> Keycaps(TriggerModel trigger) => [];
}
