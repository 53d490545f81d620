namespace Input.Observer.Config.Core.Plugins;

/// <summary>What asking a plugin for its vocabulary came to.</summary>
public enum PluginCatalogOutcome
{
    /// <summary>
    /// Only Ok carries a usable catalog page; the other values leave the page empty.
    /// </summary>
    Ok = 0,
    UnknownPlugin = 1,
    Unavailable = 2,
    Failed = 3,
}
