namespace Input.Observer.Config.Core.Plugins;

/// <summary>What a style is and honours.</summary>
[Flags]
public enum StyleFlags : ushort
{
    /// <summary>
    /// Bits combine; Free and Locked describe ownership, the Honors and Skin bits what a style
    /// draws.
    /// </summary>
    None = 0,
    Free = 1,
    Locked = 2,
    Meta = 4,
    HonorsTrailColor = 8,
    HonorsTrailWidth = 16,
    HintSkin = 32,
    MessageSkin = 64,
    Sounds = 128,
    Default = 256,
}
