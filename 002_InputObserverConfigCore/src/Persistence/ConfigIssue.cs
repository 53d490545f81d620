using System;
using System.Collections.Generic;

namespace Input.Observer.Config.Core.Persistence;

/// <summary>
/// a silent repair or advisory finding. Section + Code together are stable identifiers; everything else is a locator
/// the parser fills in depending on the context.
/// </summary>
/// <param name="Code">Stable enum code.</param>
/// <param name="Section">Ruleset / Tools — which section the issue was raised from.</param>
/// <param name="GroupId">Group id.</param>
/// <param name="ItemId">Item id.</param>
/// <param name="Key">Setting key on the item.</param>
/// <param name="Value">Setting value.</param>
/// <param name="OtherGroupId">For duplicates: the earlier group's id.</param>
/// <param name="OtherId">For duplicates: the earlier item's id.</param>
public sealed record ConfigIssue(
    ConfigIssueCode Code,
    ConfigIssueSection Section,
    string GroupId = "",
    string ItemId = "",
    string Key = "",
    string Value = "",
    string OtherGroupId = "",
    string OtherId = "")
{
    /// Codes 1..99 are silent repairs; 100+ are advisories.
    public bool IsRepair { get => (ushort)Code < 100; }
}

/// <summary>
/// Aggregate report of repairs and advisories.
/// </summary>
/// <param name="Repairs">Silent repairs.</param>
/// <param name="Advisories">Advisories.</param>
/// <param name="Truncated">True if at least one issue was dropped from either list.</param>
public sealed record ConfigIssueReport(
    IReadOnlyList<ConfigIssue> Repairs,
    IReadOnlyList<ConfigIssue> Advisories,
    bool Truncated = false)
{
    /// <summary>
    /// Shared instance backed by empty arrays; Truncated stays false, so an empty report never
    /// claims dropped issues.
    /// </summary>
    public static ConfigIssueReport Empty { get; } = new(Array.Empty<ConfigIssue>(), Array.Empty<ConfigIssue>());
    /// <summary>
    /// Looks only at the two lists, so a report with both lists empty but Truncated set still
    /// counts as empty.
    /// </summary>
    public bool IsEmpty { get => Repairs.Count == 0 && Advisories.Count == 0; }
}

/// <summary>
/// One row in the failures pane: a human label plus a description and the underlying <see cref="ConfigIssue"/>.
/// </summary>
public sealed record ConfigIssueLine(string Where, string What, ConfigIssue Issue)
{
    /// <summary>
    /// Forwards to the wrapped issue, so a line is a repair exactly when its ConfigIssue's code is
    /// below 100.
    /// </summary>
    public bool IsRepair { get => Issue.IsRepair; }
}
