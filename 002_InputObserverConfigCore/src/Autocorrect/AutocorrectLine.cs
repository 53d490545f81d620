namespace Input.Observer.Config.Core.Autocorrect;

/// <summary>
/// One parsed line of an autocorrect list: a typo and its correction, the reason the line
/// cannot become a rule, or a line to pass over (blank or a comment).
/// </summary>
public sealed record AutocorrectLine(AutocorrectLineProblem Problem, string Typo, string Correction, bool IsIgnored)
{
    /// <summary>
    /// A blank line or a comment: neither a rule nor a skipped line.
    /// </summary>
    public static AutocorrectLine Ignored { get; } = new(AutocorrectLineProblem.None, string.Empty, string.Empty, true);

    /// <summary>
    /// True when the line holds a pair that can become a rule.
    /// </summary>
    public bool IsValid => !IsIgnored && Problem == AutocorrectLineProblem.None;
}
