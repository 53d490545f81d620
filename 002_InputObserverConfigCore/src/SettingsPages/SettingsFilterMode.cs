namespace Input.Observer.Config.Core.SettingsPages;

/// <summary>Which settings the page shows.</summary>
public enum SettingsFilterMode
{
    /// <summary>
    /// Changed shows only settings that differ from their defaults.
    /// </summary>
    All = 0,
    Changed = 1,
    AdvancedOnly = 2,
}
