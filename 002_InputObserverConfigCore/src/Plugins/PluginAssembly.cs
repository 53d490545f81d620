using System.Collections.Generic;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// An add attempt's outcome paired with the opaque identity of the added plugin
/// and, for a collision, the incoming plugin's own colliding type names.
/// </summary>
public sealed record PluginAddResult(
    PluginAddOutcome Outcome,
    string? NewPluginId = null,
    IReadOnlyList<string>? CollidingPluginNames = null)
{
    /// <summary>The incoming plugin's colliding type names, blocking an add.</summary>
    public IReadOnlyList<string> Colliding => CollidingPluginNames ?? [];
}

/// <summary>
/// An install or update's outcome paired with the identifiers of the styles
/// installed.
/// </summary>
public sealed record StylePurchaseResult(
    StylePurchaseOutcome Outcome,
    IReadOnlyList<uint> StyleIds)
{
    /// <summary>
    /// A style file's ceiling, in bytes.
    /// </summary>
    public const int MaxFileBytes = 1304;
}
