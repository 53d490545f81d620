namespace Input.Observer.Config.Core.Profiles;

/// <summary>
/// What deleting one profile would do: the groups and actions restricted to it alone (they become
/// unrestricted), how many other restriction lists merely lose it, and whether it is the active one.
/// </summary>
public sealed record ProfileDeleteImpact(
    IReadOnlyList<string> Groups,
    IReadOnlyList<ProfileImpactAction> Actions,
    int OtherReferences,
    bool IsActive)
{
    /// <summary>Whether any group or action would lose its only profile restriction.</summary>
    public bool LeavesAnythingUnrestricted => Groups.Count > 0 || Actions.Count > 0;
}
