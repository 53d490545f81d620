namespace Input.Observer.Config.Core.Plugins;

/// <summary>What starting a preview came to.</summary>
public enum PluginPreviewStartOutcome
{
    /// <summary>
    /// Busy is handled by the caller setting the button, so the failure text never receives it.
    /// </summary>
    Ok = 0,
    UnknownPlugin = 1,
    NotConnected = 2,
    NothingToPreview = 3,
    Busy = 4,
    MainThreadCallTimedOut = 5,
}
