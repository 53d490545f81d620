using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.GlobalEvents;

/// <summary>
/// The Global Events page: one row per global event kind, grouped into three sections (Mouse and Wheel /
/// Gesture Outcomes / System and Lifecycle) through <see cref="ObjectListItem.GroupHeader"/>;
/// <see cref="AppShellState.IsAdvancedMode"/> hides the System and Lifecycle group while it is off
/// (the document keeps every value either way — this only governs visibility, never data).
/// </summary>
public sealed partial class GlobalEventsPageViewModel : ObservableObject, IDisposable, IRememberedSelection
{
    private readonly IConfigStore _store;
    private readonly AppShellState _shellState;
    private readonly System.Collections.Generic.Dictionary<GlobalEventRowViewModel, ObjectListItem> _itemsByRow = new();
    private bool _rebuilding;

    public ObservableCollection<ObjectListItem> Items { get; } = new();

    [ObservableProperty] private ObjectListItem? _selectedItem;

    // Section labels the View may supply from its own localization resources.
    public string SystemEventsLabel { get; set; } = "System events";
    public string WheelThrottleLabel { get; set; } = "Wheel throttle";

    public GlobalEventsPageViewModel(IConfigStore store, IBuiltinCatalog catalog, IGlobalEventTextProvider text, AppShellState shellState)
    {
        _store = store;
        _shellState = shellState;
        Rows = GlobalEventKinds.All.Select(kind => new GlobalEventRowViewModel(
            store.Document.GlobalEvent(kind), store.Document, catalog, text, isRecording =>
                ConfirmConvertToScript?.Invoke(isRecording) ?? true)).ToList();
        MouseAndWheel = Rows.Where(r => r.Group == GlobalEventGroup.MouseAndWheel).ToList();
        GestureOutcomes = Rows.Where(r => r.Group == GlobalEventGroup.GestureOutcomes).ToList();
        SystemAndLifecycle = Rows.Where(r => r.Group == GlobalEventGroup.SystemAndLifecycle).ToList();

        foreach (GlobalEventRowViewModel row in Rows)
        {
            _itemsByRow[row] = new ObjectListItem(row.Title, "", tag: row) { GroupHeader = text.GroupTitle(row.Group) };
            // SyncItem runs before the row's handler is attached, so the item starts with the
            // current summary, disabled state and issue level.
            SyncItem(row);
            row.PropertyChanged += OnRowChanged;
        }
        _shellState.PropertyChanged += OnShellStateChanged;
        RebuildItems();
    }

    public AppShellState ShellState => _shellState;
    public System.Collections.Generic.IReadOnlyList<GlobalEventRowViewModel> Rows { get; }
    public GlobalEventRowViewModel? SelectedRow => SelectedItem?.Tag as GlobalEventRowViewModel;
    public bool HasSelectedRow => SelectedRow is not null;
    public System.Collections.Generic.IReadOnlyList<GlobalEventRowViewModel> MouseAndWheel { get; }
    public System.Collections.Generic.IReadOnlyList<GlobalEventRowViewModel> GestureOutcomes { get; }
    public System.Collections.Generic.IReadOnlyList<GlobalEventRowViewModel> SystemAndLifecycle { get; }
    public int EnabledCount => Rows.Count(r => r.IsEnabled);

    // ---- IRememberedSelection ---------------------------------------------------------------

    public PageSelection CaptureSelection() => new(SelectedRow?.Kind.ToString(), null, false, null);

    /// <summary>Restore the row the user left this page on; nothing changes when that row is currently hidden
    /// or no longer exists.</summary>
    public void RestoreSelection(PageSelection selection)
    {
        GlobalEventRowViewModel? row = Rows.FirstOrDefault(r => r.Kind.ToString() == selection.ItemId);
        // Rows can exist while their item is hidden; selecting a hidden item would point
        // SelectedItem at something not in Items, so that case is skipped.
        if (row is not null && Items.Contains(_itemsByRow[row]))
            SelectedItem = _itemsByRow[row];
    }

    [RelayCommand(CanExecute = nameof(CanToggleSelectedEnabled))]
    private void ToggleSelectedEnabled()
    {
        GlobalEventRowViewModel? row = SelectedRow;
        if (row is not null && row.CanToggle) row.IsEnabled = !row.IsEnabled;
    }

    private bool CanToggleSelectedEnabled()
    {
        GlobalEventRowViewModel? row = SelectedRow;
        return row is not null && row.CanToggle;
    }

    /// <summary>The total row count.</summary>
    public int TotalCount => Rows.Count;

    /// <summary>The pre-recording confirmation hook, assigned by the host View; relayed to every row's script
    /// editor. When unassigned, the conversion is allowed.</summary>
    public Func<bool, bool>? ConfirmConvertToScript { get; set; }

    /// <summary>How many rows the Simple layout (Advanced off) shows: the Mouse-and-Wheel and Gesture Outcomes rows.</summary>
    public int SimpleVisibleCount => MouseAndWheel.Count + GestureOutcomes.Count;

    /// <summary>The number of rows hidden while Advanced is off; <c>0</c> once Advanced shows everything.</summary>
    public int HiddenCount => _shellState.IsAdvancedMode ? 0 : SystemAndLifecycle.Count + HiddenThrottleRowCount;

    /// <summary>
    /// Counts the two wheel rows whose throttle setting is hidden with Advanced off; these rows
    /// remain in the list, so only their throttle adds to the total.
    /// </summary>
    private const int HiddenThrottleRowCount = 2;

    /// <summary>Names of the hidden settings currently on a non-default value while Advanced is off; both names
    /// when none of them is. Empty while Advanced is on.</summary>
    public System.Collections.Generic.IEnumerable<string> Examples
    {
        get
        {
            if (_shellState.IsAdvancedMode) return Enumerable.Empty<string>();
            var examples = new System.Collections.Generic.List<string>();
            if (SystemAndLifecycle.Any(r => r.IsEnabled)) examples.Add(SystemEventsLabel);
            if (MouseAndWheel.Any(r => r.IsWheel && r.WheelThrottleMs != 0)) examples.Add(WheelThrottleLabel);
            // With nothing non-default, both names are returned as general examples rather than an
            // empty list.
            return examples.Count > 0 ? examples : new[] { SystemEventsLabel, WheelThrottleLabel };
        }
    }

    public bool HasNonDefaultValues => !_shellState.IsAdvancedMode && Rows.Any(r => r.IsAdvancedNonDefault);

    [RelayCommand]
    private void ShowAdvanced() => _shellState.IsAdvancedMode = true;

    public void Dispose()
    {
        _shellState.PropertyChanged -= OnShellStateChanged;
        foreach (GlobalEventRowViewModel row in Rows)
        {
            row.PropertyChanged -= OnRowChanged;
            row.Dispose();
        }
    }

    private void OnRowChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is GlobalEventRowViewModel row)
        {
            SyncItem(row);
            // CanToggle rests on IsEnabled and HasScript, so the command's availability has to be
            // rechecked whenever the selected row changes.
            if (row.IsSelected) ToggleSelectedEnabledCommand.NotifyCanExecuteChanged();
        }
        OnPropertyChanged(nameof(EnabledCount));
        RaiseBannerProperties();
    }

    private void SyncItem(GlobalEventRowViewModel row)
    {
        ObjectListItem item = _itemsByRow[row];
        item.SubtitleMono = row.SummaryText;
        item.IsDisabled = !row.IsEnabled;
        item.IssueSeverity = row.HasIssue ? ConflictSeverity.Warn : null;
    }

    private void OnShellStateChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AppShellState.IsAdvancedMode))
        {
            RebuildItems();
            RaiseBannerProperties();
        }
    }

    /// <summary>Rebuild the visible list from the three group collections in document order, dropping
    /// <see cref="SystemAndLifecycle"/> while Advanced is off — keeping the current selection when it survives
    /// the rebuild, otherwise selecting the first item.</summary>
    private void RebuildItems()
    {
        ObjectListItem? preferred = SelectedItem;
        // While Items is cleared the list control may set SelectedItem to null; the flag stops
        // that from deselecting rows and tearing down the open editor mid-rebuild.
        _rebuilding = true;
        Items.Clear();
        foreach (GlobalEventRowViewModel row in Enumerable.Concat(Enumerable.Concat(MouseAndWheel, GestureOutcomes), SystemAndLifecycle)
                     .Where(r => _shellState.IsAdvancedMode || !r.IsSystemEvent))
            Items.Add(_itemsByRow[row]);
        _rebuilding = false;

        // The previous selection is kept when it is still visible; otherwise the first item is
        // chosen, or null when the list is empty.
        ObjectListItem? next = preferred is not null && Items.Contains(preferred) ? preferred : Items.FirstOrDefault();
        // When the selection is unchanged no change callback fires, so it is called directly to
        // apply the selection work the flag suppressed during the rebuild.
        if (SelectedItem == next) OnSelectedItemChanged(next);
        else SelectedItem = next;
    }

    private void RaiseBannerProperties()
    {
        OnPropertyChanged(nameof(HiddenCount));
        OnPropertyChanged(nameof(HasNonDefaultValues));
        OnPropertyChanged(nameof(Examples));
    }

    partial void OnSelectedItemChanged(ObjectListItem? value)
    {
        if (_rebuilding) return;
        // Clearing the other rows first keeps at most one row selected, so only one script editor
        // is open at a time.
        foreach (GlobalEventRowViewModel row in Rows.Where(r => r.IsSelected && r != SelectedRow)) row.IsSelected = false;
        if (SelectedRow is { } current) current.IsSelected = true;
        OnPropertyChanged(nameof(SelectedRow));
        OnPropertyChanged(nameof(HasSelectedRow));
        ToggleSelectedEnabledCommand.NotifyCanExecuteChanged();
    }
}
