namespace Input.Observer.Config.Core.Plugins;

/// <summary>Combinations of capabilities the pages test for.</summary>
public static class PluginCapabilities
{
    /// <summary>The capabilities that can be put on screen as a preview.</summary>
    public const PluginCapability Previewable = PluginCapability.Drawing | PluginCapability.Hint | PluginCapability.DisplayMessage;
}
