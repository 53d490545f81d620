namespace Input.Observer.Config.Core.Scripts;

/// <summary>What list follows an accepted completion.</summary>
public enum CompletionChain
{
    /// <summary>
    /// None means the list closes after the completion is accepted.
    /// </summary>
    None = 0,
    NamespaceMembers = 1,
    AreaMembers = 2,
}
