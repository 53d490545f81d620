namespace Input.Observer.Config.Core.Plugins;

/// <summary>What a plugin settings request asks for.</summary>
public enum SettingsOp : byte
{
    /// <summary>
    /// Starts at 1, so a zero byte is never a valid request; ListSections ignores the section.
    /// </summary>
    ListSections = 1,
    GetSection = 2,
    SetValue = 3,
    ResetSection = 4,
}
