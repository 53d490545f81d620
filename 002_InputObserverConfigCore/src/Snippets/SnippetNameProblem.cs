namespace Input.Observer.Config.Core.Snippets;

/// <summary>What is wrong with a snippet name.</summary>
public enum SnippetNameProblem
{
    /// <summary>
    /// Taken means another snippet already uses the name.
    /// </summary>
    None = 0,
    Empty = 1,
    InvalidCharacter = 2,
    Taken = 3,
}
