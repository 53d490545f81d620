namespace Input.Observer.Config.Core.Model;

/// <summary>
/// Which before/after actions a scope runs.
/// </summary>
public enum BeforeAfterMode
{
    /// <summary>The inherited actions run.</summary>
    Inherited,

    /// <summary>Its own actions run.</summary>
    Explicit,

    /// <summary>None run.</summary>
    None,
}

/// <summary>
/// Whether a hotkey is registered with the system or not.
/// </summary>
public enum HotkeyMode
{
    /// <summary>
    /// Registered is zero and the default. ModifierHandling and QualifierMatchMode below likewise
    /// default to their first member.
    /// </summary>
    Registered,
    Unregistered,
}

/// <summary>
/// What happens to held modifier keys while an action runs.
/// </summary>
public enum ModifierHandling
{
    ReleaseAndRestore,
    LeaveHeld,
}

/// <summary>
/// Whether all qualifiers must match or just one of them.
/// </summary>
public enum QualifierMatchMode
{
    All,
    Any
}
