using System;
using System.Collections.Generic;

namespace Input.Observer.Config.Core.Persistence;

/// Which section the issue was raised against.
public enum ConfigIssueSection : byte
{
    Rulesets,
    Tools,
}

/// <summary>
/// Stable codes for the config's silent self-repairs and advisories. Codes 1..99 are REPAIRS; 100+ are ADVISORIES.
/// </summary>
public enum ConfigIssueCode : ushort
{
    /// <summary>
    /// Values are persisted as stable codes; renumbering or moving a code across 100 flips whether
    /// it is treated as a repair.
    /// </summary>
    DuplicateId = 1,

    DeadBindingDevice = 2,

    DeadGroupAutoRemoved = 3,

    DuplicateConstant = 4,

    ConstantSectionClash = 5,

    /// <summary>
    /// First advisory code; IsRepair tests Code &lt; 100, so every code from here up is an
    /// advisory.
    /// </summary>
    ActionBroken = 100,

    UnknownDeviceId = 101,

    SyncDeviceInNonSyncGroup = 102,

    ActionSaturated = 103,

    UnknownConstant = 104,

    AutoloadFileMissing = 105,

    UnusualActionPairing = 106,

    BundledDefaultRulesetCorrupt = 107,

    DisabledRulesetSkipped = 108,

    ConstantFalseCondition = 109,

    ModifierUnderInference = 110,

    BreakWithoutClose = 111,

    AutoloadUnknownTool = 112,

    NodeOnIgnored = 113,

    PhaseEmptyAfterSanitise = 114,

    NodeToolUnresolved = 115,

    NodeActionCardUnsupported = 116,

    /// <summary>
    /// New advisories take the next free number above this one; new repairs must stay between 6 and
    /// 99.
    /// </summary>
    ForegroundSelectionUnavailable = 117,
}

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
