using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Scripts.AutoHotkey;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.TextExpansion;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Actions;

/// <summary>
/// Action editor: the list of actions on the Actions page and the editor for the selected one.
/// </summary>
public sealed partial class ActionEditorViewModel : ObservableObject, IDisposable, IRememberedSelection, IActionBodyHost
{
    /// <summary>
    /// The class holds one subscription per source it listens to; Dispose removes each of them, so
    /// every new subscription in the constructor needs a matching removal there.
    /// </summary>
    private readonly IConfigStore _store;
    private readonly ITriggerDescriber _describer;
    private readonly IHotkeyAvailabilityService _hotkeyProbe;
    private readonly EngineHeldHotkeys _engineHotkeys;
    private readonly PluginEventDirectory? _pluginEvents;
    private ObservableCollection<TriggerModel>? _watchedTriggers;
    private readonly SelectionKeeper _selectionKeeper;
    /// <summary>
    /// Set only while RebuildItems writes SelectedItem itself, so OnSelectedItemChanged does not
    /// forget the remembered selection or overwrite SelectedAction mid-rebuild.
    /// </summary>
    private bool _syncingSelection;
    private readonly RelevantConfigObjects _relevant;

    [ObservableProperty]
    private ApplicationGroupModel? _selectedGroup;

    [ObservableProperty]
    private ObjectListItem? _selectedItem;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasSelectedAction))]
    private ActionModel? _selectedAction;

    [ObservableProperty]
    private string _noCategoryHeader = string.Empty;

    public ObservableCollection<ObjectListItem> ActionItems { get; } = new();
    public ObservableCollection<string> Categories { get; } = new();
    public ObservableCollection<TriggerEditorViewModel> Triggers { get; } = new();
    public ObservableCollection<TriggerIssue> Issues { get; } = new();

    [ObservableProperty]
    private string _newActionName = string.Empty;

    [ObservableProperty]
    private string _copyNameFormat = "{0}";

    public IReadOnlyList<AhkContextVariable> AhkVariables { get; private set; } =
        AhkContextVariables.For(Array.Empty<AhkContextGroup>());

    public ActionEditorViewModel(IConfigStore store, IBuiltinCatalog catalog, ITriggerDescriber describer, AppShellState shellState, IHotkeyAvailabilityService hotkeyProbe, EngineHeldHotkeys engineHotkeys, PluginEventDirectory? pluginEvents = null)
    {
        _store = store;
        _describer = describer;
        _hotkeyProbe = hotkeyProbe;
        _engineHotkeys = engineHotkeys;
        _pluginEvents = pluginEvents;

        // The keeper calls IsSelectionBack and OnGroupsChanged, which read Groups; it is created
        // before SelectedGroup is first assigned so the change handlers can call Forget on it.
        _selectionKeeper = new SelectionKeeper(Groups, this, IsSelectionBack, OnGroupsChanged);
        GroupChoices = new GroupFilterChoices(Groups);
        GroupChoices.Changed += OnGroupChoicesChanged;

        ShellState = shellState;
        Steps = new ActionStepsViewModel(catalog);
        _relevant = new RelevantConfigObjects(CollectRelevant);

        _store.Changed += OnStoreChanged;
        ShellState.PropertyChanged += OnShellStatePropertyChanged;
        Steps.PropertyChanged += OnExecutionStateChanged;
        General.PropertyChanged += OnExecutionStateChanged;
        _engineHotkeys.FailuresChanged += OnEngineHotkeyFailuresChanged;
        General.DrawButtons.CollectionChanged += OnDrawButtonsChanged;

        // Assigning SelectedGroup runs OnSelectedGroupChanged, which rebuilds the rows, so Steps,
        // _relevant and the subscriptions must already exist at this point. Preference order: the
        // global group unless ignored, then the first group with a listed action, then any group;
        // with no groups it stays null, which means All.
        SelectedGroup = Groups.FirstOrDefault(g => g.IsGlobal && !g.IsIgnored)
            ?? Groups.FirstOrDefault(g => g.Actions.Any(IsListed))
            ?? Groups.FirstOrDefault();

        // Fire-and-forget: the result arrives later through FailuresChanged, which clears the
        // probe cache and recomputes the issues.
        _ = _engineHotkeys.RefreshFailuresAsync();
    }

    public AppShellState ShellState { get; }
    public CollapsedSectionSet CollapsedSections => ShellState.CollapsedListSections.For("actions");

    public bool ShowMoreDrawButtonsNote => OffersMoreDrawButtons(General);

    public bool CanAddPluginEventTrigger => _pluginEvents?.Sources.Count > 0;

    /// <summary>
    /// The plugin event directory has no event of its own here, so whoever changes it calls this to
    /// refresh the add button, each trigger editor and the row text.
    /// </summary>
    public void OnPluginEventsChanged()
    {
        OnPropertyChanged(nameof(CanAddPluginEventTrigger));
        foreach (var trigger in Triggers)
        {
            trigger.RefreshPluginEvents();
        }
        RefreshItemText();
    }

    /// <summary>True while Middle, X1 or X2 is not among the chosen draw buttons.</summary>
    public static bool OffersMoreDrawButtons(GeneralSettings general) =>
        !general.DrawButtons.Contains(MouseButton.Middle)
        || !general.DrawButtons.Contains(MouseButton.X1)
        || !general.DrawButtons.Contains(MouseButton.X2);

    private void OnDrawButtonsChanged(object? sender, NotifyCollectionChangedEventArgs e) =>
        OnPropertyChanged(nameof(ShowMoreDrawButtonsNote));

    public void Dispose()
    {
        _store.Changed -= OnStoreChanged;
        ShellState.PropertyChanged -= OnShellStatePropertyChanged;
        Steps.PropertyChanged -= OnExecutionStateChanged;
        General.PropertyChanged -= OnExecutionStateChanged;
        _engineHotkeys.FailuresChanged -= OnEngineHotkeyFailuresChanged;
        General.DrawButtons.CollectionChanged -= OnDrawButtonsChanged;
        foreach (var collection in _watchedActions)
        {
            collection.CollectionChanged -= OnGroupActionsChanged;
        }
        _watchedActions.Clear();
        if (_watchedTriggers is not null)
        {
            _watchedTriggers.CollectionChanged -= OnTriggersChanged;
            _watchedTriggers = null;
        }

        ReleaseTriggerEditors();
        GroupChoices.Dispose();
        _selectionKeeper.Dispose();
    }

    /// <summary>
    /// True when the selected action is set to run as AutoHotkey while AutoHotkey support is turned off.
    /// </summary>
    public bool ShowAhkDisabledNotice => Steps.IsAhkMode && !General.AhkEnabled;

    /// <summary>
    /// The "Execute..." selector. Advanced mode shows the selector however many bodies there are;
    /// standard mode shows it only when an extra body forces the choice.
    /// </summary>
    public bool ShowExecutionModeSelector => ShellState.IsAdvancedMode || Steps.HasAlternateBody;

    private void OnExecutionStateChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(ShowAhkDisabledNotice));
        // A null property name means every property may have changed, so the selector is refreshed
        // then as well.
        if (e.PropertyName is nameof(ActionStepsViewModel.HasAlternateBody) or null)
        {
            OnPropertyChanged(nameof(ShowExecutionModeSelector));
        }

        // The expansion body each trigger editor shows follows the action's steps.
        if (sender == Steps)
        {
            foreach (var trigger in Triggers)
            {
                trigger.RefreshExpansionBody();
            }
        }
    }

    public ConfigDocument Document => _store.Document;
    public ObservableCollection<ApplicationGroupModel> Groups => Document.ApplicationGroups;

    /// <summary>The group picker — see <see cref="GroupFilterChoices"/> for how the list is assembled.</summary>
    public GroupFilterChoices GroupChoices { get; }

    /// <summary>The first choice's label — settable so the page can phrase it "all actions" rather than "all groups".</summary>
    public string AllGroupsLabel
    {
        get => GroupChoices.AllLabel;
        set => GroupChoices.AllLabel = value;
    }

    public GroupFilterChoice? SelectedChoice
    {
        // Returns the All choice while SelectedGroup is null; a null set from the picker is
        // ignored so that clearing the list's selection never changes the filter.
        get => GroupChoices.ChoiceFor(SelectedGroup);
        set
        {
            if (value is null)
            {
                return;
            }
            // An explicit pick by the user replaces whatever selection was being restored.
            _selectionKeeper.Forget();
            SelectedGroup = value.Group;
        }
    }

    private void OnGroupChoicesChanged(object? sender, EventArgs e)
    {
        OnPropertyChanged(nameof(GroupCount));
        // When the selected group no longer has a choice of its own, ChoiceFor returns All, and
        // the filter falls back to All to match what the picker shows.
        if (SelectedGroup is not null && GroupChoices.ChoiceFor(SelectedGroup) == GroupChoices.All)
        {
            SelectedGroup = null;
        }
        else
        {
            OnPropertyChanged(nameof(SelectedChoice));
        }
    }
    public bool IsAllGroups => SelectedGroup is null;

    /// <summary>
    /// The group the displayed action belongs to, falling back to the selected filter group.
    /// Under All it is the action's own group rather than the filter.
    /// </summary>
    private ApplicationGroupModel? ActiveGroup =>
        SelectedAction is { } action
            ? Groups.FirstOrDefault(g => g.Actions.Contains(action)) ?? SelectedGroup
            : SelectedGroup;

    /// <summary>The group that owns the displayed action — unlike <see cref="ActiveGroup"/>, null when no action is showing.</summary>
    public ApplicationGroupModel? OwningGroup =>
        SelectedAction is null ? null : ActiveGroup;

    /// <summary>The groups an action can be moved to — every group choice but the one it is in, with separators skipped.</summary>
    public IReadOnlyList<ApplicationGroupModel> TransferTargets =>
        GroupChoices.Choices
            .Where(c => c.Group is not null && !c.IsSeparator)
            .Select(c => c.Group!)
            .Where(g => g != OwningGroup)
            .ToList();

    public ObservableCollection<GestureProfileModel> Profiles => Document.GestureProfiles;

    public GeneralSettings General => Document.General.General;

    public ActionStepsViewModel Steps { get; }

    private void RefreshCategories() => ListOrder.SyncCategories(
        Categories,
        Groups.SelectMany(g => g.Actions).Select(a => a.Category));

    public bool HasSelectedAction => SelectedAction is not null;

    /// <summary>True when the selected action has anything the Advanced view edits — profiles or non-default triggers.</summary>
    public bool HasNonDefaultAdvanced
    {
        get
        {
            var action = SelectedAction;
            return action is not null
                && (action.ProfileIds.Count > 0 || action.Triggers.Any(IsAdvancedNonDefault));
        }
    }

    /// <summary>True when a trigger holds a value the plain form no longer shows.</summary>
    private static bool IsAdvancedNonDefault(TriggerModel trigger) => trigger.Kind switch
    {
        TriggerKind.Gesture =>
            trigger.Timing != ModifierTiming.Either
            || trigger.RegionCells.Count > 0
            || (trigger.HasKeyboardModifiers && trigger.ModifierHandling != ModifierHandling.ReleaseAndRestore),
        TriggerKind.Hotkey =>
            trigger.HotkeyMode != HotkeyMode.Registered
            || trigger.ModifierHandling != ModifierHandling.ReleaseAndRestore,
        TriggerKind.Wheel =>
            trigger.HasKeyboardModifiers && trigger.ModifierHandling != ModifierHandling.ReleaseAndRestore,
        TriggerKind.Chord =>
            (!trigger.IsKeyChord && trigger.Timing != ModifierTiming.After)
            || (trigger.HasKeyboardModifiers && trigger.ModifierHandling != ModifierHandling.ReleaseAndRestore),
        TriggerKind.MouseSequence =>
            trigger.HasKeyboardModifiers && trigger.ModifierHandling != ModifierHandling.ReleaseAndRestore,
        _ => false,
    };
    /// <summary>
    /// Kept in step with the number of advanced-only fields the view collapses; shown as the hidden
    /// count outside advanced mode.
    /// </summary>
    public const int AdvancedFieldCount = 7;
    public int HiddenCount => ShellState.IsAdvancedMode ? 0 : AdvancedFieldCount;

    public bool HasNonDefaultHiddenValues => !ShellState.IsAdvancedMode && HasNonDefaultAdvanced;
    public bool HasIssues => Issues.Count > 0;

    /// <summary>Every listed action across all groups — the Actions tab badge.</summary>
    public int TotalActionCount => Groups.Sum(g => g.Actions.Count(IsListed));

    /// <summary>
    /// Text expansion items stay out of this list, unless one is the selected action.
    /// </summary>
    private bool IsListed(ActionModel action) =>
        action == SelectedAction || !TextExpansionItems.IsItem(action);

    public int GroupCount => Groups.Count(g => !g.IsIgnored);

    private readonly List<ObservableCollection<ActionModel>> _watchedActions = new();

    /// <summary>Watch only the collections whose change adds or removes a list row: this list's group, or all of them.</summary>
    private void WatchActions()
    {
        // Unsubscribe from the previous set first, or a group seen twice would raise
        // OnGroupActionsChanged twice for each change.
        foreach (var collection in _watchedActions)
        {
            collection.CollectionChanged -= OnGroupActionsChanged;
        }
        _watchedActions.Clear();
        _watchedActions.AddRange(
            SelectedGroup is null
                ? Groups.Select(g => g.Actions)
                : new[] { SelectedGroup.Actions });
        foreach (var collection in _watchedActions)
        {
            collection.CollectionChanged += OnGroupActionsChanged;
        }
    }

    /// <summary>Whether a remembered selection still names something in the document.</summary>
    private bool IsSelectionBack(PageSelection selection) => selection.AllGroups
        ? selection.ItemId is null || Groups.Any(g => g.Actions.Any(a => a.Id == selection.ItemId))
        : Groups.Any(g => g.Id == selection.GroupId);

    private void OnGroupsChanged()
    {
        // With a group filter the one watched collection stays correct; under All the watched set
        // must follow the list of groups.
        if (SelectedGroup is null)
        {
            WatchActions();
            RebuildItems(selectFirst: false);
        }
    }

    private void OnGroupActionsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged(nameof(TotalActionCount));
        RebuildItems(selectFirst: false);
    }

    private void OnTriggersChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Rebuilding replaces every editor, which would collapse the one the user has open.
        // Carry the open editor across instead.
        var expanded = Triggers.FirstOrDefault(t => t.IsExpanded)?.Model;
        RebuildTriggers(expanded);
        RecomputeIssues();
        RefreshAhkVariables();
    }

    private void OnShellStatePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(AppShellState.IsAdvancedMode))
        {
            return;
        }
        OnPropertyChanged(nameof(ShowExecutionModeSelector));

        // Advanced-only controls are collapsed outside advanced mode — refresh the hidden count
        // and whether non-default values sit behind the toggle.
        OnPropertyChanged(nameof(HiddenCount));
        OnPropertyChanged(nameof(HasNonDefaultHiddenValues));
    }

    private void OnEngineHotkeyFailuresChanged(object? sender, EventArgs e)
    {
        // An engine registration change can make a cached Taken or Free result stale, so the probe
        // cache starts over.
        _probed.Clear();
        RefreshItemText();
        RecomputeIssues();
    }

    private void OnStoreChanged(object? sender, ConfigChangedEventArgs e)
    {
        // A trigger's summary and a script's text can both change without the row's collection
        // changing, so the rows are refreshed whenever anything they describe changes.
        if (!_relevant.Affects(e))
        {
            return;
        }
        RefreshItemText();
        RecomputeIssues();
        RefreshAhkVariables();
        OnPropertyChanged(nameof(HasNonDefaultAdvanced));
        OnPropertyChanged(nameof(HasNonDefaultHiddenValues));
    }

    private void RefreshAhkVariables()
    {
        var variables = SelectedAction is { } action
            ? AhkContextVariables.ForAction(action)
            : AhkContextVariables.For(Array.Empty<AhkContextGroup>());
        // The property is raised only on a real change, so views bound to the list are not reset
        // on every store change.
        if (variables.SequenceEqual(AhkVariables))
        {
            return;
        }
        AhkVariables = variables;
        OnPropertyChanged(nameof(AhkVariables));
    }

    [RelayCommand]
    private void ShowAdvanced() => ShellState.IsAdvancedMode = true;

    /// <summary>The page's prompt to pick a group for a new action — set by the shell's view.</summary>
    public Action? ShowGroupRequired { get; set; }

    [RelayCommand]
    private void NewAction()
    {
        if (SelectedGroup is null)
        {
            // "All actions" names no group to add the new action to.
            ShowGroupRequired?.Invoke();
            return;
        }
        var action = new ActionModel { Name = NewActionName };
        SelectedGroup.Actions.Add(action);
        SelectAction(action);
    }

    private bool CanChangeSelectedAction() => SelectedAction is not null && ActiveGroup is not null;

    [RelayCommand(CanExecute = nameof(CanChangeSelectedAction))]
    private void DuplicateAction()
    {
        if (SelectedAction is null || ActiveGroup is not { } group)
        {
            return;
        }
        var copy = SelectedAction.Duplicate();
        // CopyNameFormat takes the original name as {0}; with the default "{0}" the copy keeps the
        // same name.
        copy.Name = string.Format(CultureInfo.CurrentCulture, CopyNameFormat, SelectedAction.Name);
        // The copy goes directly after the original; because ActiveGroup holds the action, index
        // is not -1 here.
        var index = group.Actions.IndexOf(SelectedAction);
        group.Actions.Insert(index + 1, copy);
        SelectAction(copy);
    }

    [RelayCommand]
    private void ToggleSelectedEnabled()
    {
        if (SelectedAction is { } action)
        {
            action.Enabled = !action.Enabled;
        }
    }

    [RelayCommand(CanExecute = nameof(CanChangeSelectedAction))]
    private void DeleteAction()
    {
        if (SelectedAction is null || SelectedItem is null || ActiveGroup is not { } group)
        {
            return;
        }
        // The row index is taken before removal; afterwards the row at the same position, or the
        // last row if the removed one was last, is selected, and nothing is selected when the list
        // is empty.
        var index = ActionItems.IndexOf(SelectedItem);
        group.Actions.Remove(SelectedAction);
        // Removing from group.Actions triggers OnGroupActionsChanged, which rebuilds ActionItems
        // before this line reads it.
        SelectAction(ActionItems.Count == 0 ? null : ActionItems[Math.Min(index, ActionItems.Count - 1)].Tag as ActionModel);
    }

    /// <summary>Asks whether to clear the region cells of an action going to a group with a different grid —
    /// asked only when at least one of its triggers names a cell.</summary>
    public Func<ApplicationGroupModel, bool>? ConfirmClearRegionCells { get; set; }

    /// <summary>"Move to…" submenu handler.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeSelectedAction))]
    private void MoveActionToGroup(ApplicationGroupModel? target) => TransferAction(target, copy: false);

    /// <summary>"Copy to…" submenu handler.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeSelectedAction))]
    private void CopyActionToGroup(ApplicationGroupModel? target) => TransferAction(target, copy: true);

    private void TransferAction(ApplicationGroupModel? target, bool copy)
    {
        // An ignored target, a group not in this document, or the action's own group turns the
        // transfer into a no-op.
        if (target is null || target.IsIgnored || !Groups.Contains(target)
            || SelectedAction is not { } action
            || ActiveGroup is not { } origin || origin == target)
        {
            return;
        }
        // A cell index means nothing on a different grid. The user confirms before any cell is
        // cleared; a cancelled transfer leaves the action as it was.
        if (!SameRegionGrid(origin, target)
            && action.Triggers.Any(t => t.RegionCells.Count > 0)
            && ConfirmClearRegionCells?.Invoke(target) != true)
        {
            return;
        }

        // A move changes the action itself; a copy changes only the duplicate, so the original
        // keeps its cells.
        var item = copy ? action.Duplicate() : action;
        if (!SameRegionGrid(origin, target))
        {
            foreach (var trigger in item.Triggers)
            {
                trigger.RegionCells.Clear();
            }
        }

        if (!copy)
        {
            // The action is removed before it is added so that it is never held by two groups at
            // once.
            origin.Actions.Remove(action);
        }

        target.Actions.Add(item);

        // Under a group filter, follow the action to its new group.
        if (SelectedGroup is not null)
        {
            // Forgetting first keeps the selection keeper from restoring the old group's selection
            // over the one made here.
            _selectionKeeper.Forget();
            SelectedGroup = target;
        }

        SelectAction(item);
        // SelectAction may leave SelectedAction unchanged when the same action just changed
        // groups, so the trigger editors are rebuilt against the new group explicitly.
        RebuildTriggers(null);
        RecomputeIssues();
        OnPropertyChanged(nameof(OwningGroup));
    }

    private static bool SameRegionGrid(ApplicationGroupModel a, ApplicationGroupModel b) =>
        a.IsGlobal == b.IsGlobal
        && a.RegionLayout.Enabled == b.RegionLayout.Enabled
        && a.RegionLayout.Rows == b.RegionLayout.Rows
        && a.RegionLayout.Cols == b.RegionLayout.Cols;

    [RelayCommand]
    private void AddTrigger(TriggerKind kind)
    {
        if (SelectedAction is null)
        {
            return;
        }
        var trigger = new TriggerModel { Kind = kind };
        if (kind == TriggerKind.Gesture)
        {
            // With no gestures in the document the trigger gets an empty id.
            trigger.GestureId = Document.Gestures.FirstOrDefault()?.Id ?? string.Empty;
        }
        else if (kind == TriggerKind.Chord)
        {
            trigger.Timing = ModifierTiming.After;
            trigger.ChordButton = MouseButton.Left;
        }
        else if (kind == TriggerKind.MouseSequence)
        {
            // The first draw button that isn't a key, pressed twice — Right when there is none.
            var first = General.DrawButtons.FirstOrDefault(b => b != MouseButton.Key, MouseButton.Right);
            trigger.SequenceFirstButton = first;
            trigger.SequenceSecondButton = first;
        }
        else if (kind == TriggerKind.PluginEvent)
        {
            // First installed source's first event: an event trigger without a source-and-name
            // never fires, and offering the button at all means the directory is non-empty.
            if (_pluginEvents?.Sources.FirstOrDefault() is not { } source)
            {
                return;
            }
            trigger.PluginEventSource = source.Prefix;
            // Events[0] assumes every listed source has at least one event.
            trigger.PluginEventName = source.Events[0].Key;
        }
        SelectedAction.Triggers.Add(trigger);

        // Adding to Triggers runs OnTriggersChanged, which rebuilds the editors first, so the new
        // trigger's editor exists at this point.
        var editor = Triggers.FirstOrDefault(t => t.Model == trigger);
        if (editor is not null)
        {
            editor.IsExpanded = true;
        }
    }

    public void MoveTrigger(TriggerEditorViewModel trigger, int delta)
    {
        if (SelectedAction is null)
        {
            return;
        }
        var index = SelectedAction.Triggers.IndexOf(trigger.Model);
        var target = index + delta;
        // A delta that would go past either end is ignored rather than clamped.
        if (index < 0 || target < 0 || target >= SelectedAction.Triggers.Count)
        {
            return;
        }
        SelectedAction.Triggers.Move(index, target);
    }

    /// <summary>
    /// Navigate to an action. Under a group filter this switches the filter to the action's
    /// group first; under All it only selects the action.
    /// </summary>
    public void Reveal(ApplicationGroupModel group, ActionModel action)
    {
        if (SelectedGroup is not null)
        {
            // Under All the filter is left alone; the action is selected only if it has a row in
            // the current list.
            SelectedGroup = group;
        }
        SelectAction(action);
    }

    public PageSelection CaptureSelection() => new(SelectedAction?.Id, SelectedGroup?.Id, SelectedGroup is null);

    public void RestoreSelection(PageSelection selection)
    {
        if (selection.AllGroups)
        {
            SelectedGroup = null;
        }
        else if (Groups.FirstOrDefault(g => g.Id == selection.GroupId && !g.IsIgnored) is { } group)
        {
            SelectedGroup = group;
        }
        // The lookup runs after the group change, because that change rebuilds _itemsByAction.
        if (_itemsByAction.Keys.FirstOrDefault(a => a.Id == selection.ItemId) is { } action)
        {
            SelectAction(action);
        }
    }

    /// <summary>
    /// An action with no row, such as an unlisted one, clears the selection.
    /// </summary>
    private void SelectAction(ActionModel? action) =>
        SelectedItem = action is not null && _itemsByAction.TryGetValue(action, out var item) ? item : null;

    /// <summary>
    /// Keyed by the modifier bits Ctrl/Shift/Alt/Win only, plus the virtual key; cleared whenever
    /// the selected action or the engine's failures change.
    /// </summary>
    private readonly Dictionary<(ModifierKey Modifiers, uint VirtualKey), HotkeyAvailability> _probed = new();
    private readonly Dictionary<ActionModel, ObjectListItem> _itemsByAction = new();
    private readonly Dictionary<ActionModel, ApplicationGroupModel> _groupByAction = new();

    private void RebuildItems(bool selectFirst)
    {
        var previous = SelectedAction;
        _itemsByAction.Clear();
        _groupByAction.Clear();
        ActionItems.Clear();
        foreach (var placed in Arrange())
        {
            var a = placed.Action;
            var item = new ObjectListItem(a.Name, ItemSubtitle(a), null, !a.Enabled, a);
            ActionOrder.ApplyHeaders(item, placed, ungrouped: SelectedGroup is null, NoCategoryHeader);
            _groupByAction[a] = placed.Group;
            ApplyRowExtras(item, a, placed.Group);
            _itemsByAction[a] = item;
            ActionItems.Add(item);
        }

        // Keep the selected action across a rebuild while it is still listed; otherwise select
        // the first row only when asked to.
        var stable = previous is not null && _itemsByAction.ContainsKey(previous)
            ? previous
            : selectFirst
                ? ActionItems.FirstOrDefault()?.Tag as ActionModel
                : null;

        _syncingSelection = true;
        SelectedItem = stable is null ? null : _itemsByAction[stable];
        _syncingSelection = false;
        // Assigned only on a change, so an unchanged selection does not rebuild the trigger
        // editors and clear the probe cache.
        if (SelectedAction != stable)
        {
            SelectedAction = stable;
        }
        OnPropertyChanged(nameof(TotalActionCount));
        // The set of watched objects follows the rebuilt rows.
        _relevant.Recollect();
    }

    /// <summary>The rows the list is built from — every action that belongs here, in the order the list shows them.</summary>
    private IReadOnlyList<ArrangedAction> Arrange() => ActionOrder.Arrange(
        SelectedGroup is not null
            ? new[] { SelectedGroup }
            : ActionOrder.GroupsInListOrder(Groups).ToArray(),
        IsListed);

    private void CollectRelevant(RelevantConfigObjects relevant)
    {
        relevant.Add(General);
        relevant.Add(General.DrawButtons);
        relevant.Add(Document.General.TextExpansion);
        relevant.Add(Document.Gestures);
        foreach (var group in Groups)
        {
            relevant.Add(group);
            relevant.Add(group.Actions);
            foreach (var action in group.Actions)
            {
                relevant.Add(action);
                relevant.Add(action.Triggers);
                foreach (var trigger in action.Triggers)
                {
                    relevant.Add(trigger);
                }
            }
        }
    }

    /// <summary>
    /// Re-derive every row's text from the current settings and actions without rebuilding
    /// the rows, then bring the rows into the arranged order.
    /// </summary>
    private void RefreshItemText()
    {
        foreach (var (a, item) in _itemsByAction)
        {
            var group = _groupByAction.GetValueOrDefault(a);
            item.Title = a.Name;
            item.SubtitleMono = ItemSubtitle(a);
            item.IsDisabled = !a.Enabled;
            ApplyRowExtras(item, a, group);
        }

        // An edit can move a row to another place or under another header; reorder the existing
        // rows to match the arrangement.
        var reordered = new List<ObjectListItem>(ActionItems.Count);
        // Reference equality: each row is placed at most once even if it would compare equal to
        // another.
        var placed = new HashSet<ObjectListItem>(System.Collections.Generic.ReferenceEqualityComparer.Instance);
        foreach (var arranged in Arrange())
        {
            if (_itemsByAction.TryGetValue(arranged.Action, out var item) && placed.Add(item))
            {
                ActionOrder.ApplyHeaders(item, arranged, ungrouped: SelectedGroup is null, NoCategoryHeader);
                reordered.Add(item);
            }
        }
        // Rows Arrange no longer yields, such as an unlisted selected action, are kept at the end
        // rather than dropped.
        reordered.AddRange(ActionItems.Where(item => !placed.Contains(item)));
        ListOrder.Reconcile(ActionItems, reordered);
        OnPropertyChanged(nameof(TotalActionCount));
    }

    /// <summary>The row's issue mark, thumbnail, trigger lines, detail lines and search text.</summary>
    private void ApplyRowExtras(ObjectListItem item, ActionModel action, ApplicationGroupModel? owner)
    {
        // A row with no known owning group shows no issue mark.
        var issues = owner is null
            ? Array.Empty<TriggerIssue>()
            : TriggerIssueDetector.Detect(Document, owner, action, _engineHotkeys.FailedToRegister);
        item.IssueSeverity = issues.Count == 0 ? null : issues.Max(i => i.Severity);

        var gesture = action.Triggers
            .Where(t => t.ReferencesGesture)
            .Select(t => Document.Gestures.FirstOrDefault(g => g.Id == t.GestureId))
            .FirstOrDefault(g => g is not null);
        item.ThumbnailGesture = gesture;

        // The gesture thumbnail takes priority; otherwise the first trigger's kind picks the icon
        // or glyph, and an action without triggers gets neither.
        var kind = gesture is not null
            ? (TriggerKind?)null
            : action.Triggers.Count > 0
                ? action.Triggers[0].Kind
                : null;
        item.ThumbnailIcon = kind switch
        {
            TriggerKind.Wheel or TriggerKind.Chord or TriggerKind.MouseSequence => "IconMouse",
            TriggerKind.PluginEvent => "IconPlay",
            _ => string.Empty,
        };
        item.ThumbnailGlyph = kind switch
        {
            TriggerKind.Hotkey => "⌨",
            TriggerKind.Expansion => "Aa",
            _ => string.Empty,
        };

        // One detail line per trigger: its summary, then its qualifiers and detail.
        var detailLines = new List<string>();
        // The search text joins note, comments, category, the text of each trigger and all three
        // script bodies, separated by spaces.
        var sb = new StringBuilder()
            .Append(action.Note).Append(' ').Append(action.Comments).Append(' ').Append(action.Category);
        foreach (var trigger in action.Triggers)
        {
            var summary = _describer.Summary(trigger, Document);
            var details = string.Join(" · ",
                _describer.Qualifiers(trigger).Append(_describer.Detail(trigger, Document)).Where(part => part.Length > 0));
            detailLines.Add(details.Length > 0
                ? summary + " · " + details
                : summary);

            sb.Append(' ').Append(summary).Append(' ').Append(details);
        }

        item.TriggerLines = TriggerLines(action);

        sb.Append(' ').Append(action.Script.StepsBody).Append(' ')
            .Append(action.Script.ScriptBody).Append(' ')
            .Append(action.Script.AhkBody);
        item.DetailLines = detailLines;
        item.SearchText = sb.ToString();
    }

    private string ItemSubtitle(ActionModel action)
    {
        if (action.Triggers.Count == 0)
        {
            return string.Empty;
        }
        var first = _describer.Summary(action.Triggers[0], Document);
        // For example, three triggers give "first summary +2".
        return action.Triggers.Count == 1
            ? first
            : $"{first} +{action.Triggers.Count - 1}";
    }

    /// <summary>True for the triggers the mouse fires: gestures, wheel, chords and mouse sequences.</summary>
    internal static bool IsMouseTrigger(TriggerModel t) =>
        t.Kind is TriggerKind.Gesture or TriggerKind.Wheel or TriggerKind.Chord or TriggerKind.MouseSequence;

    /// <summary>
    /// The row's one or two trigger lines: the first mouse trigger and the first other one,
    /// with a roll-up count on the last line when any triggers are left out.
    /// </summary>
    private IReadOnlyList<ObjectListTriggerLine> TriggerLines(ActionModel action)
    {
        var first = action.Triggers.FirstOrDefault(IsMouseTrigger);
        var second = action.Triggers.FirstOrDefault(t => !IsMouseTrigger(t));

        var lines = new List<ObjectListTriggerLine>(2);
        foreach (var trigger in new[] { first, second })
        {
            if (trigger is not null)
            {
                var keycaps = _describer.Keycaps(trigger);
                lines.Add(trigger.Kind switch
                {
                    TriggerKind.Chord => new ObjectListTriggerLine(TriggerLineSource.Mouse,
                        string.Empty,
                        keycaps, Qualifies: false),
                    TriggerKind.Gesture or TriggerKind.Wheel or TriggerKind.MouseSequence => new ObjectListTriggerLine(TriggerLineSource.Mouse,
                        _describer.Summary(trigger, Document),
                        keycaps, Qualifies: true),
                    TriggerKind.Hotkey => new ObjectListTriggerLine(TriggerLineSource.Keyboard,
                        keycaps.Count == 0 ? _describer.Summary(trigger, Document) : string.Empty,
                        keycaps, Qualifies: false),
                    TriggerKind.PluginEvent => new ObjectListTriggerLine(TriggerLineSource.PluginEvent,
                        _describer.Summary(trigger, Document), keycaps, Qualifies: false),
                    _ => new ObjectListTriggerLine(TriggerLineSource.TypedText,
                        _describer.Summary(trigger, Document), keycaps, Qualifies: false),
                });
            }
        }

        // shown counts the non-null lines, so lines[^1] below is valid whenever hidden > 0, since
        // hidden > 0 implies at least one trigger and therefore one line.
        var shown = first is null && second is null ? 0 : first is null || second is null ? 1 : 2;
        var hidden = action.Triggers.Count - shown;
        if (hidden > 0)
        {
            lines[^1] = lines[^1] with { MoreCount = hidden };
        }
        return lines;
    }

    private void RebuildTriggers(TriggerModel? expanded)
    {
        ReleaseTriggerEditors();
        // With no group owning the action the editor list stays empty.
        if (SelectedAction is null || ActiveGroup is not { } group)
        {
            return;
        }
        var action = SelectedAction;
        foreach (var trigger in action.Triggers)
        {
            var editor = new TriggerEditorViewModel(trigger, group, Document, _describer, DuplicateTrigger, DeleteTrigger, _pluginEvents)
            {
                IsExpanded = trigger == expanded,
                ExpansionBody = () => TextExpansionItems.TryGetSpec(action, out var spec) ? spec : null,
                BodyMovesCaret = () => ExpansionCompiler.MovesCaret(action.Script),
                ConvertToWheel = ConvertToWheelTriggers,
            };
            editor.PropertyChanged += OnTriggerEditorChanged;
            Triggers.Add(editor);
        }
    }

    private void ReleaseTriggerEditors()
    {
        foreach (var editor in Triggers)
        {
            editor.PropertyChanged -= OnTriggerEditorChanged;
            editor.Dispose();
        }
        Triggers.Clear();
    }

    private void OnTriggerEditorChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(TriggerEditorViewModel.IsExpanded)
            || sender is not TriggerEditorViewModel opened || !opened.IsExpanded)
        {
            return;
        }
        // Opening an editor closes all others; a collapse is ignored, so no loop of changes
        // starts.
        foreach (var other in Triggers.Where(t => t != opened && t.IsExpanded))
        {
            other.IsExpanded = false;
        }
    }

    private void DuplicateTrigger(TriggerEditorViewModel trigger)
    {
        if (SelectedAction is null)
        {
            return;
        }
        var index = SelectedAction.Triggers.IndexOf(trigger.Model);
        if (index >= 0)
        {
            // The clone goes right after its source; OnTriggersChanged then rebuilds the editors.
            SelectedAction.Triggers.Insert(index + 1, trigger.Model.Clone());
        }
    }

    private void DeleteTrigger(TriggerEditorViewModel trigger) =>
        SelectedAction?.Triggers.Remove(trigger.Model);

    /// <summary>
    /// Turns a gesture trigger into the wheel trigger(s) its up/down modifiers spell. Each replacement keeps
    /// the gesture reference, the button, the keyboard modifiers and the modifier handling.
    /// </summary>
    public void ConvertToWheelTriggers(TriggerEditorViewModel trigger)
    {
        if (SelectedAction is not { } action || trigger.Model is not { Kind: TriggerKind.Gesture } gesture)
        {
            return;
        }

        var index = action.Triggers.IndexOf(gesture);
        if (index < 0)
        {
            // The gesture was removed; there is nothing left to convert.
            return;
        }

        // One wheel trigger per direction modifier the gesture carries: up, down, or both.
        var replacements = new[]
            {
                (ModifierKey: ModifierKey.WheelUp, Direction: WheelDirection.Up),
                (ModifierKey: ModifierKey.WheelDown, Direction: WheelDirection.Down),
            }
            .Where(w => (gesture.Modifiers & w.ModifierKey) != 0)
            .Select(w => new TriggerModel
            {
                Kind = TriggerKind.Wheel,
                WheelDirection = w.Direction,
                GestureId = gesture.GestureId,
                Button = gesture.Button,
                Modifiers = gesture.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win),
                ModifierHandling = gesture.ModifierHandling,
            })
            .ToList();
        if (replacements.Count == 0)
        {
            return;
        }

        // Replacing in place keeps the trigger's position; each further direction is inserted
        // right after it, so up comes before down.
        action.Triggers[index] = replacements[0];
        for (var i = 1; i < replacements.Count; i++)
        {
            action.Triggers.Insert(index + i, replacements[i]);
        }
        // Open the first replacement's editor.
        var first = Triggers.FirstOrDefault(t => t.Model == replacements[0]);
        if (first is not null)
        {
            first.IsExpanded = true;
        }
    }

    private void RecomputeIssues()
    {
        Issues.Clear();
        if (SelectedAction is not null && ActiveGroup is { } group)
        {
            foreach (var issue in TriggerIssueDetector
                         .Detect(Document, group, SelectedAction, _engineHotkeys.FailedToRegister)
                         .Concat(ProbeIssues(group, SelectedAction)))
            {
                Issues.Add(issue);
            }
        }
        OnPropertyChanged(nameof(HasIssues));
    }

    private IEnumerable<TriggerIssue> ProbeIssues(ApplicationGroupModel group, ActionModel action)
    {
        // Disabled actions and groups whose hotkeys are not live register nothing, so no probe is
        // made.
        if (!action.Enabled || !TriggerIssueDetector.HotkeysLive(group))
        {
            yield break;
        }
        var general = Document.General.General;
        // The combos this configuration registers, for when the engine hasn't reported what it
        // holds. Computed once, on first need.
        HashSet<(ModifierKey, uint)>? inConfig = null;
        foreach (var trigger in action.Triggers)
        {
            // Only press-mode hotkeys with a key set are probed; the stop-all combo and combos the
            // engine failed to register are reported elsewhere.
            if (trigger.Kind != TriggerKind.Hotkey || trigger.HotkeyMode != HotkeyMode.Registered || trigger.VirtualKey == 0)
            {
                continue;
            }
            var combo = (trigger.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win),
                trigger.VirtualKey);
            if (general.IsStopAllCombo(combo.Item1, combo.Item2)
                || _engineHotkeys.FailedToRegister(combo.Item1, combo.Item2))
            {
                continue;
            }
            // A combo the engine itself holds is not taken by anything else, so probing it
            // would only report the engine's own registration.
            if (_engineHotkeys.IsKnown
                ? _engineHotkeys.Holds(combo.Item1, combo.Item2)
                : (inConfig ??= EngineHeldHotkeys.RegisteredCombos(Document, action)).Contains(combo))
            {
                continue;
            }
            // Probe results are cached per combo so that repeated recomputes don't probe the
            // system again.
            if (!_probed.TryGetValue(combo, out var result))
            {
                result = _hotkeyProbe.Probe(combo.Item1, combo.Item2);
                _probed[combo] = result;
            }
            if (result == HotkeyAvailability.Taken)
            {
                yield return _engineHotkeys.IsKnown
                    ? new TriggerIssue(TriggerIssueKind.HotkeyTakenOutside, ConflictSeverity.Danger, trigger)
                    : new TriggerIssue(TriggerIssueKind.HotkeyTakenOutsideMaybeUnsaved, ConflictSeverity.Warn, trigger);
            }
        }
    }

    partial void OnNoCategoryHeaderChanged(string value) => RefreshItemText();

    partial void OnSelectedGroupChanged(ApplicationGroupModel? value)
    {
        // Rewatch before rebuilding so that the rows and their change notifications come from the
        // same collections.
        WatchActions();
        OnPropertyChanged(nameof(SelectedChoice));
        OnPropertyChanged(nameof(IsAllGroups));
        RebuildItems(selectFirst: true);
    }

    partial void OnSelectedItemChanged(ObjectListItem? value)
    {
        if (_syncingSelection)
        {
            return;
        }
        // Restoring the selection goes through here as well; only a choice the user makes replaces
        // the remembered one.
        if (value is not null && !_selectionKeeper.IsRestoring)
        {
            _selectionKeeper.Forget();
        }
        SelectedAction = value?.Tag as ActionModel;
    }

    partial void OnSelectedActionChanged(ActionModel? oldValue, ActionModel? newValue)
    {
        // An action listed only while it was selected leaves the list once it is not.
        if (oldValue is not null && !IsListed(oldValue) && _itemsByAction.Remove(oldValue, out var item))
        {
            _groupByAction.Remove(oldValue);
            ActionItems.Remove(item);
            OnPropertyChanged(nameof(TotalActionCount));
        }

        // Only the selected action's trigger list is watched; the old list is unsubscribed first,
        // so edits to other actions do not rebuild these editors.
        if (_watchedTriggers is not null)
        {
            _watchedTriggers.CollectionChanged -= OnTriggersChanged;
        }
        _watchedTriggers = newValue?.Triggers;
        if (_watchedTriggers is not null)
        {
            _watchedTriggers.CollectionChanged += OnTriggersChanged;
        }

        Steps.Attach(newValue?.Script);
        RefreshCategories();
        RebuildTriggers(null);
        // Cleared before RecomputeIssues so the new action's hotkeys are probed afresh.
        _probed.Clear();
        RecomputeIssues();
        RefreshAhkVariables();
        OnPropertyChanged(nameof(HasNonDefaultAdvanced));
        OnPropertyChanged(nameof(HasNonDefaultHiddenValues));
        OnPropertyChanged(nameof(OwningGroup));
        NewActionCommand.NotifyCanExecuteChanged();
        DuplicateActionCommand.NotifyCanExecuteChanged();
        DeleteActionCommand.NotifyCanExecuteChanged();
        MoveActionToGroupCommand.NotifyCanExecuteChanged();
        CopyActionToGroupCommand.NotifyCanExecuteChanged();
    }
}
