using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// A condition under construction: it owns the arguments of a chosen builtin.
/// </summary>
public partial class StepConditionModel : ObservableObject
{
    /// <summary>
    /// A parameter of any value kind with an empty name, used to validate operands that belong to
    /// no builtin parameter.
    /// </summary>
    private static readonly ParameterInfo Operand = new(string.Empty, ParameterValueKind.Any, null, false);

    /// <summary>
    /// Raised when the condition's content changed.
    /// </summary>
    public event EventHandler? Changed;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(Summary))]
    private StepConditionKind _kind;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(Summary))]
    private bool _negate;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(Summary))][NotifyPropertyChangedFor(nameof(ValueError))]
    private string _valueText = string.Empty;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(Summary))][NotifyPropertyChangedFor(nameof(LeftError))]
    private string _left = string.Empty;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(Summary))]
    private string _operator = "==";

    [ObservableProperty][NotifyPropertyChangedFor(nameof(Summary))][NotifyPropertyChangedFor(nameof(RightError))]
    private string _right = string.Empty;

    public StepConditionModel()
    {
    }

    /// <summary>
    /// Rebuilds a condition from its data. A builtin <paramref name="find"/> does not know becomes a
    /// <see cref="BuiltinInfo.Unknown"/> carrying the saved arguments.
    /// </summary>
    public StepConditionModel(StepConditionData data, Func<string, BuiltinInfo?> find) : this()
    {
        // Backing fields are set directly so that rebuilding from data raises no change
        // notifications and no Changed event.
        _kind = data.Kind;
        _negate = data.Negate;
        _valueText = data.ValueText;
        _left = data.Left;
        _operator = data.Operator;
        _right = data.Right;

        // An empty function name means no builtin was saved, and Builtin stays null; an unknown
        // name keeps its saved argument count so the arguments survive a round trip.
        if (data.Function.Length > 0)
            SetBuiltin(find(data.Function) ?? BuiltinInfo.Unknown(data.Function, data.Arguments.Count), data.Arguments);
    }

    /// <summary>
    /// The builtin of a call condition. Null until one is chosen, and a <see cref="BuiltinInfo.Unknown"/> for a config
    /// naming a builtin the catalog no longer knows.
    /// </summary>
    public BuiltinInfo? Builtin { get; private set; }

    /// <summary>
    /// The call condition's arguments, one per parameter of <see cref="Builtin"/>. Replaced wholesale when the builtin
    /// changes.
    /// </summary>
    public ObservableCollection<StepArgument> Arguments { get; private set; } = new();

    public bool IsCall => Kind == StepConditionKind.Call;
    public bool IsCompare => Kind == StepConditionKind.Compare;
    public bool IsValue => Kind == StepConditionKind.Value;

    /// <summary>Why a truthiness condition's operand cannot be left as it is.</summary>
    public ArgumentError ValueError => IsValue ? ArgumentValidator.Validate(Operand, ValueText) : ArgumentError.None;

    /// <summary>Why a comparison's left operand cannot be left as it is.</summary>
    public ArgumentError LeftError => IsCompare ? ArgumentValidator.Validate(Operand, Left) : ArgumentError.None;

    /// <summary>Why a comparison's right operand cannot be left as it is.</summary>
    public ArgumentError RightError => IsCompare ? ArgumentValidator.Validate(Operand, Right) : ArgumentError.None;

    /// <summary>
    /// Whether any argument of a call blocks saving. A comparison's operands are judged by <see cref="LeftError"/> and
    /// <see cref="RightError"/> instead.
    /// </summary>
    public bool HasFieldError => IsCall && Arguments.Any(a => a.BlocksSave);

    /// <summary>
    /// Whether this call condition has no builtin chosen.
    /// </summary>
    public bool IsMissingBuiltin => IsCall && Builtin is null;

    /// <summary>Picks the builtin of a call condition and lays out its arguments.</summary>
    /// <param name="texts">
    /// Seeds the new arguments: each of the given texts goes to the parameter at its position, and a parameter past
    /// their end starts empty. When null each parameter takes the text its kind implies.
    /// </param>
    public void SetBuiltin(BuiltinInfo builtin, IReadOnlyList<string>? texts = null)
    {
        // Handlers come off the old arguments before the collection is replaced, so an argument no
        // longer shown cannot still raise Changed or refresh Summary.
        foreach (var old in Arguments)
            old.PropertyChanged -= OnArgumentChanged;

        Builtin = builtin;
        // With texts of ["a"] and a builtin of three parameters, the arguments start as "a", ""
        // and "". With texts null, all three take their kind's default text instead.
        Arguments = new ObservableCollection<StepArgument>(builtin.Parameters
            .Select((p, i) => new StepArgument(p,
                texts is null ? StepValueSources.DefaultText(p) : i < texts.Count ? texts[i] : string.Empty)));

        foreach (var argument in Arguments)
            argument.PropertyChanged += OnArgumentChanged;

        OnPropertyChanged(nameof(Builtin));
        OnPropertyChanged(nameof(Arguments));
        OnPropertyChanged(nameof(IsMissingBuiltin));
        OnPropertyChanged(nameof(Summary));
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Every field is written whatever the kind, so switching kinds and back keeps the text typed
    /// for the other kinds.
    /// </summary>
    public StepConditionData ToData()
        => new(Kind, Negate, Builtin?.Name ?? string.Empty, Arguments.Select(a => a.Text).ToArray(),
               ValueText, Left, Operator, Right);

    /// <summary>The condition as the config writes it.</summary>
    public string Summary
    {
        get
        {
            // Any kind other than Call or Value is written as a comparison.
            var inner = Kind switch
            {
                StepConditionKind.Call => $"{Builtin?.Name ?? "?"}({string.Join(", ", Arguments.Select(a => a.Text))})",
                StepConditionKind.Value => ValueText,
                _ => $"{Left} {Operator} {Right}",
            };
            // A negated comparison is wrapped in parentheses so the negation covers the whole
            // comparison rather than only the left operand; a call or a truthiness operand is a
            // single term and takes a bare "!".
            return Negate ? (Kind == StepConditionKind.Compare ? $"!({inner})" : $"!{inner}") : inner;
        }
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        // IsCall, IsCompare, IsValue and the error properties are all derived from Kind, so a
        // change of kind must announce each of them, or bound views keep showing the previous
        // kind's state.
        if (e.PropertyName == nameof(Kind))
        {
            OnPropertyChanged(nameof(IsCall));
            OnPropertyChanged(nameof(IsCompare));
            OnPropertyChanged(nameof(IsValue));
            OnPropertyChanged(nameof(IsMissingBuiltin));
            OnPropertyChanged(nameof(ValueError));
            OnPropertyChanged(nameof(LeftError));
            OnPropertyChanged(nameof(RightError));
        }

        // Changed fires only for the saved fields; derived notifications such as Summary or the
        // error properties pass through this override too and must not raise it again.
        if (e.PropertyName is nameof(Kind) or nameof(Negate) or nameof(ValueText) or nameof(Left)
            or nameof(Operator) or nameof(Right))
            Changed?.Invoke(this, EventArgs.Empty);
    }

    private void OnArgumentChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a text edit alters the summary and the saved data; other property changes of an
        // argument are ignored here.
        if (e.PropertyName != nameof(StepArgument.Text))
            return;

        OnPropertyChanged(nameof(Summary));
        Changed?.Invoke(this, EventArgs.Empty);
    }
}
