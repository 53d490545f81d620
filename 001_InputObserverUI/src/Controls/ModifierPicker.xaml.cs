using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ToolTip = System.Windows.Controls.ToolTip;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A chip cluster for picking a trigger's <see cref="ModifierKey"/> set.
/// Click a chip to toggle it; combos are just multiple chips at once
/// (<c>Ctrl+Alt+Shift+Delete</c> is three chips), so no guided Add/Conflict dance.
/// </summary>
/// <remarks>
/// Chips are built in code-behind from a fixed roster of the toggle-able flags
/// (see <see cref="ChipRoster"/>) rather than bound to an <see cref="System.Collections.ObjectModel.ObservableCollection{T}"/>
/// — the roster never changes at runtime, so the chips themselves never need to be observable.
/// The Before/After/Either timing row is declared in XAML; a pressed chip whose modifier is
/// disallowed is flagged, and the reasons are listed in the conflict message below the chips.
/// </remarks>
public partial class ModifierPicker : UserControl
{
    /// <summary>
    /// Roster order fixes both the chip order and the pairing with ChipsHost children in every Zip
    /// below. Labels are resolved once per picker, when its chips are built.
    /// </summary>
    private static readonly (ModifierKey Key, Func<string> Label)[] ChipRoster =
    [
        (ModifierKey.Ctrl, () => Strings.ModifierPickerCtrlLabel),
        (ModifierKey.Shift, () => Strings.ModifierPickerShiftLabel),
        (ModifierKey.Alt, () => Strings.ModifierPickerAltLabel),
        (ModifierKey.Win, () => Strings.ModifierPickerWinLabel),
        (ModifierKey.MouseLeft, () => Strings.ModifierPickerMouseLeftLabel),
        (ModifierKey.MouseMiddle, () => Strings.ModifierPickerMouseMiddleLabel),
        (ModifierKey.MouseRight, () => Strings.ModifierPickerMouseRightLabel),
        (ModifierKey.MouseX1, () => Strings.ModifierPickerMouseX1Label),
        (ModifierKey.MouseX2, () => Strings.ModifierPickerMouseX2Label),
    ];

    /// <summary>The current pressed modifiers. Bound two-way from the editor view-model.</summary>
    public static readonly DependencyProperty ModifiersProperty = DependencyProperty.Register(
        nameof(Modifiers),
        typeof(ModifierKey),
        typeof(ModifierPicker),
        new FrameworkPropertyMetadata(ModifierKey.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnModifiersChanged));

    public ModifierKey Modifiers
    {
        get => (ModifierKey)GetValue(ModifiersProperty);
        set => SetValue(ModifiersProperty, value);
    }

    /// <summary>When the modifiers must be held; see <see cref="ModifierTiming"/>.</summary>
    public static readonly DependencyProperty TimingProperty = DependencyProperty.Register(
        nameof(Timing),
        typeof(ModifierTiming),
        typeof(ModifierPicker),
        new FrameworkPropertyMetadata(ModifierTiming.Either, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimingChanged));

    public ModifierTiming Timing
    {
        get => (ModifierTiming)GetValue(TimingProperty);
        set => SetValue(TimingProperty, value);
    }

    /// <summary>
    /// Whether the hosting editor is in Advanced mode.
    /// </summary>
    public static readonly DependencyProperty IsAdvancedModeProperty = DependencyProperty.Register(
        nameof(IsAdvancedMode),
        typeof(bool),
        typeof(ModifierPicker),
        new PropertyMetadata(false));

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }

    /// <summary>
    /// Modifiers that may not be picked, each with the reason shown on its chip. Entries
    /// flagged <c>BeforeTimingOnly</c> apply only while <see cref="Timing"/> is Before.
    /// </summary>
    public static readonly DependencyProperty DisallowedKeysProperty = DependencyProperty.Register(
        nameof(DisallowedKeys),
        typeof(System.Collections.Generic.IEnumerable<Input.Observer.Config.Core.Triggers.DisallowedModifier>),
        typeof(ModifierPicker),
        new PropertyMetadata(null, OnDisallowedKeysChanged));

    public IEnumerable<DisallowedModifier>? DisallowedKeys
    {
        get => (IEnumerable<DisallowedModifier>?)GetValue(DisallowedKeysProperty);
        set => SetValue(DisallowedKeysProperty, value);
    }

    /// <summary>
    /// Hides the whole Before/After/Either row (<see cref="TimingHost"/>) and the
    /// mouse-button chips, leaving only the keyboard modifier chips.
    /// </summary>
    public static readonly DependencyProperty KeysOnlyProperty = DependencyProperty.Register(
        nameof(KeysOnly),
        typeof(bool),
        typeof(ModifierPicker),
        new PropertyMetadata(false, OnKeysOnlyChanged));

    public bool KeysOnly
    {
        get => (bool)GetValue(KeysOnlyProperty);
        set => SetValue(KeysOnlyProperty, value);
    }

    /// <summary>
    /// BuildChips must run first: the sync steps zip the roster with ChipsHost children, so with no
    /// children they would do nothing.
    /// </summary>
    public ModifierPicker()
    {
        InitializeComponent();
        BuildChips();
        SyncChipStates();
        UpdateTimingSelection();
    }

    private static void OnKeysOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var picker = (ModifierPicker)d;
        var keysOnly = (bool)e.NewValue;

        // Collapsing a mouse chip leaves its bit in Modifiers; only its visibility changes.
        foreach (var ((chipKey, _), button) in ChipRoster.Zip(picker.ChipsHost.Children.Cast<ToggleButton>()))
        {
            // Only chips with none of Ctrl, Shift, Alt or Win are hidden, which means the five
            // mouse-button chips.
            button.Visibility = (keysOnly && (chipKey & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win)) == ModifierKey.None)
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        picker.TimingHost.Visibility = keysOnly ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// A dependency-property-changed handler must be a static method with the signature
    /// <c>(DependencyObject, DependencyPropertyChangedEventArgs)</c>; no value passed in
    /// here needs validating against anything, so there's no guard clause.
    /// </summary>
    private static void OnModifiersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((ModifierPicker)d).SyncChipStates();
    }

    private static void OnTimingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var picker = (ModifierPicker)d;
        picker.UpdateTimingSelection();
        // A Timing change can also flip whether a chip is allowed at all, since entries
        // flagged BeforeTimingOnly apply only while Timing is Before.
        picker.SyncChipStates();
    }

    private static void OnDisallowedKeysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((ModifierPicker)d).SyncChipStates();
    }

    /// <summary>
    /// Builds one chip per roster entry, wires its Checked/Unchecked back to <see cref="Modifiers"/>,
    /// and appends it to <see cref="ChipsHost"/>. Called once, from the constructor.
    /// </summary>
    private void BuildChips()
    {
        var chipStyle = (Style)FindResource("ChipButtonStyle");

        foreach (var (key, labelFor) in ChipRoster)
        {
            var label = labelFor();
            var button = new ToggleButton
            {
                Style = chipStyle,
                Content = label,
            };
            AutomationProperties.SetName(button, label); // what a screen reader announces on Tab
            button.Checked += (_, _) => ToggleModifier(key, isChecked: true);
            button.Unchecked += (_, _) => ToggleModifier(key, isChecked: false);

            ChipsHost.Children.Add(button);
        }
    }

    /// <summary>
    /// Pushes <see cref="Modifiers"/> into each chip's IsChecked and <see cref="DisallowedKeys"/>/<see cref="Timing"/>
    /// into its ToolTip and IsEnabled, then refreshes the inline conflict message.
    /// </summary>
    /// <remarks>
    /// Zipping <see cref="ChipRoster"/> with <c>ChipsHost.Children</c> relies on the children being
    /// added in roster order — true since <see cref="BuildChips"/> is the only writer.
    /// </remarks>
    private void SyncChipStates()
    {
        // Grouping first keeps ToDictionary from throwing on duplicate keys; when a key is listed
        // twice, its first reason wins. A null DisallowedKeys yields a null map, which means
        // nothing is disallowed.
        var disallowedReasonByKey = DisallowedKeys?
            .Where(disallowed => !disallowed.BeforeTimingOnly || Timing == ModifierTiming.Before)
            .GroupBy(disallowed => disallowed.Key)
            .ToDictionary(group => group.Key, group => group.First().Reason);

        foreach (var ((key, _), button) in ChipRoster.Zip(ChipsHost.Children.Cast<ToggleButton>()))
        {
            var disallowReason = disallowedReasonByKey?.GetValueOrDefault(key);
            // Each roster key is a single flag, so any overlap means this chip is pressed. For
            // example, Ctrl|Alt & Alt gives Alt.
            var isPressed = (Modifiers & key) != ModifierKey.None;

            // Setting IsChecked raises Checked or Unchecked and so reaches ToggleModifier. That
            // call writes nothing because the bit already matches.
            button.IsChecked = isPressed;
            // A disallowed chip stays enabled while pressed, so the user can still unpress it.
            // Once released, it becomes disabled.
            button.IsEnabled = disallowReason is null || isPressed;
            // "Conflict" is set only on a chip that is both pressed and disallowed.
            button.Tag = (disallowReason is not null && isPressed) ? "Conflict" : null;
            button.ToolTip = disallowReason;
            // Empty help text clears any earlier reason once the chip is allowed again.
            AutomationProperties.SetHelpText(button, disallowReason ?? string.Empty);
        }

        UpdateConflictMessage(disallowedReasonByKey);
    }

    /// <summary>
    /// Adds or removes one bit from <see cref="Modifiers"/>, but only writes back when the
    /// value actually changes — without that guard, an external (non-click) state push via
    /// <see cref="SyncChipStates"/> would loop: setting <see cref="Modifiers"/> would re-raise
    /// this chip's own Checked/Unchecked handler, which would set <see cref="Modifiers"/>
    /// again, etc.
    /// </summary>
    private void ToggleModifier(ModifierKey key, bool isChecked)
    {
        // For example, Ctrl|Shift with Shift unchecked gives Ctrl, and Ctrl with Alt checked gives
        // Ctrl|Alt.
        var updated = isChecked
            ? Modifiers | key
            : Modifiers & ~key;

        if (updated != Modifiers)
        {
            Modifiers = updated;
        }
    }

    /// <summary>
    /// The <see cref="ConflictText"/> message text: a one-liner per *distinct* disallowed reason
    /// among the *currently pressed* disallowed modifiers (deduped first). A null message hides it.
    /// </summary>
    private void UpdateConflictMessage(Dictionary<ModifierKey, string>? disallowedReasonByKey)
    {
        // Without a disallowed list there can be no conflict, so the message is hidden.
        if (disallowedReasonByKey is null)
        {
            ConflictText.Message = null;
            return;
        }

        // Lines follow roster order. Bits in Modifiers that match no roster chip never add a line.
        var conflictingMessages = ChipRoster
            .Where(chip => (Modifiers & chip.Key) != ModifierKey.None && disallowedReasonByKey.ContainsKey(chip.Key))
            .Select(chip => disallowedReasonByKey[chip.Key])
            .Distinct()
            .ToArray();

        ConflictText.Message = conflictingMessages.Length == 0
            ? null
            : string.Join(Environment.NewLine, conflictingMessages);
    }

    /// <summary>
    /// The change handler refreshes the Selected tags and re-checks which chips are allowed.
    /// Clicking the option that is already current changes nothing and raises no handler.
    /// </summary>
    private void BeforeButton_Click(object sender, RoutedEventArgs e) => Timing = ModifierTiming.Before;

    private void AfterButton_Click(object sender, RoutedEventArgs e) => Timing = ModifierTiming.After;

    private void EitherButton_Click(object sender, RoutedEventArgs e) => Timing = ModifierTiming.Either;

    private void UpdateTimingSelection()
    {
        // For the three known values, exactly one button carries "Selected".
        BeforeButton.Tag = Timing == ModifierTiming.Before ? "Selected" : null;
        AfterButton.Tag = Timing == ModifierTiming.After ? "Selected" : null;
        EitherButton.Tag = Timing == ModifierTiming.Either ? "Selected" : null;
    }
}
