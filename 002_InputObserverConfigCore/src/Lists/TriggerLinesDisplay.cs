namespace Input.Observer.Config.Core.Lists;

/// <summary>One keycap of a trigger line: a short <c>Label</c> and its <c>FullName</c>.</summary>
public sealed record TriggerKeycap(string Label, string FullName);

/// <summary>
/// Presentation of one trigger's summary line: its source, text, keycaps, whether it
/// qualifies, and how many further entries are not shown.
/// </summary>
public sealed record ObjectListTriggerLine(
    TriggerLineSource Source,
    string Text,
    IReadOnlyList<TriggerKeycap> Keys,
    bool Qualifies,
    int MoreCount = 0);
