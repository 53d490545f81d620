namespace Input.Observer.Config.Core.Plugins;

/// <summary>Marketplace grant for one plugin.
/// Carries the product key so the UI can link to the store.
/// </summary>
public sealed record PluginProductInfo(
    string PluginId,
    bool   Licensed,
    bool   ClaimValid,
    uint   ProductId,
    string Key,
    PluginProductState State,
    int    TrialDaysLeft = 0);
