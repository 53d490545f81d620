using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Lists;

/// <summary>
/// The grouped layout the object list displays: each run of items sharing a non-empty group
/// gets one non-selectable header ahead of it (with the run's item count), optionally nested
/// under an outer header. Items and headers interleave in one sequence so
/// one x:Bind DataTemplateSelector materialises both. Empty-group items flow ungrouped, no header.
/// Pure app logic — unit-tested without XAML.
/// </summary>
public static class ObjectListLayout
{
    /// <summary>
    /// Builds the display sequence (optionally client-filtered by <paramref name="filter"/>). A filter hit header is
    /// never collapse-hidden (its group is expanded by construction for that moment).
    /// </summary>
    public static Result Build(IEnumerable<ObjectListItem> items, string filter, CollapsedSectionSet collapse)
    {
        // Headers and items go into one untyped list so a single template selector can tell them
        // apart by type.
        List<object> entries = new List<object>();
        List<ObjectListItem> visible = items.Where(i => ObjectListFilter.Matches(i, filter)).ToList();
        // Any non-blank filter counts as searching; while searching, no header is collapsed or
        // toggleable, so every match stays visible.
        bool filtering = !string.IsNullOrWhiteSpace(filter);
        // Indentation of inner headers is decided once over the filtered items, so if any visible
        // item has an outer header, every inner header is indented, including those in runs
        // without one.
        bool hasOuter = visible.Any(static i => i.OuterHeader.Length > 0);

        // Outer (page) runs: one above the inner group, shown once per shared run — the namespace
        // lens's HID-page level over its uniform device-name Model/Linear sections.
        int outerStart = 0;

        while (outerStart < visible.Count)
        {
            // Runs are contiguous only. If two outer groups share a key but are split by other
            // items, each gets its own header, so callers must pre-sort for one header per group.
            int outerEnd = RunEnd(visible, outerStart, visible.Count, OuterRun);
            bool outerCollapsed = false;

            if (visible[outerStart].OuterHeader.Length > 0)
            {
                string outerKey = visible[outerStart].OuterHeaderKey;
                // A group is collapsible only if a collapse set was supplied and the run has a
                // non-empty key; a group with header text but no key always shows expanded.
                bool outerToggle = collapse != null && outerKey.Length > 0;
                outerCollapsed = outerToggle && !filtering && collapse.IsCollapsed(outerKey);
                // entries.Count == 0 marks only the first header emitted, whether it is an outer
                // or an inner one.
                entries.Add(new ObjectListHeader(
                    visible[outerStart].OuterHeader,
                    entries.Count == 0,
                    Level: 0,
                    Key: outerKey,
                    Count: outerEnd - outerStart,
                    IsCollapsed: outerCollapsed,
                    CanToggle: outerToggle && !filtering));
            }

            int index = outerStart;

            while (index < outerEnd)
            {
                // The inner scan stops at outerEnd, so an inner group never spans two outer runs
                // even when the keys match.
                int runEnd = RunEnd(visible, index, outerEnd, InnerRun);

                // A collapsed outer run hides its inner sections wholesale (the page header
                // stays, like an inner one).
                if (outerCollapsed)
                {
                    // Skipping whole inner runs here means no inner header or item is emitted
                    // under a collapsed outer header.
                    index = runEnd;

                    continue;
                }

                bool collapsed = false;

                if (visible[index].GroupHeader.Length > 0)
                {
                    string groupKey = visible[index].GroupHeaderKey;
                    bool toggle = collapse != null && groupKey.Length > 0;
                    collapsed = toggle && !filtering && collapse.IsCollapsed(groupKey);
                    entries.Add(new ObjectListHeader(
                        visible[index].GroupHeader,
                        entries.Count == 0,
                        Level: 1,
                        Key: groupKey,
                        Count: runEnd - index,
                        IsCollapsed: collapsed,
                        CanToggle: toggle && !filtering,
                        IsIndented: hasOuter));
                }

                if (!collapsed)
                {
                    for (int k = index; k < runEnd; k++)
                    {
                        entries.Add(visible[k]);
                    }
                }

                index = runEnd;
            }

            outerStart = outerEnd;
        }

        // Visible counts filtered items even when collapsing hides them, so the badge number can
        // exceed the item entries actually emitted.
        return new Result(entries, visible.Count);
    }

    private static string OuterRun(ObjectListItem item)
    {
        // The key takes priority over the header text for grouping, so neighbours with equal text
        // but different keys form separate runs.
        return item.OuterHeaderKey.Length > 0 ? item.OuterHeaderKey : item.OuterHeader;
    }

    private static string InnerRun(ObjectListItem item)
    {
        return item.GroupHeaderKey.Length > 0 ? item.GroupHeaderKey : item.GroupHeader;
    }

    /// <summary>Exclusive end of the run starting at <paramref name="start"/> that shares its
    /// <paramref name="run"/> key (the shared contiguous-run scan the outer and inner levels reuse).</summary>
    private static int RunEnd(List<ObjectListItem> items, int start, int limit, Func<ObjectListItem, string> run)
    {
        // The first item's key defines the run, and matching is ordinal, so keys that differ only
        // by case split into separate runs.
        string key = run(items[start]);

        // Starting one past start guarantees progress: every run holds at least one item, even if
        // its key is empty.
        int end = start + 1;

        while (end < limit && string.Equals(run(items[end]), key, StringComparison.Ordinal))
        {
            end++;
        }

        return end;
    }

    /// <summary>
    /// Display <paramref name="Entries"/> (headers and items in order) and
    /// <paramref name="Visible"/>, the visible-item count (the count badge number).
    /// </summary>
    public sealed record Result(IReadOnlyList<object> Entries, int Visible);
}

/// <summary>
/// One non-selectable section header of the object list. <see cref="Key"/>/<see cref="CanToggle"/>
/// (the namespace lens): the run's collapse identity (empty = not collapsible) — tapping toggles
/// and persists it; a filtered list shows headers non-interactive but never writes the JSON.
/// </summary>
public sealed record ObjectListHeader(
    string Text,
    bool IsFirst,
    int Level = 1,
    string Key = "",
    int Count = 0,
    bool IsCollapsed = false,
    bool CanToggle = false,
    bool IsIndented = false)
{
    /// <summary>Whether the section's items are shown (a collapsed header has hidden its run).</summary>
    public bool IsExpanded => !IsCollapsed;

    /// <summary>Whether this is a top-level (outer) header.</summary>
    public bool IsOuter => Level == 0;

    /// <summary>The run's item count rendered for the header.</summary>
    public string CountText => Count.ToString(CultureInfo.CurrentCulture);
}
