namespace Input.Observer.Config.Core.Plugins;

/// <summary>The viewer's plugin list plus the presentation cluster configuration (ADR 0032 excepted settings, ADR 0040). Empty <paramref name="RendererId" /> means no renderer.
/// <paramref name="Modes" />: who presents each capability.</summary>
public sealed record PluginList(IReadOnlyList<PluginInfo> Plugins, string RendererId, PresentationModes Modes)
{
    /// <summary>
    /// Null both when no renderer is chosen and when the chosen id names no listed plugin.
    /// </summary>
    public PluginInfo? Renderer => RendererId.Length == 0 ? null : Plugins.FirstOrDefault(p => p.Id == RendererId);
}
