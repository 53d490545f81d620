using System.Collections.ObjectModel;

namespace Input.Observer.Config.Core.Steps;

/// <summary>Mutates an ObservableCollection only for valid, non-no-op ranges.</summary>
public static class StepReorder
{
    public static bool TryMove<T>(ObservableCollection<T> steps, int from, int to)
    {
        // Same-index moves are rejected so a no-op never raises a change notification.
        if (from < 0 || from >= steps.Count || to < 0 || to >= steps.Count || from == to) return false;
        steps.Move(from, to);
        return true;
    }

    public static bool TryShiftRange<T>(ObservableCollection<T> steps, int start, int count, int delta)
    {
        int end = start + count - 1;
        if (count < 1 || start < 0 || end >= steps.Count || delta is not (-1 or 1)) return false;
        // A one-step shift moves the single neighbour across the range. For a range at 2..4 with
        // delta +1, the item at 5 moves to 2.
        return delta > 0
            ? end < steps.Count - 1 && TryMove(steps, end + 1, start)
            : start > 0 && TryMove(steps, start - 1, end);
    }

    /// <summary>Moves a contiguous range so its first item lands directly at <paramref name="slot"/>. Returns false for interior no-ops or invalid bounds.</summary>
    public static bool TryMoveRange<T>(ObservableCollection<T> steps, int start, int count, int slot)
    {
        int end = start + count - 1;
        // A slot from start to end+1 would leave the range where it is. A slot equal to Count
        // means appending at the end.
        if (count < 1 || start < 0 || end >= steps.Count || slot < 0 || slot > steps.Count || (slot >= start && slot <= end + 1)) return false;
        for (int i = 0; i < count; i++)
        {
            // Moving up, each item goes to slot+i. Moving down, the item at start is taken each
            // time, because every removal shifts the rest left. Order is kept either way.
            if (slot < start) steps.Move(start + i, slot + i);
            else steps.Move(start, slot - 1);
        }
        return true;
    }

    /// <summary>Computes a surviving selection after a valid <see cref="TryMove{T}"/>.</summary>
    public static int SelectionAfterMove(int selected, int from, int to)
    {
        if (selected == from) return to;
        // If an item from before the selection moves to it or past it, the selection shifts down
        // by one. For example, with from 1, to 4 and selected 3, the result is 2.
        if (from < selected && to >= selected) return selected - 1;
        if (from > selected && to <= selected) return selected + 1;
        return selected;
    }
}
