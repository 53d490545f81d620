using System.Collections.Generic;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// A bounded window into the plugin catalog.
/// </summary>
/// <param name="Outcome">Success or the failure kind.</param>
/// <param name="TotalEntries">The full catalog's entry count.</param>
/// <param name="FirstEntry">The requested window's starting entry.</param>
/// <param name="Entries">The entries in catalog order.</param>
public sealed record PluginCatalogPage(
    PluginCatalogOutcome Outcome,
    int TotalEntries = 0,
    int FirstEntry = 0,
    IReadOnlyList<BuiltinInfo>? Entries = null)
{
    /// <summary>The entries, empty when there are none.</summary>
    public IReadOnlyList<BuiltinInfo> Builtins => Entries ?? [];
}

/// <summary>
/// One name a plugin event's payload defines, with its value kind.
/// </summary>
/// <param name="Name">The payload field name.</param>
/// <param name="Kind">The value kind the field carries.</param>
public sealed record PluginEventValueInfo(string Name, ParameterValueKind Kind);

/// <summary>
/// One plugin event type a plugin signals, as the catalog defines it.
/// </summary>
/// <param name="Key">The event's key.</param>
/// <param name="DisplayName">The event's name.</param>
/// <param name="Description">The event's one-line description.</param>
/// <param name="Values">The payload fields, in catalog order.</param>
public sealed record PluginEventInfo(
    string Key,
    string DisplayName,
    string Description,
    IReadOnlyList<PluginEventValueInfo> Values);

/// <summary>
/// A bounded window into the event catalog, in catalog order.
/// </summary>
/// <param name="Outcome">Success or the failure kind.</param>
/// <param name="TotalEntries">The total entry count.</param>
/// <param name="FirstEntry">The requested window's starting entry.</param>
/// <param name="Entries">The entries in catalog order.</param>
public sealed record PluginEventPage(
    PluginCatalogOutcome Outcome,
    int TotalEntries = 0,
    int FirstEntry = 0,
    IReadOnlyList<PluginEventInfo>? Entries = null)
{
    /// <summary>The entries, empty when there are none.</summary>
    public IReadOnlyList<PluginEventInfo> Events => Entries ?? [];
}
