/*
 * Pairs each plugin status filter value with its localized label, giving a selection control the
 * choices for filtering plugins.
 */
using System.Collections.Generic;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Plugins;

internal static class PluginsViewOptions
{
    /// <summary>
    /// Expression-bodied, so every read builds a new array and rereads the label strings; entries
    /// appear in the order listed, starting with All.
    /// </summary>
    public static IReadOnlyList<LabeledOption<PluginStatusFilter>> StatusFilterOptions
        => new LabeledOption<PluginStatusFilter>[]
        {
            new(PluginStatusFilter.All, Strings.PluginsFilterAllOption),
            new(PluginStatusFilter.Healthy, Strings.PluginsFilterHealthyOption),
            new(PluginStatusFilter.NeedsAttention, Strings.PluginsFilterAttentionOption),
            new(PluginStatusFilter.Disabled, Strings.PluginsFilterDisabledOption),
        };
}
