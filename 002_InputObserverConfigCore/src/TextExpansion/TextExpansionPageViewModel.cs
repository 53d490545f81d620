using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts.AutoHotkey;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.TextExpansion;

/// <summary>The text expansion page: its list of expansions and the editor for the
/// selected one.</summary>
public sealed partial class TextExpansionPageViewModel: ObservableObject, IDisposable, IRememberedSelection, IActionBodyHost
{
	private readonly IConfigStore _store;
	private readonly SelectionKeeper _selectionKeeper;
	private readonly Dictionary<ActionModel, ObjectListItem> _itemsByAction = [];
	private readonly List<ObservableCollection<ActionModel>> _watchedActions = [];
	/// <summary>
	/// A weak table, so a stashed body never keeps a removed action alive.
	/// </summary>
	private readonly ConditionalWeakTable<ActionModel, string> _stashedSteps = new();
	/// <summary>
	/// _syncingSelection mutes selection feedback during rebuilds. _loading mutes recompiles while
	/// fields are filled. _applyingType mutes body reloads on mode changes the type causes.
	/// _typeChangeInvolvesAhk keeps AutoHotkey offered mid-change.
	/// </summary>
	private bool _syncingSelection, _loading, _applyingType, _typeChangeInvolvesAhk;
	private readonly RelevantConfigObjects _relevant;

	public TextExpansionPageViewModel(IConfigStore store, IBuiltinCatalog catalog,
		AppShellState shellState)
	{
		_store = store;
		ShellState = shellState;
		Steps = new ActionStepsViewModel(catalog);
		_relevant = new RelevantConfigObjects(CollectRelevant);
		_selectionKeeper = new SelectionKeeper(Groups, this,
			IsSelectionBack, OnGroupsChanged);
		GroupChoices = new GroupFilterChoices(Groups);
		GroupChoices.Changed += OnGroupChoicesChanged;
		_store.Changed += OnStoreChanged;
		Switches.PropertyChanged += OnSwitchesChanged;
		General.PropertyChanged += OnBodyStateChanged;
		Steps.PropertyChanged += OnBodyStateChanged;
		ShellState.PropertyChanged += OnShellStateChanged;
		// This is assigned last because OnSelectedGroupChanged rebuilds the list and needs
		// everything above. It picks the first group holding an item, else the first group, else
		// null.
		SelectedGroup = Groups.FirstOrDefault(g => g.Actions.Any(TextExpansionItems.IsItem))
			?? Groups.FirstOrDefault();
	}

	public AppShellState ShellState { get; }

	public CollapsedSectionSet CollapsedSections
		=> ShellState.CollapsedListSections.For("text-expansion");

	/// <summary>
	/// The store and shell state outlive the page, so their handlers are removed here.
	/// </summary>
	public void Dispose()
	{
		_store.Changed -= OnStoreChanged;
		Switches.PropertyChanged -= OnSwitchesChanged;
		General.PropertyChanged -= OnBodyStateChanged;
		Steps.PropertyChanged -= OnBodyStateChanged;
		ShellState.PropertyChanged -= OnShellStateChanged;
		foreach (var actions in _watchedActions) actions.CollectionChanged -= OnGroupActionsChanged;
		_watchedActions.Clear();
		Steps.Attach(null); // unhook the engine watcher from the last selected script
		GroupChoices.Dispose();
		_selectionKeeper.Dispose();
	}

	/// <summary>The selected action's step list; bound by its body editor.</summary>
	public ActionStepsViewModel Steps { get; }

	/// <summary>Shared by every action; surfaced on the page because the AHK engine
	/// is what makes it matter here.</summary>
	public GeneralSettings General => Document.General.General;

	/// <summary>The execution mode follows the expansion type, so its selector is
	/// never shown.</summary>
	public bool ShowExecutionModeSelector => false;

	public bool ShowAhkDisabledNotice => Steps.IsAhkMode && !General.AhkEnabled;

	/// <summary>An AutoHotkey expansion can still be selected (and switched away from)
	/// while the engine is off, so the choice stays.</summary>
	public bool OffersAutoHotkey
		=> General.AhkEnabled
			|| Type == ExpansionType.AutoHotkey
			|| _typeChangeInvolvesAhk;

	private void OnBodyStateChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		OnPropertyChanged(nameof(ShowAhkDisabledNotice));
		// General settings only affect the AutoHotkey notice and offer.
		if (sender == General)
		{
			OnPropertyChanged(nameof(OffersAutoHotkey));
			return;
		}

		// A structural mode swap while editing AHK is a custom script too: the
		// compiler never produces an ahk body, so a later ending-key or payload
		// edit would otherwise rewrite it in steps form.
		if (e.PropertyName == nameof(ActionStepsViewModel.ExecutionMode)
			&& !_applyingType
			&& !_loading
			&& SelectedAction is { } action
			&& !TypeFitsEngine(Type, action.Script.Engine))
			LoadBody(action);

		// The marker state is read from the script, which a body change can alter.
		RaiseEndingKeyState();
	}

	/// <summary>Whether a recognised type's own engine would write the selected
	/// action's body, so switching to it recompiles instead of overwriting.</summary>
	private static bool TypeFitsEngine(ExpansionType type, string engine) => type switch
	{
		ExpansionType.Script => engine == "script",
		ExpansionType.AutoHotkey => engine == "ahk",
		_ => engine is "steps" or ""
	};

	/// <summary>Keys on the selected action, so compiled text can name them; no event
	/// fires when user variables change, so it is resynced where the action does.</summary>
	private void RefreshAhkVariables()
	{
		var variables = SelectedAction is { } action
			? AhkContextVariables.ForAction(action)
			: AhkContextVariables.For([]);
		// Only a real change is raised, so bound editors are not reset.
		if (!variables.SequenceEqual(AhkVariables))
		{
			AhkVariables = variables;
			OnPropertyChanged(nameof(AhkVariables));
		}
	}

	public IReadOnlyList<Scripts.AutoHotkey.AhkContextVariable> AhkVariables { get; private set; }
		= Scripts.AutoHotkey.AhkContextVariables.For([]);

	public ConfigDocument Document => _store.Document;

	/// <summary>The hotstring switches live with the other engine toggles on the
	/// page's setup tab; they configure the engine, not an individual expansion.</summary>
	public TextExpansionSettings Switches => Document.General.TextExpansion;

	public bool IsTextExpansionOff => !Switches.Enabled;

	/// <summary>
	/// One row each for the space, tab, enter and punctuation boundaries, the four that
	/// HasNonDefaultValues checks.
	/// </summary>
	public const int BoundaryRowCount = 4;

	/// <summary>
	/// Outside advanced mode the boundary rows are hidden.
	/// </summary>
	public int HiddenCount => ShellState.IsAdvancedMode ? 0 : BoundaryRowCount;

	/// <summary>The reset affects the hidden boundaries, so it has nothing to do in
	/// advanced mode.</summary>
	public bool HasNonDefaultValues => !ShellState.IsAdvancedMode &&
		(!Switches.SpaceBoundaryEnabled || !Switches.TabBoundaryEnabled ||
			!Switches.EnterBoundaryEnabled || !Switches.PunctuationBoundaryEnabled);

	[RelayCommand] private void ShowAdvanced() => ShellState.IsAdvancedMode = true;

	private void OnSwitchesChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		OnPropertyChanged(nameof(IsTextExpansionOff));
		OnPropertyChanged(nameof(HasNonDefaultValues));
		// Trigger issues depend on these switches.
		RefreshIssues();
	}

	private void OnShellStateChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(AppShellState.IsAdvancedMode))
		{
			OnPropertyChanged(nameof(HiddenCount));
			OnPropertyChanged(nameof(HasNonDefaultValues));
		}
	}

	public ObservableCollection<ApplicationGroupModel> Groups => Document.ApplicationGroups;

	public GroupFilterChoices GroupChoices { get; }

	/// <summary>Bound into the toolbar combo, and by the search index.</summary>
	public string AllGroupsLabel { get => GroupChoices.AllLabel; set => GroupChoices.AllLabel = value; }

	public GroupFilterChoice? SelectedChoice
	{
		get => GroupChoices.ChoiceFor(SelectedGroup);
		set
		{
			if (value != null)
			{
				// A pick made here replaces any remembered selection still waiting to come back. A
				// null choice changes nothing.
				_selectionKeeper.Forget();
				SelectedGroup = value.Group;
			}
		}
	}

	private void OnGroupChoicesChanged(object? sender, EventArgs e)
	{
		OnPropertyChanged(nameof(GroupCount));
		// If the selected group now maps to the All choice, the page switches to all groups.
		// OnSelectedGroupChanged then raises SelectedChoice, hence the return.
		if (SelectedGroup != null && GroupChoices.ChoiceFor(SelectedGroup) == GroupChoices.All)
		{
			SelectedGroup = null;
			return;
		}

		OnPropertyChanged(nameof(SelectedChoice));
	}

	public bool IsAllGroups => SelectedGroup == null;

	/// <summary>The action's owner, which the inherited trigger list follows.</summary>
	private ApplicationGroupModel? ActiveGroup
		=> SelectedAction is { } action
			? Groups.FirstOrDefault(g => g.Actions.Contains(action)) ?? SelectedGroup
			: SelectedGroup;

	public bool HasSelectedAction => SelectedAction != null;

	/// <summary>
	/// This counts items across all groups, whatever the filter.
	/// </summary>
	public int TotalItemCount => Groups.Sum(g => g.Actions.Count(TextExpansionItems.IsItem));

	/// <summary>
	/// Ignored groups are not counted.
	/// </summary>
	public int GroupCount => Groups.Count(g => !g.IsIgnored);

	public bool IsTextType => ExpansionTypes.IsPlainText(Type);

	public bool IsRtfType => Type == ExpansionType.Rtf;

	public bool IsHtmlType => Type == ExpansionType.Html;

	public bool IsClipboardType => Type is
		ExpansionType.TextClipboard or ExpansionType.Rtf or ExpansionType.Html;

	/// <summary>A compiled text's one free edit is its ending key; everything else
	/// is a hand-written body the author owns.</summary>
	public bool IsBodyType => !ExpansionTypes.IsCompiled(Type);

	/// <summary>The selected action's first trigger, which holds the pattern, case
	/// and ending key options.</summary>
	private TriggerModel? Trigger => SelectedAction?.Triggers.FirstOrDefault();

	public string Pattern
	{
		// With no trigger the pattern reads as empty, and edits are dropped.
		get => Trigger?.Pattern ?? string.Empty;
		set
		{
			if (Trigger is { } trigger && trigger.Pattern != value)
			{
				trigger.Pattern = value;
				OnPropertyChanged();
			}
		}
	}

	public bool TypeEndingKey
	{
		// With no trigger the ending key reads as typed.
		get => Trigger?.TypeEndingKey ?? true;
		set
		{
			if (Trigger is { } trigger && trigger.TypeEndingKey != value)
			{
				trigger.TypeEndingKey = value;
				// An explicit choice ends the hold, so removing the marker later leaves this value
				// alone.
				_endingKeyHeldByMarker = false;
				OnPropertyChanged();
				RaiseEndingKeyState();
			}
		}
	}

	public bool FollowCase
	{
		get => Trigger?.FollowCase ?? false;
		set
		{
			if (Trigger is { } trigger && trigger.FollowCase != value)
			{
				trigger.FollowCase = value;
				OnPropertyChanged();
				OnPropertyChanged(nameof(CanFollowCase));
				OnPropertyChanged(nameof(ShowFollowCaseTextOnlyNote));
			}
		}
	}

	/// <summary>
	/// The option stays enabled on other types while it is set, so it can still be turned off.
	/// </summary>
	public bool CanFollowCase => IsTextType || FollowCase;

	/// <summary>Case following only applies to plain text; the note says so when it
	/// is set on another type.</summary>
	public bool ShowFollowCaseTextOnlyNote => FollowCase && !IsTextType;

	/// <summary>Where the caret ends up is controlled with <c>$|$</c> and has nothing
	/// to do with the engine.</summary>
	public bool HasCursorMarker => SelectedAction is { } action && ExpansionCompiler.MovesCaret(action.Script);

	public bool ShowEndingKeyMarkerNote => HasCursorMarker && !TypeEndingKey;

	public bool ShowEndingKeyMarkerWarning => HasCursorMarker && TypeEndingKey;

	/// <summary>
	/// With a marker, the ending key can be turned off but not back on.
	/// </summary>
	public bool CanChangeTypeEndingKey => !HasCursorMarker || TypeEndingKey;

	/// <summary>A direction only means something where the inserted text sets one;
	/// rich bodies and AutoHotkey take a literal caret move from the front.</summary>
	public bool ShowCursorRightToLeft => IsTextType && HasCursorMarker;

	/// <summary>Every extra marker is swallowed, and only the first becomes a stop —
	/// so this is not merely untidy, the caret position is wrong.</summary>
	public bool HasExtraCursorMarkers => IsTextType && ExpansionCursorMarker.Count(Payload) > 1;

	public bool HasTooFarCursorMarker => IsTextType && ExpansionCursorMarker.IsTooFar(Payload);

	private void RaiseEndingKeyState()
	{
		OnPropertyChanged(nameof(HasCursorMarker));
		OnPropertyChanged(nameof(ShowEndingKeyMarkerNote));
		OnPropertyChanged(nameof(ShowEndingKeyMarkerWarning));
		OnPropertyChanged(nameof(CanChangeTypeEndingKey));
		OnPropertyChanged(nameof(ShowCursorRightToLeft));
	}

	/// <summary>Having no body at all is not a hand-written script: it is the new,
	/// empty action the page starts from. It compiles like a built-in, so choosing
	/// a recognisable type on a fresh item does not stop at an empty Payload box.
	/// Only actual steps count as theirs to keep.</summary>
	private static bool IsCompiledOrEmpty(string stepsBody)
		=> string.IsNullOrWhiteSpace(stepsBody) || ExpansionCompiler.Recognize(stepsBody) != null;

	/// <summary>Every field feeds one body, so any of them changing recompiles it.</summary>
	private void Recompile()
	{
		// Only compiled types are rebuilt here, and never while the editor is being filled.
		if (_loading || SelectedAction == null || !ExpansionTypes.IsCompiled(Type))
			return;

		var script = SelectedAction.Script;
		// Hand-written steps are stashed before the compiled body overwrites them. Empty or
		// recognised bodies are not stashed, so an earlier stash is never replaced by compiler
		// output.
		if (!IsCompiledOrEmpty(script.StepsBody))
			_stashedSteps.AddOrUpdate(SelectedAction, script.StepsBody);

		// The only engine the compiler's output is valid for.
		script.Engine = "steps";
		script.StepsBody = ExpansionCompiler.Compile(new ExpansionSpec(
			Type, Payload, RestoreClipboard, DelayMs, CursorRightToLeft));
		// A payload edit can add or remove the marker.
		ApplyCursorMarker();
	}

	/// <summary>A marker and the terminator both decide "it's done", so letting the
	/// terminator fire too would move the caret a second time. Taking it away is
	/// remembered rather than normalised away, so switching the marker back off does
	/// not quietly deny the author a setting they chose.</summary>
	private bool _endingKeyHeldByMarker;

	private void ApplyCursorMarker()
	{
		if (Trigger is not { } trigger)
			return;

		if (HasCursorMarker)
		{
			// The ending key is only taken when it is on, and the flag records that the marker
			// took it.
			if (trigger.TypeEndingKey)
			{
				trigger.TypeEndingKey = false;
				_endingKeyHeldByMarker = true;
			}
		}
		else if (_endingKeyHeldByMarker)
		{
			trigger.TypeEndingKey = true;
			_endingKeyHeldByMarker = false;
		}

		// This is raised on every path, because the trigger may be changed by any branch above or
		// by the caller.
		OnPropertyChanged(nameof(TypeEndingKey));
		RaiseEndingKeyState();
	}

	/// <summary>Inserts the marker at the caret and returns the caret position just
	/// after it.</summary>
	public int InsertCursorMarker(int caret)
	{
		// An out-of-range caret is clamped. For example, caret 10 on "abc" inserts at 3 and
		// returns 6.
		var index = Math.Clamp(caret, 0, Payload.Length);
		Payload = Payload.Insert(index, "$|$");
		return index + "$|$".Length;
	}

	private void LoadEditorState()
	{
		// A hold taken on the previous action must not switch the ending key back on for this one.
		_endingKeyHeldByMarker = false;
		LoadBody(SelectedAction);
		OnPropertyChanged(nameof(Pattern));
		OnPropertyChanged(nameof(TypeEndingKey));
		OnPropertyChanged(nameof(FollowCase));
		OnPropertyChanged(nameof(CanFollowCase));
		OnPropertyChanged(nameof(ShowFollowCaseTextOnlyNote));
		RaiseEndingKeyState();
	}

	/// <summary>Recognised from the stored body, so an action whose body was written
	/// outside this form still shows what it actually does.</summary>
	private void LoadBody(ActionModel? action)
	{
		// While _loading is set, assigning the fields below neither recompiles nor runs the type
		// change side effects. The finally block clears it even if recognition throws.
		_loading = true;
		try
		{
			ExpansionSpec? spec;
			spec = action != null && TextExpansionItems.TryGetSpec(action, out var recognised)
				? recognised : null;
			// With an unrecognised body the type comes from TypeOf. With no action selected it
			// falls back to Text.
			Type = spec?.Type ?? (action == null ? ExpansionType.Text : TextExpansionItems.TypeOf(action));
			Payload = spec?.Payload ?? string.Empty;
			RestoreClipboard = spec?.RestoreClipboard ?? ExpansionSpec.Empty.RestoreClipboard;
			DelayMs = spec?.DelayMs ?? ExpansionSpec.DefaultDelayMs;
			CursorRightToLeft = spec?.CursorRightToLeft ?? false;
		}
		finally
		{
			_loading = false;
		}
	}

	/// <summary>Hooks the action collections of the observed groups, whose changes
	/// drive the list.</summary>
	private void WatchActions()
	{
		// Old collections are unhooked first so no handler runs twice. With no group selected,
		// every group is watched.
		foreach (var actions in _watchedActions) actions.CollectionChanged -= OnGroupActionsChanged;
		_watchedActions.Clear();
		_watchedActions.AddRange(SelectedGroup == null
			? Groups.Select(g => g.Actions) : [SelectedGroup.Actions]);
		foreach (var actions in _watchedActions) actions.CollectionChanged += OnGroupActionsChanged;
	}

	private bool IsSelectionBack(PageSelection selection)
	{
		// A single group comes back if it still exists. All groups come back when no item was
		// selected or that item still exists.
		if (!selection.AllGroups)
			return Groups.Any(g => g.Id == selection.GroupId);

		return selection.ItemId == null
			|| Groups.Any(g => g.Actions.Any(a => a.Id == selection.ItemId));
	}

	/// <summary>Done last, after the kept selection applied: otherwise reading the
	/// list here would fall back to its first item and look like an answer.</summary>
	private void OnGroupsChanged()
	{
		// A selected group's own Actions collection is already watched. Only in all-groups mode
		// must the watched set follow Groups.
		if (SelectedGroup == null)
		{
			WatchActions();
			// Passing false keeps the current selection instead of jumping to the first row.
			RebuildItems(false);
		}
	}

	private void OnGroupActionsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		=> RebuildItems(false);

	private void OnStoreChanged(object? sender, ConfigChangedEventArgs e)
	{
		// Changes to objects outside CollectRelevant's set are ignored.
		if (!_relevant.Affects(e)) return;
		// A change in which actions are listed rebuilds the list; anything else
		// refreshes the rows in place.
		if (Listed().Count() != _itemsByAction.Count || Listed().Any(a => !_itemsByAction.ContainsKey(a)))
		{
			RebuildItems(false);
			return;
		}

		OnPropertyChanged(nameof(TypeEndingKey));
		OnPropertyChanged(nameof(FollowCase));
		OnPropertyChanged(nameof(CanFollowCase));
		OnPropertyChanged(nameof(ShowFollowCaseTextOnlyNote));
		RaiseEndingKeyState();
		RefreshAhkVariables();
		RefreshRows();
		OnPropertyChanged(nameof(TotalItemCount));
		RefreshIssues();
	}

	/// <summary>Updates the rows in place from a single change, so the open re-name
	/// editor is not discarded.</summary>
	private void RefreshRows()
	{
		foreach (var (action, row) in _itemsByAction)
		{
			var pattern = action.Triggers.FirstOrDefault()?.Pattern ?? string.Empty;
			row.Title = action.Name;
			row.SubtitleMono = pattern.Ltr();
			row.SearchText = $"{action.Category} {pattern} {action.Comments}";
			row.IsDisabled = !action.Enabled;
		}

		// Category changes reorder rows, so the order is reapplied as well.
		var ordered = new List<ObjectListItem>(Items.Count);
		// One action listed twice must still be one row, so rows are compared by
		// reference.
		var placed = new HashSet<ObjectListItem>(ReferenceEqualityComparer.Instance);
		foreach (var arranged in Arrange())
		{
			// An arranged action without a row is skipped, and so is a row already placed.
			if (!_itemsByAction.TryGetValue(arranged.Action, out var row) || !placed.Add(row))
				continue;
			ActionOrder.ApplyHeaders(row, arranged, SelectedGroup == null, NoCategoryHeader);
			ordered.Add(row);
		}
		// Rows the arrangement no longer yields keep their relative order at the end.
		ordered.AddRange(Items.Where(i => !placed.Contains(i)));
		// Exactly the actions that changed may move; everything else keeps its
		// position and, with it, the scroll and the open re-name editor.
		ListOrder.Reconcile(Items, ordered);
	}

	/// <summary>Whether the selected action has trigger issues.</summary>
	public bool HasIssues => Issues.Count > 0;

	/// <summary>The trigger issues of one action, without the expansion-off notice,
	/// which the page shows on its own.</summary>
	private IEnumerable<TriggerIssue> IssuesFor(ApplicationGroupModel group, ActionModel action)
		=> TriggerIssueDetector.Detect(Document, group, action)
			.Where(i => i.Kind != TriggerIssueKind.ExpansionTurnedOff);

	private void RefreshIssues()
	{
		Issues.Clear();
		if (SelectedAction is { } selected && ActiveGroup is { } selectedActiveGroup)
			foreach (var issue in IssuesFor(selectedActiveGroup, selected))
				Issues.Add(issue);

		OnPropertyChanged(nameof(HasIssues));

		foreach (var (action, row) in _itemsByAction)
		{
			var issues = OwnerOf(action) is { } group
				? IssuesFor(group, action).ToList() : [];
			// A row shows the worst severity of its issues, or none. An action that no group owns
			// gets no issues.
			row.IssueSeverity = issues.Count == 0 ? null : issues.Max(i => i.Severity);
		}
	}

	private void RebuildItems(bool selectFirst)
	{
		var previous = SelectedAction;
		_itemsByAction.Clear();
		Items.Clear();

		foreach (var arranged in Arrange())
		{
			var action = arranged.Action;
			var pattern = action.Triggers.FirstOrDefault()?.Pattern ?? string.Empty;
			var item = new ObjectListItem(action.Name, pattern.Ltr(),
				null, !action.Enabled, action)
			{ ThumbnailGlyph = "Aa", SearchText = $"{action.Category} {pattern} {action.Comments}" };
			ActionOrder.ApplyHeaders(item, arranged, SelectedGroup == null, NoCategoryHeader);
			_itemsByAction[action] = item;
			Items.Add(item);
		}

		// Recollecting lets store changes to newly listed objects reach OnStoreChanged.
		_relevant.Recollect();
		// The previous action is kept if it is still listed. Otherwise the first row is chosen
		// when asked, else nothing.
		var preferred = previous != null && _itemsByAction.ContainsKey(previous)
			? previous
			: selectFirst ? Items.FirstOrDefault()?.Tag as ActionModel : null;

		// The flag stops OnSelectedItemChanged from setting the action and from forgetting a kept
		// selection while the list is rebuilt. SelectedAction is then set only when it differs, so
		// an unchanged selection does not reload the editor.
		_syncingSelection = true;
		SelectedItem = preferred is null ? null : _itemsByAction[preferred];
		_syncingSelection = false;

		if (SelectedAction != preferred)
			SelectedAction = preferred;

		OnPropertyChanged(nameof(TotalItemCount));
		RefreshIssues();
	}

	/// <summary>The group that holds the action, if any.</summary>
	private ApplicationGroupModel? OwnerOf(ActionModel action)
		=> Groups.FirstOrDefault(g => g.Actions.Contains(action));

	private IEnumerable<ApplicationGroupModel> ListedGroups()
		=> SelectedGroup == null ? ActionOrder.GroupsInListOrder(Groups) : [SelectedGroup];

	/// <summary>The listed actions in their custom order.</summary>
	private IReadOnlyList<ArrangedAction> Arrange()
		=> ActionOrder.Arrange(ListedGroups().ToArray(), IsListed);

	/// <summary>
	/// The selected action stays listed even when it no longer counts as a text expansion item, so
	/// it does not vanish mid-edit. It drops out when it is deselected.
	/// </summary>
	private bool IsListed(ActionModel action)
		=> ReferenceEquals(action, SelectedAction) || TextExpansionItems.IsItem(action);

	private IEnumerable<ActionModel> Listed() => ListedGroups().SelectMany(g => g.Actions).Where(IsListed);

	private void CollectRelevant(RelevantConfigObjects relevant)
	{
		foreach (var group in Groups)
		{
			relevant.Add(group);
			relevant.Add(group.Actions);
			foreach (var action in group.Actions)
			{
				relevant.Add(action);
				relevant.Add(action.ProfileIds);
				relevant.Add(action.Triggers);
				foreach (var trigger in action.Triggers)
					relevant.Add(trigger);
			}
		}
	}

	private void RefreshCategories()
		=> ListOrder.SyncCategories(Categories, Groups.SelectMany(g => g.Actions).Select(a => a.Category));

	public ObservableCollection<ObjectListItem> Items { get; } = [];

	public ObservableCollection<string> Categories { get; } = [];

	/// <summary>The tree shows category titles for both shapes of list; this text is
	/// only read out in the single-group one, where it never appears on screen.</summary>
	[ObservableProperty] private string _noCategoryHeader = string.Empty;

	/// <summary>Whether the page's settings tab is selected.</summary>
	[ObservableProperty] private bool _isSettingsTabSelected;

	/// <summary>Called when a new item is requested while no single group is
	/// selected.</summary>
	public Action? ShowGroupRequired { get; set; }

	[RelayCommand]
	private void NewItem()
	{
		// A new item needs one group to go into.
		if (SelectedGroup == null)
		{
			ShowGroupRequired?.Invoke();
			return;
		}

		var action = new ActionModel { Name = NewItemName };
		// The default trigger is explicitly expansion, so the option is not discarded.
		action.Triggers.Add(new TriggerModel
		{
			Kind = TriggerKind.Expansion,
		});

		// Starts as a compiled, empty expansion.
		action.Script.Engine = "steps";
		// A compiled empty body, so LoadBody recognises it and the type selector starts on a
		// compiled type.
		action.Script.StepsBody = ExpansionCompiler.Compile(ExpansionSpec.Empty);
		SelectedGroup.Actions.Add(action);
		Select(action);
	}

	[ObservableProperty] private string _newItemName = string.Empty;

	/// <summary>
	/// Format for the name of a copy, a single <c>{0}</c> for the original name.
	/// </summary>
	[ObservableProperty] private string _copyNameFormat = "{0}";

	private bool CanChangeSelected() => SelectedAction != null && ActiveGroup != null;

	[RelayCommand(CanExecute = nameof(CanChangeSelected))]
	private void DuplicateItem()
	{
		if (SelectedAction is not { } selected || ActiveGroup is not { } group)
			return;

		var duplicate = selected.Duplicate();
		// The original name fills {0}. For example, "{0} (2)" with "sig" gives "sig (2)".
		duplicate.Name = string.Format(System.Globalization.CultureInfo.CurrentCulture, CopyNameFormat, selected.Name);
		// The copy goes right after the original. If the group does not hold the original, IndexOf
		// gives -1 and the copy goes first.
		group.Actions.Insert(group.Actions.IndexOf(selected) + 1, duplicate);
		Select(duplicate);
	}

	[ObservableProperty] private ApplicationGroupModel? _selectedGroup;

	[RelayCommand]
	private void ToggleSelectedEnabled()
	{
		if (SelectedAction != null)
			SelectedAction.Enabled = !SelectedAction.Enabled;
	}

	[RelayCommand(CanExecute = nameof(CanChangeSelected))]
	private void DeleteItem()
	{
		if (SelectedAction is not { } selected || ActiveGroup is not { } group)
			return;

		// The index is taken before removal. The row at that position is selected next, or the
		// last row if it was last, or nothing if the list is empty.
		var index = Items.IndexOf(SelectedItem!);
		group.Actions.Remove(selected);

		Select(Items.Count == 0
			? null
			: Items[Math.Min(index, Items.Count - 1)].Tag as ActionModel);
	}

	[ObservableProperty] private ObjectListItem? _selectedItem;

	[ObservableProperty, NotifyPropertyChangedFor(nameof(HasSelectedAction))]
	private ActionModel? _selectedAction;

	public void Reveal(ApplicationGroupModel group, ActionModel action)
	{
		// In all-groups mode the filter stays on all groups. Otherwise it moves to the action's
		// group.
		if (SelectedGroup != null)
			SelectedGroup = group;

		Select(action);
	}

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(IsClipboardType))]
	[NotifyPropertyChangedFor(nameof(IsTextType))]
	[NotifyPropertyChangedFor(nameof(IsRtfType))]
	[NotifyPropertyChangedFor(nameof(IsHtmlType))]
	[NotifyPropertyChangedFor(nameof(IsBodyType))]
	[NotifyPropertyChangedFor(nameof(CanFollowCase))]
	[NotifyPropertyChangedFor(nameof(ShowFollowCaseTextOnlyNote))]
	[NotifyPropertyChangedFor(nameof(HasExtraCursorMarkers))]
	[NotifyPropertyChangedFor(nameof(HasTooFarCursorMarker))]
	[NotifyPropertyChangedFor(nameof(ShowCursorRightToLeft))]
	[NotifyPropertyChangedFor(nameof(OffersAutoHotkey))]
	private ExpansionType _type;

	[ObservableProperty] private bool _cursorRightToLeft;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasExtraCursorMarkers))]
	[NotifyPropertyChangedFor(nameof(HasTooFarCursorMarker))]
	private string _payload = string.Empty;

	public PageSelection CaptureSelection() => new(
		SelectedAction?.Id, SelectedGroup?.Id, SelectedGroup == null);

	public void RestoreSelection(PageSelection selection)
	{
		// An ignored or missing group leaves the current group as it is.
		if (selection.AllGroups)
			SelectedGroup = null;
		else if (Groups.FirstOrDefault(g => g.Id == selection.GroupId && !g.IsIgnored) is { } group)
			SelectedGroup = group;

		// Only listed actions are searched, so an action filtered out of the list is not selected.
		var action = _itemsByAction.Keys.FirstOrDefault(a => a.Id == selection.ItemId);
		if (action != null)
			Select(action);
	}

	/// <summary>
	/// An action with no row clears the selection.
	/// </summary>
	private void Select(ActionModel? action)
		=> SelectedItem = action != null && _itemsByAction.TryGetValue(action, out var item)
			? item
			: null;

	[ObservableProperty] private bool _restoreClipboard = true;

	[ObservableProperty] private int _delayMs = ExpansionSpec.DefaultDelayMs;

	public ObservableCollection<TriggerIssue> Issues { get; } = [];

	partial void OnNoCategoryHeaderChanged(string value) => RefreshRows();

	partial void OnSelectedGroupChanged(ApplicationGroupModel? value)
	{
		WatchActions();
		OnPropertyChanged(nameof(SelectedChoice));
		OnPropertyChanged(nameof(IsAllGroups));
		NewItemCommand.NotifyCanExecuteChanged();
		RebuildItems(true);
	}

	partial void OnSelectedItemChanged(ObjectListItem? value)
	{
		if (!_syncingSelection)
		{
			// A user's pick drops the kept selection, but a pick made while it is being restored
			// does not.
			if (value is not null && !_selectionKeeper.IsRestoring)
				_selectionKeeper.Forget();

			SelectedAction = value?.Tag as ActionModel;
		}
	}

	partial void OnSelectedActionChanged(ActionModel? oldValue, ActionModel? newValue)
	{
		var selected = newValue;
		// An action that stopped being an item was only kept listed while selected, so its row
		// goes once the selection moves on.
		if (oldValue != null && !IsListed(oldValue) && _itemsByAction.Remove(oldValue, out var oldItem))
		{
			Items.Remove(oldItem);
			OnPropertyChanged(nameof(TotalItemCount));
		}

		Steps.Attach(selected?.Script);
		LoadEditorState();
		RefreshAhkVariables();
		RefreshCategories();
		RefreshIssues();
		NewItemCommand.NotifyCanExecuteChanged();
		DuplicateItemCommand.NotifyCanExecuteChanged();
		DeleteItemCommand.NotifyCanExecuteChanged();
	}

	partial void OnTypeChanging(ExpansionType oldValue, ExpansionType newValue)
	{
		// Keeps the AutoHotkey choice offered while switching to or from it.
		if (oldValue == ExpansionType.AutoHotkey || newValue == ExpansionType.AutoHotkey)
		{
			// Set before the value changes and cleared in OnTypeChanged, so the choice is offered
			// for the whole switch.
			_typeChangeInvolvesAhk = true;
			OnPropertyChanged(nameof(OffersAutoHotkey));
		}
	}

	partial void OnTypeChanged(ExpansionType oldValue, ExpansionType newValue)
	{
		_typeChangeInvolvesAhk = false;
		if (!_loading && SelectedAction is { } action)
		{
			_applyingType = true;
			try
			{
				// Case following only applies to plain text, so other types turn it off.
				if (!ExpansionTypes.IsPlainText(newValue))
					FollowCase = false;

				switch (newValue)
				{
				case ExpansionType.Steps:
					// Hand-written steps that a compiled type replaced come back.
					Steps.ExecutionMode = "steps";
					// The stash comes back only while the current body is compiled or empty, so
					// steps written since the stash are not overwritten.
					if (_stashedSteps.TryGetValue(action, out var stashed) && IsCompiledOrEmpty(action.Script.StepsBody))
						action.Script.StepsBody = stashed;
					break;

				case ExpansionType.Script:
					Steps.ExecutionMode = "script";
					break;

				case ExpansionType.AutoHotkey:
					Steps.ExecutionMode = "ahk";
					break;

				default:
					Recompile();
					break;
				}

				// The new type changes which marker rules apply, so the ending key hold is
				// re-evaluated.
				ApplyCursorMarker();
			}
			finally
			{
				_applyingType = false;
			}
		}
	}

	partial void OnPayloadChanged(string value) => Recompile();

	partial void OnRestoreClipboardChanged(bool value) => Recompile();

	partial void OnDelayMsChanged(int value) => Recompile();

	partial void OnCursorRightToLeftChanged(bool value) => Recompile();
}
