namespace Input.Observer.Config.Core.Regions;

/// <summary>What a region grid is laid over.</summary>
public enum RegionGridBasis
{
    /// <summary>
    /// Whether grid cells are measured against the window or the monitor.
    /// </summary>
    Window = 0,
    Monitor = 1,
}
