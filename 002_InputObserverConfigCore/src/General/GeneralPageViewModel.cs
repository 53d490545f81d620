/*
 * Backs the General settings page: it loads a GeneralPageSettings through the service, exposes
 * control-friendly views of fields whose config shape differs from the GUI, and tracks which
 * fields differ from defaults. Assigning Settings unhooks the old object, hooks property and
 * collection events on the new one, refills the three selection collections under sync flags, then
 * calls RaiseAllDerived. After that, each tracked change to the general settings, its two button
 * lists or the wheel throttle re-raises derived properties and refreshes Changed from GetFields.
 * Edits to the selection collections flow the other way, back into the settings, while the shell's
 * advanced mode decides which fields are counted, hidden or offered as examples.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.SettingsPages;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.General;

public partial class GeneralPageViewModel : ObservableObject
{
    /// <summary>
    /// Wheel throttle defaults are not read from GeneralSettings; both throttle axes are compared
    /// against this zero value in GetFields.
    /// </summary>
    private const uint DefaultWheelThrottleMs = 0;

    private readonly IGeneralSettingsService _service;
    private readonly AppShellState _shellState;

    /// <summary>
    /// Startup registration is not part of the settings draft: StartWithWindows forwards
    /// straight to it.
    /// </summary>
    private readonly StartupRegistrationDraft _startup;
    public AppShellState ShellState => _shellState;
    public bool StartWithWindows
    {
        get => _startup.IsEnabled;
        set => _startup.IsEnabled = value;
    }

    /// <summary>
    /// Each flag is set while OnSettingsChanged refills the matching selection collection, so that
    /// collection's handler skips writing back; without them, Clear would briefly push an empty
    /// selection into the settings.
    /// </summary>
    private bool _syncingIgnoreModifierKeySelection;
    private bool _syncingDrawButtonSelection;
    private bool _syncingCombinationOnlyButtonSelection;

    [ObservableProperty]
    private GeneralPageSettings? _settings;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsFilterActive))]
    private SettingsFilterMode _filterMode;

    /// <summary>
    /// Re-raised on FilterMode changes through the attribute and on FilterText changes in
    /// OnFilterTextChanged.
    /// </summary>
    public bool IsFilterActive => SettingsRowFilter.IsActive(FilterMode, FilterText);

    [RelayCommand]
    private void ClearFilter()
    {
        FilterText = string.Empty;
        FilterMode = SettingsFilterMode.All;
    }

    public FieldChangeMap<GeneralField> Changed { get; } = new();

    /// <summary>
    /// Counts the fields marked by the last RaiseAllDerived; outside advanced mode, advanced-only
    /// fields are left out even if changed, so three changed fields with one of them advanced-only
    /// gives 2.
    /// </summary>
    public int ChangedCount => Changed.ChangedFields.Count(f => _shellState.IsAdvancedMode || !GeneralFields.AdvancedOnly.Contains(f));

    [ObservableProperty]
    private string _filterText = string.Empty;

    /// <summary>
    /// These collections are bound to the view; edits flow into the settings through the handlers
    /// wired in the constructor.
    /// </summary>
    public ObservableCollection<ModifierKey> IgnoreModifierKeySelection { get; } = [];
    public ObservableCollection<MouseButton> DrawButtonSelection { get; } = [];
    public ObservableCollection<MouseButton> CombinationOnlyButtonSelection { get; } = [];

    /// <summary>
    /// Replaceable by the view to supply display labels; Examples maps fields through it.
    /// </summary>
    public Func<GeneralField, string> FieldLabel { get; set; } = field => field.ToString();

    public GeneralPageViewModel(IGeneralSettingsService service, AppShellState shellState, StartupRegistrationDraft startup)
    {
        _service = service;
        _shellState = shellState;
        _startup = startup;
        // These subscriptions last for the view model's lifetime; only the handlers on Settings
        // are swapped each time it is assigned.
        _shellState.PropertyChanged += OnShellStatePropertyChanged;
        _startup.PropertyChanged += OnStartupDraftChanged;
        IgnoreModifierKeySelection.CollectionChanged += OnIgnoreModifierKeySelectionChanged;
        DrawButtonSelection.CollectionChanged += OnDrawButtonSelectionChanged;
        CombinationOnlyButtonSelection.CollectionChanged += OnCombinationOnlyButtonSelectionChanged;
    }

    private void OnStartupDraftChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(StartupRegistrationDraft.IsEnabled))
            OnPropertyChanged(nameof(StartWithWindows));
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        // Assigning Settings runs OnSettingsChanging and OnSettingsChanged, which rewire handlers
        // and refresh all derived state; the token passed never cancels.
        Settings = await _service.LoadAsync(CancellationToken.None);
    }

    [RelayCommand]
    private void ShowAdvanced()
    {
        _shellState.IsAdvancedMode = true;
    }

    /// <summary>
    /// Supplied by the view to pick the executable; a null result leaves the path unchanged.
    /// </summary>
    public Func<string?>? PickAhkExecutable { get; set; }

    [RelayCommand]
    private void BrowseAhkExecutable()
    {
        // Without loaded settings there is nowhere to store a path, so the picker is not invoked.
        if (Settings is null)
            return;
        var picked = PickAhkExecutable?.Invoke();
        if (picked is null)
            return;
        Settings.General.AhkExecutablePath = picked;
    }

    /// <summary>
    /// Inverted view of <see cref="GeneralSettings.DisableGlobalActionBubbling"/>: the config
    /// flag is false by default, so the control exposes "Fall back to Global actions" as true.
    /// </summary>
    public bool FallBackToGlobal
    {
        // Reads false while no settings are loaded.
        get => Settings is not null && !Settings.General.DisableGlobalActionBubbling;
        set
        {
            if (Settings is not null)
                Settings.General.DisableGlobalActionBubbling = !value;
        }
    }

    /// <summary>
    /// The GUI's cancel-timeout control is an enabled-toggle plus a numeric field, but the
    /// config model is a single nullable value — so the toggle drives null on/off and
    /// remembers the last entered number so toggling on restores it.
    /// </summary>
    private uint _lastNonNullCancelTimeoutMs = 500;

    /// <summary>
    /// True while a cancel timeout is set; RaiseAllDerived notifies this name whenever the
    /// settings change.
    /// </summary>
    public bool IsCancelTimeoutEnabled
    {
        get => Settings?.General.CancelTimeoutMs is not null;
        set
        {
            if (Settings is null)
                return;
            // Turning on restores the last number entered through CancelTimeoutMs, which is 500
            // until one is entered; a value loaded from config is not remembered here. Turning off
            // stores null.
            Settings.General.CancelTimeoutMs = value ? _lastNonNullCancelTimeoutMs : null;
        }
    }

    public double CancelTimeoutMs
    {
        // While the timeout is off or nothing is loaded, the numeric field shows the remembered
        // number instead of null.
        get => Settings?.General.CancelTimeoutMs ?? _lastNonNullCancelTimeoutMs;
        set
        {
            if (Settings is null)
                return;
            // Negative input becomes 0 and fractions are truncated by the cast, so 250.7 gives 250
            // and -5 gives 0.
            var clamped = (uint)Math.Max(0, value);
            // Remembered even while disabled, so a number typed with the toggle off is applied
            // when the toggle is turned on.
            _lastNonNullCancelTimeoutMs = clamped;
            if (Settings.General.CancelTimeoutMs is not null)
                Settings.General.CancelTimeoutMs = clamped;
        }
    }

    /// <summary>
    /// Config stores StopAllActionsHotkeyModifiers + StopAllActionsHotkeyVirtualKey as
    /// separate fields, but the GUI edits one combo string — parse back on success and
    /// otherwise echo the stored combo by raising PropertyChanged so the view re-reads it.
    /// </summary>
    public string StopAllActionsHotkeyCombo
    {
        // Shows an empty string when nothing is loaded or the stored modifier and key pair cannot
        // be formatted.
        get => Settings is not null
            && KeyComboGrammar.TryFormat(Settings.General.StopAllActionsHotkeyModifiers, (int)Settings.General.StopAllActionsHotkeyVirtualKey, out var combo, true)
                ? combo
                : string.Empty;
        set
        {
            // The text is accepted only if it parses and includes Ctrl, Alt or Win; otherwise both
            // stored fields stay untouched.
            if (Settings is not null
                && KeyComboGrammar.TryParse(value, out var modifiers, out var virtualKey, true)
                && HasCommandModifier(modifiers))
            {
                Settings.General.StopAllActionsHotkeyModifiers = modifiers;
                Settings.General.StopAllActionsHotkeyVirtualKey = (uint)virtualKey;
            }
            else
            {
                // Raising the change makes the bound control read back the stored combo,
                // discarding the rejected text.
                OnPropertyChanged(nameof(StopAllActionsHotkeyCombo));
            }
        }
    }

    /// <summary>
    /// Shift does not count on its own: Ctrl|Shift passes, Shift alone does not.
    /// </summary>
    public static bool HasCommandModifier(ModifierKey modifiers)
        => (modifiers & (ModifierKey.Ctrl | ModifierKey.Alt | ModifierKey.Win)) != 0;

    /// <summary>
    /// A fresh instance used only as the reference values for change detection in GetFields.
    /// </summary>
    private static readonly GeneralSettings Defaults = new();

    /// <summary>
    /// Only these three flags get a selection entry; OnSettingsChanged selects each one that is set
    /// in IgnoreModifierKeys.
    /// </summary>
    public static IReadOnlyList<ModifierKey> IgnorableModifierKeyOptions { get; } =
    [
        ModifierKey.Ctrl,
        ModifierKey.Shift,
        ModifierKey.Alt
    ];

    /// <summary>
    /// Reports the full size of the advanced-only set while outside advanced mode, whether or not
    /// those fields changed.
    /// </summary>
    public int HiddenCount => !_shellState.IsAdvancedMode && Settings is not null
        ? GeneralFields.AdvancedOnly.Count
        : 0;

    public bool HasNonDefaultValues => !_shellState.IsAdvancedMode && Settings is not null
        && GetAdvancedFields().Any(f => f.IsChanged);

    /// <summary>
    /// Outside advanced mode, lists the changed advanced-only fields, or, if none changed, the
    /// first three advanced-only fields in GetFields order; in advanced mode or without settings it
    /// is empty.
    /// </summary>
    public IEnumerable<GeneralField> ExampleFields
    {
        get
        {
            if (_shellState.IsAdvancedMode || Settings is null)
                return [];

            var advancedFields = GetAdvancedFields();
            var changedFields = advancedFields.Where(f => f.IsChanged).Select(f => f.Field).ToList();
            return changedFields.Count > 0
                ? changedFields
                : advancedFields.Take(3).Select(f => f.Field);
        }
    }

    /// <summary>
    /// Materialized so that each read computes the labels once with the current FieldLabel.
    /// </summary>
    public IEnumerable<string> Examples => ExampleFields.Select(FieldLabel).ToList();

    private List<(GeneralField Field, bool IsChanged)> GetAdvancedFields()
    {
        return GetFields().Where(f => GeneralFields.AdvancedOnly.Contains(f.Field)).ToList();
    }

    /// <summary>
    /// Builds one entry per field with whether it differs from a fresh GeneralSettings; the list
    /// feeds both Changed and the advanced-field hints, and its order decides which examples come
    /// first.
    /// </summary>
    private List<(GeneralField Field, bool IsChanged)> GetFields()
    {
        if (Settings is null)
            return [];

        var general = Settings.General;
        // Button lists are compared as sets, so reordering or repeating buttons does not count as
        // a change.
        List<(GeneralField, bool)> fields =
        [
            (GeneralField.DrawButtons,
                !general.DrawButtons.ToHashSet().SetEquals(Defaults.DrawButtons)),
            (GeneralField.CombinationOnlyButtons,
                !general.CombinationOnlyButtons.ToHashSet().SetEquals(Defaults.CombinationOnlyButtons)),
            (GeneralField.DrawKey, general.DrawKey != Defaults.DrawKey),
            (GeneralField.IgnoreModifierKeys, general.IgnoreModifierKeys != Defaults.IgnoreModifierKeys),
            (GeneralField.MinGestureMovement, general.MinGestureMovementPx != Defaults.MinGestureMovementPx),
            (GeneralField.CombinationHandBack, general.CombinationHandBackPx != Defaults.CombinationHandBackPx),
            (GeneralField.WheelModifierWindow, general.WheelModifierWindowMs != Defaults.WheelModifierWindowMs),
        ];
        // The enabled flag and the window it gates are folded into one attribution, so
        // changing either counts as changing tap sequences.
        fields.Add((GeneralField.TapSequences,
            general.TapSequencesEnabled != Defaults.TapSequencesEnabled
            || general.TapSequenceWindowMs != Defaults.TapSequenceWindowMs));
        fields.Add((GeneralField.CancelTimeout, general.CancelTimeoutMs != Defaults.CancelTimeoutMs));
        fields.Add((GeneralField.ResetCancelTimeoutOnInput, general.ResetCancelTimeoutOnInput != Defaults.ResetCancelTimeoutOnInput));
        fields.Add((GeneralField.MaxCaptureDuration, general.MaxCaptureDurationMs != Defaults.MaxCaptureDurationMs));
        fields.Add((GeneralField.ActivateWindowOnMatch, general.ActivateWindowBelowMouseOnMatch != Defaults.ActivateWindowBelowMouseOnMatch));
        fields.Add((GeneralField.FallBackToGlobal, general.DisableGlobalActionBubbling != Defaults.DisableGlobalActionBubbling));
        fields.Add((GeneralField.CompleteSwallowedKeyUps, general.CompleteSwallowedKeyUpsAfterCapture != Defaults.CompleteSwallowedKeyUpsAfterCapture));
        fields.Add((GeneralField.CacheWindowExecutables, general.CacheWindowExecutables != Defaults.CacheWindowExecutables));
        // Changed if either axis has a nonzero throttle.
        fields.Add((GeneralField.WheelThrottle,
            Settings.WheelThrottle.VerticalThrottleMs != DefaultWheelThrottleMs ||
            Settings.WheelThrottle.HorizontalThrottleMs != DefaultWheelThrottleMs));
        // A difference in any of the enabled flag, the modifiers or the key marks the single
        // hotkey field.
        fields.Add((GeneralField.StopAllActionsHotkey,
            general.StopAllActionsHotkeyEnabled != Defaults.StopAllActionsHotkeyEnabled
            || general.StopAllActionsHotkeyModifiers != Defaults.StopAllActionsHotkeyModifiers
            || general.StopAllActionsHotkeyVirtualKey != Defaults.StopAllActionsHotkeyVirtualKey));
        fields.Add((GeneralField.AhkEnabled, general.AhkEnabled != Defaults.AhkEnabled));
        // Any non-empty path counts as changed, without comparing to the default.
        fields.Add((GeneralField.AhkExecutable, !string.IsNullOrEmpty(general.AhkExecutablePath)));
        fields.Add((GeneralField.ToastNotifications, general.ToastNotificationsEnabled != Defaults.ToastNotificationsEnabled));
        // Startup registration sits outside the settings draft, so this field, like the effective
        // config file below, is never reported as changed.
        fields.Add((GeneralField.StartWithWindows, false));
        fields.Add((GeneralField.SplashDuration, general.SplashDisplayDurationMs != Defaults.SplashDisplayDurationMs));
        fields.Add((GeneralField.EffectiveConfigFile, false));
        return fields;
    }

    /// <summary>
    /// Combine the flag boxes into the single Ignore-Modifier-Keys flag enum; the collection
    /// is the control of record.
    /// </summary>
    private void OnIgnoreModifierKeySelectionChanged(object? sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Rebuilds the flag value from the whole selection each time, so selecting Ctrl and then
        // Alt yields Ctrl|Alt.
        if (_syncingIgnoreModifierKeySelection || Settings is null)
            return;

        var combined = ModifierKey.None;
        foreach (var key in IgnoreModifierKeySelection)
            combined |= key;
        Settings.General.IgnoreModifierKeys = combined;
    }

    /// <summary>
    /// Mirror the button selection into DrawButtons and prune CombinationOnlyButtons entries
    /// that are no longer draw buttons.
    /// </summary>
    private void OnDrawButtonSelectionChanged(object? sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_syncingDrawButtonSelection || Settings is null)
            return;

        Settings.General.DrawButtons.ReplaceAll(DrawButtonSelection);
        // Pruning acts on the selection collection rather than the settings, so that collection's
        // own handler writes the reduced list; ToList avoids changing the collection while it is
        // being enumerated.
        foreach (var removed in CombinationOnlyButtonSelection.Where(b => !DrawButtonSelection.Contains(b)).ToList())
            CombinationOnlyButtonSelection.Remove(removed);
    }

    private void OnCombinationOnlyButtonSelectionChanged(object? sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_syncingCombinationOnlyButtonSelection || Settings is null)
            return;

        // Also runs for removals made by the draw-button pruning.
        Settings.General.CombinationOnlyButtons.ReplaceAll(CombinationOnlyButtonSelection);
    }

    private void OnTrackedPropertyChanged(object? sender, PropertyChangedEventArgs e)
        => RaiseAllDerived();

    private void OnTrackedCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        => RaiseAllDerived();

    private void OnShellStatePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AppShellState.IsAdvancedMode))
        {
            if (!_shellState.IsAdvancedMode && FilterMode == SettingsFilterMode.AdvancedOnly)
                FilterMode = SettingsFilterMode.All;
            // Mode only affects which fields are counted, hidden or offered as examples, so these
            // properties are re-raised without recomputing Changed.
            OnPropertyChanged(nameof(ChangedCount));
            OnPropertyChanged(nameof(HiddenCount));
            OnPropertyChanged(nameof(HasNonDefaultValues));
            OnPropertyChanged(nameof(ExampleFields));
            OnPropertyChanged(nameof(Examples));
        }
    }

    /// <summary>
    /// Runs before the new value is stored, so Settings is still the old object here and its
    /// handlers are detached so it no longer drives this view model.
    /// </summary>
    partial void OnSettingsChanging(GeneralPageSettings? value)
    {
        if (Settings is not null)
        {
            Settings.General.PropertyChanged -= OnTrackedPropertyChanged;
            Settings.General.DrawButtons.CollectionChanged -= OnTrackedCollectionChanged;
            Settings.General.CombinationOnlyButtons.CollectionChanged -= OnTrackedCollectionChanged;
            Settings.WheelThrottle.PropertyChanged -= OnTrackedPropertyChanged;
        }
    }

    partial void OnSettingsChanged(GeneralPageSettings? value)
    {
        if (value is not null)
        {
            value.General.PropertyChanged += OnTrackedPropertyChanged;
            value.General.DrawButtons.CollectionChanged += OnTrackedCollectionChanged;
            value.General.CombinationOnlyButtons.CollectionChanged += OnTrackedCollectionChanged;
            value.WheelThrottle.PropertyChanged += OnTrackedPropertyChanged;
        }

        // Each flag is cleared right after its refill so that later user edits write back again.
        _syncingIgnoreModifierKeySelection = true;
        IgnoreModifierKeySelection.Clear();
        if (value is not null)
        {
            foreach (var modifier in IgnorableModifierKeyOptions)
            {
                if (value.General.IgnoreModifierKeys.HasFlag(modifier))
                    IgnoreModifierKeySelection.Add(modifier);
            }
        }
        _syncingIgnoreModifierKeySelection = false;

        _syncingDrawButtonSelection = true;
        DrawButtonSelection.ReplaceAll(value?.General.DrawButtons ?? Enumerable.Empty<MouseButton>());
        _syncingDrawButtonSelection = false;

        _syncingCombinationOnlyButtonSelection = true;
        CombinationOnlyButtonSelection.ReplaceAll(value?.General.CombinationOnlyButtons ?? Enumerable.Empty<MouseButton>());
        _syncingCombinationOnlyButtonSelection = false;

        // Also runs for null, so derived properties read their empty values.
        RaiseAllDerived();
    }

    /// <summary>
    /// Changed is updated before the counts are raised, because ChangedCount reads it.
    /// </summary>
    private void RaiseAllDerived()
    {
        OnPropertyChanged(nameof(FallBackToGlobal));
        OnPropertyChanged(nameof(IsCancelTimeoutEnabled));
        OnPropertyChanged(nameof(CancelTimeoutMs));
        OnPropertyChanged(nameof(StopAllActionsHotkeyCombo));

        Changed.Update(GetFields());
        OnPropertyChanged(nameof(ChangedCount));
        OnPropertyChanged(nameof(HiddenCount));
        OnPropertyChanged(nameof(HasNonDefaultValues));
        OnPropertyChanged(nameof(ExampleFields));
        OnPropertyChanged(nameof(Examples));
    }

    /// <summary>
    /// FilterText has no dependent-notify attribute, so IsFilterActive is raised here.
    /// </summary>
    partial void OnFilterTextChanged(string value)
    {
        OnPropertyChanged(nameof(IsFilterActive));
    }
}
