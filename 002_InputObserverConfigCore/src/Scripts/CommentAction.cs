namespace Input.Observer.Config.Core.Scripts;

/// <summary>Whether the editor comments or uncomments lines.</summary>
public enum CommentAction
{
    /// <summary>
    /// Which way the editor toggles line comments.
    /// </summary>
    Comment = 0,
    Uncomment = 1,
}
