using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Snippets;

/// <summary>What is wrong with a name, if anything — one check of one field.</summary>
public sealed record SnippetNameCheck(SnippetNameProblem Problem, SnippetModel? Conflict = null)
{
    /// <summary>
    /// Conflict is set only for Taken.
    /// </summary>
    public bool IsValid => Problem == SnippetNameProblem.None;
}
