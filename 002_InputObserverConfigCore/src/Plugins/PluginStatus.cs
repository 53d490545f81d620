namespace Input.Observer.Config.Core.Plugins;

/// <summary>How a plugin is doing.</summary>
public enum PluginStatus
{
    /// <summary>
    /// NotResponding and AutoDisabled are states the list can show apart from a plain Disabled.
    /// </summary>
    Healthy = 0,
    NotResponding = 1,
    Disabled = 2,
    AutoDisabled = 3,
    Starting = 4,
    Stopped = 5,
    NotInUse = 6,
}
