using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Model;

/// <summary>
/// Configuration for an event that can arrive but isn't tied to a particular app or
/// window — mouse buttons and the wheel, platform notifications, and the app
/// finishing.
/// </summary>
public partial class GlobalEventModel(GlobalEventKind kind) : ObservableObject, IConfigNode
{
    /// <summary>Whether the configured action runs at all.</summary>
    [ObservableProperty] private bool _enabled;

    /// <summary>
    /// Whether the handler stops delivery of the event. Ignored where
    /// <see cref="GlobalEventKinds.IsConsumable"/> is false.
    /// </summary>
    [ObservableProperty] private bool _consumeEvent;

    /// <summary>
    /// The wait, in milliseconds, before another wheel event is let through again.
    /// </summary>
    [ObservableProperty] private uint _wheelThrottleMs;

    /// <summary>The script run for this event.</summary>
    public ActionScriptModel Script { get; } = new();

    /// <summary>Which event this configures — fixed for the object's life.</summary>
    public GlobalEventKind Kind { get; } = kind;

    /// <summary>
    /// Exposing Script lets change tracking reach edits made inside the script. Kind, Enabled,
    /// ConsumeEvent and WheelThrottleMs belong to this object itself, so they need no child entry.
    /// </summary>
    public IEnumerable<object> ChildNodes => [Script];
}
