using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>
///     The reads about the running plugins and the commands that change one: which plugin renders the visual, the
///     presentation mode, and add/remove/enable/relaunch. Most take a moment (they talk to the tray); each has a
///     timeout and returns <see langword="null" /> or <see langword="false" /> on trouble.
/// </summary>
public interface IPluginService
{
    /// <summary>The plugin list: what each can do, where it needs to restart, which plugin renders the visual.</summary>
    /// <param name="cancellationToken">Aborts the wait.</param>
    /// <returns>The list, or <see langword="null" /> if it could not be read.</returns>
    Task<PluginList?> ListAsync(CancellationToken cancellationToken = default);

    /// <summary>Sets the presentation mode of a capability in the tray's own settings file.</summary>
    /// <param name="capability">Which capability.</param>
    /// <param name="mode">The new mode, owned by the tray or by the plugin.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> SetModeAsync(PluginCapability capability, PresentationOwner mode, CancellationToken cancellationToken = default);

    /// <summary>Sets which plugin draws the visual; the other steps aside from the next restart.</summary>
    /// <param name="pluginId">The plugin to keep, or empty to keep none.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> SetRendererAsync(string pluginId, CancellationToken cancellationToken = default);

    /// <summary>Adds a plugin from an .exe and has it started.</summary>
    /// <param name="exePath">The executable.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<PluginAddResult> AddAsync(string exePath, CancellationToken cancellationToken = default);

    /// <summary>Stops a plugin and removes it from the list.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> RemoveAsync(string pluginId, CancellationToken cancellationToken = default);

    /// <summary>Enables or disables a plugin the same way.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="enabled">What to set.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> SetEnabledAsync(string pluginId, bool enabled, CancellationToken cancellationToken = default);

    /// <summary>Starts a stopped plugin again without a tray restart.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> RetryAsync(string pluginId, CancellationToken cancellationToken = default);

    /// <summary>Opens a plugin's own settings program next to the executable.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> OpenSettingsAsync(string pluginId, CancellationToken cancellationToken = default);

    /// <summary>Allows one command-style plugin to ask the engine to start or stop observing for it.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="allow">What to set.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> SetAllowEngineCallbacksAsync(string pluginId, bool allow, CancellationToken cancellationToken = default);

    /// <summary>Fetches one page of a plugin's vocabulary for the script editor, asking again if the language changed.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="culture">The language asked for; "" is US English.</param>
    /// <param name="firstEntry">The first entry wanted.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<PluginCatalogPage> GetCatalogPageAsync(string pluginId, string culture, int firstEntry, CancellationToken cancellationToken = default);

    /// <summary>Puts a previewable plugin on screen at once, in its own window on the desktop it sits on.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<PluginPreviewStartOutcome> StartPreviewAsync(string pluginId, CancellationToken cancellationToken = default);

    /// <summary>Puts one style of a plugin on screen at once, the way a chosen gesture would show it.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="styleId">The style.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<PluginPreviewStartOutcome> StartStylePreviewAsync(string pluginId, uint styleId, CancellationToken cancellationToken = default);

    /// <summary>Plays a style in the region the trail editor asked about, the trail, the hint, the message or all three.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="styleId">The style.</param>
    /// <param name="region">The work-area pixels the demo plays over.</param>
    /// <param name="parts">Which parts play; any mix (see <see cref="StyleDemoParts" />).</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<PluginPreviewStartOutcome> StartStyleDemoAsync(string pluginId, uint styleId, PixelRect region, StyleDemoParts parts = StyleDemoParts.Trail, CancellationToken cancellationToken = default);

    /// <summary>Reads or writes one of a plugin's own settings: its sections, what the plugin already saved, or a change the plugin validates and applies.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="request">What to read or change; <paramref name="request" />.<c>Section</c> is ignored by <see cref="SettingsOp.ListSections" />.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<HostedSettingsReply> SettingsAsync(string pluginId, HostedSettingsRequest request, CancellationToken cancellationToken = default);

    /// <summary>Takes the current Test off screen and puts the preview window away.</summary>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> StopPreviewAsync(CancellationToken cancellationToken = default);

    /// <summary>Fetches one page of one plugin's style list, the style id each expects back on <see cref="SetStyleAsync" />.</summary>
    /// <param name="pluginId">The plugin.</param>
    /// <param name="firstEntry">The first row wanted.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<StyleListPage> GetStylesPageAsync(string pluginId, int firstEntry, CancellationToken cancellationToken = default);

    /// <summary>Names a style as the global one, so every trail that draws with that plugin uses it from now on.</summary>
    /// <param name="pluginId">The plugin; empty names the appearance's own style.</param>
    /// <param name="styleId">The style; <see cref="StyleIds.None" /> turns the global style off.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> SetStyleAsync(string pluginId, uint styleId, CancellationToken cancellationToken = default);

    /// <summary>The styles a button's trail could use: everything every running style-capable plugin offers.</summary>
    /// <param name="pluginId">A plugin to ask instead of every running one; empty asks them all.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<TrailChoices> GetTrailChoicesAsync(string pluginId, CancellationToken cancellationToken = default);

    /// <summary>Sets one button's trail, the style-chooser pick the way it is phrased in the group file.</summary>
    /// <param name="button">The button.</param>
    /// <param name="trail">Whether it draws, and which style (or the same shuffle group the cycle uses).</param>
    /// <param name="pluginId">The style's plugin, stored by name so the choice survives the plugin's moving.</param>
    /// <param name="styleId">The style.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> SetButtonStyleAsync(MouseButton button, ButtonTrail trail, string pluginId = "", uint styleId = 0u, CancellationToken cancellationToken = default);

    /// <summary>Sets which styles the per-button shuffle picks from (every style the list knows when the list is empty).</summary>
    /// <param name="pluginId">The plugin the picks belong to; also drops its old pick when another plugin's pick replaces it.</param>
    /// <param name="styleIds">The styles, empty means all of them.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<bool> SetShuffleStylesAsync(string pluginId, IReadOnlyList<uint> styleIds, CancellationToken cancellationToken = default);

    /// <summary>Records a style pack bought from the seller's license page into the store the plugin checks.</summary>
    /// <param name="bytes">The license bytes the seller gave.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<StylePurchaseResult> AddStylePurchaseAsync(byte[] bytes, CancellationToken cancellationToken = default);

    /// <summary>Fetches the clicks one plugin has counted since, in the plugin's own order.</summary>
    /// <param name="pluginId">The plugin's id, the key the list is keyed by.</param>
    /// <param name="culture">The language asked for; "" is the plugin's own.</param>
    /// <param name="firstEntry">The zero-based index of the first entry wanted.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<PluginEventPage> GetEventsPageAsync(string pluginId, string culture, int firstEntry, CancellationToken cancellationToken = default);

    /// <summary>Asks what the installed plugins have on offer and what this computer holds of it (drops back to empty after a few seconds).</summary>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<IReadOnlyList<PluginProductInfo>> GetProductsAsync(CancellationToken cancellationToken = default);

    /// <summary>Records a feature purchased from the publisher's page into that plugin's own store.</summary>
    /// <param name="bytes">The purchase file bytes, passed through exactly as downloaded.</param>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<PurchaseResult> AddPurchaseAsync(byte[] bytes, CancellationToken cancellationToken = default);

    /// <summary>The installed plugin whose preview platform is currently switched on, or null when none is.</summary>
    /// <param name="cancellationToken">Aborts the wait.</param>
    Task<string?> GetPreviewPluginIdAsync(CancellationToken cancellationToken = default);
}
