namespace Input.Observer.Config.Core.Model;

/// <summary>
/// Whether the configuration session is connected.
/// </summary>
public enum ConfigConnectionState
{
    /// <summary>
    /// Connected is zero, so an unset state reads as connected.
    /// </summary>
    Connected,
    Disconnected,
}

/// <summary>
/// Why the password prompt is shown.
/// </summary>
public enum ConfigPasswordPromptReason
{
    OpenRequired,
    OpenWrongPassword,
    SaveRequired,
    SaveWrongPassword,
}

/// <summary>
/// How reloading the configuration came back.
/// </summary>
public enum ConfigReloadResult
{
    Reloaded,
    PasswordCancelled,
    Disconnected,
    Failed,
}

/// <summary>
/// Why saving the configuration failed.
/// </summary>
public enum ConfigSaveFailure
{
    /// <summary>
    /// None is zero and means no failure.
    /// </summary>
    None,
    NotLoaded,
    UploadRefused,
    EngineRefused,
}

/// <summary>
/// How saving the configuration came back.
/// </summary>
public enum ConfigSaveOutcome
{
    /// <summary>
    /// Saved is zero, so a default outcome reads as saved.
    /// </summary>
    Saved,
    SavedNotApplied,
    ChangedOnDisk,
    Invalid,
    PasswordCancelled,
    Disconnected,
    Failed,
    AutocorrectListTooLarge,
}

/// <summary>
/// How loading the configuration came back.
/// </summary>
public enum ConfigStoreLoadOutcome
{
    Loaded,
    PasswordCancelled,
    Unreachable,
    Refused,
    Unreadable,
}

/// <summary>
/// What an exclusion zone is positioned relative to.
/// </summary>
public enum ExclusionZoneAnchor
{
    /// <summary>
    /// Fixed is zero and so the default anchor.
    /// </summary>
    Fixed,
    RelativeToScreen,
    RelativeToWindow,
}

/// <summary>
/// How an exclusion zone's edge position follows its anchor.
/// </summary>
public enum ExclusionZoneEdgePosition
{
    Scale,
    /// <summary>
    /// FixedEdge is 1 here but 2 in ExclusionZoneEdgeSize. Convert between the two by name, not
    /// value.
    /// </summary>
    FixedEdge,
}

/// <summary>
/// How an exclusion zone's size follows its anchor.
/// </summary>
public enum ExclusionZoneEdgeSize
{
    Scale,
    Fixed,
    FixedEdge,
}

/// <summary>
/// A node of the configuration tree.
/// </summary>
public interface IConfigNode
{
    /// <summary>
    /// Children are typed as object, so a caller checks each node's type itself.
    /// </summary>
    IEnumerable<object> ChildNodes { get; }
}

/// <summary>
/// Asks the user for the configuration's password.
/// </summary>
public interface IConfigPasswordPrompt
{
    /// <summary>
    /// The result can be null, and the caller must handle that case.
    /// </summary>
    Task<string?> PromptAsync(ConfigPasswordPromptReason reason);
}
