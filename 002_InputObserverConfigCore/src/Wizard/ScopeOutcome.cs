namespace Input.Observer.Config.Core.Wizard;

/// <summary>Where the wizard puts the new entry.</summary>
public enum ScopeOutcome
{
    /// <summary>
    /// Blocked means no entry can be added; AlreadyIgnored means the program is already ignored.
    /// </summary>
    UseGroup = 0,
    CreateGroup = 1,
    Blocked = 2,
    AlreadyIgnored = 3,
}
