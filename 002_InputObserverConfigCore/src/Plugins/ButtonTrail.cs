namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// How a button's trail is drawn.
/// </summary>
public enum ButtonTrail
{
    /// <summary>
    /// Inherit is zero and so the default trail.
    /// </summary>
    Inherit,
    Classic,
    /// <summary>No trail.</summary>
    None,
    Style,
}
