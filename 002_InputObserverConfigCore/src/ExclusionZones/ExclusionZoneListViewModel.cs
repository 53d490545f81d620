using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.ExclusionZones;

/// <summary>
/// The Exclusion Zones tab's list panel and per-zone detail — the shared ViewModel both
/// the Desktop window's tab and the overlay editor host. Owns the selection; the editor
/// imposes further constraints (pick-and-edit, relayout) by observing it.
/// </summary>
public sealed partial class ExclusionZoneListViewModel : ObservableObject, IDisposable
{
    private readonly ConfigDocument _document;
    private readonly IMonitorLayoutService _monitorLayout;
    private ExclusionZoneModel? _watchedZone;

    public ExclusionZoneListViewModel(
        ObservableCollection<ExclusionZoneModel> zones,
        ConfigDocument document,
        IMonitorLayoutService monitorLayout)
    {
        Zones = zones;
        _document = document;
        _monitorLayout = monitorLayout;
        // Monitors are read before anything that computes issues or constrains bounds, since both
        // depend on them.
        Monitors = monitorLayout.GetMonitors();
        Zones.CollectionChanged += OnZonesChanged;
        _document.General.General.DrawButtons.CollectionChanged += OnDrawButtonsChanged;
        _document.General.General.PropertyChanged += OnGeneralChanged;
        // Selection is set last so its change handler sees the monitors and the event hookups
        // already in place; an empty list leaves it null.
        SelectedZone = Zones.FirstOrDefault();
    }

    public void Dispose()
    {
        Zones.CollectionChanged -= OnZonesChanged;
        _document.General.General.DrawButtons.CollectionChanged -= OnDrawButtonsChanged;
        _document.General.General.PropertyChanged -= OnGeneralChanged;
        // Passing null unhooks the selected zone's handlers, so a zone that outlives this
        // ViewModel no longer keeps it alive through its events.
        WatchSelected(null);
    }
    public ObservableCollection<ExclusionZoneModel> Zones { get; }

    /// <summary>The monitor arrangement the anchors resolve against — fixed for a drag (§21.4.3).</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(VirtualBounds), nameof(SelectedMonitorNumber))]
    public partial IReadOnlyList<MonitorInfo> Monitors { get; private set; } = Array.Empty<MonitorInfo>();

    [ObservableProperty] public partial string NewZoneNameFormat { get; set; } = "{0}";
    [ObservableProperty] public partial string CopyNameFormat { get; set; } = "{0}";

    /// <summary>The section header's zone count, recomputed as Zones changes.</summary>
    public int ZoneCount => Zones.Count;
    public bool HasZones => Zones.Count > 0;

    /// <summary>The virtual desktop's bounds — the overlay's backdrop geometry, and the overlay
    /// is each monitor's own window anchored here, so bound zones land on their monitors for free.</summary>
    public PixelRect VirtualBounds => ExclusionZoneGeometry.VirtualBounds(Monitors);

    /// <summary>Refreshes the monitor list — on activation, and when the overlay's monitor
    /// windows change. Selection and edit state are untouched.</summary>
    public void RefreshMonitors()
    {
        Monitors = _monitorLayout.GetMonitors();
        // Issues are recomputed because the off-screen warning depends on the monitor list; zone
        // bounds are not re-constrained here.
        RecomputeIssues();
    }

    // --- Selection -----------------------------------------------------------

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(DuplicateZoneCommand), nameof(DeleteZoneCommand))]
    [NotifyPropertyChangedFor(nameof(HasSelectedZone), nameof(ShowEdgeModes), nameof(SelectedAnchorIsNonDefault),
        nameof(SelectedX), nameof(SelectedY), nameof(SelectedWidth), nameof(SelectedHeight), nameof(SelectedMonitorNumber))]
    public partial ExclusionZoneModel? SelectedZone { get; set; }

    partial void OnSelectedZoneChanged(ExclusionZoneModel? value)
    {
        WatchSelected(value);
        RecomputeIssues();
    }

    public bool HasSelectedZone => SelectedZone is not null;

    /// <summary>The edge-mode pickers show only for relative-to-window zones.</summary>
    public bool ShowEdgeModes => SelectedZone?.Anchor == ExclusionZoneAnchor.RelativeToWindow;

    public bool SelectedAnchorIsNonDefault => SelectedZone is { } selected && selected.Anchor != ExclusionZoneAnchor.Fixed;

    /// <summary>The monitor number the selected zone currently resolves under — the Advanced
    /// tab's "Select monitor" combobox value, recomputed at read time (§21.4.3).</summary>
    public int? SelectedMonitorNumber =>
        SelectedZone is { } zone && ExclusionZoneGeometry.IsMonitorBound(zone.Anchor)
            ? ExclusionZoneGeometry.MonitorFor(zone.Bounds, Monitors)?.Number
            : null;

    private void WatchSelected(ExclusionZoneModel? zone)
    {
        // The old zone is unhooked before the new one is hooked, so at most one zone ever feeds
        // these handlers, even when the same zone is selected again.
        if (_watchedZone is not null)
        {
            _watchedZone.PropertyChanged -= OnSelectedZonePropertyChanged;
            _watchedZone.Buttons.CollectionChanged -= OnSelectedZoneButtonsChanged;
        }
        _watchedZone = zone;
        if (zone is not null)
        {
            zone.PropertyChanged += OnSelectedZonePropertyChanged;
            zone.Buttons.CollectionChanged += OnSelectedZoneButtonsChanged;
        }
    }

    private void OnSelectedZonePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(ExclusionZoneModel.Anchor):
                // An anchor change re-constrains the zone's current bounds under the new anchor.
                if (SelectedZone is { } zone)
                    MoveZone(zone, zone.Bounds);
                OnPropertyChanged(nameof(ShowEdgeModes));
                OnPropertyChanged(nameof(SelectedAnchorIsNonDefault));
                OnPropertyChanged(nameof(SelectedMonitorNumber));
                break;
            case nameof(ExclusionZoneModel.Bounds):
                OnPropertyChanged(nameof(SelectedX));
                OnPropertyChanged(nameof(SelectedY));
                OnPropertyChanged(nameof(SelectedWidth));
                OnPropertyChanged(nameof(SelectedHeight));
                OnPropertyChanged(nameof(SelectedMonitorNumber));
                RecomputeIssues();
                break;
            case nameof(ExclusionZoneModel.VerticalWheel):
            case nameof(ExclusionZoneModel.HorizontalWheel):
                RecomputeIssues();
                break;
        }
    }

    private void OnSelectedZoneButtonsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        => RecomputeIssues();

    private void OnDrawButtonsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        => RecomputeIssues();

    private void OnGeneralChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only DrawKey matters here because it decides whether a Key button counts as excluding a
        // draw input.
        if (e.PropertyName == nameof(GeneralSettings.DrawKey))
            RecomputeIssues();
    }

    private void OnZonesChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged(nameof(ZoneCount));
        OnPropertyChanged(nameof(HasZones));
        // A reload replaces the collection wholesale; keep the selection only if its zone survived.
        if (SelectedZone is not null && !Zones.Contains(SelectedZone))
            SelectedZone = Zones.FirstOrDefault();
    }

    // --- Detail, bounds type-in and ←↑→↓ (§21.3.3) ---------------------------

    public int SelectedX
    {
        get => SelectedZone?.Left ?? 0;
        set
        {
            if (SelectedZone is { } zone)
            {
                var rect = zone.Bounds;
                // Only X changes; width and height are kept and the move constraint may still
                // shift the result.
                rect.X = value;
                MoveZone(zone, rect);
            }
        }
    }

    public int SelectedY
    {
        get => SelectedZone?.Top ?? 0;
        set
        {
            if (SelectedZone is { } zone)
            {
                var rect = zone.Bounds;
                rect.Y = value;
                MoveZone(zone, rect);
            }
        }
    }

    public int SelectedWidth
    {
        get => SelectedZone?.Bounds.Width ?? 0;
        set
        {
            if (SelectedZone is { } zone)
            {
                var rect = zone.Bounds;
                // Width and height never drop below MinSize before the resize constraint runs,
                // so a typed 0 still leaves a usable zone.
                rect.Width = Math.Max(ExclusionZoneGeometry.MinSize, value);
                // The current bounds are the resize reference, letting the constraint tell which
                // edge moved.
                ResizeZone(zone, rect, zone.Bounds);
            }
        }
    }

    public int SelectedHeight
    {
        get => SelectedZone?.Bounds.Height ?? 0;
        set
        {
            if (SelectedZone is { } zone)
            {
                var rect = zone.Bounds;
                rect.Height = Math.Max(ExclusionZoneGeometry.MinSize, value);
                ResizeZone(zone, rect, zone.Bounds);
            }
        }
    }

    /// <summary>Moves <paramref name="zone"/> to <paramref name="rect"/>, enforcing the
    /// monitor-containment rule (§21.4.3).</summary>
    public void MoveZone(ExclusionZoneModel zone, PixelRect rect)
        => zone.SetBounds(ExclusionZoneGeometry.ConstrainMove(rect, zone.Anchor, Monitors));

    /// <summary>Resizes <paramref name="zone"/> from <paramref name="reference"/> to
    /// <paramref name="rect"/>, enforcing containment (§21.4.3.1).</summary>
    public void ResizeZone(ExclusionZoneModel zone, PixelRect rect, PixelRect reference)
        => zone.SetBounds(ExclusionZoneGeometry.ConstrainResize(rect, reference, zone.Anchor, Monitors));

    // --- Warnings (§21.2) -----------------------------------------------------

    public ObservableCollection<ExclusionZoneIssue> Issues { get; } = new();
    public bool HasIssues => Issues.Count > 0;

    public static IReadOnlyList<ExclusionZoneIssue> Detect(
        ExclusionZoneModel zone,
        IReadOnlyCollection<MouseButton> drawButtons,
        IReadOnlyList<MonitorInfo> monitors,
        uint drawKey = 0)
    {
        var issues = new List<ExclusionZoneIssue>();
        // An empty rect returns at once with NoArea alone, since button and monitor checks on a
        // zero-area zone would only add noise.
        if (zone.Bounds.IsEmpty)
        {
            issues.Add(ExclusionZoneIssue.NoArea);
            return issues;
        }
        // The wheel axes alone express "exclude the wheel": a wheel-only zone
        // with empty buttons is one configuration, not two warnings.
        var wheelExcluded = zone.VerticalWheel || zone.HorizontalWheel;
        // Buttons only count if one of them is actually a draw input: Key counts only while a draw
        // key is set, any other button only while it is among the draw buttons.
        if (zone.Buttons.Count == 0 && !wheelExcluded)
            issues.Add(ExclusionZoneIssue.ExcludesNothing);
        else if (zone.Buttons.Count > 0 && !zone.Buttons.Any(b => b == MouseButton.Key
            ? drawKey != 0 : drawButtons.Contains(b)))
            issues.Add(ExclusionZoneIssue.NoDrawButtonExcluded);
        // With no monitors known, containment can't be judged, so the off-screen warning is
        // withheld rather than raised for every zone.
        if (monitors.Count > 0 && !ExclusionZoneGeometry.IsOnAnyMonitor(zone.Bounds, monitors))
            issues.Add(ExclusionZoneIssue.NotOnAnyMonitor);
        return issues;
    }

    private void RecomputeIssues()
    {
        // The list always reflects only the selected zone; with no selection it stays empty and
        // HasIssues reports false.
        Issues.Clear();
        if (SelectedZone is { } zone)
            foreach (var issue in Detect(zone, _document.General.General.DrawButtons, Monitors, _document.General.General.DrawKey))
                Issues.Add(issue);
        OnPropertyChanged(nameof(HasIssues));
    }

    // --- Actions: New / Duplicate / Delete (§21.2) ----------------------------

    [RelayCommand]
    private void NewZone() => CreateZone(ExclusionZoneGeometry.DefaultNewZone(Monitors));

    /// <summary>Adds a zone at <paramref name="rect"/>: default buttons (the effective draw
    /// button set), constrained to the monitors, auto name, selected. Also the overlay's
    /// drag-to-create path. Returns the new zone.</summary>
    public ExclusionZoneModel CreateZone(PixelRect rect)
    {
        // The name counter is picked before the zone is added, so Zones.Count still excludes it:
        // with three zones and format "Zone {0}", the new zone is "Zone 4" unless that name is
        // taken.
        var zone = new ExclusionZoneModel { Description = string.Format(CultureInfo.CurrentCulture, NewZoneNameFormat, NextZoneNumber()) };
        foreach (var button in _document.General.General.DrawButtons)
            zone.Buttons.Add(button);
        // A non-zero draw key adds the Key pseudo-button, so a fresh zone excludes the key as well
        // as every draw button and starts without the NoDrawButtonExcluded warning.
        if (_document.General.General.DrawKey != 0)
            zone.Buttons.Add(MouseButton.Key);
        // The rect is passed as its own resize reference, so a drag-created rect is clamped into
        // monitor containment the same way a type-in resize would be.
        zone.SetBounds(ExclusionZoneGeometry.ConstrainResize(rect, rect, zone.Anchor, Monitors));
        Zones.Add(zone);
        SelectedZone = zone;
        return zone;
    }

    // Starts after the zone count and skips numbers whose name is already taken.
    private int NextZoneNumber()
    {
        var number = Zones.Count + 1;
        // Numbers are compared through the same current-culture format, so a name taken by a user
        // edit is skipped: with "Zone 4" present, the next number becomes 5.
        while (Zones.Any(z => z.Description == string.Format(CultureInfo.CurrentCulture, NewZoneNameFormat, number)))
            number++;
        return number;
    }

    private bool HasSelection() => SelectedZone is not null;

    [RelayCommand(CanExecute = nameof(HasSelection))]
    private void DuplicateZone()
    {
        if (SelectedZone is not { } zone)
            return;
        var copy = zone.Duplicate();
        copy.Description = string.Format(CultureInfo.CurrentCulture, CopyNameFormat, zone.Description);
        // The copy goes right after its source, so the list reads source then copy; its name wraps
        // the source's name, so copying a copy nests the format.
        Zones.Insert(Zones.IndexOf(zone) + 1, copy);
        SelectedZone = copy;
    }

    [RelayCommand(CanExecute = nameof(HasSelection))]
    private void DeleteZone()
    {
        if (SelectedZone is not { } zone)
            return;
        var index = Zones.IndexOf(zone);
        Zones.Remove(zone);
        // Selection stays at the removed index, or steps back one when the last zone was removed;
        // an emptied list clears the selection, which disables Duplicate and Delete.
        SelectedZone = Zones.Count == 0 ? null : Zones[Math.Min(index, Zones.Count - 1)];
    }
}
