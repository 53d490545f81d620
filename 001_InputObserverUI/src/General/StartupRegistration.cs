using System.IO;
using System.Security;
using Input.Observer.Config.Core.General;
using Microsoft.Win32;

namespace Input.Observer.UI.General;

/// <summary>
/// Start with Windows through the current user's Run key: a value that starts this program's
/// executable at sign-in. Registered by the App start in place of the core's fake.
/// </summary>
public sealed class StartupRegistration : IStartupRegistration
{
    private const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
    private const string ValueName = "Input Observer";

    /// <summary>The quoted executable path the Run value holds.</summary>
    private readonly string _command;

    public StartupRegistration()
        : this(Environment.ProcessPath ?? string.Empty)
    {
    }

    internal StartupRegistration(string executablePath)
    {
        _command = $"\"{executablePath}\"";
    }

    /// <summary>True while the Run key holds a value for this program; an unreadable key reads as off.</summary>
    public bool IsEnabled
    {
        get
        {
            try
            {
                using var key = Registry.CurrentUser.OpenSubKey(RunKeyPath);
                return key?.GetValue(ValueName) is string { Length: > 0 };
            }
            catch (Exception ex) when (ex is SecurityException or IOException or UnauthorizedAccessException)
            {
                return false;
            }
        }
    }

    /// <summary>Writes or removes the Run value; false when the registry refused the change.</summary>
    public bool TrySetEnabled(bool enabled)
    {
        try
        {
            using var key = Registry.CurrentUser.CreateSubKey(RunKeyPath, writable: true);
            if (enabled)
                key.SetValue(ValueName, _command, RegistryValueKind.String);
            else
                key.DeleteValue(ValueName, throwOnMissingValue: false);
            return IsEnabled == enabled;
        }
        catch (Exception ex) when (ex is SecurityException or IOException or UnauthorizedAccessException)
        {
            return false;
        }
    }
}
