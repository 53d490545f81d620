/*
 * Bit flags for what a plugin can do; members combine with |, as PluginCapabilities.Previewable
 * does with three of them.
 */
namespace Input.Observer.Config.Core.Plugins;

/// <summary>What a plugin can do, as bits.</summary>
[Flags]
public enum PluginCapability : uint
{
    None = 0u,
    Drawing = 1u,
    Hint = 2u,
    DisplayMessage = 4u,
    Commands = 8u,
    Builtins = 16u,
    ScriptEngine = 32u,
    Settings = 64u,
    Styles = 128u,
    HostedSettings = 256u,
    /// <summary>
    /// No member has the value 512, so the bits jump from HostedSettings at 256 to Events at 1024.
    /// </summary>
    Events = 1024u,
    ActionObserver = 2048u,
    Licensed = 4096u,
}
