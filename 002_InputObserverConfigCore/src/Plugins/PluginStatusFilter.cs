namespace Input.Observer.Config.Core.Plugins;

/// <summary>Which plugins the list shows.</summary>
public enum PluginStatusFilter
{
    /// <summary>
    /// A filter for the list, not a status; NeedsAttention groups several statuses.
    /// </summary>
    All = 0,
    Healthy = 1,
    NeedsAttention = 2,
    Disabled = 3,
}
