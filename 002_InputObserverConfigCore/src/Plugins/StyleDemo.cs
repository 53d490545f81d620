namespace Input.Observer.Config.Core.Plugins;

public static class StyleDemo
{
    /// <summary>
    /// The trail is always shown; bit 2 adds the hint part and bit 4 the message part.
    /// </summary>
    public static StyleDemoParts WholeStyleParts(PluginInfo renderer) =>
        StyleDemoParts.Trail |
        ((renderer.KnownClaims & (uint)PluginCapability.Hint) != 0 ? StyleDemoParts.Hint : 0) |
        ((renderer.KnownClaims & (uint)PluginCapability.DisplayMessage) != 0 ? StyleDemoParts.Message : 0);
}
