namespace Input.Observer.Config.Core.Shell;

/// <summary>The app's theme.</summary>
public enum AppThemeMode
{
    /// <summary>
    /// System follows the operating system's theme.
    /// </summary>
    System = 0,
    Light = 1,
    Dark = 2,
}
