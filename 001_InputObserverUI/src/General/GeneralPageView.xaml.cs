using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;

namespace Input.Observer.UI.General;

/// <summary>The General page: draw buttons, modifiers, timeouts, scripts and startup.</summary>
public partial class GeneralPageView : UserControl
{
    /// <summary>
    /// The view model's labels and the executable picker are set before InitializeComponent, so
    /// the first binding pass reads them; the settings load once the view is built.
    /// </summary>
    public GeneralPageView(GeneralPageViewModel viewModel)
    {
        ViewModel = viewModel;
        viewModel.FieldLabel = FieldLabel;
        viewModel.PickAhkExecutable = PickAhkExecutable;
        DrawButtonChips = new LabeledSelection<MouseButton>(viewModel.DrawButtonSelection, GeneralPageOptions.DrawButtonOptions).Chips;
        CombinationOnlyChips = new LabeledSelection<MouseButton>(viewModel.CombinationOnlyButtonSelection, GeneralPageOptions.DrawButtonOptions).Chips;
        ModifierChips = new LabeledSelection<ModifierKey>(viewModel.IgnoreModifierKeySelection, GeneralPageOptions.IgnoreModifierKeyOptions).Chips;
        InitializeComponent();
        DataContext = viewModel;
        viewModel.LoadCommand.Execute(null);
    }

    /// <summary>
    /// Parameterless form for XAML. It resolves the view-model from the app's services and throws
    /// if none is registered.
    /// </summary>
    public GeneralPageView()
        : this(((App)Application.Current).Services.GetRequiredService<GeneralPageViewModel>())
    {
    }

    public GeneralPageViewModel ViewModel { get; }

    /// <summary>The draw-button chips on offer.</summary>
    public IReadOnlyList<LabeledOption<MouseButton>> DrawButtonOptions { get; } = GeneralPageOptions.DrawButtonOptions;

    /// <summary>The combination-only chips on offer: the same buttons; only draw buttons stay selected.</summary>
    public IReadOnlyList<LabeledOption<MouseButton>> CombinationOnlyOptions { get; } = GeneralPageOptions.DrawButtonOptions;

    public IReadOnlyList<LabeledOption<ModifierKey>> ModifierOptions { get; } = GeneralPageOptions.IgnoreModifierKeyOptions;

    public ObservableCollection<LabeledOption<MouseButton>> DrawButtonChips { get; }

    public ObservableCollection<LabeledOption<MouseButton>> CombinationOnlyChips { get; }

    public ObservableCollection<LabeledOption<ModifierKey>> ModifierChips { get; }

    /// <summary>Picks the AutoHotkey executable; null when the user cancels.</summary>
    private string? PickAhkExecutable()
    {
        var dialog = new OpenFileDialog
        {
            Filter = Strings.GeneralPageAhkExecutableDialogFilter,
            CheckFileExists = true,
        };
        return dialog.ShowDialog(Window.GetWindow(this)) == true ? dialog.FileName : null;
    }

    /// <summary>The row label of a field, as the hidden-settings banner names it.</summary>
    private static string FieldLabel(GeneralField field) => field switch
    {
        GeneralField.DrawButtons => Strings.GeneralPageDrawButtonsLabel,
        GeneralField.CombinationOnlyButtons => Strings.GeneralPageCombinationOnlyButtonsLabel,
        GeneralField.DrawKey => Strings.GeneralPageDrawKeyLabel,
        GeneralField.IgnoreModifierKeys => Strings.GeneralPageIgnoreModifierKeysLabel,
        GeneralField.MinGestureMovement => Strings.GeneralPageMinGestureMovementLabel,
        GeneralField.CombinationHandBack => Strings.GeneralPageCombinationHandBackLabel,
        GeneralField.WheelModifierWindow => Strings.GeneralPageWheelModifierWindowLabel,
        GeneralField.TapSequences => Strings.GeneralPageTapSequencesLabel,
        GeneralField.CancelTimeout => Strings.GeneralPageCancelTimeoutLabel,
        GeneralField.ResetCancelTimeoutOnInput => Strings.GeneralPageResetCancelTimeoutLabel,
        GeneralField.MaxCaptureDuration => Strings.GeneralPageMaxCaptureDurationLabel,
        GeneralField.ActivateWindowOnMatch => Strings.GeneralPageActivateWindowOnMatchLabel,
        GeneralField.FallBackToGlobal => Strings.GeneralPageFallBackToGlobalLabel,
        GeneralField.CompleteSwallowedKeyUps => Strings.GeneralPageCompleteSwallowedKeyUpsLabel,
        GeneralField.CacheWindowExecutables => Strings.GeneralPageCacheWindowExecutablesLabel,
        GeneralField.WheelThrottle => Strings.GeneralPageWheelThrottleLabel,
        GeneralField.StopAllActionsHotkey => Strings.GeneralPageStopAllActionsHotkeyLabel,
        GeneralField.AhkEnabled => Strings.GeneralPageAhkEnabledLabel,
        GeneralField.AhkExecutable => Strings.GeneralPageAhkExecutablePathLabel,
        GeneralField.ToastNotifications => Strings.GeneralPageToastNotificationsLabel,
        GeneralField.StartWithWindows => Strings.GeneralPageStartWithWindowsLabel,
        GeneralField.SplashDuration => Strings.GeneralPageSplashDurationLabel,
        GeneralField.EffectiveConfigFile => Strings.GeneralPageEffectiveConfigFileLabel,
        _ => field.ToString(),
    };

    /// <summary>
    /// Mirrors a view model's value selection as labeled chips. A chip toggle adds or removes only
    /// its own value, so the view model sees one change per click rather than a clear and refill.
    /// </summary>
    private sealed class LabeledSelection<TValue>
    {
        private readonly ObservableCollection<TValue> _source;
        private readonly IReadOnlyList<LabeledOption<TValue>> _options;
        private bool _syncing;

        public LabeledSelection(ObservableCollection<TValue> source, IReadOnlyList<LabeledOption<TValue>> options)
        {
            _source = source;
            _options = options;
            Rebuild();
            _source.CollectionChanged += (_, _) =>
            {
                if (!_syncing)
                    Rebuild();
            };
            Chips.CollectionChanged += OnChipsChanged;
        }

        public ObservableCollection<LabeledOption<TValue>> Chips { get; } = [];

        private void Rebuild()
        {
            _syncing = true;
            try
            {
                Chips.Clear();
                foreach (var value in _source)
                    Chips.Add(_options.FirstOrDefault(o => EqualityComparer<TValue>.Default.Equals(o.Value, value))
                        ?? new LabeledOption<TValue>(value, value?.ToString() ?? string.Empty));
            }
            finally
            {
                _syncing = false;
            }
        }

        private void OnChipsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                foreach (LabeledOption<TValue> removed in e.OldItems ?? Array.Empty<object>())
                    _source.Remove(removed.Value);
                foreach (LabeledOption<TValue> added in e.NewItems ?? Array.Empty<object>())
                {
                    if (!_source.Contains(added.Value))
                        _source.Add(added.Value);
                }
            }
            finally
            {
                _syncing = false;
            }
        }
    }
}
