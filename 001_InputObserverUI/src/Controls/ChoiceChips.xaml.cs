/*
 * Shows one toggle chip for each option and keeps the chips in sync with either one selected value
 * or a selection list. In single mode a checked chip writes SelectedOption, which binds two-way by
 * default. In multi mode, chips add to or remove from the SelectedOptions list in place. Any
 * change to the options, the mode, the single value or the list reference rebuilds every chip from
 * scratch. Changes to an observable selection list rebuild too, except changes the control makes
 * itself.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Input.Observer.UI.Controls;

/// <summary>Auswahl-Chips für wenige Optionen, einzeln oder mehrfach wählbar.</summary>
public partial class ChoiceChips : UserControl {
    /// <summary>
    /// Only replacing the Options reference rebuilds; the collection itself is not watched.
    /// </summary>
    public static readonly DependencyProperty OptionsProperty = DependencyProperty.Register(nameof(Options), typeof(IEnumerable), typeof(ChoiceChips), new PropertyMetadata(null, OnRebuildNeeded));

    public static readonly DependencyProperty IsMultiProperty = DependencyProperty.Register(nameof(IsMulti), typeof(bool), typeof(ChoiceChips), new PropertyMetadata(false, OnRebuildNeeded));

    public static readonly DependencyProperty SelectedOptionProperty = DependencyProperty.Register(nameof(SelectedOption), typeof(object), typeof(ChoiceChips), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRebuildNeeded));

    public static readonly DependencyProperty SelectedOptionsProperty = DependencyProperty.Register(nameof(SelectedOptions), typeof(IList), typeof(ChoiceChips), new PropertyMetadata(null, OnSelectedOptionsChanged));

    /// <summary>
    /// The list currently subscribed to, kept so its handler can be removed when the list is
    /// replaced.
    /// </summary>
    private INotifyCollectionChanged? _watchedSelection;
    /// <summary>
    /// True while the control edits SelectedOptions itself, so its own edit does not rebuild the
    /// chips mid-toggle.
    /// </summary>
    private bool _toggling;

    public ChoiceChips() {
        InitializeComponent();
    }

    public IEnumerable? Options {
        get => (IEnumerable?)GetValue(OptionsProperty);
        set => SetValue(OptionsProperty, value);
    }

    public bool IsMulti {
        get => (bool)GetValue(IsMultiProperty);
        set => SetValue(IsMultiProperty, value);
    }

    public object? SelectedOption {
        get => GetValue(SelectedOptionProperty);
        set => SetValue(SelectedOptionProperty, value);
    }

    public IList? SelectedOptions {
        get => (IList?)GetValue(SelectedOptionsProperty);
        set => SetValue(SelectedOptionsProperty, value);
    }

    private static void OnSelectedOptionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        ChoiceChips chips = (ChoiceChips)d;
        // Unsubscribes the old list before watching the new one, so a replaced list no longer
        // triggers rebuilds.
        if (chips._watchedSelection != null) {
            chips._watchedSelection.CollectionChanged -= chips.OnSelectionCollectionChanged;
        }
        chips._watchedSelection = e.NewValue as INotifyCollectionChanged;
        if (chips._watchedSelection != null) {
            chips._watchedSelection.CollectionChanged += chips.OnSelectionCollectionChanged;
        }
        chips.RebuildChips();
    }

    private void OnSelectionCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
        if (!_toggling) {
            RebuildChips();
        }
    }

    private static void OnRebuildNeeded(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        ((ChoiceChips)d).RebuildChips();
    }

    private void RebuildChips() {
        ChipsHost.Children.Clear();
        if (Options == null) {
            return;
        }

        // FindResource throws if ChipButtonStyle cannot be found from this control.
        Style chipStyle = (Style)FindResource("ChipButtonStyle");
        foreach (object option in Options) {
            ToggleButton chip = new ToggleButton {
                Style = chipStyle,
                Content = BidiText.Block(option.ToString() ?? ""),
                IsChecked = IsMulti ? SelectedOptions?.Contains(option) ?? false : Equals(SelectedOption, option)
            };
            // Handlers are attached after IsChecked is set, so building a chip raises no toggle.
            chip.Checked += (_, _) => OnChipToggled(option, true);
            chip.Unchecked += (_, _) => OnChipToggled(option, false);
            ChipsHost.Children.Add(chip);
        }
    }

    private void OnChipToggled(object option, bool isChecked) {
        if (IsMulti) {
            // Without a list the toggle is not recorded anywhere.
            if (SelectedOptions == null) {
                return;
            }
            _toggling = true;
            try {
                // The Contains check keeps the list free of duplicates and skips removing a
                // missing option.
                bool contained = SelectedOptions.Contains(option);
                if (isChecked && !contained) {
                    SelectedOptions.Add(option);
                } else if (!isChecked && contained) {
                    SelectedOptions.Remove(option);
                }
            } finally {
                _toggling = false;
            }
        } else if (isChecked) {
            SelectedOption = option;
            RebuildChips();
        }
    }
}
