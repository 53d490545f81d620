using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

/// <summary>
/// The full parameter form of one step: the fields of a variable assignment, a condition,
/// a loop, or — for an effect or a builtin call — its own arguments and result variable.
/// Built from scratch on every input change so the field set always matches the step's
/// kind and flags — the form is small, and this removes every stale-wiring bug a
/// long-lived panel would have had.
/// </summary>
public partial class ParameterForm : UserControl
{
    private const char ChevronDownGlyph = '\uE70D';
    private const char ClearGlyph = '\uE711';

    public static readonly DependencyProperty StepProperty = DependencyProperty.Register(
        nameof(Step), typeof(StepRowModel), typeof(ParameterForm),
        new PropertyMetadata(null, OnInputChanged));

    /// <summary>
    /// No rebuild on change: a key-combo editor takes the service it finds when the form is built.
    /// </summary>
    public static readonly DependencyProperty CaptureServiceProperty = DependencyProperty.Register(
        nameof(CaptureService), typeof(IKeyComboCaptureService), typeof(ParameterForm), new PropertyMetadata(null));

    public static readonly DependencyProperty MoveIntoVariableCommandProperty = DependencyProperty.Register(
        nameof(MoveIntoVariableCommand), typeof(ICommand), typeof(ParameterForm), new PropertyMetadata(null));

    public static readonly DependencyProperty CatalogProperty = DependencyProperty.Register(
        nameof(Catalog), typeof(IBuiltinCatalog), typeof(ParameterForm),
        new PropertyMetadata(null, OnInputChanged));

    /// <summary>
    /// The whole script — the variables the value picker offers are the ones bound by the
    /// rows above this step. Absent, the picker offers the built-ins only.
    /// </summary>
    public static readonly DependencyProperty StepsProperty = DependencyProperty.Register(
        nameof(Steps), typeof(IReadOnlyList<StepRowModel>), typeof(ParameterForm), new PropertyMetadata(null));

    /// <summary>
    /// Labels are functions so the localized text is read at each rebuild rather than once when the
    /// type initializes.
    /// </summary>
    private static readonly (StepConditionKind Value, Func<string> Label)[] ConditionKinds =
    [
        (StepConditionKind.Compare, () => Strings.ParameterFormConditionCompare),
        (StepConditionKind.Call, () => Strings.ParameterFormConditionCall),
        (StepConditionKind.Value, () => Strings.ParameterFormConditionValue),
    ];

    private static readonly (StepRepeatKind Value, Func<string> Label)[] RepeatKinds =
    [
        (StepRepeatKind.Times, () => Strings.ParameterFormRepeatTimes),
        (StepRepeatKind.While, () => Strings.ParameterFormRepeatWhile),
        (StepRepeatKind.Until, () => Strings.ParameterFormRepeatUntil),
    ];

    /// <summary>
    /// Parallel to `StepCompareOperators.All`: entry N labels operator N.
    /// </summary>
    private static readonly Func<string>[] OperatorLabels =
    [
        () => Strings.ParameterFormCompareEqual,
        () => Strings.ParameterFormCompareNotEqual,
        () => Strings.ParameterFormCompareLess,
        () => Strings.ParameterFormCompareLessOrEqual,
        () => Strings.ParameterFormCompareGreater,
        () => Strings.ParameterFormCompareGreaterOrEqual,
    ];

    private static readonly (StepLiteralKind Value, Func<string> Label)[] ValueKinds =
    [
        (StepLiteralKind.Text, () => Strings.ParameterFormValueKindText),
        (StepLiteralKind.Integer, () => Strings.ParameterFormValueKindInteger),
        (StepLiteralKind.Real, () => Strings.ParameterFormValueKindReal),
        (StepLiteralKind.Bool, () => Strings.ParameterFormValueKindBool),
    ];

    private FrameworkElement? _firstEditor;

    public ParameterForm()
    {
        InitializeComponent();
        // Removes this form's handlers from the models when it leaves the tree. The `Loaded`
        // rebuild subscribes them again.
        Unloaded += (_, _) => Detach();

        // `StepProperty` can be set before `CatalogProperty` or `CaptureServiceProperty` are.
        // Re-run the rebuild on `Loaded` so the fields are built once every late-arriving
        // property has settled.
        Loaded += (_, _) => Rebuild();
    }

    /// <summary>The step this form edits — rebuilds the field set on every change.</summary>
    public StepRowModel Step
    {
        get => (StepRowModel)GetValue(StepProperty);
        set => SetValue(StepProperty, value);
    }

    /// <summary>The hook-listening capture service a key-combo field borrows.</summary>
    public IKeyComboCaptureService CaptureService
    {
        get => (IKeyComboCaptureService)GetValue(CaptureServiceProperty);
        set => SetValue(CaptureServiceProperty, value);
    }

    /// <summary>
    /// Called with the argument a row's "move into its own variable" affordance picked — taken
    /// here, where the rest of the step's argument list is in reach, whatever the screen
    /// rebuilds around the extracted pair.
    /// </summary>
    public ICommand MoveIntoVariableCommand
    {
        get => (ICommand)GetValue(MoveIntoVariableCommandProperty);
        set => SetValue(MoveIntoVariableCommandProperty, value);
    }

    /// <summary>The built-ins the picker offers.</summary>
    public IBuiltinCatalog Catalog
    {
        get => (IBuiltinCatalog)GetValue(CatalogProperty);
        set => SetValue(CatalogProperty, value);
    }

    /// <summary>The steps of the script — the variables the value picker offers.</summary>
    public IReadOnlyList<StepRowModel> Steps
    {
        get => (IReadOnlyList<StepRowModel>)GetValue(StepsProperty);
        set => SetValue(StepsProperty, value);
    }

    /// <summary>
    /// Shared by `Step` and `Catalog`. The builtin button's enabled state and the chip labels both
    /// come from the catalog, so a new catalog needs new fields.
    /// </summary>
    private static void OnInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((ParameterForm)d).Rebuild();

    /// <summary>
    /// Every handler `Watch` and `RebuildWhenChanged` add goes here, so `Detach` can remove all of
    /// them in one pass.
    /// </summary>
    private readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)>
        _subscriptions = new();

    private void Detach()
    {
        foreach (var (source, handler) in _subscriptions)
        {
            source.PropertyChanged -= handler;
        }

        _subscriptions.Clear();
    }

    /// <summary>
    /// Runs `refresh` now, and again whenever `source` reports a change to one of
    /// `propertyNames` — one subscription at a time.
    /// </summary>
    private void Watch(INotifyPropertyChanged source, Action refresh, params string[] propertyNames)
    {
        PropertyChangedEventHandler handler = (_, e) =>
        {
            // Only the listed property names trigger the refresh. Notifications for other
            // properties are ignored.
            if (System.Array.IndexOf(propertyNames, e.PropertyName) >= 0)
            {
                refresh();
            }
        };
        source.PropertyChanged += handler;
        _subscriptions.Add((source, handler));
        // Runs once immediately so the control shows the model's current state before any change
        // arrives.
        refresh();
    }

    private void Rebuild()
    {
        // Handlers are removed before the controls go, so the models never keep calling into
        // controls that left the tree. `_firstEditor` is cleared so focus can't land on a
        // discarded editor.
        Detach();
        FieldsHost.Children.Clear();
        _firstEditor = null;

        // Before `Loaded`, nothing is built or subscribed, and the `Loaded` handler catches up.
        // After unloading, the same check keeps a late rebuild from re-subscribing.
        if (Step is not { } step || !IsLoaded)
        {
            return;
        }

        switch (step.Kind)
        {
            case StepRowKind.SetValue:
                // The visual order — Variable, Value, Kind.
                FieldsHost.Children.Add(BuildVariableField(step, Strings.ParameterFormVariable, hint: null));
                FieldsHost.Children.Add(BuildValueField(step));
                FieldsHost.Children.Add(BuildValueKindField(step));
                break;
            case StepRowKind.If:
                BuildConditionFields(step.Condition, allowMoveIntoVariable: true);
                break;
            case StepRowKind.Repeat:
                FieldsHost.Children.Add(BuildChoiceField(
                    Strings.ParameterFormRepeatKind,
                    RepeatKinds,
                    () => step.RepeatKind,
                    kind => step.RepeatKind = kind));
                // Registered after the choice field, so switching between `Count` and a condition
                // replaces the count box with the condition fields on the next pass.
                RebuildWhenChanged(step, nameof(StepRowModel.RepeatKind));
                // `Count` — repeat N times. The kind's already
                // on the row, so this is the only value it needs.
                if (step.RepeatKind == StepRepeatKind.Times)
                {
                    FieldsHost.Children.Add(BuildTextField(
                        Strings.ParameterFormRepeatCount, step,
                        () => step.TimesText, text => step.TimesText = text,
                        () => step.TimesError, nameof(StepRowModel.TimesText), nameof(StepRowModel.TimesError),
                        ParameterValueKind.Integer));
                }
                else
                {
                    // Loop conditions never show the move-into-variable link, whatever the
                    // argument allows.
                    BuildConditionFields(step.Condition, allowMoveIntoVariable: false);
                }
                break;
            default:
                // An effect or a builtin call: its own arguments, then the result variable.
                foreach (var row in step.Arguments ?? [])
                {
                    FieldsHost.Children.Add(BuildArgumentField(row));
                }
                FieldsHost.Children.Add(BuildVariableField(
                    step, Strings.ParameterFormResultVariable, Strings.ParameterFormResultVariableHint));
                if (step.FocusFirstFieldOnShow)
                {
                    // Cleared before focusing so later rebuilds of the same step, such as after a
                    // flag flip, don't pull focus again.
                    step.FocusFirstFieldOnShow = false;
                    FocusFirstEditor();
                }
                break;
        }

    }

    /// <summary>
    /// A fresh step opens with its first editor focused — how a newly appended step reads as
    /// "ready to edit" rather than a list that grew. Deferred one dispatcher pass so the cards
    /// have their final measure, and the visibility check drops it when the form has since
    /// changed.
    /// </summary>
    private void FocusFirstEditor()
    {
        // No argument editor means nothing to focus. A toggle has no text to select and is
        // skipped.
        if (_firstEditor is not { } editor || editor is Toggle)
        {
            return;
        }

        // The editor is captured now. If the form has rebuilt or a chip has replaced it by the
        // time this runs, the editor is no longer visible and the focus is dropped.
        Dispatcher.BeginInvoke(() =>
        {
            if (!editor.IsVisible)
            {
                return;
            }

            if (editor is KeyComboCapture capture)
            {
                capture.FocusCapture();
            }
            else
            {
                Keyboard.Focus(editor);
                (editor as TextBox)?.SelectAll();
            }

            editor.BringIntoView();
        }, DispatcherPriority.Input);
    }

    private void BuildConditionFields(StepConditionModel condition, bool allowMoveIntoVariable)
    {
        FieldsHost.Children.Add(BuildChoiceField(
            Strings.ParameterFormConditionKind,
            ConditionKinds,
            () => condition.Kind,
            kind => condition.Kind = kind));

        // The negation toggle sits beside the kind — a compare can be negated too.
        FieldsHost.Children.Add(BuildNegateField(condition));
        // `Arguments` changes when a builtin is chosen, so the argument rows are rebuilt to match
        // the new builtin's parameters.
        RebuildWhenChanged(condition, nameof(StepConditionModel.Kind), nameof(StepConditionModel.Arguments));

        switch (condition.Kind)
        {
            case StepConditionKind.Compare:
                FieldsHost.Children.Add(BuildTextField(
                    Strings.ParameterFormCompareLeft, condition,
                    () => condition.Left, text => condition.Left = text,
                    () => condition.LeftError, nameof(StepConditionModel.Left), nameof(StepConditionModel.LeftError),
                    ParameterValueKind.Any));
                FieldsHost.Children.Add(BuildOperatorField(condition));
                FieldsHost.Children.Add(BuildTextField(
                    Strings.ParameterFormCompareRight, condition,
                    () => condition.Right, text => condition.Right = text,
                    () => condition.RightError, nameof(StepConditionModel.Right), nameof(StepConditionModel.RightError),
                    ParameterValueKind.Any));
                break;
            case StepConditionKind.Call:
                FieldsHost.Children.Add(BuildBuiltinField(condition));
                foreach (var row in condition.Arguments)
                {
                    FieldsHost.Children.Add(BuildArgumentField(row, allowMoveIntoVariable));
                }
                break;
            case StepConditionKind.Value:
                FieldsHost.Children.Add(BuildTextField(
                    Strings.ParameterFormConditionValueField, condition,
                    () => condition.ValueText, text => condition.ValueText = text,
                    () => condition.ValueError, nameof(StepConditionModel.ValueText), nameof(StepConditionModel.ValueError),
                    ParameterValueKind.Any));
                break;
        }
    }

    private UIElement BuildBuiltinField(StepConditionModel condition)
    {
        var button = new Button
        {
            Content = condition.Builtin?.Name ?? Strings.ParameterFormChooseBuiltin,
            HorizontalContentAlignment = HorizontalAlignment.Left,
            Padding = new Thickness(8, 4, 8, 4),
            MinHeight = 30,
            IsEnabled = Catalog is not null,
            Cursor = Cursors.Hand,
        };
        // Only a chosen builtin's name uses the monospace font. The placeholder keeps the default
        // font.
        if (condition.Builtin is not null)
        {
            button.FontFamily = (FontFamily)FindResource("MonoFontFamily");
        }

        // Opens the shared browser — the same catalog every other place names a builtin from,
        // never a second way to choose one.
        button.Click += (_, _) =>
        {
            if (Catalog is { } catalog)
            {
                BuiltinBrowser.Open(
                    button, catalog, Strings.BuiltinBrowserUseBuiltin,
                    builtin => condition.SetBuiltin(builtin, null));
            }
        };
        AutomationProperties.SetName(button, Strings.ParameterFormConditionBuiltin);

        // Evaluated once here. A newly chosen builtin changes `Arguments`, which rebuilds the form
        // and re-checks this.
        var validation = new ValidationText
        {
            Message = condition.IsMissingBuiltin ? Strings.ParameterFormChooseBuiltinRequired : null,
        };
        return Field(Strings.ParameterFormConditionBuiltin, button, validation);
    }

    private UIElement BuildNegateField(StepConditionModel condition)
    {
        var check = new CheckBox
        {
            Content = Strings.ParameterFormConditionNegate,
            IsChecked = condition.Negate,
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 22, 16, 10),
        };
        check.SetResourceReference(Control.ForegroundProperty, "Text");
        // Written through Checked and Unchecked. The box reads `Negate` only when built.
        check.Checked += (_, _) => condition.Negate = true;
        check.Unchecked += (_, _) => condition.Negate = false;
        return check;
    }

    private UIElement BuildOperatorField(StepConditionModel condition)
    {
        var combo = new ComboBox
        {
            VerticalContentAlignment = VerticalAlignment.Center,
            MinHeight = 30,
        };
        // `OperatorLabels` is read by the same index as `StepCompareOperators.All`. Both must keep
        // the same order and length, or a label names the wrong operator or the index runs past
        // the array.
        for (var index = 0; index < StepCompareOperators.All.Count; index++)
        {
            combo.Items.Add(new ComboBoxItem
            {
                Content = OperatorLabels[index](),
                Tag = StepCompareOperators.All[index],
            });
        }

        // An operator missing from the list shows the first entry but is not written to the model
        // until the user picks one, because the handler is attached after this.
        combo.SelectedIndex = Math.Max(0, IndexOf(StepCompareOperators.All, condition.Operator));
        combo.SelectionChanged += (_, _) =>
        {
            if (combo.SelectedItem is ComboBoxItem { Tag: string op })
            {
                condition.Operator = op;
            }
        };
        AutomationProperties.SetName(combo, Strings.ParameterFormCompareOperator);
        return Field(Strings.ParameterFormCompareOperator, combo, null);
    }

    private static int IndexOf(IReadOnlyList<string> items, string item)
    {
        for (var index = 0; index < items.Count; index++)
        {
            if (items[index] == item)
            {
                return index;
            }
        }

        return -1;
    }

    private UIElement BuildChoiceField<T>(
        string label,
        (T Value, Func<string> Label)[] options,
        Func<T> get,
        Action<T> set)
        where T : struct, Enum
    {
        var combo = new ComboBox
        {
            VerticalContentAlignment = VerticalAlignment.Center,
            MinHeight = 30,
        };
        foreach (var (value, optionLabel) in options)
        {
            combo.Items.Add(new ComboBoxItem { Content = optionLabel(), Tag = value });
        }

        // The index is set before the handler below is attached, so building the form never writes
        // the current value back into the model. A value missing from `options` leaves the combo
        // with no selection.
        combo.SelectedIndex = System.Array.FindIndex(options, o => EqualityComparer<T>.Default.Equals(o.Value, get()));
        combo.SelectionChanged += (_, _) =>
        {
            if (combo.SelectedItem is ComboBoxItem { Tag: T value })
            {
                set(value);
            }
        };
        AutomationProperties.SetName(combo, label);
        return Field(label, combo, null);
    }

    /// <summary>
    /// A single-line Mono field wired to a string property pair: the text writes back on every
    /// change, and external changes (reset, undo, validation re-check) refresh the box.
    /// </summary>
    private UIElement BuildTextField(
        string label,
        INotifyPropertyChanged source,
        Func<string> get,
        Action<string> set,
        Func<ArgumentError> error,
        string textProperty,
        string errorProperty,
        ParameterValueKind menuKind)
    {
        var fieldBorder = NewFieldBorder();
        var box = NewMonoTextBox(get(), set);

        // Only differing text is pushed into the box. The model's echo of the user's own keystroke
        // leaves the box untouched, while an external reset or undo replaces it.
        Watch(source, () =>
        {
            if (box.Text != get())
            {
                box.Text = get();
            }
        }, textProperty);
        fieldBorder.Child = WithValueMenu(box, source, textProperty, get, set, menuKind);

        AutomationProperties.SetName(box, label);
        var validation = new ValidationText();
        Watch(source, () => ShowError(fieldBorder, validation, MessageFor(error())), errorProperty);

        return Field(label, fieldBorder, validation);
    }

    /// <summary>
    /// Rebuilds the form when one of the kind's flags flips, which also re-establishes the
    /// error-watching wiring for the fields the new flags brought.
    /// </summary>
    private void RebuildWhenChanged(INotifyPropertyChanged source, params string[] propertyNames)
    {
        PropertyChangedEventHandler handler = (_, e) =>
        {
            // Always queued, never run inline: rebuilding while the freshly built combo is
            // still being handed to the panel would re-enter the rebuild.
            if (System.Array.IndexOf(propertyNames, e.PropertyName) >= 0)
            {
                // A queued rebuild that runs after the form unloaded returns early because
                // `IsLoaded` is false. Several queued rebuilds each begin with `Detach`, so only
                // the last one's wiring remains.
                Dispatcher.BeginInvoke(Rebuild);
            }
        };
        source.PropertyChanged += handler;
        _subscriptions.Add((source, handler));
    }

    private UIElement BuildArgumentField(StepArgument argument, bool allowMoveIntoVariable = true)
    {
        var fieldBorder = NewFieldBorder();

        FrameworkElement editor;
        // A parameter with constant options is offered as an editable picker of them.
        IReadOnlyList<string>? constantOptions =
            argument.Parameter.HasConstantOptions ? argument.Parameter.ConstantOptions : null;
        // Branch order matters. A key combo wins over everything. A Boolean becomes a toggle only
        // without constant options. A Boolean with options falls through to the editable picker.
        if (argument.Parameter.IsKeyCombo)
        {
            editor = new KeyComboCapture { CaptureService = CaptureService };
            editor.SetBinding(KeyComboCapture.ComboProperty, new Binding(nameof(StepArgument.Text))
            {
                Source = argument,
                Mode = BindingMode.TwoWay,
            });

            // A key combo borrows the capture's own padded border — the field's frame would
            // wrap a second one.
            fieldBorder.BorderThickness = new Thickness(0);
            fieldBorder.MinHeight = 0;
            fieldBorder.Background = null;
        }
        else if (argument.Parameter.Kind == ParameterValueKind.Bool && !argument.Parameter.HasConstantOptions)
        {
            // A Boolean parameter is a toggle, not a word box — authored spellings are
            // `true` / `false`.
            var toggle = new Toggle
            {
                AccessibleName = argument.Parameter.Label,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                // The negative margins let the toggle sit inside the field's height.
                Margin = new Thickness(0, -7, 0, -7),
            };
            fieldBorder.BorderThickness = new Thickness(0);
            fieldBorder.Background = null;

            // The toggle's value lands as the bare `true`/`false` — never a localized
            // sentence of it.
            toggle.SetBinding(Toggle.IsOnProperty, new Binding(nameof(StepArgument.Text))
            {
                Source = argument,
                Mode = BindingMode.TwoWay,
                Converter = BoolTextConverter.Instance,
            });
            editor = toggle;
        }
        else if (constantOptions is not null)
        {
            // Edit and select share `Text`, so any spelling is kept even when it is not one of the
            // options.
            var combo = new ComboBox { IsEditable = true, ItemsSource = constantOptions, Text = argument.Text };
            combo.BorderThickness = new Thickness(0);
            combo.Background = Brushes.Transparent;
            combo.VerticalContentAlignment = VerticalAlignment.Center;

            // ComboBox has no TextChanged event of its own. The editable part's
            // TextBoxBase.TextChanged bubbles up and is caught here, so both typed text and a
            // picked option write back.
            combo.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((_, _) =>
            {
                argument.Text = combo.Text;
            }));
            Watch(argument, () =>
            {
                if (combo.Text != argument.Text)
                {
                    combo.Text = argument.Text;
                }
            }, nameof(StepArgument.Text));
            editor = combo;
        }
        else
        {
            var box = NewMonoTextBox(argument.Text, text => argument.Text = text);
            Watch(argument, () =>
            {
                if (box.Text != argument.Text)
                {
                    box.Text = argument.Text;
                }
            }, nameof(StepArgument.Text));
            editor = box;
        }

        // Only the first argument's editor is kept. Variable, value and condition fields never set
        // this, so only effect and builtin-call steps autofocus.
        _firstEditor ??= editor;
        // A key combo gets no value menu, so a source or variable can never be picked into it.
        fieldBorder.Child = argument.Parameter.IsKeyCombo
            ? editor
            : WithValueMenu(editor, argument, nameof(StepArgument.Text), () => argument.Text,
                text => argument.Text = text, argument.Parameter.Kind);

        // A toggle carries its accessible name through `AccessibleName` instead.
        if (editor is not Toggle)
        {
            AutomationProperties.SetName(editor, argument.Parameter.Label);
        }

        var validation = new ValidationText();
        Watch(argument, () => ShowError(fieldBorder, validation, MessageFor(argument.Error)), nameof(StepArgument.Error));

        // The "move into its own variable" link, shown while the argument allows it.
        var moveLink = new Button
        {
            Content = Strings.ParameterFormMoveIntoVariable,
            Style = (Style)Resources["FormLinkButtonStyle"],
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(-4, 2, 0, 0),
        };
        moveLink.Click += (_, _) =>
        {
            // With no command bound, or one that refuses this argument, the click does nothing.
            if (MoveIntoVariableCommand?.CanExecute(argument) == true)
            {
                MoveIntoVariableCommand.Execute(argument);
            }
        };
        Watch(argument, () =>
        {
            // `allowMoveIntoVariable` is fixed when the field is built. Only `CanMoveIntoVariable`
            // is followed live.
            moveLink.Visibility = allowMoveIntoVariable && argument.CanMoveIntoVariable
                ? Visibility.Visible
                : Visibility.Collapsed;
        }, nameof(StepArgument.CanMoveIntoVariable));

        var field = Field(argument.Parameter.Label, fieldBorder, validation, moveLink);

        // The hover tooltip — the parameter's own description, shown on the whole field.
        if (field is FrameworkElement element && !string.IsNullOrEmpty(argument.Parameter.Description))
        {
            element.ToolTip = argument.Parameter.Description;
        }

        return field;
    }

    /// <summary>
    /// Wraps an editor with the "Choose value…" menu — a trailing dropdown opening the grouped
    /// source list, and, once a source is picked, a chip that names it with a clear affordance.
    /// The chip replaces the editor while a source is in the value.
    /// </summary>
    private FrameworkElement WithValueMenu(
        FrameworkElement textEditor,
        INotifyPropertyChanged source,
        string textProperty,
        Func<string> get,
        Action<string> set,
        ParameterValueKind kind)
    {
        // A toggle gets no dropdown; its chip only names a variable it holds.
        var isToggle = textEditor is Toggle;

        var chipLabel = new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
        };
        chipLabel.SetResourceReference(TextBlock.ForegroundProperty, "AccentText");

        var clearButton = NewGlyphButton(
            ClearGlyph,
            9,
            Strings.ParameterFormValueClear);
        clearButton.Padding = new Thickness(4, 3, 4, 3);
        clearButton.Margin = new Thickness(2, 0, 0, 0);
        clearButton.Click += (_, _) =>
        {
            // Back to the kind's unfilled spelling — `false` for a toggle, empty for a word box.
            set(isToggle ? "false" : string.Empty);

            // Clearing hides the chip and brings the editor back — deferred one pass so the
            // focus actually lands in it, like a freshly opened editor.
            Dispatcher.BeginInvoke(() => textEditor.Focus(), DispatcherPriority.Input);
        };

        var chip = new StackPanel { Orientation = Orientation.Horizontal };
        chip.Children.Add(chipLabel);
        chip.Children.Add(clearButton);

        var chipBorder = new Border
        {
            CornerRadius = (CornerRadius)FindResource("RadiusInner"),
            Padding = new Thickness(8, 0, 2, 0),
            Margin = isToggle ? new Thickness(0, 3, 3, 3) : new Thickness(3),
            HorizontalAlignment = HorizontalAlignment.Left,
            Child = chip,
        };
        chipBorder.SetResourceReference(Border.BackgroundProperty, "AccentBg");

        var menuButton = NewGlyphButton(
            ChevronDownGlyph,
            10,
            Strings.ParameterFormValueMenu);
        menuButton.Margin = new Thickness(0, 0, 3, 0);
        menuButton.Click += (_, _) => OpenValueMenu(get, set, kind, menuButton);

        var grid = new Grid();
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // The editor and the chip share column 0 and overlap. The watch below shows exactly one of
        // them at a time.
        grid.Children.Add(textEditor);
        grid.Children.Add(chipBorder);
        // The menu button stays visible while the chip shows, so another source can replace the
        // current one.
        if (!isToggle)
        {
            Grid.SetColumn(menuButton, 1);
            grid.Children.Add(menuButton);
        }

        Watch(source, () =>
        {
            var text = get();
            // `isValueSource` is true when the text is a value-source call, with `function` naming
            // it. `isToggleVariable` is true only for a toggle whose text starts with `$`.
            var isValueSource = ArgumentValidator.TryGetValueSource(text, out var function);
            // The converter turns anything but `true` into off, so a toggle holding a variable
            // such as `$flag` would read as off and its next click would overwrite it. The chip
            // shows the variable's text instead, for example `$flag`.
            var isToggleVariable = isToggle && text.TrimStart().StartsWith('$');
            var showChip = isValueSource || isToggleVariable;

            chipBorder.Visibility = showChip ? Visibility.Visible : Visibility.Collapsed;
            textEditor.Visibility = showChip ? Visibility.Collapsed : Visibility.Visible;

            if (isValueSource)
            {
                // With no catalog, or a function the catalog doesn't know, the chip shows the raw
                // function name.
                var builtin = Catalog?.Find(function);
                chipLabel.Text = builtin?.FriendlyName ?? function;
                chipBorder.ToolTip = ValueSourceTip(builtin, function);
            }
            else if (isToggleVariable)
            {
                chipLabel.Text = text.Trim();
                chipBorder.ToolTip = null;
            }
        }, textProperty);
        return grid;
    }

    /// <summary>
    /// Opens a grouped value-source menu anchored under the button: the trigger's built-ins,
    /// the desktop's built-ins, and — from the script itself — the variables of rows above
    /// this one. Each item writes its value's own raw text.
    /// </summary>
    private void OpenValueMenu(Func<string> get, Action<string> set, ParameterValueKind kind, Button anchor)
    {
        var menu = new ContextMenu { PlacementTarget = anchor, Placement = PlacementMode.Bottom };
        // Trimmed so a value with stray spaces still gets its check mark.
        var current = get().Trim();
        // Without a catalog only the earlier-variables section can appear.
        var sources = Catalog is { } catalog
            ? StepValueSources.For(kind, catalog)
            : [];

        void Section(string header, IEnumerable<(string Label, string Value, object? Tip)> entries)
        {
            var items = entries.ToList();
            if (items.Count == 0)
            {
                return;
            }

            // Separators go only between non-empty sections, never before the first.
            if (menu.Items.Count > 0)
            {
                menu.Items.Add(new Separator());
            }

            // The header is a disabled item: visible but not clickable.
            menu.Items.Add(new MenuItem { Header = header, IsEnabled = false });
            foreach (var (label, value, tip) in items)
            {
                var item = new MenuItem
                {
                    Header = BidiText.Block(Bidi.Name(label)),
                    IsChecked = value == current,
                    ToolTip = tip,
                };
                item.Click += (_, _) => set(value);
                menu.Items.Add(item);
            }
        }

        IEnumerable<(string Label, string Value, object? Tip)> FromGroup(StepValueSourceGroup group) =>
            sources
                .Where(s => s.Source.Group == group)
                .Select(s => (s.Builtin.FriendlyName, s.Source.ArgumentText, (object?)ValueSourceTip(s.Builtin, s.Builtin.Name)));

        // Built-ins first, then the variables of the rows above.
        Section(Strings.ParameterFormValueMenuTrigger, FromGroup(StepValueSourceGroup.Trigger));
        Section(Strings.ParameterFormValueMenuDesktop, FromGroup(StepValueSourceGroup.Desktop));
        // `Steps` and `Step` are read when the menu opens, not at build time. That is why `Steps`
        // needs no rebuild callback.
        var earlierVariables = Steps is { } steps && Step is { } step
            ? StepValueSources.VariablesBefore(steps, step)
            : [];
        Section(
            Strings.ParameterFormValueMenuVariables,
            earlierVariables.Select(v => ("$" + v, "$" + v, (object?)null)));

        // With no sources and no earlier variables, a disabled placeholder keeps the menu from
        // opening empty.
        if (menu.Items.Count == 0)
        {
            menu.Items.Add(new MenuItem { Header = Strings.ParameterFormValueMenuEmpty, IsEnabled = false });
        }

        menu.IsOpen = true;
    }

    private static StackPanel ValueSourceTip(BuiltinInfo? builtin, string function)
    {
        var panel = new StackPanel();
        if (!string.IsNullOrEmpty(builtin?.Description))
        {
            var description = BidiText.Block(Bidi.Name(builtin.Description));
            description.TextWrapping = TextWrapping.Wrap;
            description.MaxWidth = 360;
            panel.Children.Add(description);
        }

        // Forced left-to-right so the raw call text keeps its order under a right-to-left
        // interface.
        panel.Children.Add(new TextBlock { Text = StepValueSources.TextFor(function), FlowDirection = FlowDirection.LeftToRight });
        return panel;
    }

    private Button NewGlyphButton(char glyph, double size, string name)
    {
        var button = new Button
        {
            Style = (Style)FindResource("IconButtonStyle"),
            Content = new TextBlock
            {
                Text = glyph.ToString(),
                FontFamily = new FontFamily("Segoe Fluent Icons, Segoe MDL2 Assets"),
                FontSize = size,
            },
            VerticalAlignment = VerticalAlignment.Center,
            ToolTip = name,
        };
        AutomationProperties.SetName(button, name);
        return button;
    }

    private UIElement BuildVariableField(StepRowModel step, string label, string? hint)
    {
        var fieldBorder = NewFieldBorder();
        // A variable name gets no value menu: it names where a result goes, not a value.
        var box = NewMonoTextBox(step.Variable, text => step.Variable = text);
        Watch(step, () =>
        {
            if (box.Text != step.Variable)
            {
                box.Text = step.Variable;
            }
        }, nameof(StepRowModel.Variable));
        fieldBorder.Child = box;
        AutomationProperties.SetName(box, label);

        var validation = new ValidationText();
        Watch(step, () => ShowError(fieldBorder, validation, MessageFor(step.VariableError)), nameof(StepRowModel.VariableError));

        return hint is null
            ? Field(label, fieldBorder, validation)
            : Field(label, fieldBorder, validation, NewNote(hint, "TextFaint"));
    }

    private UIElement BuildValueField(StepRowModel step)
    {
        var fieldBorder = NewFieldBorder();
        var box = NewMonoTextBox(step.ValueText, text => step.ValueText = text);
        Watch(step, () =>
        {
            if (box.Text != step.ValueText)
            {
                box.Text = step.ValueText;
            }
        }, nameof(StepRowModel.ValueText));
        fieldBorder.Child = WithValueMenu(
            box, step, nameof(StepRowModel.ValueText), () => step.ValueText, text => step.ValueText = text,
            ParameterValueKind.Any);
        AutomationProperties.SetName(box, Strings.ParameterFormValue);

        var validation = new ValidationText();
        Watch(step, () => ShowError(fieldBorder, validation, MessageFor(step.ValueError)), nameof(StepRowModel.ValueError));

        // A note, not an error: a value that looks like a call is allowed.
        var note = NewNote(Strings.ParameterFormValueLooksLikeCall, "TextMuted");
        Watch(step, () =>
        {
            note.Visibility = step.ValueLooksLikeCall ? Visibility.Visible : Visibility.Collapsed;
        }, nameof(StepRowModel.ValueLooksLikeCall));

        return Field(Strings.ParameterFormValue, fieldBorder, validation, note);
    }

    private UIElement BuildValueKindField(StepRowModel step)
    {
        var combo = new ComboBox
        {
            VerticalContentAlignment = VerticalAlignment.Center,
            MinHeight = 30,
        };
        foreach (var (kind, label) in ValueKinds)
        {
            combo.Items.Add(new ComboBoxItem { Content = label(), Tag = kind });
        }

        combo.SelectionChanged += (_, _) =>
        {
            if (combo.SelectedItem is ComboBoxItem { Tag: StepLiteralKind kind })
            {
                step.ValueKind = kind;
            }
        };
        // The selection handler is already attached here, so every refresh, including the first,
        // raises SelectionChanged and writes the same kind back to the step. A kind missing from
        // `ValueKinds` selects index -1, leaves SelectedItem null and writes nothing.
        Watch(step, () =>
        {
            combo.SelectedIndex = System.Array.FindIndex(ValueKinds, o => o.Value == step.ValueKind);
        }, nameof(StepRowModel.ValueKind));
        AutomationProperties.SetName(combo, Strings.ParameterFormValueKind);

        var field = Field(Strings.ParameterFormValueKind, combo, null);

        // Hidden while the value is a value source.
        Watch(step, () =>
        {
            // A value source has no literal kind, so the kind field is hidden while
            // `IsValueSource` is set.
            field.Visibility = step.IsValueSource ? Visibility.Collapsed : Visibility.Visible;
        }, nameof(StepRowModel.IsValueSource));
        return field;
    }

    private Border NewFieldBorder()
    {
        var border = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = (CornerRadius)FindResource("RadiusControl"),
            MinHeight = 30,
        };
        border.SetResourceReference(Border.BackgroundProperty, "Surface");
        return border;
    }

    private TextBox NewMonoTextBox(string text, Action<string> write)
    {
        var box = new TextBox
        {
            Text = text,
            FontFamily = (FontFamily)FindResource("MonoFontFamily"),
            FontSize = 11.5,
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            VerticalContentAlignment = VerticalAlignment.Center,
            Padding = new Thickness(8, 0, 8, 0),
        };
        box.SetResourceReference(Control.ForegroundProperty, "Text");
        box.SetResourceReference(TextBoxBase.CaretBrushProperty, "Text");
        box.TextChanged += (_, _) => write(box.Text);
        return box;
    }

    private TextBlock NewNote(string text, string brushKey)
    {
        var note = new TextBlock
        {
            Text = text,
            Style = (Style)FindResource("HelperTextStyle"),
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 4, 0, 0),
        };
        note.SetResourceReference(TextBlock.ForegroundProperty, brushKey);
        return note;
    }

    private static void ShowError(Border fieldBorder, ValidationText validation, string? message)
    {
        validation.Message = message;
        // A resource reference rather than a fixed brush, so the red or normal border follows a
        // theme change.
        fieldBorder.SetResourceReference(
            Border.BorderBrushProperty,
            message is null ? "Border" : "Danger");
    }

    /// <summary>A labelled field: the muted label, then its own lines.</summary>
    private UIElement Field(string label, FrameworkElement editor, ValidationText? validation, params UIElement[] extras)
    {
        var labelBlock = new TextBlock
        {
            Text = label,
            Style = (Style)FindResource("BodySmallTextStyle"),
            Margin = new Thickness(0, 0, 0, 4),
        };
        labelBlock.SetResourceReference(TextBlock.ForegroundProperty, "TextMuted");

        var panel = new StackPanel { Margin = new Thickness(0, 0, 16, 10) };
        panel.Children.Add(labelBlock);
        panel.Children.Add(editor);
        if (validation is not null)
        {
            panel.Children.Add(validation);
        }

        foreach (var extra in extras)
        {
            panel.Children.Add(extra);
        }

        return panel;
    }

    /// <summary>
    /// Any error without a message here, including none, clears the text and restores the normal
    /// border.
    /// </summary>
    private static string? MessageFor(ArgumentError error) => error switch
    {
        ArgumentError.NotBoolean => Strings.ParameterFormNotBoolean,
        ArgumentError.NotInteger => Strings.ParameterFormNotInteger,
        ArgumentError.NotNumber => Strings.ParameterFormNotNumber,
        ArgumentError.NestedCall => Strings.ParameterFormNestedCall,
        ArgumentError.UnknownConstant => Strings.ParameterFormUnknownConstant,
        _ => null,
    };

    private static string? MessageFor(VariableNameError error) => error switch
    {
        VariableNameError.Required => Strings.ParameterFormRequired,
        VariableNameError.NotIdentifier => Strings.ParameterFormVariableNotIdentifier,
        VariableNameError.Reserved => Strings.ParameterFormVariableReserved,
        _ => null,
    };

    private sealed class BoolTextConverter : IValueConverter
    {
        public static readonly BoolTextConverter Instance = new();

        /// <summary>
        /// Only the exact lowercase `true` (surrounding spaces trimmed) turns the toggle on.
        /// `True`, `1` or a variable all read as off. The reverse direction always writes the
        /// lowercase spelling.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is string text && text.Trim() == "true";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? "true" : "false";
    }
}
