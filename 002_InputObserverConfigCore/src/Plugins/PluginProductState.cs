namespace Input.Observer.Config.Core.Plugins;

/// <summary>What this computer holds of a product a plugin offers.</summary>
public enum PluginProductState
{
    /// <summary>
    /// Zero is Locked, so an unset state reads as not owned.
    /// </summary>
    Locked = 0,
    Owned = 1,
    Trial = 2,
}
