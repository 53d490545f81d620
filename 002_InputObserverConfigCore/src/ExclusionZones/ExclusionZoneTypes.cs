using Input.Observer.Config.Core.AppGroups;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.ExclusionZones;

/// <summary>
/// Which part of a zone a drag moves.
/// </summary>
public enum ZoneDragHandle
{
    /// <summary>
    /// None is zero, so a fresh drag state holds no handle.
    /// </summary>
    None,
    Move,
    Left,
    Top,
    Right,
    Bottom,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
}

/// <summary>
/// What is wrong with an exclusion zone.
/// </summary>
public enum ExclusionZoneIssue
{
    /// <summary>
    /// There is no None member: zero is ExcludesNothing, so a default value still names an issue.
    /// </summary>
    ExcludesNothing,
    NoDrawButtonExcluded,
    NotOnAnyMonitor,
    NoArea,
}

/// <summary>
/// The monitors the exclusion-zone editor works with; one can be faked in tests.
/// </summary>
public interface IMonitorLayoutService
{
    /// <summary>Every connected monitor.</summary>
    IReadOnlyList<MonitorInfo> GetMonitors();
}
