namespace Input.Observer.Config.Core.Snippets;

/// <summary>Where a snippet is called from.</summary>
public enum SnippetCallerKind
{
    /// <summary>
    /// The order differs from PluginReferenceScope, so the two do not map by number.
    /// </summary>
    Action = 0,
    GroupBefore = 1,
    GroupAfter = 2,
    GlobalBefore = 3,
    GlobalAfter = 4,
    Snippet = 5,
    GlobalEvent = 6,
}
