using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Regions;
using Input.Observer.Config.Core.TextExpansion;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.Config.Core.Wizard;

namespace Input.Observer.Config.Core.Actions;

/// <summary>
/// The normalized summary and detail for one action's trigger, and its editor: the kind-aware controls,
/// alongside the controls shared by every trigger - its kind and its grid cells.
/// </summary>
public sealed partial class TriggerEditorViewModel : ObservableObject, IDisposable
{
    private readonly ConfigDocument _document;
    private readonly ITriggerDescriber _describer;
    private readonly PluginEventDirectory? _pluginEvents;

    [ObservableProperty]
    private bool _isExpanded;

    public TriggerEditorViewModel(TriggerModel model, ApplicationGroupModel group, ConfigDocument document,
        ITriggerDescriber describer, Action<TriggerEditorViewModel> duplicate, Action<TriggerEditorViewModel> delete,
        PluginEventDirectory? pluginEvents = null)
    {
        Model = model;
        Group = group;
        _document = document;
        _describer = describer;
        _pluginEvents = pluginEvents;
        DuplicateCommand = new RelayCommand(() => duplicate(this));
        DeleteCommand = new RelayCommand(() => delete(this));
        // The model and the group's region layout can outlive this editor, so Dispose must remove
        // these three handlers or the editor stays reachable from them.
        model.PropertyChanged += OnModelPropertyChanged;
        model.RegionCells.CollectionChanged += OnRegionCellsChanged;
        group.RegionLayout.PropertyChanged += OnRegionLayoutChanged;
    }

    public void Dispose()
    {
        // Unsubscribe from exactly the objects subscribed in the constructor, since Model and
        // Group never change after it.
        Model.PropertyChanged -= OnModelPropertyChanged;
        Model.RegionCells.CollectionChanged -= OnRegionCellsChanged;
        Group.RegionLayout.PropertyChanged -= OnRegionLayoutChanged;
    }

    public TriggerModel Model { get; }

    public ApplicationGroupModel Group { get; }

    /// <summary>The trigger's kind, fixed when the trigger is added.</summary>
    public TriggerKind Kind => Model.Kind;

    public IRelayCommand DuplicateCommand { get; }
    public IRelayCommand DeleteCommand { get; }

    /// <summary>The gesture this trigger reads, when it reads one.</summary>
    public GestureDefinitionModel? Gesture =>
        _document.Gestures.FirstOrDefault(g => g.Id == Model.GestureId);

    /// <summary>Whether this wheel trigger reads a shape, so the page offers to forget the shape.</summary>
    public bool HasShape => Model.Kind == TriggerKind.Wheel && Model.GestureId.Length > 0;

    /// <summary>Forgets the trigger's gesture reference, so the trigger reads no shape.</summary>
    [RelayCommand]
    private void ClearShape() => Model.GestureId = string.Empty;

    /// <summary>Whether to say that a wheel trigger's modifier and its wheel direction must both happen, where both settings are in effect.</summary>
    public bool ShowWheelModifierNote => Model.Kind == TriggerKind.Wheel &&
                                         (Model.Modifiers & (ModifierKey.WheelDown | ModifierKey.WheelUp)) != 0 &&
                                         Model.Timing != ModifierTiming.Either;

    /// <summary>Replaces this action's drag-wheel triggers with wheel triggers over the same regions.</summary>
    public Action<TriggerEditorViewModel>? ConvertToWheel { get; init; }

    [RelayCommand]
    private void ConvertToWheelTriggers() => ConvertToWheel?.Invoke(this);

    /// <summary>The description shown for the trigger, in one line.</summary>
    public string Summary => _describer.Summary(Model, _document);

    /// <summary>The modifier and recognizer words of <see cref="Summary"/>, for a compact list row.</summary>
    public string Detail => _describer.Detail(Model, _document);

    /// <summary>The advanced settings the trigger changes from their defaults, in words.</summary>
    public IReadOnlyList<string> AdvancedTags => _describer.AdvancedTags(Model);

    /// <summary>The words naming how the trigger is limited - modifier, timing, and regions in one row. Empty when the trigger is unrestricted.</summary>
    public IReadOnlyList<string> Qualifiers => _describer.Qualifiers(Model);

    public bool RegionsEnabled => Group.RegionLayout.Enabled;

    public byte RegionRows => Group.RegionLayout.Rows;

    public byte RegionCols => Group.RegionLayout.Cols;

    /// <summary>The trigger's hotkey combination, written as the settings file writes a hotkey chord's first key.</summary>
    public string HotkeyCombo
    {
        get => KeyComboGrammar.TryFormat(Model.Modifiers, (int)Model.VirtualKey, out var text, true) ? text : string.Empty;
        set
        {
            // The trailing true is passed in both the parse and the format so they read and write
            // the same form.
            if (KeyComboGrammar.TryParse(value, out var modifiers, out var virtualKey, true))
            {
                Model.Modifiers = modifiers;
                Model.VirtualKey = (uint)virtualKey;
            }
            else if (string.IsNullOrEmpty(value))
            {
                Model.Modifiers = ModifierKey.None;
                Model.VirtualKey = 0;
            }
        }
    }

    /// <summary>The chorded key's combination, the chorded keys other than its modifiers written as the settings file writes a chord's.</summary>
    public string KeyChordCombo
    {
        // A ChordKey of zero means no chorded key, so the box shows empty even when modifiers are
        // set.
        get => Model.ChordKey != 0 && KeyComboGrammar.TryFormat(
                   Model.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win),
                   (int)Model.ChordKey, out var text, true)
            ? text : string.Empty;
        set
        {
            if (KeyComboGrammar.TryParse(value, out var modifiers, out var virtualKey, true))
            {
                // A chorded key that is itself a modifier is not a chord; restore the prior value
                // rather than half-applying the parse.
                if (TriggerModel.IsModifierVirtualKey((uint)virtualKey))
                {
                    // Raising the property makes the bound box read the unchanged model again, so
                    // the rejected text is replaced by the prior combination.
                    OnPropertyChanged(nameof(KeyChordCombo));
                    return;
                }
                // Only Ctrl, Shift, Alt and Win survive here, so any other modifier bits on the
                // model, such as wheel directions, are cleared by a chord edit.
                Model.Modifiers = modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win);
                Model.ChordKey = (uint)virtualKey;
            }
            else if (string.IsNullOrEmpty(value))
            {
                Model.Modifiers = ModifierKey.None;
                Model.ChordKey = 0;
            }
        }
    }

    /// <summary>Whether the trigger registers its combination; unregistered only observes it.</summary>
    public bool IsRegistered
    {
        get => Model.HotkeyMode == HotkeyMode.Registered;
        set => Model.HotkeyMode = value ? HotkeyMode.Registered : HotkeyMode.Unregistered;
    }

    /// <summary>Whether this hotkey can consume its final key, which is only true when it merely observes the combination.</summary>
    public bool CanConsumeFinalKey =>
        Model.Kind == TriggerKind.Hotkey && Model.HotkeyMode == HotkeyMode.Unregistered;

    /// <summary>The text expansion this action types.</summary>
    public Func<ExpansionSpec>? ExpansionBody { get; init; }

    /// <summary>The spec this expansion types, when it types plain text.</summary>
    private ExpansionSpec? PlainTextBody =>
        Model.Kind == TriggerKind.Expansion && ExpansionBody?.Invoke() is { } body &&
        ExpansionTypes.IsPlainText(body.Type)
            ? body
            : null;

    /// <summary>Whether <see cref="TriggerModel.FollowCase" /> is offered.</summary>
    public bool CanFollowCase => Model.Kind == TriggerKind.Expansion && (Model.FollowCase || PlainTextBody != null);

    /// <summary>Reports whether this expansion's body leaves a cursor marker.</summary>
    public Func<bool>? BodyMovesCaret { get; init; }

    /// <summary>
    /// With no BodyMovesCaret delegate, the expansion is treated as leaving no cursor marker.
    /// </summary>
    public bool HasCursorMarker => Model.Kind == TriggerKind.Expansion && (BodyMovesCaret?.Invoke() ?? false);

    /// <summary>Whether to say a marker replaces the key's ending character.</summary>
    public bool ShowEndingKeyMarkerNote => HasCursorMarker && !Model.TypeEndingKey;

    /// <summary>Whether to warn that a marker typing an ending character makes it land one character earlier.</summary>
    public bool ShowEndingKeyMarkerWarning => HasCursorMarker && Model.TypeEndingKey;

    /// <summary>Whether the toggle is offered.</summary>
    public bool CanChangeTypeEndingKey => !HasCursorMarker || Model.TypeEndingKey;

    /// <summary>
    /// CanFollowCase stays true while FollowCase is on, so a setting that no longer applies to a
    /// non-text body can still be turned off beside this note.
    /// </summary>
    public bool ShowFollowCaseTextOnlyNote => Model.Kind == TriggerKind.Expansion && Model.FollowCase && PlainTextBody == null;

    /// <summary>Raises the states that depend on the expansion body again, after the body changes.</summary>
    public void RefreshExpansionBody()
    {
        if (Model.Kind == TriggerKind.Expansion)
        {
            OnPropertyChanged(nameof(CanFollowCase));
            OnPropertyChanged(nameof(ShowFollowCaseTextOnlyNote));
            RaiseEndingKeyState();
        }
    }

    private void RaiseEndingKeyState()
    {
        OnPropertyChanged(nameof(HasCursorMarker));
        OnPropertyChanged(nameof(ShowEndingKeyMarkerNote));
        OnPropertyChanged(nameof(ShowEndingKeyMarkerWarning));
        OnPropertyChanged(nameof(CanChangeTypeEndingKey));
    }

    private void OnModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Any model property change raises every derived state, because the describer's words can
        // depend on any setting.
        RaiseDescription();
        OnPropertyChanged(nameof(HotkeyCombo));
        OnPropertyChanged(nameof(KeyChordCombo));
        OnPropertyChanged(nameof(IsRegistered));
        OnPropertyChanged(nameof(CanConsumeFinalKey));
        OnPropertyChanged(nameof(CanFollowCase));
        OnPropertyChanged(nameof(ShowFollowCaseTextOnlyNote));
        if (Model.Kind == TriggerKind.Expansion)
        {
            RaiseEndingKeyState();
        }
        // The source and event lookups are redone only when the source or event name changes, not
        // on every edit.
        if (Model.Kind == TriggerKind.PluginEvent && e.PropertyName is nameof(TriggerModel.PluginEventSource) or nameof(TriggerModel.PluginEventName))
        {
            RaisePluginEventSelection();
        }
    }

    private void OnRegionCellsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        RaiseDescription();
        OnPropertyChanged(nameof(SelectedRegionCells));
    }

    private void OnRegionLayoutChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(RegionsEnabled));
        OnPropertyChanged(nameof(RegionRows));
        OnPropertyChanged(nameof(RegionCols));
        RaiseDescription();
    }

    private void RaiseDescription()
    {
        OnPropertyChanged(nameof(Gesture));
        OnPropertyChanged(nameof(HasShape));
        OnPropertyChanged(nameof(ShowWheelModifierNote));
        OnPropertyChanged(nameof(Summary));
        OnPropertyChanged(nameof(Detail));
        OnPropertyChanged(nameof(AdvancedTags));
        OnPropertyChanged(nameof(Qualifiers));
    }

    /// <summary>The window regions this trigger reads over, a snapshot of the shared selection for the grid to render.</summary>
    public IReadOnlyList<RegionCell> SelectedRegionCells
    {
        // A fresh list on each read gives the grid a new instance after every change, so a binding
        // that compares references still sees the update.
        get => Model.RegionCells.ToList();
        set
        {
            // Clear then re-add raises a reset and one add per cell, and each raise re-runs
            // OnRegionCellsChanged.
            Model.RegionCells.Clear();
            foreach (var cell in value)
                Model.RegionCells.Add(cell);
        }
    }

    /// <summary>The plugin event sources this trigger can read.</summary>
    public IReadOnlyList<PluginEventSource> PluginEventSources =>
        _pluginEvents?.Sources ?? Array.Empty<PluginEventSource>();

    /// <summary>The source this trigger reads, or <see langword="null" /> when its source is not loaded right now.</summary>
    public PluginEventSource? SelectedPluginEventSource
    {
        get => _pluginEvents?.FindSource(Model.PluginEventSource);
        set
        {
            // Switching sources picks the new source's first event, so the kind is never staged
            // against an event it does not have.
            if (value is null || string.Equals(value.Prefix, Model.PluginEventSource, StringComparison.Ordinal))
                return;
            Model.PluginEventSource = value.Prefix;
            // A source with no events leaves the event name empty.
            Model.PluginEventName = value.Events.FirstOrDefault()?.Key ?? string.Empty;
        }
    }

    /// <summary>The events the selected source can fire.</summary>
    public IReadOnlyList<PluginEventInfo> PluginEventOptions =>
        SelectedPluginEventSource?.Events ?? Array.Empty<PluginEventInfo>();

    /// <summary>The event this trigger reads, or <see langword="null" /> when the selected source no longer fires it.</summary>
    public PluginEventInfo? SelectedPluginEvent
    {
        get => SelectedPluginEventSource?.Find(Model.PluginEventName);
        set
        {
            // A null selection, as when the options list is replaced, is ignored so the saved
            // event name survives.
            if (value is not null)
                Model.PluginEventName = value.Key;
        }
    }

    /// <summary>Whether this trigger's source is loaded, so an event can be picked from its catalog.</summary>
    public bool IsPluginEventSourceConnected => SelectedPluginEventSource is not null;

    /// <summary>Whether the source is connected but no longer fires the chosen event.</summary>
    public bool IsPluginEventUnknown => IsPluginEventSourceConnected && SelectedPluginEvent is null;

    /// <summary>What the chosen event reports, or empty when its source is not loaded.</summary>
    public string PluginEventDescription => SelectedPluginEvent?.Description ?? string.Empty;

    /// <summary>The values the chosen event reports, or empty when its source is not loaded.</summary>
    public IReadOnlyList<PluginEventValueRow> PluginEventValues =>
        (IReadOnlyList<PluginEventValueRow>?)SelectedPluginEvent?.Values.Select((v, i) => new PluginEventValueRow(i, v.Name)).ToList() ?? Array.Empty<PluginEventValueRow>();

    public bool HasPluginEventValues => SelectedPluginEvent?.Values.Count > 0;

    /// <summary>Re-reads every connected source, after the live loaded-plugin state changes.</summary>
    public void RefreshPluginEvents()
    {
        // Only plugin-event triggers depend on the loaded sources, so other kinds skip the raises.
        if (Model.Kind != TriggerKind.PluginEvent)
            return;
        OnPropertyChanged(nameof(PluginEventSources));
        RaisePluginEventSelection();
        RaiseDescription();
    }

    private void RaisePluginEventSelection()
    {
        OnPropertyChanged(nameof(SelectedPluginEventSource));
        OnPropertyChanged(nameof(PluginEventOptions));
        OnPropertyChanged(nameof(SelectedPluginEvent));
        OnPropertyChanged(nameof(IsPluginEventSourceConnected));
        OnPropertyChanged(nameof(IsPluginEventUnknown));
        OnPropertyChanged(nameof(PluginEventDescription));
        OnPropertyChanged(nameof(PluginEventValues));
        OnPropertyChanged(nameof(HasPluginEventValues));
    }

    /// <summary>This trigger's basis for sizing the grid: the monitor for a global trigger, the window otherwise.</summary>
    public RegionGridBasis RegionBasis => Group.IsGlobal ? RegionGridBasis.Monitor : RegionGridBasis.Window;

    /// <summary>All gestures, in the order the picker lists them.</summary>
    public IReadOnlyList<GestureDefinitionModel> GestureOptions => _document.Gestures.ToList();

    /// <summary>Starts recording a new gesture for this configuration.</summary>
    public NewGestureDraft StartNewGesture(IGestureScoringService scoring, string name) =>
        new(_document, scoring, name);

    /// <summary>Adds the recorded gesture to the configuration and returns it for the trigger to reference.</summary>
    public GestureDefinitionModel CreateGesture(NewGestureDraft draft)
    {
        // The draft name is trimmed so stray spaces from the name box are not saved.
        var gesture = new GestureDefinitionModel { Name = draft.Name.Trim() };
        foreach (var pattern in draft.Examples)
            gesture.PointPatterns.Add(pattern);
        // The gesture joins the shared document list, so it appears in GestureOptions for every
        // trigger.
        _document.Gestures.Add(gesture);
        return gesture;
    }
}
