namespace Input.Observer.Config.Core.Plugins;

/// <summary>Whether a plugin settings request reached the plugin.</summary>
public enum PluginSettingsOutcome
{
    /// <summary>
    /// Only Ok means the plugin answered; the plugin's own verdict is then in SettingsStatus.
    /// </summary>
    Ok = 0,
    Unavailable = 1,
    TimedOut = 2,
}
