namespace Input.Observer.Config.Core.Plugins;

/// <summary>The style ids with a meaning of their own.</summary>
public static class StyleIds
{
    /// <summary>No style.</summary>
    public const uint None = 0u;

    /// <summary>The shuffle instead of one style.</summary>
    public const uint Shuffle = uint.MaxValue;

    /// <summary>The key the shuffle is stored under.</summary>
    public const string ShuffleKey = "shuffle";
}
