namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// One builtin action as the editor sees it: its invocable name, the action-step headline, a
/// fuller description (empty for ones that have none in source yet), and its ordered parameters
/// (design.md §12 — the display side of a <see cref="ActionStepModel" />).
/// </summary>
public sealed record BuiltinInfo(
    string Name,
    string FriendlyName,
    string Description,
    IReadOnlyList<ParameterInfo> Parameters,
    ParameterValueKind ReturnKind)
{
    /// <summary>
    /// Whether this builtin is reachable only via the advanced form (design.md §13) — kept in the
    /// catalog so a loaded script parses intact; hidden from the browser and the add-step list.
    /// </summary>
    public bool IsAdvanced { get; init; }

    /// <summary>
    /// A one-line sentence the flow step box shows as plain text below the step's controls —
    /// for resource-deep steps (e.g. StartupApps) where the head name alone doesn't say what
    /// the step does.
    /// </summary>
    public string Summary { get; init; } = string.Empty;

    /// <summary>
    /// What the step produces, in one line — the "blank means you didn't like the result"
    /// clause, phrased per builtin because each one's blank output means something else
    /// (design.md §13). Stays empty for builtins that keep the default false/blank phrasing.
    /// </summary>
    public string ReturnsDescription { get; init; } = string.Empty;

    /// <summary>
    /// What the reference pages say about this builtin: the detailed <see cref="Summary"/> when
    /// there is one, otherwise its authored description.
    /// </summary>
    public string ReferenceText => Summary.Length > 0 ? Summary : Description;

    /// <summary>
    /// The signature the docs and the builtin browser show — the plugin's own source text
    /// (<c>readonly record struct KeyboardType(string Text)</c>) from the authored catalog, or null
    /// for a builtin with no authored signature, which shows <see cref="Signature"/> instead.
    /// </summary>
    public string? DisplaySignature { get; init; }

    /// <summary>
    /// The signature line: the authored <see cref="DisplaySignature"/> when there is one, otherwise
    /// <c>Name(parameters) → ReturnKind</c>.
    /// </summary>
    public string Signature =>
        DisplaySignature
        ?? $"{Name}({string.Join(", ", Parameters.Select(p => p.Name))}) → {ReturnKind}";

    /// <summary>
    /// Stands in for a builtin the editor has no metadata for (its catalog failed to load, or a
    /// script names one it never heard of) — still parameterised, so its step renders rather than
    /// showing an empty headline.
    /// </summary>
    public static BuiltinInfo Unknown(string name, int argumentCount) => new(
        name,
        name,
        string.Empty,
        Enumerable.Range(1, argumentCount)
            .Select(i => new ParameterInfo($"arg{i}", ParameterValueKind.Any))
            .ToArray(),
        ParameterValueKind.Any);
}
