using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Conflicts
{
    /// <summary>
    /// One problem a trigger has against another action.
    /// </summary>
    public sealed record TriggerIssue(
        TriggerIssueKind Kind,
        ConflictSeverity Severity,
        TriggerModel Trigger,
        ActionModel? OtherAction = null,
        ApplicationGroupModel? OtherGroup = null,
        bool ThisActionWins = false,
        ExpansionPatternCheck PatternCheck = default,
        string? SharedForm = null,
        WheelDirection WheelDirection = WheelDirection.Up);
}
