using System.Collections.Generic;
namespace Input.Observer.Config.Core.Steps;
/// <summary>
/// One input of a step or function call — the scripting language's Name(param, ...)
/// grammar. Kind says what shape the value takes; ConstantOptions, when present, is the
/// fixed set the script author picks from.
/// </summary>
public sealed record ParameterInfo(
    string Name,
    ParameterValueKind Kind,
    IReadOnlyList<string>? ConstantOptions = null,
    bool IsKeyCombo = false)
{
    /// <summary>
    /// Label falls back to Name when no label is set, so a parameter always has something to show.
    /// </summary>
    private readonly string? _label;
    public string Label { get => _label ?? Name; init => _label = value; }
    /// <summary>
    /// An empty options list counts as no options, the same as null.
    /// </summary>
    public bool HasConstantOptions => ConstantOptions is { Count: > 0 };
    public string Description { get; init; } = string.Empty;
}
