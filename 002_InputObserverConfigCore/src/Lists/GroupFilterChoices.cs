/*
 * Keeps an observable list of dropdown choices in step with a live group collection. Collection
 * changes, and each choice's watch on its group's name, enabled, global and ignored state, both
 * lead to Rebuild. Rebuild drops choices whose group left the collection, creates any missing ones
 * and reconciles Choices by reference against the desired order. Each group keeps one cached
 * choice across rebuilds, so reordering moves an entry instead of replacing it. Dispose unhooks
 * the collection and every cached choice.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Lists;

// The type dropdown holds "All", the global groups, then a separator and the other groups,
// enabled ones first. An ignored group has no entry of its own while it is ignored and
// filters under "All". Rebuilds in place and notifies once, so pickers re-resolve their
// selection instead of letting it identify a type that left the collection.
public sealed class GroupFilterChoices : IDisposable
{
    readonly ObservableCollection<ApplicationGroupModel> _groups;
    readonly GroupFilterChoice _separator;
    /// <summary>
    /// Keyed by group instance; an ignored group keeps its entry while it stays in the collection,
    /// so un-ignoring it brings back the same choice object.
    /// </summary>
    readonly Dictionary<ApplicationGroupModel, GroupFilterChoice> _byGroup = [];
    string _allLabel = "All";

    public ObservableCollection<GroupFilterChoice> Choices { get; } = [];

    public GroupFilterChoices(ObservableCollection<ApplicationGroupModel> groups)
    {
        _groups = groups;
        // All and the separator must exist before the first Rebuild because Desired yields both;
        // having no group, they subscribe to nothing.
        All = new GroupFilterChoice(this, null);
        _separator = new GroupFilterChoice(this, null, isSeparator: true);
        Rebuild();
        _groups.CollectionChanged += OnGroupsChanged;
    }

    /// <summary>
    /// Raised only when Reconcile reports a structural change; a plain rename reaches pickers
    /// through the choice's own Name notification.
    /// </summary>
    public event EventHandler? Changed;

    public GroupFilterChoice All { get; }

    public string AllLabel
    {
        get => _allLabel;
        set
        {
            _allLabel = value;
            // Only All's displayed name depends on the label, so no rebuild is needed.
            All.RaiseNameChanged();
        }
    }

    /// <summary>
    /// Null, ignored and untracked groups all resolve to All, which is where an ignored group
    /// filters.
    /// </summary>
    public GroupFilterChoice ChoiceFor(ApplicationGroupModel? group) =>
        group is not null && !group.IsIgnored && _byGroup.TryGetValue(group, out var choice)
            ? choice
            : All;

    public void Dispose()
    {
        _groups.CollectionChanged -= OnGroupsChanged;
        foreach (var choice in _byGroup.Values)
            choice.Detach();
        _byGroup.Clear();
    }

    void OnGroupsChanged(
        object? sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs e
    ) => Rebuild();

    internal void Rebuild()
    {
        // ToList takes a snapshot of the stale keys so that removing them does not disturb the
        // enumeration.
        foreach (var group in _byGroup.Keys.Where(g => !_groups.Contains(g)).ToList())
        {
            _byGroup[group].Detach();
            _byGroup.Remove(group);
        }
        foreach (var group in _groups)
            ChoiceOf(group);
        if (ListOrder.Reconcile(Choices, [.. Desired()]))
            Changed?.Invoke(this, EventArgs.Empty);
    }

    public static IEnumerable<ApplicationGroupModel> InDropdownOrder(
        IEnumerable<ApplicationGroupModel> groups
    )
    {
        var all = groups as IReadOnlyCollection<ApplicationGroupModel> ?? [.. groups];
        return all.Where(g => g.IsGlobal && !g.IsIgnored)
            .Concat(
                ListOrder.EnabledThenByName(
                    all.Where(g => !g.IsGlobal && !g.IsIgnored),
                    g => g.Enabled,
                    g => g.Name
                )
            );
    }

    IEnumerable<GroupFilterChoice> Desired()
    {
        yield return All;
        var separated = false;
        foreach (var group in InDropdownOrder(_groups))
        {
            // The separator comes just before the first non-global group, so it is absent when
            // every group is global. For global G, enabled A and disabled B the list reads All, G,
            // separator, A, B.
            if (!group.IsGlobal && !separated)
            {
                yield return _separator;
                separated = true;
            }
            yield return ChoiceOf(group);
        }
    }

    GroupFilterChoice ChoiceOf(ApplicationGroupModel group)
    {
        if (!_byGroup.TryGetValue(group, out var choice))
        {
            choice = new GroupFilterChoice(this, group);
            _byGroup[group] = choice;
        }
        return choice;
    }
}
