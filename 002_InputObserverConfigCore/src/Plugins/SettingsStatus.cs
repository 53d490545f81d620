namespace Input.Observer.Config.Core.Plugins;

/// <summary>The plugin's answer to a settings request.</summary>
public enum SettingsStatus : byte
{
    /// <summary>
    /// Only read when PluginSettingsOutcome is Ok; zero means the plugin accepted the request.
    /// </summary>
    Ok = 0,
    UnknownSection = 1,
    UnknownField = 2,
    BadValue = 3,
    SaveFailed = 4,
    BadRequest = 5,
}
