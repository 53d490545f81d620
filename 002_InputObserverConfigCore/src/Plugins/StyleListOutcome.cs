namespace Input.Observer.Config.Core.Plugins;

/// <summary>Whether a style list could be read.</summary>
public enum StyleListOutcome
{
    /// <summary>
    /// Unavailable means the page could not be read, not that the list is empty.
    /// </summary>
    Ok = 0,
    Unavailable = 1,
}
