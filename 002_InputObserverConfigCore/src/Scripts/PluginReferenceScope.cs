namespace Input.Observer.Config.Core.Scripts;

/// <summary>Where a script that refers to a plugin lives.</summary>
public enum PluginReferenceScope
{
    /// <summary>
    /// Where the referring script lives, which says where it is reported.
    /// </summary>
    Action = 0,
    GroupBefore = 1,
    GroupAfter = 2,
    GlobalBefore = 3,
    GlobalAfter = 4,
    GlobalEvent = 5,
    Snippet = 6,
}
