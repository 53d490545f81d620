namespace Input.Observer.Config.Core.Plugins;

public static class StyleDemo
{
    /// <summary>
    /// Events are always shown; bit 2 adds the keyboard part and bit 4 the message part.
    /// </summary>
    public static StyleDemoParts WholeStyleParts(PluginInfo renderer) =>
        StyleDemoParts.Events |
        ((renderer.KnownClaims & 2u) != 0 ? StyleDemoParts.Keyboard : 0) |
        ((renderer.KnownClaims & 4u) != 0 ? StyleDemoParts.Message : 0);
}
