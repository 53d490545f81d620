namespace Input.Observer.Config.Core.Lists;

/// <summary>
/// The kind of input a monitoring list line came from.
/// </summary>
public enum TriggerLineSource
{
    /// <summary>Detected on the mouse path.</summary>
    Mouse,

    /// <summary>A key press.</summary>
    Keyboard,

    /// <summary>Typed text.</summary>
    TypedText,

    /// <summary>A plugin event.</summary>
    PluginEvent,
}
