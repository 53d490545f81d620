using System.Globalization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Input.Observer.Config.Core.ExclusionZones;

/// <summary>
/// View model for the Exclusion Zones page (simple mode), which is an overview:
/// every globally-applying zone, the groups that carry their own zones (read-only
/// note), and the list tools.
/// </summary>
public sealed partial class ExclusionZonesPageViewModel : ObservableObject, IDisposable, IRememberedSelection
{
	private readonly IConfigStore _store;
	private readonly Lists.SelectionKeeper _selectionKeeper;

	public ExclusionZonesPageViewModel(
		IConfigStore store, IMonitorLayoutService monitorLayout, AppShellState shellState)
	{
		_store = store;
		ShellState = shellState;
		var zones = store.Document.ExclusionZones;
		// The validity check accepts a remembered selection only when it has no item id or its id
		// parses as a non-negative index still inside the zone list; NumberStyles.None rejects
		// signs, so "-1" fails.
		_selectionKeeper = new Lists.SelectionKeeper(zones, this,
			selection => selection.ItemId == null
				|| (int.TryParse(selection.ItemId, NumberStyles.None, CultureInfo.InvariantCulture,
						out var index)
					&& index < zones.Count));
		List = new ExclusionZoneListViewModel(zones, store.Document, monitorLayout);
		List.PropertyChanged += OnListPropertyChanged;
		// List must exist before remembering, since CaptureSelection reads List.SelectedZone.
		_selectionKeeper.Remember();
		_store.Changed += OnStoreChanged;
	}

	/// <summary>
	/// Releases the subscriptions and the selection keeper.
	/// </summary>
	public void Dispose()
	{
		// Unsubscribes in the reverse order of the constructor's subscriptions, before the keeper
		// and list are disposed, so no handler runs against a disposed object.
		List.PropertyChanged -= OnListPropertyChanged;
		_store.Changed -= OnStoreChanged;
		_selectionKeeper.Dispose();
		List.Dispose();
	}

	public AppShellState ShellState { get; }

	public ExclusionZoneListViewModel List { get; }

	/// <summary>
	/// The number of zones in the list.
	/// </summary>
	public int ZoneCount => List.ZoneCount;

	/// <summary>
	/// The index of the selected zone in its list's <c>zones</c> (the zone
	/// list), so a reload restores the same position; null when none is selected.
	/// </summary>
	public PageSelection CaptureSelection()
	{
		var zone = List.SelectedZone;
		// A selected zone no longer in Zones gives -1 and is treated as no selection.
		var index = zone == null ? -1 : List.Zones.IndexOf(zone);
		return index < 0
			? new PageSelection(null, null, false, null)
			: new PageSelection(index.ToString(CultureInfo.InvariantCulture), null, false, null);
	}

	/// <summary>
	/// Selects the zone whose index was captured before a reload, when it is
	/// still there.
	/// </summary>
	/// <param name="selection">The page's selection before the reload.</param>
	public void RestoreSelection(PageSelection selection)
	{
		// A null or unparsable id leaves the current selection untouched rather than clearing it.
		if (int.TryParse(selection.ItemId, NumberStyles.None, CultureInfo.InvariantCulture,
				out var index)
			&& index < List.Zones.Count)
		{
			List.SelectedZone = List.Zones[index];
		}
	}

	/// <summary>
	/// Number of groups that carry their own zones (global and ignored groups don't
	/// use theirs, so they're not counted).
	/// </summary>
	public int GroupsWithOwnZonesCount
	{
		// Recounted on every read; OnStoreChanged raises change notices so bindings read it again.
		get => _store.Document.ApplicationGroups.Count(g => !g.IsGlobal && !g.IsIgnored && g.ExclusionZones.Count > 0);
	}

	public bool HasGroupsWithOwnZones => GroupsWithOwnZonesCount > 0;

	/// <summary>
	/// The format of the read-only note, with a "{0}" placeholder for the group count.
	/// </summary>
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(GroupsNote))]
	private string _groupsNoteFormat = "{0}";

	public string GroupsNote
	{
		// GroupsNoteFormat must hold at most one placeholder, {0}; any other index makes
		// string.Format throw.
		get => string.Format(CultureInfo.CurrentCulture, GroupsNoteFormat, GroupsWithOwnZonesCount);
	}

	/// <summary>
	/// Opens Advanced mode, where per-group zones are edited.
	/// </summary>
	[RelayCommand]
	private void ShowAdvanced() => ShellState.IsAdvancedMode = true;

	// Forwards the list's zone-count change, and remembers the zone selection's
	// index for the next reload.
	private void OnListPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(ExclusionZoneListViewModel.ZoneCount))
		{
			OnPropertyChanged(nameof(ZoneCount));
		}

		if (e.PropertyName == nameof(ExclusionZoneListViewModel.SelectedZone))
		{
			// Every selection change is remembered at once, so a reload restores the latest
			// position.
			_selectionKeeper.Remember();
		}
	}

	// Refreshes the groups note after the end-user model changes.
	private void OnStoreChanged(object? sender, ConfigChangedEventArgs e)
	{
		// Any store change may alter group flags or zones, so all three dependent properties are
		// raised together.
		OnPropertyChanged(nameof(GroupsWithOwnZonesCount));
		OnPropertyChanged(nameof(HasGroupsWithOwnZones));
		OnPropertyChanged(nameof(GroupsNote));
	}
}
