namespace Input.Observer.Config.Core.Steps;

/// <summary>Text-based start condition.</summary>
public sealed record StepConditionData(StepConditionKind Kind, bool Negate, string Function = "", IReadOnlyList<string>? ArgumentTexts = null, string ValueText = "", string Left = "", string Operator = "==", string Right = "")
{
    /// <summary>
    /// A null argument list reads as empty, so callers never need a null check.
    /// </summary>
    public IReadOnlyList<string> Arguments => ArgumentTexts ?? Array.Empty<string>();
}

/// <summary>Ordered comparison operators accepted by the visual step editor.</summary>
public static class StepCompareOperators
{
    /// <summary>
    /// The order here is the order the editor lists them in; "==" comes first and matches the
    /// record's default operator.
    /// </summary>
    public static readonly IReadOnlyList<string> All = ["==", "!=", "<", "<=", ">", ">="];
}
