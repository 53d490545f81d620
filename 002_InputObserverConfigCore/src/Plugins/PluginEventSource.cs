using System.Collections.Generic;
using System.Linq;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>A plugin's supported events, grouped under its display name and prefix.</summary>
public sealed record PluginEventSource(
    string PluginId,
    string DisplayName,
    string Prefix,
    IReadOnlyList<PluginEventInfo> Events)
{
    /// <summary>Finds a supported event's description by its script-event name, or returns a null reference if none exists</summary>
    public PluginEventInfo? Find(string key) => Events.FirstOrDefault(e => string.Equals(e.Key, key, System.StringComparison.Ordinal));
}
