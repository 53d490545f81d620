namespace Input.Observer.Config.Core.Steps;

/// <summary>The keys of the steps TOML form that pick one form out of several.</summary>
public static class StepVocabulary
{
    /// <summary>The keys of a repeat row, one of which it carries.</summary>
    public static readonly IReadOnlyList<string> RepeatForms = ["times", "while", "until"];

    /// <summary>The keys of a condition table, one of which it carries.</summary>
    public static readonly IReadOnlyList<string> ConditionForms = ["fn", "value", "compare"];
}
