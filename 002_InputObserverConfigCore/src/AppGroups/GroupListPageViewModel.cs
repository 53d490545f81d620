using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.AppGroups;

/// <summary>
/// The list half shared by the application-groups and ignore-groups pages: one row per listed
/// group in document order (the order the engine matches in), the selection, New / Duplicate /
/// Delete and the keyboard reorder, and the selected group's issues.
/// </summary>
public abstract partial class GroupListPageViewModel : ObservableObject, IDisposable, IRememberedSelection
{
    private readonly IConfigStore _store;
    private readonly SelectionKeeper _selectionKeeper;
    private readonly Dictionary<ApplicationGroupModel, ObjectListItem> _itemsByGroup = [];
    private bool _syncingSelection;

    protected GroupListPageViewModel(IConfigStore store, AppShellState shellState)
    {
        _store = store;
        ShellState = shellState;
        _selectionKeeper = new SelectionKeeper(Groups, this,
            selection => selection.ItemId == null || Groups.Any(g => g.Id == selection.ItemId && IsListed(g)),
            () => RebuildItems(null));
        _store.Changed += OnStoreChanged;
    }

    public AppShellState ShellState { get; }

    public ConfigDocument Document => _store.Document;

    public ObservableCollection<ApplicationGroupModel> Groups => Document.ApplicationGroups;

    /// <summary>The rows, one per listed group, in document order.</summary>
    public ObservableCollection<ObjectListItem> Items { get; } = [];

    public int GroupCount => Items.Count;

    public bool HasSelectedGroup => SelectedGroup is not null;

    [ObservableProperty] private ObjectListItem? _selectedItem;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasSelectedGroup))]
    [NotifyCanExecuteChangedFor(nameof(DuplicateGroupCommand), nameof(DeleteGroupCommand),
        nameof(MoveUpCommand), nameof(MoveDownCommand))]
    private ApplicationGroupModel? _selectedGroup;

    /// <summary>The name a new group gets.</summary>
    [ObservableProperty] private string _newGroupName = string.Empty;

    /// <summary>Format for the name of a copy, a single <c>{0}</c> for the original name.</summary>
    [ObservableProperty] private string _copyNameFormat = "{0}";

    /// <summary>The subtitle of a group without any non-empty rule.</summary>
    [ObservableProperty] private string _noRulesSubtitle = string.Empty;

    /// <summary>The subtitle of a group with several rules: <c>{0}</c> the first rule's value,
    /// <c>{1}</c> how many more there are.</summary>
    [ObservableProperty] private string _moreRulesFormat = "{0} +{1}";

    /// <summary>The selected group's issues.</summary>
    public ObservableCollection<GroupIssue> Issues { get; } = [];

    public bool HasIssues => Issues.Count > 0;

    /// <summary>Whether a group belongs on this page.</summary>
    protected abstract bool IsListed(ApplicationGroupModel group);

    /// <summary>A new, empty group of this page's kind.</summary>
    protected abstract ApplicationGroupModel CreateGroup();

    /// <summary>Called after the selected group changed, for the page's editors.</summary>
    protected virtual void OnGroupSelected(ApplicationGroupModel? group)
    {
    }

    /// <summary>The row's subtitle: the first rule and how many more, or the no-rules text.</summary>
    protected virtual string SubtitleFor(ApplicationGroupModel group)
    {
        var rules = group.Qualifiers.Where(q => q.Value.Length > 0).ToList();
        return rules.Count switch
        {
            0 => NoRulesSubtitle,
            1 => rules[0].Value,
            _ => string.Format(CultureInfo.CurrentCulture, MoreRulesFormat, rules[0].Value, rules.Count - 1),
        };
    }

    protected virtual IReadOnlyList<string> BadgesFor(ApplicationGroupModel group) => [];

    public virtual void Dispose()
    {
        _store.Changed -= OnStoreChanged;
        _selectionKeeper.Dispose();
    }

    // --- Commands ------------------------------------------------------------

    [RelayCommand]
    private void NewGroup()
    {
        var group = CreateGroup();
        group.Name = NewGroupName;
        // Goes right after the selected group, else at the end of the list.
        var index = SelectedGroup is { } selected ? Groups.IndexOf(selected) + 1 : Groups.Count;
        Groups.Insert(index, group);
        Select(group);
    }

    protected bool CanChangeSelected() => SelectedGroup is { IsGlobal: false };

    [RelayCommand(CanExecute = nameof(CanChangeSelected))]
    private void DuplicateGroup()
    {
        if (SelectedGroup is not { IsGlobal: false } group)
            return;
        var copy = group.Duplicate();
        copy.Name = string.Format(CultureInfo.CurrentCulture, CopyNameFormat, group.Name);
        Groups.Insert(Groups.IndexOf(group) + 1, copy);
        Select(copy);
    }

    [RelayCommand(CanExecute = nameof(CanChangeSelected))]
    private void DeleteGroup()
    {
        if (SelectedGroup is not { IsGlobal: false } group)
            return;
        var index = SelectedItem is { } item ? Items.IndexOf(item) : -1;
        Groups.Remove(group);
        SelectAt(index);
    }

    private bool CanMoveUp() => SelectedGroup is { } group && GroupOrder.MoveTarget(Groups, group, -1) >= 0;

    private bool CanMoveDown() => SelectedGroup is { } group && GroupOrder.MoveTarget(Groups, group, 1) >= 0;

    [RelayCommand(CanExecute = nameof(CanMoveUp))]
    private void MoveUp() => Move(-1);

    [RelayCommand(CanExecute = nameof(CanMoveDown))]
    private void MoveDown() => Move(1);

    private void Move(int delta)
    {
        if (SelectedGroup is not { } group)
            return;
        var target = GroupOrder.MoveTarget(Groups, group, delta);
        if (target < 0)
            return;
        Groups.Move(Groups.IndexOf(group), target);
        Select(group);
        MoveUpCommand.NotifyCanExecuteChanged();
        MoveDownCommand.NotifyCanExecuteChanged();
    }

    /// <summary>Takes <paramref name="group"/> off this page (it moves to the other one) and
    /// selects the row that took its place.</summary>
    protected void MoveOffPage(ApplicationGroupModel group, Action change)
    {
        var index = _itemsByGroup.TryGetValue(group, out var item) ? Items.IndexOf(item) : -1;
        change();
        RebuildItems(null);
        SelectAt(index);
    }

    // --- Selection -----------------------------------------------------------

    public PageSelection CaptureSelection() => new(SelectedGroup?.Id, null, false, CaptureTab());

    public void RestoreSelection(PageSelection selection)
    {
        if (Groups.FirstOrDefault(g => g.Id == selection.ItemId && IsListed(g)) is { } group)
            Select(group);
        RestoreTab(selection.TabId);
    }

    protected virtual string? CaptureTab() => null;

    protected virtual void RestoreTab(string? tabId)
    {
    }

    /// <summary>Selects the group's row; a group without a row clears the selection.</summary>
    public void Select(ApplicationGroupModel? group)
        => SelectedItem = group is not null && _itemsByGroup.TryGetValue(group, out var item) ? item : null;

    private void SelectAt(int index)
        => SelectedItem = Items.Count == 0 ? null : Items[Math.Clamp(index, 0, Items.Count - 1)];

    partial void OnSelectedItemChanged(ObjectListItem? value)
    {
        if (_syncingSelection)
            return;
        // A user's pick drops a selection still waiting to come back, but a pick made while it is
        // being restored does not.
        if (value is not null && !_selectionKeeper.IsRestoring)
            _selectionKeeper.Forget();
        SelectedGroup = value?.Tag as ApplicationGroupModel;
    }

    partial void OnSelectedGroupChanged(ApplicationGroupModel? value)
    {
        OnGroupSelected(value);
        RefreshIssues();
    }

    // --- Rows ----------------------------------------------------------------

    /// <summary>Builds the rows again; keeps the selected group when it is still listed.</summary>
    protected void RebuildItems(ApplicationGroupModel? preferred)
    {
        var keep = preferred ?? SelectedGroup;
        _syncingSelection = true;
        _itemsByGroup.Clear();
        Items.Clear();
        foreach (var group in Groups.Where(IsListed))
        {
            var item = new ObjectListItem(group.Name, tag: group);
            _itemsByGroup[group] = item;
            Items.Add(item);
        }
        _syncingSelection = false;
        RefreshRows();
        OnPropertyChanged(nameof(GroupCount));

        if (keep is not null && _itemsByGroup.ContainsKey(keep))
        {
            _syncingSelection = true;
            SelectedItem = _itemsByGroup[keep];
            _syncingSelection = false;
            if (SelectedGroup != keep)
                SelectedGroup = keep;
        }
        else
        {
            SelectedItem = Items.FirstOrDefault();
            // Already the first row (or none): the group still has to follow it.
            if (SelectedGroup != SelectedItem?.Tag)
                SelectedGroup = SelectedItem?.Tag as ApplicationGroupModel;
        }
    }

    /// <summary>Updates the rows' texts and issue marks in place.</summary>
    protected void RefreshRows()
    {
        foreach (var (group, row) in _itemsByGroup)
        {
            row.Title = group.Name;
            row.SubtitleMono = SubtitleFor(group);
            row.Badges = BadgesFor(group);
            row.IsDisabled = !group.Enabled;
            row.SearchText = string.Join(' ', group.Qualifiers.Select(q => q.Value).Prepend(group.Name));
            var issues = GroupIssueDetector.Detect(Document, group);
            // A row shows the worst severity of its issues, or none.
            row.IssueSeverity = issues.Count == 0 ? null : issues.Max(i => i.Severity);
        }
    }

    protected void RefreshIssues()
    {
        Issues.Clear();
        if (SelectedGroup is { } group)
            foreach (var issue in GroupIssueDetector.Detect(Document, group))
                Issues.Add(issue);
        OnPropertyChanged(nameof(HasIssues));
    }

    private void OnStoreChanged(object? sender, ConfigChangedEventArgs e)
    {
        // A change in which groups are listed (an ignore flag flipped) rebuilds the list;
        // anything else refreshes the rows in place.
        var listed = Groups.Where(IsListed).ToList();
        if (listed.Count != _itemsByGroup.Count || listed.Any(g => !_itemsByGroup.ContainsKey(g)))
        {
            RebuildItems(null);
            return;
        }
        RefreshRows();
        RefreshIssues();
        MoveUpCommand.NotifyCanExecuteChanged();
        MoveDownCommand.NotifyCanExecuteChanged();
        OnDocumentChanged();
    }

    /// <summary>Called after an edit that kept the listed groups, for state the page derives from them.</summary>
    protected virtual void OnDocumentChanged()
    {
    }

    partial void OnNoRulesSubtitleChanged(string value) => RefreshRows();

    partial void OnMoreRulesFormatChanged(string value) => RefreshRows();
}
