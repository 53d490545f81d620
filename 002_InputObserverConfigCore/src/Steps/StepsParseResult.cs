namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// The outcome of <see cref="StepsBodyCodec.Parse"/>: whether the body can be shown as rows, its
/// <paramref name="Steps"/> and <paramref name="RootValues"/> when it can, and the
/// <paramref name="Reason"/> when it cannot.
/// </summary>
public sealed record StepsParseResult(
    bool IsRowForm,
    IReadOnlyList<StepData> Steps,
    StepsProblem? Reason,
    IReadOnlyList<StepsRootValue> RootValues);
