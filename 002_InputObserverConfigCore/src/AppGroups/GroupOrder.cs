using System.Collections.Generic;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.AppGroups;

/// <summary>
/// Pure ordering math for the app-group list.
/// </summary>
public static class GroupOrder
{
    /// <summary>
    /// The index of the sibling one keyboard step (<c>-1</c> = Ctrl+Up, <c>1</c> = Ctrl+Down) from
    /// <paramref name="group"/> within its own bucket — assignable groups move among
    /// assignables, ignore groups among ignore groups, jumping the other bucket's block where
    /// one sits between them. <c>-1</c> when <paramref name="group"/> is not in the list,
    /// global, or already first/last in its bucket.
    /// </summary>
    public static int MoveTarget(IList<ApplicationGroupModel> groups, ApplicationGroupModel group, int delta)
    {
        // IndexOf uses the list's equality, so the first matching entry is taken if the group
        // appears twice.
        int index = groups.IndexOf(group);
        if (index < 0 || group.IsGlobal)
            return -1;
        // The walk steps by delta until the list edge; a delta of 0 would never leave index, so
        // callers pass -1 or 1. Example: with [A, ignored X, B] and group A, delta 1 skips X and
        // returns 2.
        for (int i = index + delta; i >= 0 && i < groups.Count; i += delta)
        {
            // Global groups are never targets, and a group only swaps with one whose IsIgnored
            // matches its own.
            if (!groups[i].IsGlobal && groups[i].IsIgnored == group.IsIgnored)
                return i;
        }
        return -1;
    }
}
