using Input.Observer.Config.Core.ExclusionZones;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>The one message/hint style-demo region rule (ADR 0025 page-3 "S" marking), shared by the add pipeline (page 3) and the demonstrate run (page 4) so the two cannot drift.</summary>
public static class StyleDemoRegion
{
    /// <summary>The smallest accepted width or height in pixels.</summary>
    public const int MinExtentPx = 64;

    /// <summary>The largest accepted width or height in pixels.</summary>
    public const int MaxExtentPx = 8192;

    /// <summary>
    /// Both bounds are inclusive and apply to each side alone: 64 by 8192 passes, 63 by 100 fails,
    /// and any zero or negative side fails.
    /// </summary>
    public static bool IsValid(PixelRect region) =>
        region.Width is >= MinExtentPx and <= MaxExtentPx && region.Height is >= MinExtentPx and <= MaxExtentPx;
}
