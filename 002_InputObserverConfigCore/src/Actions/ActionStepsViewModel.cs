/*
 * Keeps a list of step rows in sync with the StepsBody text of an attached script model. Attach
 * hooks the script's change events, and Reload parses StepsBody through StepsBodyCodec into rows.
 * Edits to the collection, to a row, to its arguments or to its condition go through WriteBack,
 * which serializes every row back into StepsBody. Three flags stop the two directions from feeding
 * each other: loading does not write, the model's own writes do not reload, and multi-row edits
 * write once. The model also follows the script's Engine as the execution mode, raises the derived
 * mode properties, and can convert the rows into a Script body once the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Input.Observer.Config.Core.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Scripts;

namespace Input.Observer.Config.Core.Actions;

/// <summary>
/// The Steps editor's model: an ordered list of rows shown as sentences, with the
/// file kept as the source of truth.
/// </summary>
public sealed partial class ActionStepsViewModel : ObservableObject
{
    /// <summary>
    /// Resolves function names to BuiltinInfo; its Find method is also passed to condition models
    /// and to the script converter.
    /// </summary>
    private readonly IBuiltinCatalog _catalog;

    public ActionStepsViewModel(IBuiltinCatalog catalog)
    {
        _catalog = catalog;
        // Every insert, remove or clear of Steps reaches OnStepsCollectionChanged, which rewires
        // row watchers, recomputes nesting and writes back unless a flag suppresses it.
        Steps.CollectionChanged += OnStepsCollectionChanged;
    }

    public ObservableCollection<StepRowModel> Steps { get; } = new();

    [ObservableProperty]
    private StepsProblem? _notEditableReason;

    [ObservableProperty]
    private StepsProblem? _writeError;

    [ObservableProperty]
    private bool _hasSteps;

    /// <summary>
    /// -1 means no selection. The can-execute check is refreshed because «Exit repeat» depends on
    /// where new rows would land.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AddControlFlowCommand))]
    private int _selectedIndex = -1;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsCodeViewShown))]
    private bool _showStepsCode;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsCodeViewShown))]
    private bool _isRowEditable = true;

    public IBuiltinCatalog Catalog => _catalog;

    /// <summary>True when the view should show the Code box instead of the rows.</summary>
    public bool IsCodeViewShown => ShowStepsCode || !IsRowEditable;

    [RelayCommand]
    private void ToggleStepsCode()
    {
        ShowStepsCode = !ShowStepsCode;
    }

    public string StepsBody
    {
        // With no script attached, this reads as empty and assignments are dropped.
        get => _script?.StepsBody ?? string.Empty;
        set { if (_script is not null) _script.StepsBody = value; }
    }

    public string ExecutionMode
    {
        // A null or empty Engine reads as "steps", so a script without an engine opens in steps
        // mode.
        get => _script?.Engine is { Length: > 0 } engine ? engine : "steps";
        set
        {
            if (_script is not null && value is not null && _script.Engine != value)
            {
                // Checked before Engine is assigned, because afterwards ExecutionMode is no longer
                // "steps" and CanConvertToScript would be false. The engine switches even if the
                // user declines or no callback is set; only the conversion is skipped.
                var converted = value == "script" && CanConvertToScript;
                _script.Engine = value;
                if (converted && ConfirmConvertToScript?.Invoke(IsRecording) == true)
                    ConvertStepsToScript();
            }
        }
    }

    /// <summary>
    /// Asked before the Steps rows are converted into the Script body; the argument
    /// tells whether the steps are a macro recording. Returns false to decline.
    /// </summary>
    public Func<bool, bool>? ConfirmConvertToScript { get; set; }

    private bool IsRecording => _rootValues.Any(v => v.Key == "generator" && v.Kind == StepLiteralKind.Text && v.Text == "macro_recorder");

    /// <summary>
    /// Conversion needs editable, non-empty rows that the converter accepts, and an empty Script
    /// body so that no existing script is overwritten.
    /// </summary>
    private bool CanConvertToScript => _script is not null
        && ExecutionMode == "steps"
        && IsRowEditable && Steps.Count > 0
        && string.IsNullOrWhiteSpace(_script.ScriptBody)
        && StepsScriptConverter.CanConvert(Steps.Select(s => s.ToData()));

    private void ConvertStepsToScript()
    {
        // _script is non-null here because this runs only after CanConvertToScript returned true.
        _script!.ScriptBody = StepsScriptConverter.Convert(Steps.Select(s => s.ToData()), _catalog.Find);
    }

    public bool HasAlternateBody
    {
        // True when the mode is not steps, or when any non-steps body (Script, AHK or any plugin)
        // holds text.
        get => _script is not null
               && (ExecutionMode != "steps"
                   || !string.IsNullOrWhiteSpace(_script.ScriptBody)
                   || !string.IsNullOrWhiteSpace(_script.AhkBody)
                   || _script.PluginBodies.Values.Any(body => !string.IsNullOrWhiteSpace(body)));
    }

    public bool ShowEmptyModeNotice => _script is not null
                                       && string.IsNullOrWhiteSpace(BodyOf(ExecutionMode))
                                       && FilledMode is not null;

    /// <summary>
    /// Searches steps, script, ahk and then the plugin keys, in that order, for the first other
    /// mode with a body. Example: mode "script" is empty while StepsBody and AhkBody have text, so
    /// the result is "steps".
    /// </summary>
    public string? FilledMode => _script is null
        ? null
        : new[] { "steps", "script", "ahk" }.Concat(_script.PluginBodies.Keys)
            .FirstOrDefault(mode => mode != ExecutionMode && !string.IsNullOrWhiteSpace(BodyOf(mode)));

    [RelayCommand]
    private void SwitchToFilledMode()
    {
        if (FilledMode is { } mode) ExecutionMode = mode;
    }

    /// <summary>
    /// Any key other than the three fixed ones is looked up as a plugin body.
    /// </summary>
    private string? BodyOf(string mode) => mode switch
    {
        "steps" => _script?.StepsBody,
        "script" => _script?.ScriptBody,
        "ahk" => _script?.AhkBody,
        _ => _script?.GetPluginBody(mode)
    };

    private void RaiseEmptyModeChanged()
    {
        OnPropertyChanged(nameof(FilledMode));
        OnPropertyChanged(nameof(ShowEmptyModeNotice));
    }

    public bool IsStepsMode => ExecutionMode == "steps";
    public bool IsScriptMode => ExecutionMode == "script";
    public bool IsAhkMode => ExecutionMode == "ahk";
    public bool IsPluginMode => ScriptEngines.IsPluginKey(ExecutionMode);

    public string PluginBody
    {
        get => _script is not null && IsPluginMode ? _script.GetPluginBody(ExecutionMode) : string.Empty;
        set { if (_script is not null && IsPluginMode) _script.SetPluginBody(ExecutionMode, value ?? string.Empty); }
    }

    public bool IsSourceMode => !IsStepsMode;

    /// <summary>
    /// The previous script is unhooked first so its changes stop reaching this model. Passing null
    /// detaches the script and leaves the rows empty after Reload.
    /// </summary>
    public void Attach(ActionScriptModel script)
    {
        if (_script is not null) _script.PropertyChanged -= OnScriptPropertyChanged;
        _script = script;
        if (_script is not null) _script.PropertyChanged += OnScriptPropertyChanged;
        ShowStepsCode = false;
        OnPropertyChanged(nameof(StepsBody));
        Reload();
    }

    [RelayCommand]
    private void PickRecipe(RecipeCategory? recipe)
    {
        if (recipe is not null) AddStep(recipe.Id);
    }

    /// <summary>Adds a fresh step for a recipe.</summary>
    public void AddStep(string recipeId)
    {
        var builtin = _catalog.ForRecipe(recipeId);
        if (builtin is not null) AddBuiltin(builtin);
    }

    [RelayCommand]
    public void AddBuiltin(BuiltinInfo? builtin)
    {
        if (builtin is null || _script is null || !IsRowEditable) return;
        // Each parameter starts with its default text, and the first field takes focus once the
        // row is shown.
        InsertRows(new StepRowModel(builtin, builtin.Parameters.Select(StepValueSources.DefaultText)) { FocusFirstFieldOnShow = true });
    }

    /// <summary>Adds a new "set" step, with an unused variable name.</summary>
    [RelayCommand]
    public void AddSetVariable()
    {
        if (_script is null || !IsRowEditable) return;
        // The variable name is built from "value" and made unique against every name the rows
        // already use.
        InsertRows(StepRowModel.CreateSetValue(StepVariableNames.MakeUnique("value", VariableNamesInUse()), string.Empty, StepLiteralKind.Text));
    }

    /// <summary>Adds control flow after the selected step.</summary>
    [RelayCommand(CanExecute = nameof(CanAddControlFlow))]
    public void AddControlFlow(StepControlKind kind)
    {
        if (_script is null || !IsRowEditable) return;
        switch (kind)
        {
            case StepControlKind.If:
                // Each opening row is inserted together with its closing marker, so the block is
                // balanced before the single write.
                InsertRows(StepRowModel.CreateIf(new StepConditionModel()),
                           StepRowModel.CreateMarker(StepRowKind.EndIf));
                break;
            case StepControlKind.IfElse:
                InsertRows(StepRowModel.CreateIf(new StepConditionModel()),
                           StepRowModel.CreateMarker(StepRowKind.Else),
                           StepRowModel.CreateMarker(StepRowKind.EndIf));
                break;
            case StepControlKind.RepeatTimes:
            case StepControlKind.RepeatWhile:
            case StepControlKind.RepeatUntil:
                var repeat = kind switch
                {
                    StepControlKind.RepeatWhile => StepRepeatKind.While,
                    StepControlKind.RepeatUntil => StepRepeatKind.Until,
                    _ => StepRepeatKind.Times
                };
                // A repeat row starts with times text "2" and an empty condition, and is followed
                // by its EndRepeat marker.
                InsertRows(StepRowModel.CreateRepeat(repeat, "2", new StepConditionModel()),
                           StepRowModel.CreateMarker(StepRowKind.EndRepeat));
                break;
            case StepControlKind.ExitRepeat:
                InsertRows(StepRowModel.CreateMarker(StepRowKind.ExitRepeat));
                break;
            case StepControlKind.Stop:
                InsertRows(StepRowModel.CreateMarker(StepRowKind.Stop));
                break;
        }
    }

    /// <summary>«Exit repeat» is only offered inside a repeat loop.</summary>
    public bool CanAddControlFlow(StepControlKind kind)
        => kind != StepControlKind.ExitRepeat || StepBlocks.IsInsideRepeat(Kinds(), InsertionIndex);

    /// <summary>
    /// Rows go after the selected row, or at the end when nothing valid is selected. Example: with
    /// 5 rows and index 2 selected, rows go at 3; with -1 selected, they go at 5.
    /// </summary>
    private int InsertionIndex => SelectedIndex >= 0 && SelectedIndex < Steps.Count ? SelectedIndex + 1 : Steps.Count;

    private void InsertRows(params StepRowModel[] rows)
    {
        var at = InsertionIndex;
        // _batching stops the collection handler from writing after each single insert, so a
        // half-built block such as an If without its EndIf is never serialized.
        _batching = true;
        try
        {
            for (var i = 0; i < rows.Length; i++)
                Steps.Insert(at + i, rows[i]);
        }
        finally { _batching = false; }
        WriteBack();
        // Selecting the first inserted row makes the next insert land directly after it, for
        // example inside a new If block.
        SelectedIndex = at;
    }

    private List<StepRowKind> Kinds() => Steps.Select(s => s.Kind).ToList();

    private void RefreshStructure()
    {
        // Depths come from StepBlocks and set each row's indentation. IsInsideRepeat is only
        // computed for ExitRepeat rows; every other row gets true.
        var kinds = Kinds();
        var depths = StepBlocks.Depths(kinds);
        for (var i = 0; i < Steps.Count; i++)
        {
            Steps[i].Depth = depths[i];
            Steps[i].IsInsideRepeat = Steps[i].Kind != StepRowKind.ExitRepeat || StepBlocks.IsInsideRepeat(kinds, i);
        }
        AddControlFlowCommand.NotifyCanExecuteChanged();
    }

    /// <summary>«Into variable…» on an argument: stores the nested call's result in
    /// a new variable and puts the variable in the argument instead.</summary>
    [RelayCommand]
    public void MoveIntoVariable(StepArgument? argument)
    {
        if (argument is null || _script is null || !IsRowEditable) return;
        // Only an argument whose text parses as a call expression can be moved; otherwise nothing
        // happens.
        if (!StepCallExpression.TryParse(argument.Text, out var function, out var arguments)) return;

        // Finds the row that owns the argument, looking in row arguments and in the condition
        // arguments of If rows.
        var rowIndex = -1;
        for (var i = 0; i < Steps.Count; i++)
        {
            if (Steps[i].Arguments?.Contains(argument) == true
                || Steps[i].Kind == StepRowKind.If && Steps[i].Condition.Arguments.Contains(argument))
            {
                rowIndex = i;
                break;
            }
        }
        if (rowIndex < 0) return;

        var variable = StepVariableNames.MakeUnique(argument.Parameter.Name, VariableNamesInUse());
        _batching = true;
        try
        {
            // The new call row goes before the owning row, so the variable is assigned before it
            // is used. The owning row shifts down by one and stays selected.
            argument.Text = "$" + variable;
            Steps.Insert(rowIndex, BuildRow(new StepCallData(function!, arguments!, variable)));
            SelectedIndex = rowIndex + 1;
        }
        finally { _batching = false; }
        WriteBack();
    }

    /// <summary>
    /// Lazily yields each row's Variable, plus every value, count, argument or condition text that
    /// starts with '$', trimmed.
    /// </summary>
    private IEnumerable<string> VariableNamesInUse()
    {
        foreach (var step in Steps)
        {
            yield return step.Variable;
            var texts = new List<string> { step.ValueText, step.TimesText };
            texts.AddRange((step.Arguments ?? Enumerable.Empty<StepArgument>()).Select(a => a.Text));
            if (step.Condition is { } condition)
            {
                texts.AddRange(new[] { condition.ValueText, condition.Left, condition.Right });
                texts.AddRange(condition.Arguments.Select(a => a.Text));
            }
            foreach (var text in texts)
                if (text.TrimStart().StartsWith('$')) yield return text.Trim();
        }
    }

    [RelayCommand]
    public void RemoveStep(StepRowModel? step)
    {
        // A null row, or one not in the list, is ignored.
        var index = step is null ? -1 : Steps.IndexOf(step);
        if (index < 0) return;
        var kinds = Kinds();
        // StepBlocks decides which rows go together with this one. RemoveAt shifts later rows
        // down, so rows are removed in the order it returns them.
        var rows = StepBlocks.RemovalRows(kinds, index);
        _batching = true;
        try { foreach (var r in rows) Steps.RemoveAt(r); }
        finally { _batching = false; }
        WriteBack();
        // The selection moves to the last removed position, clamped to the new end. Example: 4
        // rows and index 3 removed gives Min(3, 2) = 2; an empty list gives -1.
        SelectedIndex = Math.Min(rows[^1], Steps.Count - 1);
    }

    private void OnScriptPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null property name means that everything changed, so every branch below fires.
        if (e.PropertyName is nameof(ActionScriptModel.Engine) or null)
            RaiseModeChanged();
        if (e.PropertyName is nameof(ActionScriptModel.Engine) or nameof(ActionScriptModel.ScriptBody)
            or nameof(ActionScriptModel.AhkBody) or nameof(ActionScriptModel.PluginBodies) or null)
            OnPropertyChanged(nameof(HasAlternateBody));
        if (e.PropertyName is nameof(ActionScriptModel.Engine) or nameof(ActionScriptModel.StepsBody)
            or nameof(ActionScriptModel.ScriptBody) or nameof(ActionScriptModel.AhkBody)
            or nameof(ActionScriptModel.PluginBodies) or null)
            RaiseEmptyModeChanged();
        if (e.PropertyName is nameof(ActionScriptModel.PluginBodies) or nameof(ActionScriptModel.Engine) or null)
            OnPropertyChanged(nameof(PluginBody));
        if (e.PropertyName is nameof(ActionScriptModel.StepsBody) or null)
            OnPropertyChanged(nameof(StepsBody));

        // Only outside edits of StepsBody rebuild the rows. During WriteBack's own assignment,
        // _writing is set so the current row objects and the selection survive.
        if (!_writing && e.PropertyName is nameof(ActionScriptModel.StepsBody) or null)
            Reload();
    }

    public bool IsUnregisteredPluginEngine
        => PluginReferenceCheck.IsUnregisteredEngine(ExecutionMode, _catalog);

    public void OnCatalogChanged()
    {
        OnPropertyChanged(nameof(IsUnregisteredPluginEngine));
        OnPropertyChanged(nameof(ExecutionMode));
        // Rows are rebuilt when a builtin they hold, directly or through a condition, differs from
        // what the catalog now returns for that name.
        if (_script is not null && IsStepsMode && IsRowEditable
            && Steps.Any(s => (s.Builtin ?? s.Condition?.Builtin) is { } step
                              && _catalog.Find(step.Name) != step))
            Reload();
    }

    private void RaiseModeChanged()
    {
        OnPropertyChanged(nameof(IsUnregisteredPluginEngine));
        OnPropertyChanged(nameof(ExecutionMode));
        OnPropertyChanged(nameof(IsStepsMode));
        OnPropertyChanged(nameof(IsScriptMode));
        OnPropertyChanged(nameof(IsAhkMode));
        OnPropertyChanged(nameof(IsPluginMode));
        OnPropertyChanged(nameof(PluginBody));
        OnPropertyChanged(nameof(IsSourceMode));
        OnPropertyChanged(nameof(HasAlternateBody));
        RaiseEmptyModeChanged();
    }

    /// <summary>
    /// _loading covers Reload, _writing covers WriteBack's assignment of StepsBody, and _batching
    /// covers multi-row edits. WriteBack returns early while _loading or _batching is set, and the
    /// Reload in OnScriptPropertyChanged is skipped while _writing is set.
    /// </summary>
    private bool _loading;
    private bool _writing;
    private bool _batching;
    private ActionScriptModel? _script;
    /// <summary>
    /// Top-level values from the parsed body. They are passed back to the codec on each write, and
    /// they are cleared on every reload.
    /// </summary>
    private IReadOnlyList<StepsRootValue> _rootValues = Array.Empty<StepsRootValue>();

    private void Reload()
    {
        _loading = true;
        try
        {
            // Rows are unwatched before Clear because a Reset change event carries no OldItems, so
            // the collection handler could not unhook them.
            foreach (var step in Steps) Unwatch(step);
            Steps.Clear();
            _rootValues = Array.Empty<StepsRootValue>();
            SelectedIndex = -1;
            WriteError = null;
            NotEditableReason = null;
            IsRowEditable = true;
            RaiseModeChanged();
            // Set from the raw text before parsing, so a body that cannot be shown as rows still
            // counts as having steps.
            HasSteps = _script is not null && !string.IsNullOrWhiteSpace(_script.StepsBody);
            if (_script is null) return;

            var result = StepsBodyCodec.Parse(_script.StepsBody);
            // When the body is not in row form, the rows stay empty, editing is disabled and the
            // reason is exposed; the finally block still clears _loading.
            if (!result.IsRowForm)
            {
                IsRowEditable = false;
                NotEditableReason = result.Reason;
                return;
            }
            _rootValues = result.RootValues;
            foreach (var step in result.Steps!)
                Steps.Add(BuildRow(step));
        }
        finally { _loading = false; }
    }

    /// <summary>
    /// Any step data not matched above becomes a marker row of the kind the codec reports for it.
    /// </summary>
    private StepRowModel BuildRow(StepData step) => step switch
    {
        StepSetValueData set => StepRowModel.CreateSetValue(set.Variable, set.ValueText, set.Kind),
        StepIfData i => StepRowModel.CreateIf(new StepConditionModel(i.Condition, _catalog.Find)),
        StepRepeatData r => StepRowModel.CreateRepeat(r.Kind, r.TimesText,
                              r.Condition is null ? new StepConditionModel() : new StepConditionModel(r.Condition, _catalog.Find)),
        StepCallData call => BuildCallRow(call),
        _ => StepRowModel.CreateMarker(StepsBodyCodec.KindOf(step))
    };

    private StepRowModel BuildCallRow(StepCallData call)
    {
        // A function missing from the catalog gets a placeholder sized to its argument count, so
        // the call is kept rather than dropped.
        var builtin = _catalog.Find(call.Function) ?? BuiltinInfo.Unknown(call.Function, call.ArgumentTexts.Count);
        // Argument texts are aligned to the parameters: missing ones become empty and extra ones
        // are dropped. Example: 3 parameters and 2 arguments give a third text of "".
        var texts = builtin.Parameters.Select((_, i) => i < call.ArgumentTexts.Count ? call.ArgumentTexts[i] : string.Empty);
        return new StepRowModel(builtin, texts, call.ResultVariable);
    }

    private void OnStepsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // A Replace event carries both old and new items, so both lists are handled.
        if (e.OldItems is not null)
            foreach (StepRowModel step in e.OldItems) Unwatch(step);
        if (e.NewItems is not null)
            foreach (StepRowModel step in e.NewItems) Watch(step);
        RefreshStructure();
        WriteBack();
    }

    private void Watch(StepRowModel step)
    {
        step.PropertyChanged += OnRowChanged;
        foreach (var argument in step.Arguments ?? Enumerable.Empty<StepArgument>())
            argument.PropertyChanged += OnArgumentChanged;
        if (step.Condition is { } condition)
            condition.Changed += OnConditionChanged;
    }

    private void Unwatch(StepRowModel step)
    {
        step.PropertyChanged -= OnRowChanged;
        foreach (var argument in step.Arguments ?? Enumerable.Empty<StepArgument>())
            argument.PropertyChanged -= OnArgumentChanged;
        if (step.Condition is { } condition)
            condition.Changed -= OnConditionChanged;
    }

    private void OnRowChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only these properties change the written body; Depth and IsInsideRepeat, which
        // RefreshStructure sets, do not trigger a write.
        if (e.PropertyName is nameof(StepRowModel.Variable) or nameof(StepRowModel.ValueText)
            or nameof(StepRowModel.ValueKind) or nameof(StepRowModel.RepeatKind) or nameof(StepRowModel.TimesText))
            WriteBack();
    }

    private void OnConditionChanged(object? sender, EventArgs e) => WriteBack();

    private void OnArgumentChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(StepArgument.Text)) WriteBack();
    }

    private void WriteBack()
    {
        // Nothing is written while rows are being loaded or batched, without a script, or when the
        // body is shown as code only.
        if (_loading || _batching || _script is null || !IsRowEditable) return;
        var steps = Steps.Select(s => s.ToData()).ToList();
        // KindsFor gives the codec each function's parameter kinds.
        var result = StepsBodyCodec.Write(steps, KindsFor, _rootValues);
        WriteError = result.Error;
        // If the codec returned no body, its error stays and StepsBody is left as it was.
        if (result.Body is not null)
        {
            // Say where the error is, not just that there is one.
            var invalid = Steps.Select((s, i) => (Step: s, Index: i)).FirstOrDefault(p => p.Step.HasFieldError);
            // Any row with a field error blocks the write, and the first such row is reported by
            // its 1-based number. Example: if the third row is invalid, the reported number is 3.
            if (invalid.Step is not null)
            {
                WriteError = new StepsProblem(StepsProblemCode.FieldInvalid, invalid.Index + 1, "", "");
                return;
            }
            _writing = true;
            try
            {
                // Only an empty Engine is set to "steps", and only when there are steps.
                if (_script.Engine == string.Empty && steps.Count > 0)
                    _script.Engine = "steps";
                _script.StepsBody = result.Body;
                HasSteps = !string.IsNullOrWhiteSpace(result.Body);
            }
            finally { _writing = false; }
        }
    }

    /// <summary>
    /// Returns null for functions the catalog does not know.
    /// </summary>
    private IReadOnlyList<ParameterValueKind>? KindsFor(string function)
        => _catalog.Find(function) is { } b ? b.Parameters.Select(p => p.Kind).ToArray() : null;
}
