using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Steps;

public partial class StepArgument(ParameterInfo parameter, string text) : ObservableObject
{
    public ParameterInfo Parameter { get; } = parameter;

    /// <summary>
    /// Changing Text raises change notices for Error and CanMoveIntoVariable, because both are
    /// recomputed from Text on every read.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Error), nameof(CanMoveIntoVariable))]
    private string _text = text;

    /// <summary>Why this argument doesn't fit its parameter, or <see cref="ArgumentError.None"/> when it does.</summary>
    public ArgumentError Error => ArgumentValidator.Validate(Parameter, Text);

    /// <summary>
    /// Whether this argument keeps the step from being saved — see
    /// <see cref="ArgumentValidator.BlocksSave" /> for what merely warns.
    /// </summary>
    public bool BlocksSave => ArgumentValidator.BlocksSave(Error);

    /// <summary>
    /// True when this slot holds a well-formed <c>Name(...)</c> call, so "move to a
    /// variable" can lift it into its own row.
    /// </summary>
    public bool CanMoveIntoVariable =>
        ArgumentValidator.IsNestedCall(Text) && StepCallExpression.TryParse(Text, out _, out _);
}
