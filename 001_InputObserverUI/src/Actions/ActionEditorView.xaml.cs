using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Plugins;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.Actions;

/// <summary>
/// Master/detail editor for actions: an object list with move, copy and
/// delete on the left and the selected action's triggers on the right.
/// Gestures are picked through the Choose gesture dialog.
/// </summary>
public partial class ActionEditorView : UserControl
{
    /// <summary>
    /// Exposed as fields so XAML can compare a trigger's Kind through x:Static.
    /// </summary>
    public static readonly TriggerKind GestureKind = TriggerKind.Gesture;
    public static readonly TriggerKind HotkeyKind = TriggerKind.Hotkey;
    public static readonly TriggerKind ExpansionKind = TriggerKind.Expansion;
    public static readonly TriggerKind WheelKind = TriggerKind.Wheel;
    public static readonly TriggerKind ChordKind = TriggerKind.Chord;
    public static readonly TriggerKind SequenceKind = TriggerKind.MouseSequence;
    public static readonly TriggerKind PluginEventKind = TriggerKind.PluginEvent;

    public ActionEditorView(ActionEditorViewModel viewModel, IKeyComboCaptureService captureService)
    {
        ViewModel = viewModel;
        CaptureService = captureService;
        ScriptCatalog = ((App)Application.Current).Services.GetRequiredService<IScriptCatalog>();
        // These labels are set before DataContext is assigned, so the first binding pass already
        // reads them.
        viewModel.NewActionName = Strings.ActionEditorNewActionName;
        viewModel.AllGroupsLabel = Strings.GroupFilterAll;
        viewModel.CopyNameFormat = Strings.ActionEditorCopyNameFormat;
        viewModel.NoCategoryHeader = Strings.ActionListNoCategoryHeader;
        // Bindings rooted at the PageScope ancestor resolve to this page.
        PageScope.SetPage(this, this);
        InitializeComponent();
        DataContext = viewModel;
        viewModel.Steps.ConfirmConvertToScript =
            isRecording => MessageDialog.ConfirmConvertToScript(Window.GetWindow(this), Strings.ActionEditorConvertToScriptPrompt, isRecording);
        viewModel.ShowGroupRequired = () => MessageDialog.Show(
            Window.GetWindow(this),
            Strings.GroupFilterSelectGroupTitle,
            Strings.GroupFilterSelectGroupPrompt,
            MessageDialogKind.Information);
        viewModel.ConfirmClearRegionCells = target => MessageDialog.Confirm(
            Window.GetWindow(this),
            Strings.ActionEditorClearRegionCellsTitle,
            string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                Strings.ActionEditorClearRegionCellsPromptFormat,
                Bidi.Name(target.Name)),
            Strings.ActionEditorClearRegionCellsConfirm);

        ActionList.DeleteCommand = new RelayCommand<ObjectListItem>(DeleteAction);
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
        // Any General property change refreshes both lists, since there is no filter on the
        // property name.
        viewModel.General.PropertyChanged += (_, _) =>
        {
            RefreshDisallowedKeys();
            RefreshExecutionModes();
        };
        viewModel.Steps.PropertyChanged += (_, _) => RefreshExecutionModes();
        // Edits inside these collections are observed separately from General's own property
        // changes.
        viewModel.General.DrawButtons.CollectionChanged += (_, _) => RefreshDisallowedKeys();
        viewModel.General.CombinationOnlyButtons.CollectionChanged += (_, _) => RefreshDisallowedKeys();
        viewModel.Profiles.CollectionChanged += (_, _) => RefreshProfiles();
        // The handlers above only fire on later changes, so the lists are filled once here.
        // RefreshProfiles builds ProfileOptions before the selection that looks labels up in it.
        RefreshDisallowedKeys();
        RefreshProfiles();
        RefreshExecutionModes();
        PluginCatalogWatch.Attach(this, () =>
        {
            // A plugin arrived, changed or left the catalogue: re-resolve the
            // action's steps against it and refresh the execution-mode list.
            ViewModel.Steps.OnCatalogChanged();
            RefreshExecutionModes();
        });
        PluginEventWatch.Attach(this, ViewModel.OnPluginEventsChanged);
    }

    /// <summary>
    /// Lets the page be created without arguments, resolving both dependencies from the
    /// application's service provider.
    /// </summary>
    public ActionEditorView()
        : this(
            ((App)Application.Current).Services.GetRequiredService<ActionEditorViewModel>(),
            ((App)Application.Current).Services.GetRequiredService<IKeyComboCaptureService>())
    {
    }

    public ActionEditorViewModel ViewModel { get; }

    /// <summary>
    /// Layout bookkeeping owned by the primary window and passed to this page.
    /// </summary>
    public AppShellState ShellState => ViewModel.ShellState;

    public IKeyComboCaptureService CaptureService { get; }

    /// <summary>
    /// The built-in script catalog.
    /// </summary>
    public IScriptCatalog ScriptCatalog { get; }

    public IEnumerable<DisallowedModifier> DisallowedKeys
    {
        get => (IEnumerable<DisallowedModifier>)GetValue(DisallowedKeysProperty);
        private set => SetValue(DisallowedKeysProperty, value);
    }

    /// <summary>
    /// The built-in button choices for the gesture trigger's mouse-button
    /// dropdown, built from the general settings' draw buttons.
    /// </summary>
    public IReadOnlyList<ChoiceOption> ButtonOptions
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(ButtonOptionsProperty);
        private set => SetValue(ButtonOptionsProperty, value);
    }

    /// <summary>
    /// The choices for a gesture's button: the general settings' draw buttons
    /// that are not reserved as combination-only.
    /// </summary>
    public IReadOnlyList<ChoiceOption> GestureButtonOptions
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(GestureButtonOptionsProperty);
        private set => SetValue(GestureButtonOptionsProperty, value);
    }

    /// <summary>
    /// The choices for a sequence's first button.
    /// </summary>
    public IReadOnlyList<ChoiceOption> SequenceButtonOptions
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(SequenceButtonOptionsProperty);
        private set => SetValue(SequenceButtonOptionsProperty, value);
    }

    /// <summary>
    /// The choices for a sequence's second button.
    /// </summary>
    public IReadOnlyList<ChoiceOption> SequenceSecondButtonOptions
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(SequenceSecondButtonOptionsProperty);
        private set => SetValue(SequenceSecondButtonOptionsProperty, value);
    }

    public IReadOnlyList<ChoiceOption> ExecutionModeOptions
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(ExecutionModeOptionsProperty);
        private set => SetValue(ExecutionModeOptionsProperty, value);
    }

    public static readonly DependencyProperty DisallowedKeysProperty =
        DependencyProperty.Register(
            nameof(DisallowedKeys),
            typeof(IEnumerable<DisallowedModifier>),
            typeof(ActionEditorView),
            new PropertyMetadata(Array.Empty<DisallowedModifier>()));

    public static readonly DependencyProperty ExecutionModeOptionsProperty =
        DependencyProperty.Register(
            nameof(ExecutionModeOptions),
            typeof(IReadOnlyList<ChoiceOption>),
            typeof(ActionEditorView),
            new PropertyMetadata(Array.Empty<ChoiceOption>()));

    public static readonly DependencyProperty ProfileOptionsProperty =
        DependencyProperty.Register(
            nameof(ProfileOptions),
            typeof(IReadOnlyList<LabeledOption<string>>),
            typeof(ActionEditorView),
            new PropertyMetadata(Array.Empty<LabeledOption<string>>()));

    public static readonly DependencyProperty ProfileSelectionProperty =
        DependencyProperty.Register(
            nameof(ProfileSelection),
            typeof(ObservableCollection<LabeledOption<string>>),
            typeof(ActionEditorView),
            new PropertyMetadata(new ObservableCollection<LabeledOption<string>>()));

    public static readonly DependencyProperty ButtonOptionsProperty =
        DependencyProperty.Register(
            nameof(ButtonOptions),
            typeof(IReadOnlyList<ChoiceOption>),
            typeof(ActionEditorView),
            new PropertyMetadata(Array.Empty<ChoiceOption>()));

    public static readonly DependencyProperty GestureButtonOptionsProperty =
        DependencyProperty.Register(
            nameof(GestureButtonOptions),
            typeof(IReadOnlyList<ChoiceOption>),
            typeof(ActionEditorView),
            new PropertyMetadata(Array.Empty<ChoiceOption>()));

    public static readonly DependencyProperty SequenceButtonOptionsProperty =
        DependencyProperty.Register(
            nameof(SequenceButtonOptions),
            typeof(IReadOnlyList<ChoiceOption>),
            typeof(ActionEditorView),
            new PropertyMetadata(Array.Empty<ChoiceOption>()));

    public static readonly DependencyProperty SequenceSecondButtonOptionsProperty =
        DependencyProperty.Register(
            nameof(SequenceSecondButtonOptions),
            typeof(IReadOnlyList<ChoiceOption>),
            typeof(ActionEditorView),
            new PropertyMetadata(Array.Empty<ChoiceOption>()));

    private void RefreshExecutionModes()
    {
        // AHK choices are offered when either the general setting or the steps' mode enables them.
        // The current execution mode is passed in as well.
        var modes = ActionEditorOptions.ExecutionModeChoices(
            ViewModel.General.AhkEnabled || ViewModel.Steps.IsAhkMode,
            ViewModel.Steps.Catalog,
            [ViewModel.Steps.ExecutionMode]);
        // ActionEditorOptions.ExecutionModeChoices allocates a fresh list each
        // call; skip the dependency-property write (and resulting rebind) when
        // the content is unchanged.
        if (!modes.SequenceEqual(ExecutionModeOptions))
        {
            ExecutionModeOptions = modes;
        }
    }

    public IReadOnlyList<LabeledOption<string>> ProfileOptions
    {
        get => (IReadOnlyList<LabeledOption<string>>)GetValue(ProfileOptionsProperty);
        private set => SetValue(ProfileOptionsProperty, value);
    }

    public ObservableCollection<LabeledOption<string>> ProfileSelection
    {
        get => (ObservableCollection<LabeledOption<string>>)GetValue(ProfileSelectionProperty);
        private set => SetValue(ProfileSelectionProperty, value);
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ActionEditorViewModel.SelectedAction))
        {
            RefreshProfileSelection();
        }
    }

    private void RefreshDisallowedKeys()
    {
        var general = ViewModel.General;
        var disallowed = new List<DisallowedModifier>();

        foreach (var modifier in GeneralPageViewModel.IgnorableModifierKeyOptions)
        {
            if (general.IgnoreModifierKeys.HasFlag(modifier))
            {
                disallowed.Add(new DisallowedModifier(
                    modifier,
                    Strings.ActionEditorDisallowedIgnoredKeyReason));
            }
        }

        // Every draw button is also barred as a modifier, and a button listed twice yields two
        // entries.
        foreach (var button in general.DrawButtons)
        {
            disallowed.Add(new DisallowedModifier(
                ModifierFor(button),
                Strings.ActionEditorDisallowedDrawButtonReason));
        }

        DisallowedKeys = disallowed;

        ButtonOptions = ActionEditorOptions.DrawButtonChoices(
            general.DrawButtons,
            general.DrawKey);

        // Combination-only buttons are left out here, while ButtonOptions keeps every draw button.
        // The CombinationOnlyButtons subscription keeps this list current.
        GestureButtonOptions = ActionEditorOptions.DrawButtonChoices(
            general.DrawButtons.Where(b => !general.CombinationOnlyButtons.Contains(b)),
            general.DrawKey);

        SequenceButtonOptions = ActionEditorOptions.SequenceButtonChoices(general.DrawButtons);
        SequenceSecondButtonOptions = ActionEditorOptions.SequenceSecondButtonChoices(general.DrawButtons);
    }

    /// <summary>
    /// Any value other than Left, Right, Middle or X1 maps to MouseX2.
    /// </summary>
    private static ModifierKey ModifierFor(MouseButton button) => button switch
    {
        MouseButton.Left => ModifierKey.MouseLeft,
        MouseButton.Right => ModifierKey.MouseRight,
        MouseButton.Middle => ModifierKey.MouseMiddle,
        MouseButton.X1 => ModifierKey.MouseX1,
        _ => ModifierKey.MouseX2,
    };

    private void RefreshProfiles()
    {
        ProfileOptions = ViewModel.Profiles
            .Select(p => new LabeledOption<string>(p.Id, Bidi.Name(p.Name)))
            .ToList();
        RefreshProfileSelection();
    }

    /// <summary>
    /// Rebuilds the chips selection — blank until an action is selected.
    /// </summary>
    private void RefreshProfileSelection()
    {
        if (ViewModel.SelectedAction is null)
        {
            // With no action, the chips start from a fresh empty collection and the synchronizer
            // is dropped, so chip edits no longer reach any id list.
            ProfileSelection = new ObservableCollection<LabeledOption<string>>();
            _profileSync = null;
            return;
        }

        // Ids with no matching profile still show as a chip labelled with the id.
        var options = ProfileOptions;
        _profileSync = new ChoiceChipsSelectionSync<string>(
            ViewModel.SelectedAction.ProfileIds,
            id => options.FirstOrDefault(o => o.Value == id) ?? new LabeledOption<string>(id, id));
        ProfileSelection = _profileSync.Wrapped;
    }

    /// <summary>
    /// Keeps the chips and the action's id list in sync. Retained as a field so
    /// the synchronizer stays pinned to the wrapped collection's events.
    /// </summary>
    private ChoiceChipsSelectionSync<string>? _profileSync;

    private void DeleteAction(ObjectListItem? item)
    {
        if (item is null)
        {
            return;
        }

        // Selecting the row first matters because the delete command takes no parameter and acts
        // on the selection. The step count in the prompt also comes from the selected action's
        // steps.
        ViewModel.SelectedItem = item;
        var action = ViewModel.SelectedAction;
        // The item may resolve to no action, and then nothing is asked or deleted.
        if (action is null)
        {
            return;
        }

        string[] impact =
        [
            string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.ActionEditorDeleteImpactTriggersFormat, action.Triggers.Count),
            string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.ActionEditorDeleteImpactStepsFormat, ViewModel.Steps.Steps.Count),
        ];
        if (ConfirmDeleteDialog.Confirm(Window.GetWindow(this), action.Name, impact))
        {
            ViewModel.DeleteActionCommand.Execute(null);
        }
    }

    /// <summary>
    /// Raised from the placeholder's "General" button so the user can fix
    /// its cause on General settings. The shell hosts that page, so it
    /// registers the handler.
    /// </summary>
    public event Action? OpenGeneralRequested;

    private void OnOpenGeneralClick(object sender, RoutedEventArgs e) =>
        OpenGeneralRequested?.Invoke();

    private static MenuItem FillGroupSubmenu(
        MenuItem item,
        IEnumerable<ApplicationGroupModel> targets,
        System.Windows.Input.ICommand command)
    {
        // The row menu is refilled on every open, so without this clear its entries would
        // accumulate.
        item.Items.Clear();
        foreach (var group in targets)
        {
            item.Items.Add(new MenuItem
            {
                Header = BidiText.Block(Bidi.Name(group.Name)),
                Command = command,
                CommandParameter = group,
            });
        }
        return item;
    }

    private void OnTransferClick(object sender, RoutedEventArgs e)
    {
        var targets = ViewModel.TransferTargets;
        // No menu opens without a selected action or a target group.
        if (ViewModel.SelectedAction is null || targets.Count == 0)
        {
            return;
        }

        if (sender is not UIElement trigger)
        {
            return;
        }

        // A new menu is built per click, with the group list read at that moment.
        var menu = new ContextMenu
        {
            PlacementTarget = trigger,
            Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
        };
        menu.Items.Add(FillGroupSubmenu(new MenuItem { Header = Strings.ActionEditorMoveToGroupMenu }, targets, ViewModel.MoveActionToGroupCommand));
        menu.Items.Add(FillGroupSubmenu(new MenuItem { Header = Strings.ActionEditorCopyToGroupMenu }, targets, ViewModel.CopyActionToGroupCommand));
        menu.IsOpen = true;
    }

    private void OnRowMenuOpened(object sender, RoutedEventArgs e)
    {
        // Refresh the row menu's transfer submenus — and their enabled state —
        // each time it opens, so the group targets stay current.
        if (sender is not ContextMenu menu)
        {
            return;
        }

        var targets = ViewModel.TransferTargets;
        foreach (var child in menu.Items.OfType<MenuItem>())
        {
            // Only items tagged MoveToGroup or CopyToGroup are refilled. The Delete item and
            // separator are left as they are.
            var command = child.Tag switch
            {
                "MoveToGroup" => ViewModel.MoveActionToGroupCommand,
                "CopyToGroup" => ViewModel.CopyActionToGroupCommand,
                _ => null,
            };
            if (command is null)
            {
                continue;
            }

            FillGroupSubmenu(child, targets, command);
            // With no targets the item is disabled and its submenu is empty.
            child.IsEnabled = targets.Count > 0;
        }
    }

    private void OnRowMenuDeleteClick(object sender, RoutedEventArgs e) =>
        DeleteAction(ViewModel.SelectedItem);

    private void OnChooseGestureClick(object sender, RoutedEventArgs e)
    {
        // The Choose gesture buttons carry their trigger view model in Tag.
        if (sender is not FrameworkElement { Tag: TriggerEditorViewModel trigger })
        {
            return;
        }

        var chosen = GestureChooserDialog.Choose(
            Window.GetWindow(this),
            trigger,
            ((App)Application.Current).Services.GetRequiredService<IGestureScoringService>());
        // A null result leaves GestureId unchanged.
        if (chosen is not null)
        {
            trigger.Model.GestureId = chosen;
        }
    }

    // --- Trigger card drag-reorder -------

    /// <summary>
    /// The trigger cards currently in the trigger area, in order — found
    /// through each item container's visual tree.
    /// </summary>
    private IEnumerable<TriggerCard> TriggerCards()
    {
        // Items without a generated container are skipped. This can yield fewer cards than there
        // are triggers, and slot numbers then count only the cards found.
        for (var i = 0; i < ViewModel.Triggers.Count; i++)
        {
            if (TriggerList.ItemContainerGenerator.ContainerFromIndex(i) is not { } container)
            {
                continue;
            }

            if (VisualTreeSearch.FindDescendant<TriggerCard>(container) is { } card)
            {
                yield return card;
            }
        }
    }

    /// <summary>
    /// The trigger card up from an event source — card-interior elements
    /// resolve to the same card as the header itself.
    /// </summary>
    private static TriggerCard? FindCard(DependencyObject? source)
    {
        while (source is not null && source is not TriggerCard)
        {
            // This walks visual parents only. A source outside any card gives null, and the key is
            // then left unhandled.
            source = System.Windows.Media.VisualTreeHelper.GetParent(source);
        }
        return source as TriggerCard;
    }

    /// <summary>
    /// Drop slot (0..count) by probe point: the first card whose middle lies
    /// below the cursor.
    /// </summary>
    private int TriggerSlotAt(DragEventArgs e)
    {
        var point = e.GetPosition(TriggerList);
        var index = 0;
        foreach (var card in TriggerCards())
        {
            // Each card is split at its vertical middle. For two 40-pixel cards stacked from y=0,
            // the middles are 20 and 60, so a cursor at y=50 gives slot 1 and one at y=70 gives
            // slot 2, the end.
            var mid = card.TranslatePoint(new Point(0, card.ActualHeight / 2), TriggerList).Y;
            if (point.Y < mid)
            {
                return index;
            }

            index++;
        }

        return index;
    }

    private void OnTriggerDragOver(object sender, DragEventArgs e)
    {
        // OnTriggerDrop reads this data format key again, so the two must stay equal to the key
        // the drag source stores the trigger under.
        if (!e.Data.GetDataPresent("Input.Observer.UI.TriggerCard.Trigger"))
        {
            e.Effects = DragDropEffects.None;
            return;
        }

        e.Effects = DragDropEffects.Move;
        // Marking the event handled keeps ancestor handlers from overwriting the Move effect set
        // here.
        e.Handled = true;

        var slot = TriggerSlotAt(e);
        var index = 0;
        foreach (var card in TriggerCards())
        {
            // Only the card at the slot shows a drop line. When the slot is past the last card
            // (slot equals the count), no card is marked.
            card.IsDropTarget = index == slot;
            index++;
        }
    }

    private void OnTriggerDragLeave(object sender, DragEventArgs e) => ClearTriggerDropLines();

    private void ClearTriggerDropLines()
    {
        foreach (var card in TriggerCards())
        {
            card.IsDropTarget = false;
        }
    }

    private void OnTriggerDrop(object sender, DragEventArgs e)
    {
        // The slot is taken from the drop position before the lines are cleared. The lines are
        // cleared even when the data is not a trigger.
        var slot = TriggerSlotAt(e);
        ClearTriggerDropLines();

        if (e.Data.GetData("Input.Observer.UI.TriggerCard.Trigger") is not TriggerEditorViewModel trigger)
        {
            return;
        }

        e.Handled = true;
        var from = ViewModel.Triggers.IndexOf(trigger);
        // A trigger that is not in this list is ignored.
        if (from < 0)
        {
            return;
        }

        // `slot` counts positions with the dragged card still in place; the move
        // API takes an offset from the source index, so a slot after the source
        // shifts one less.
        var target = slot > from ? slot - 1 : slot;
        // Example with three triggers: dragging the first (from 0) below the last gives slot 3,
        // target 2, offset +2. Dragging the last (from 2) above the first gives slot 0, offset -2.
        // Dropping at slot from or from+1 gives offset 0.
        ViewModel.MoveTrigger(trigger, target - from);
    }

    /// <summary>
    /// Alt+Up/Down moves the focused trigger and keeps keyboard focus on its
    /// header: the card's container only exists after the list has laid the
    /// reordered collection out, so the focus is deferred to the dispatcher's
    /// loaded-priority pass — by then the card sits at its new slot and
    /// <see cref="TriggerCard.FocusHeader"/> resolves.
    /// </summary>
    private void OnTriggerPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        // With ALT held, the key arrives as Key.System and the real key in SystemKey.
        var key = e.Key == System.Windows.Input.Key.System ? e.SystemKey : e.Key;
        // Modifiers must be exactly Alt, so Alt+Shift+Up or Ctrl+Alt+Up fall through untouched.
        if (System.Windows.Input.Keyboard.Modifiers != System.Windows.Input.ModifierKeys.Alt
            || (key != System.Windows.Input.Key.Up && key != System.Windows.Input.Key.Down)
            || FindCard(e.OriginalSource as DependencyObject) is not { } card
            || card.DataContext is not TriggerEditorViewModel trigger)
        {
            return;
        }

        e.Handled = true;
        // The model is kept so the card can be found again by identity once the list has laid out
        // the new order.
        var model = trigger.Model;
        ViewModel.MoveTrigger(trigger, key == System.Windows.Input.Key.Up ? -1 : 1);
        // If no card carries that model by then, focus stays where it was.
        Dispatcher.BeginInvoke(
            System.Windows.Threading.DispatcherPriority.Loaded,
            new Action(() =>
                TriggerCards()
                    .FirstOrDefault(c => c.DataContext is TriggerEditorViewModel t && t.Model == model)
                    ?.FocusHeader()));
    }
}
