/*
 * Fixed bounds for a sandbox run: the number of monitors, windows and message-box answers, text
 * lengths in characters, and a DPI range from 96 to 480.
 */
namespace Input.Observer.Config.Core.Sandbox;

/// <summary>The bounds a sandbox run keeps to.</summary>
public static class SandboxLimits
{
    public const int MaxBodyChars = 8000;
    public const int MaxMonitors = 2;
    public const int MaxWindows = 16;
    public const int MaxNameChars = 128;
    public const int MaxErrorChars = 512;
    public const int MaxEventTextChars = 256;
    public const int MaxClipboardChars = 256;
    public const int MaxMessageBoxAnswers = 16;
    public const int MinDpi = 96;
    public const int MaxDpi = 480;
}
