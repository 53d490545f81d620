namespace Input.Observer.Config.Core.Scripts;

/// <summary>What a completion entry names.</summary>
public enum CompletionKind
{
    /// <summary>
    /// Builtin is zero; the kind decides which list follows acceptance.
    /// </summary>
    Builtin = 0,
    Namespace = 1,
    Area = 2,
    Member = 3,
    Keyword = 4,
    Variable = 5,
}
