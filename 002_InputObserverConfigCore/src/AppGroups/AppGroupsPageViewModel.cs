using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.AppGroups;

/// <summary>
/// The application groups page: the ordinary groups (ignored ones have their own page) in match
/// order, and the editor of the selected one — its window rules, regions, before/after scripts,
/// profiles and timeout, and its own exclusion zones.
/// </summary>
public sealed partial class AppGroupsPageViewModel : GroupListPageViewModel
{
    private readonly IBuiltinCatalog _catalog;
    private readonly IMonitorLayoutService _monitorLayout;

    public AppGroupsPageViewModel(IConfigStore store, IBuiltinCatalog catalog, IMonitorLayoutService monitorLayout,
        AppShellState shellState)
        : base(store, shellState)
    {
        _catalog = catalog;
        _monitorLayout = monitorLayout;
        ShellState.PropertyChanged += OnShellStateChanged;
        RebuildItems(null);
    }

    public override void Dispose()
    {
        ShellState.PropertyChanged -= OnShellStateChanged;
        DisposeEditors();
        base.Dispose();
    }

    /// <summary>The gesture profiles a group can be limited to.</summary>
    public ObservableCollection<GestureProfileModel> Profiles => Document.GestureProfiles;

    /// <summary>The badge on the global group's row.</summary>
    [ObservableProperty] private string _globalBadge = string.Empty;

    /// <summary>The global group's subtitle in place of its (absent) rules.</summary>
    [ObservableProperty] private string _globalSubtitle = string.Empty;

    /// <summary>The name of an action added to resolve a gesture collision; <c>{0}</c> the drawn
    /// gesture's name.</summary>
    [ObservableProperty] private string _blockerActionNameFormat = "{0}";

    /// <summary>The selected group's <c>before</c> editor; the global group edits the
    /// application's global handlers.</summary>
    [ObservableProperty] private BeforeAfterEditorViewModel? _beforeEditor;

    [ObservableProperty] private BeforeAfterEditorViewModel? _afterEditor;

    /// <summary>The selected group's own exclusion zones; null for the global group, which uses
    /// the page-wide ones.</summary>
    [ObservableProperty] private ExclusionZoneListViewModel? _zones;

    /// <summary>The name of a new zone, a single <c>{0}</c> for its number.</summary>
    [ObservableProperty] private string _newZoneNameFormat = "{0}";

    partial void OnNewZoneNameFormatChanged(string value) => Zones?.NewZoneNameFormat = value;

    public bool IsGlobalSelected => SelectedGroup?.IsGlobal == true;

    // --- Tabs ----------------------------------------------------------------

    /// <summary>The tabs the selected group shows: the global group has no window rules, and
    /// outside Advanced mode only General and Windows show.</summary>
    public IReadOnlyList<AppGroupTab> Tabs => Enum.GetValues<AppGroupTab>()
        .Where(tab => !(IsGlobalSelected && tab == AppGroupTab.Windows))
        .Where(tab => ShellState.IsAdvancedMode || tab is AppGroupTab.General or AppGroupTab.Windows)
        .ToList();

    [ObservableProperty] private AppGroupTab _selectedTab;

    /// <summary>How many settings are hidden outside Advanced mode.</summary>
    public int HiddenCount => ShellState.IsAdvancedMode || SelectedGroup is null ? 0 : IsGlobalSelected ? 5 : 7;

    /// <summary>Whether a setting hidden outside Advanced mode holds a non-default value.</summary>
    public bool HasNonDefaultValues => !ShellState.IsAdvancedMode && SelectedGroup is { } group &&
        (group.RegionLayout.Enabled || group.ProfileIds.Count > 0 || group.CancelTimeoutMs is not null
            || !group.MouseButtonsDraw
            || (!group.IsGlobal && (group.AutoDisableWhileFocused || group.ExclusionZones.Count > 0
                || group.Before.Mode != BeforeAfterMode.Inherited || group.After.Mode != BeforeAfterMode.Inherited)));

    [RelayCommand]
    private void ShowAdvanced() => ShellState.IsAdvancedMode = true;

    private void OnShellStateChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AppShellState.IsAdvancedMode))
            RaiseTabs();
    }

    private void RaiseTabs()
    {
        OnPropertyChanged(nameof(Tabs));
        // A tab that is no longer offered falls back to the first one.
        if (!Tabs.Contains(SelectedTab))
            SelectedTab = Tabs[0];
        OnPropertyChanged(nameof(HiddenCount));
        OnPropertyChanged(nameof(HasNonDefaultValues));
    }

    protected override string? CaptureTab() => SelectedTab.ToString();

    protected override void RestoreTab(string? tabId)
    {
        if (Enum.TryParse<AppGroupTab>(tabId, out var tab) && Tabs.Contains(tab))
            SelectedTab = tab;
    }

    // --- Regions -------------------------------------------------------------

    /// <summary>The selected group's region grid as one of the offered layouts.</summary>
    public RegionLayoutMode RegionMode
    {
        get => SelectedGroup?.RegionLayout is not { } layout || !layout.Enabled ? RegionLayoutMode.Off
            : (layout.Rows, layout.Cols) switch
            {
                (1, 2) => RegionLayoutMode.Halves,
                (2, 2) => RegionLayoutMode.Quadrants,
                _ => RegionLayoutMode.Custom,
            };
        set
        {
            if (SelectedGroup?.RegionLayout is not { } layout || value == RegionMode)
                return;
            layout.Enabled = value != RegionLayoutMode.Off;
            switch (value)
            {
                case RegionLayoutMode.Halves: layout.Rows = 1; layout.Cols = 2; break;
                case RegionLayoutMode.Quadrants: layout.Rows = 2; layout.Cols = 2; break;
                // A preset's grid would read back as that preset, so Custom leaves it for the model's default 1x1.
                case RegionLayoutMode.Custom when RegionMode != RegionLayoutMode.Custom: layout.Rows = 1; layout.Cols = 1; break;
            }
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsCustomRegions));
        }
    }

    public bool IsCustomRegions => RegionMode == RegionLayoutMode.Custom;

    // --- List ----------------------------------------------------------------

    /// <summary>Ordinary groups, and the global group even when it ignores windows, since the
    /// ignore groups page leaves it out.</summary>
    protected override bool IsListed(ApplicationGroupModel group) => !group.IsIgnored || group.IsGlobal;

    protected override ApplicationGroupModel CreateGroup() => new();

    protected override string SubtitleFor(ApplicationGroupModel group)
        => group.IsGlobal ? GlobalSubtitle : base.SubtitleFor(group);

    protected override IReadOnlyList<string> BadgesFor(ApplicationGroupModel group)
        => group.IsGlobal ? [GlobalBadge] : [];

    partial void OnGlobalBadgeChanged(string value) => RefreshRows();

    partial void OnGlobalSubtitleChanged(string value) => RefreshRows();

    /// <summary>Makes the selected group an ignore group: it moves to the ignore groups page and
    /// keeps its settings, which an ignore group does not use.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeSelected))]
    private void ConvertToIgnored()
    {
        if (SelectedGroup is not { IsGlobal: false } group)
            return;
        MoveOffPage(group, () => group.IsIgnored = true);
    }

    protected override void OnGroupSelected(ApplicationGroupModel? group)
    {
        DisposeEditors();
        if (group is not null)
        {
            BeforeEditor = new BeforeAfterEditorViewModel(group.IsGlobal ? Document.GlobalBefore : group.Before, _catalog, group.IsGlobal);
            AfterEditor = new BeforeAfterEditorViewModel(group.IsGlobal ? Document.GlobalAfter : group.After, _catalog, group.IsGlobal);
            if (!group.IsGlobal)
                Zones = new ExclusionZoneListViewModel(group.ExclusionZones, Document, _monitorLayout) { CopyNameFormat = CopyNameFormat, NewZoneNameFormat = NewZoneNameFormat };
        }
        ConvertToIgnoredCommand.NotifyCanExecuteChanged();
        OnPropertyChanged(nameof(IsGlobalSelected));
        OnPropertyChanged(nameof(RegionMode));
        OnPropertyChanged(nameof(IsCustomRegions));
        RaiseTabs();
    }

    protected override void OnDocumentChanged()
    {
        OnPropertyChanged(nameof(RegionMode));
        OnPropertyChanged(nameof(IsCustomRegions));
        OnPropertyChanged(nameof(HasNonDefaultValues));
    }

    private void DisposeEditors()
    {
        BeforeEditor?.Dispose();
        AfterEditor?.Dispose();
        Zones?.Dispose();
        BeforeEditor = null;
        AfterEditor = null;
        Zones = null;
    }

    // --- Resolving gesture collisions ------------------------------------------

    /// <summary>Adds to the selected group an action the drawn gesture triggers, so drawing it there
    /// no longer reaches the gesture it collided with.</summary>
    [RelayCommand]
    private void ResolveCollision(GroupIssue? issue) => AddBlockers(issue is null ? [] : [issue]);

    [RelayCommand]
    private void ResolveCollisions(IEnumerable? issues) => AddBlockers(issues?.OfType<GroupIssue>() ?? []);

    private void AddBlockers(IEnumerable<GroupIssue> issues)
    {
        if (SelectedGroup is not { } group)
            return;
        foreach (var drawn in issues.Where(i => i.Kind == GroupIssueKind.GestureCollision && i.Gesture is not null)
                     .Select(i => i.Gesture!).Distinct().ToList())
        {
            // One blocker per gesture is enough; a second click adds nothing.
            if (group.Actions.Any(a => a.Triggers.Any(t => t.Kind == TriggerKind.Gesture && t.GestureId == drawn.Id)))
                continue;
            var blocker = new ActionModel
            {
                Name = string.Format(CultureInfo.CurrentCulture, BlockerActionNameFormat, drawn.Name),
            };
            blocker.Triggers.Add(new TriggerModel { Kind = TriggerKind.Gesture, GestureId = drawn.Id });
            group.Actions.Add(blocker);
        }
        RefreshIssues();
    }
}
