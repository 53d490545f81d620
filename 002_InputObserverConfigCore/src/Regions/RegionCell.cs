namespace Input.Observer.Config.Core.Regions;

/// <summary>
/// 0-based index of a single region-grid cell.
/// </summary>
public readonly record struct RegionCell(byte Row, byte Col);
