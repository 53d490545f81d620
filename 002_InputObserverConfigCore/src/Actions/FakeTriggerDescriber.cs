using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Actions;

/// <summary>
/// An <see cref="ITriggerDescriber"/> without localized texts, for tests and for running the core
/// without the app: a trigger is summed up by its own data — gesture name, key combination,
/// pattern or plugin event.
/// </summary>
public sealed class FakeTriggerDescriber : ITriggerDescriber
{
    public string Summary(TriggerModel trigger, ConfigDocument document) => trigger.Kind switch
    {
        TriggerKind.Gesture or TriggerKind.Wheel =>
            document.Gestures.FirstOrDefault(g => g.Id == trigger.GestureId)?.Name ?? trigger.GestureId,
        TriggerKind.Hotkey => KeyComboGrammar.TryFormat(trigger.Modifiers, (int)trigger.VirtualKey, out var combo, true)
            ? combo : string.Empty,
        TriggerKind.PluginEvent => trigger.PluginEventSource + "." + trigger.PluginEventName,
        TriggerKind.Expansion => trigger.Pattern,
        _ => trigger.Kind.ToString(),
    };

    public string Detail(TriggerModel trigger, ConfigDocument document) => string.Empty;

    public IReadOnlyList<string> AdvancedTags(TriggerModel trigger) => [];
}
