namespace Input.Observer.Config.Core.AppGroups;

/// <summary>One of the application-group editing page's tabs, for talking about them without naming their captions.</summary>
public enum AppGroupTab
{
    General,
    Windows,
    Regions,
    BeforeAfter,
    ProfilesAndTimeout,
    ExclusionZones,
}

/// <summary>One of the region layouts a built-in page can offer, in its combo's order.</summary>
public enum RegionLayoutMode
{
    /// <summary>
    /// Keep this order matched to the combo's items; Off is 0 and the default.
    /// </summary>
    Off,
    Halves,
    Quadrants,
    Custom,
}
