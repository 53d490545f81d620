using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// One row of the step list under edit: a builtin call, a set value, a block header
/// (if, repeat) or a marker that closes or splits a block.
/// </summary>
public partial class StepRowModel : ObservableObject
{
    /// <summary>A call row: <paramref name="builtin"/> with one argument per parameter.</summary>
    /// <param name="argumentTexts">
    /// Each text goes to the parameter at its position; a parameter past their end starts empty.
    /// </param>
    public StepRowModel(BuiltinInfo builtin, IEnumerable<string> argumentTexts, string? resultVariable = null)
        : this(StepRowKind.Call)
    {
        Builtin = builtin;
        var texts = argumentTexts.ToList();
        Arguments = builtin.Parameters
            .Select((p, i) => new StepArgument(p, i < texts.Count ? texts[i] : string.Empty))
            .ToArray();
        foreach (var argument in Arguments)
            argument.PropertyChanged += OnArgumentChanged;
        Variable = resultVariable ?? string.Empty;
    }

    private StepRowModel(StepRowKind kind) => Kind = kind;

    /// <summary>A set row assigning <paramref name="valueText"/> to <paramref name="variable"/>.</summary>
    public static StepRowModel CreateSetValue(string variable, string valueText, StepLiteralKind kind) =>
        new(StepRowKind.SetValue) { Variable = variable, ValueText = valueText, ValueKind = kind };

    /// <summary>An if header gated on <paramref name="condition"/>.</summary>
    public static StepRowModel CreateIf(StepConditionModel condition) =>
        new StepRowModel(StepRowKind.If).WithCondition(condition);

    /// <summary>A repeat header; <paramref name="times"/> counts for Times, the condition for the others.</summary>
    public static StepRowModel CreateRepeat(StepRepeatKind kind, string times, StepConditionModel condition) =>
        new StepRowModel(StepRowKind.Repeat) { RepeatKind = kind, TimesText = times }.WithCondition(condition);

    /// <summary>A row with no content of its own: else, end if, end repeat, exit repeat or stop.</summary>
    public static StepRowModel CreateMarker(StepRowKind kind) => new(kind);

    /// <summary>The <c>op</c> a row of <paramref name="kind"/> is written with.</summary>
    public static string OpName(StepRowKind kind) => kind switch
    {
        StepRowKind.Call => "call",
        StepRowKind.SetValue => "set",
        StepRowKind.If => "if",
        StepRowKind.Else => "else",
        StepRowKind.EndIf => "end_if",
        StepRowKind.Repeat => "repeat",
        StepRowKind.EndRepeat => "end_repeat",
        StepRowKind.ExitRepeat => "exit_repeat",
        _ => "end",
    };

    public StepRowKind Kind { get; }

    /// <summary>The builtin a call row invokes; null for every other kind.</summary>
    public BuiltinInfo? Builtin { get; }

    /// <summary>A call row's arguments, one per parameter of <see cref="Builtin"/>; null for every other kind.</summary>
    public IReadOnlyList<StepArgument>? Arguments { get; }

    /// <summary>The condition of an if or repeat row; null for every other kind.</summary>
    public StepConditionModel? Condition { get; private set; }

    /// <summary>How many blocks the row sits in.</summary>
    [ObservableProperty]
    private int _depth;

    /// <summary>Whether the row sits inside a repeat block.</summary>
    [ObservableProperty]
    private bool _isInsideRepeat;

    /// <summary>The variable a set row assigns, or the one a call row's result lands in (blank for none).</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(VariableError), nameof(HasFieldError), nameof(ArgSummary))]
    private string _variable = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ValueError), nameof(ValueLooksLikeCall), nameof(IsValueSource),
        nameof(HasFieldError), nameof(ArgSummary))]
    private string _valueText = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ValueError), nameof(HasFieldError))]
    private StepLiteralKind _valueKind;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TimesError), nameof(HasFieldError), nameof(ArgSummary))]
    private StepRepeatKind _repeatKind;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TimesError), nameof(HasFieldError), nameof(ArgSummary))]
    private string _timesText = string.Empty;

    /// <summary>Set on a freshly added row so its editor focuses its first field once shown.</summary>
    public bool FocusFirstFieldOnShow { get; set; }

    /// <summary>
    /// Why the variable cannot be used. A call's result variable may stay blank; a set row needs one.
    /// </summary>
    public VariableNameError VariableError => Kind switch
    {
        StepRowKind.SetValue => StepVariableNames.Validate(Variable),
        StepRowKind.Call when StepVariableNames.Normalize(Variable).Length > 0 => StepVariableNames.Validate(Variable),
        _ => VariableNameError.None,
    };

    /// <summary>Why a set row's value doesn't fit its kind.</summary>
    public ArgumentError ValueError =>
        Kind == StepRowKind.SetValue ? ArgumentValidator.ValidateLiteral(ValueKind, ValueText) : ArgumentError.None;

    /// <summary>Why a repeat-by-count row's count is not a count.</summary>
    public ArgumentError TimesError =>
        Kind == StepRowKind.Repeat && RepeatKind == StepRepeatKind.Times
            ? ArgumentValidator.ValidateLiteral(StepLiteralKind.Integer, TimesText)
            : ArgumentError.None;

    /// <summary>Whether a set row's value is written like a call with arguments (kept as text).</summary>
    public bool ValueLooksLikeCall => Kind == StepRowKind.SetValue && ArgumentValidator.IsNestedCall(ValueText);

    /// <summary>Whether a set row's value is a value source such as <c>ClipboardGetText()</c>.</summary>
    public bool IsValueSource => Kind == StepRowKind.SetValue && ArgumentValidator.TryGetValueSource(ValueText, out _);

    /// <summary>Whether a field of this row keeps the steps from being saved.</summary>
    public bool HasFieldError => Kind switch
    {
        StepRowKind.Call => VariableError != VariableNameError.None || Arguments!.Any(a => a.BlocksSave),
        StepRowKind.SetValue => VariableError != VariableNameError.None || ArgumentValidator.BlocksSave(ValueError),
        StepRowKind.If => ConditionHasError,
        StepRowKind.Repeat => RepeatKind == StepRepeatKind.Times ? ArgumentValidator.BlocksSave(TimesError) : ConditionHasError,
        _ => false,
    };

    private bool ConditionHasError => Condition is { } c && (c.HasFieldError
        || ArgumentValidator.BlocksSave(c.ValueError)
        || ArgumentValidator.BlocksSave(c.LeftError)
        || ArgumentValidator.BlocksSave(c.RightError));

    /// <summary>The builtin's friendly name for a call row; the op name for every other kind.</summary>
    public string FriendlyName => Builtin?.FriendlyName ?? OpName(Kind);

    /// <summary>The builtin's script name for a call row; blank for every other kind.</summary>
    public string BuiltinName => Builtin?.Name ?? string.Empty;

    /// <summary>What the row does, after its name: arguments and result, value, condition or count.</summary>
    public string ArgSummary => Kind switch
    {
        StepRowKind.Call => StepSummary.ForCall(Arguments!.Select(a => a.Text), Variable),
        StepRowKind.SetValue => StepSummary.ForCall([ValueText], Variable),
        StepRowKind.If => Condition?.Summary ?? string.Empty,
        StepRowKind.Repeat => RepeatKind == StepRepeatKind.Times ? TimesText : Condition?.Summary ?? string.Empty,
        _ => string.Empty,
    };

    /// <summary>Whether the row has fields to edit; markers have none.</summary>
    public bool HasDetail => Kind is StepRowKind.Call or StepRowKind.SetValue or StepRowKind.If or StepRowKind.Repeat;

    /// <summary>The row as plain data, as the codec writes it.</summary>
    public StepData ToData() => Kind switch
    {
        StepRowKind.Call => new StepCallData(Builtin!.Name, Arguments!.Select(a => a.Text).ToArray(),
            StepVariableNames.Normalize(Variable) is { Length: > 0 } result ? result : null),
        StepRowKind.SetValue => new StepSetValueData(Variable, ValueText, ValueKind),
        StepRowKind.If => new StepIfData(Condition!.ToData()),
        StepRowKind.Repeat => new StepRepeatData(RepeatKind, RepeatKind == StepRepeatKind.Times ? TimesText : string.Empty,
            RepeatKind == StepRepeatKind.Times ? null! : Condition!.ToData()),
        StepRowKind.Else => new StepElseData(),
        StepRowKind.EndIf => new StepEndIfData(),
        StepRowKind.EndRepeat => new StepEndRepeatData(),
        StepRowKind.ExitRepeat => new StepExitRepeatData(),
        _ => new StepStopData(),
    };

    private StepRowModel WithCondition(StepConditionModel condition)
    {
        Condition = condition;
        condition.Changed += (_, _) => RaiseContentChanged();
        return this;
    }

    private void OnArgumentChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(StepArgument.Text))
            RaiseContentChanged();
    }

    private void RaiseContentChanged()
    {
        OnPropertyChanged(nameof(ArgSummary));
        OnPropertyChanged(nameof(HasFieldError));
    }
}
