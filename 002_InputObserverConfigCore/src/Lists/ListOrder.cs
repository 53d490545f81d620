using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Input.Observer.Config.Core.Lists;

public static class ListOrder
{
    // Enabled rows first, each half alphabetical — the same rule across every list.
    public static IEnumerable<T> EnabledThenByName<T>(
        IEnumerable<T> source,
        Func<T, bool> isEnabled,
        Func<T, string> name
    ) => source.OrderBy(x => !isEnabled(x)).ThenBy(name, StringComparer.CurrentCultureIgnoreCase);

    // Named categories first, alphabetical, uncategorised rows last; by name within each.
    public static IEnumerable<T> CategoryThenName<T>(
        IEnumerable<T> source,
        Func<T, string> category,
        Func<T, string> name
    ) =>
        source
            .OrderBy(x => category(x).Length == 0 ? 1 : 0)
            .ThenBy(category, StringComparer.CurrentCultureIgnoreCase)
            .ThenBy(name, StringComparer.CurrentCultureIgnoreCase);

    // Keeps an existing collection's category set in step with the desired one, in
    // place — pickers keyed to it resolve their selection again instead of holding
    // a value that has left the collection.
    public static void SyncCategories(
        ObservableCollection<string> target,
        IEnumerable<string> categories
    )
    {
        // Empty categories are dropped. Of names differing only in case, the first one met is
        // kept.
        var desired = categories
            .Where(c => c.Length > 0)
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .OrderBy(c => c, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        for (var i = target.Count - 1; i >= 0; i--)
            if (!desired.Contains(target[i]))
                target.RemoveAt(i);
        for (var i = 0; i < desired.Count; i++)
        {
            // Entries left in target are already in desired order, so inserting at each mismatch
            // rebuilds the sequence without any moves.
            if (i >= target.Count || target[i] != desired[i])
                target.Insert(i, desired[i]);
        }
    }

    // Brings `target` to the same items in the same order as `desired` with the fewest
    // structural changes, so an observable collection raises only the removals,
    // insertions and moves that are real and a bound picker keeps its selection.
    public static bool Reconcile<T>(ObservableCollection<T> target, IReadOnlyList<T> desired)
        where T : class
    {
        var changed = false;
        // Matching is by reference, so two equal but distinct objects count as different items.
        // Duplicates in desired are not supported.
        var keep = new HashSet<T>(desired, ReferenceEqualityComparer.Instance);
        for (var i = target.Count - 1; i >= 0; i--)
        {
            // Removes from the end so the indexes still to be visited do not shift.
            if (!keep.Contains(target[i]))
            {
                target.RemoveAt(i);
                changed = true;
            }
        }
        for (var i = 0; i < desired.Count; i++)
        {
            // The search starts at i because positions before i already hold desired items. The
            // item is either found later and moved up, or it is absent and inserted.
            var at = IndexOfReference(target, desired[i], i);
            if (at < 0)
            {
                target.Insert(i, desired[i]);
                changed = true;
            }
            else if (at != i)
            {
                target.Move(at, i);
                changed = true;
            }
        }
        return changed;
    }

    static int IndexOfReference<T>(IList<T> list, T item, int start)
        where T : class
    {
        for (var i = start; i < list.Count; i++)
            if (ReferenceEquals(list[i], item))
                return i;
        return -1;
    }
}
