using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// Where a gesture is pulled: one action in one group, described just enough for the "Used by" list.
/// <see cref="Conflict"/> is the picture the Conflicts page would give this trigger, or null when it has none.
/// </summary>
public sealed record GestureUsage(
    string ActionName,
    string GroupName,
    bool ActionEnabled,
    ApplicationGroupModel Group,
    ActionModel Action,
    TriggerIssue? Conflict = null)
{
    /// <summary>True when using this gesture means deciding a clash first.</summary>
    public bool HasConflict => Conflict is not null;
}
