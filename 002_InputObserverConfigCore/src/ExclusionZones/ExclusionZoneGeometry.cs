/*
 * Static geometry helpers that size, drag and clamp exclusion-zone rectangles in pixel space over
 * the current monitors, keeping no state of their own. A point is matched to the monitor that
 * contains it, or else to the nearest one. ApplyDrag turns a handle drag into a new rectangle.
 * ConstrainMove and ConstrainResize clamp a rectangle into an area: a single monitor for anchors
 * other than Fixed, or the union of all monitor bounds for Fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.ExclusionZones;

public static class ExclusionZoneGeometry
{
    public const int MinSize = 16;

    /// <summary>
    /// Seeds the fold with default(PixelRect), so an empty monitor list yields that default value.
    /// </summary>
    public static PixelRect VirtualBounds(IReadOnlyList<MonitorInfo> monitors)
        => monitors.Aggregate(default(PixelRect), (union, monitor) => union.Union(monitor.Bounds));

    /// <summary>
    /// Returns the first monitor that contains the point, or else the monitor nearest by squared
    /// distance, with ties going to the earlier one in the list; it returns null only for an empty
    /// list.
    /// </summary>
    public static MonitorInfo? MonitorAt(int x, int y, IReadOnlyList<MonitorInfo> monitors)
        =>
            monitors.FirstOrDefault(m => m.Bounds.Contains(x, y))
            ?? monitors.OrderBy(m => m.Bounds.DistanceSquaredTo(x, y)).FirstOrDefault();

    /// <summary>
    /// Picks the monitor by the zone's top-left corner, not its centre.
    /// </summary>
    public static MonitorInfo? MonitorFor(PixelRect zone, IReadOnlyList<MonitorInfo> monitors)
        => MonitorAt(zone.X, zone.Y, monitors);

    public static bool IsOnAnyMonitor(PixelRect zone, IReadOnlyList<MonitorInfo> monitors)
        => monitors.Any(m => m.Bounds.IntersectsWith(zone));

    public static bool IsMonitorBound(ExclusionZoneAnchor anchor) => anchor != ExclusionZoneAnchor.Fixed;

    public static PixelRect DefaultNewZone(IReadOnlyList<MonitorInfo> monitors)
    {
        // Prefers the primary monitor, then the first one, then a 1920x1080 area at the origin.
        // For example, 1920x1080 at the origin gives a 480x270 zone at (720, 405).
        var target = monitors.FirstOrDefault(m => m.IsPrimary) ?? monitors.FirstOrDefault();
        var area = target?.Bounds ?? new PixelRect(0, 0, 1920, 1080);
        var width = Math.Max(MinSize, area.Width / 4);
        var height = Math.Max(MinSize, area.Height / 4);
        return new PixelRect(area.X + (area.Width - width) / 2, area.Y + (area.Height - height) / 2, width, height);
    }

    public static PixelRect ApplyDrag(PixelRect start, ZoneDragHandle handle, int dx, int dy)
    {
        // Moving only translates the rectangle and applies no minimum size.
        if (handle == ZoneDragHandle.Move)
            return start.Offset(dx, dy);

        var left = start.X;
        var top = start.Y;
        var right = start.Right;
        var bottom = start.Bottom;
        // Corner handles match two of these tests, so both axes change. Each dragged edge stops
        // MinSize short of the opposite edge: with left 100 and right 200, dx = 95 gives min(195,
        // 184) = 184.
        if (handle is ZoneDragHandle.Left or ZoneDragHandle.TopLeft or ZoneDragHandle.BottomLeft)
            left = Math.Min(left + dx, right - MinSize);
        if (handle is ZoneDragHandle.Right or ZoneDragHandle.TopRight or ZoneDragHandle.BottomRight)
            right = Math.Max(right + dx, left + MinSize);
        if (handle is ZoneDragHandle.Top or ZoneDragHandle.TopLeft or ZoneDragHandle.TopRight)
            top = Math.Min(top + dy, bottom - MinSize);
        if (handle is ZoneDragHandle.Bottom or ZoneDragHandle.BottomLeft or ZoneDragHandle.BottomRight)
            bottom = Math.Max(bottom + dy, top + MinSize);
        return PixelRect.FromEdges(left, top, right, bottom);
    }

    public static PixelRect FromPoints(int x1, int y1, int x2, int y2)
        => PixelRect.FromEdges(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));

    public static PixelRect ConstrainMove(PixelRect rect, ExclusionZoneAnchor anchor, IReadOnlyList<MonitorInfo> monitors)
    {
        // With no monitors there is nothing to clamp against.
        if (monitors.Count == 0)
            return rect;
        var area = IsMonitorBound(anchor)
            ? MonitorAt(rect.X + rect.Width / 2, rect.Y + rect.Height / 2, monitors)!.Bounds
            : VirtualBounds(monitors);
        // The size is clamped first so the position clamp has a valid range. A width of 2000 in a
        // 1920-wide area becomes 1920, and x is then pinned to the area's left edge.
        var width = Math.Clamp(rect.Width, Math.Min(MinSize, area.Width), area.Width);
        var height = Math.Clamp(rect.Height, Math.Min(MinSize, area.Height), area.Height);
        var x = Math.Clamp(rect.X, area.X, area.Right - width);
        var y = Math.Clamp(rect.Y, area.Y, area.Bottom - height);
        return new PixelRect(x, y, width, height);
    }

    public static PixelRect ConstrainResize(PixelRect rect, PixelRect reference, ExclusionZoneAnchor anchor, IReadOnlyList<MonitorInfo> monitors)
    {
        if (monitors.Count == 0)
            return rect;
        var area = IsMonitorBound(anchor)
            ? MonitorFor(reference, monitors)!.Bounds
            : VirtualBounds(monitors);
        var left = Math.Clamp(rect.X, area.X, area.Right);
        var top = Math.Clamp(rect.Y, area.Y, area.Bottom);
        var right = Math.Clamp(rect.Right, area.X, area.Right);
        var bottom = Math.Clamp(rect.Bottom, area.Y, area.Bottom);
        // The minimum extent, MinSize or the area size if smaller.
        var minWidth = Math.Min(MinSize, area.Width);
        var minHeight = Math.Min(MinSize, area.Height);
        // A zone too narrow after clamping grows rightward up to the area edge, then left is
        // pulled back. With area right 1920 and left 1915, right becomes 1920 and left 1904.
        if (right - left < minWidth)
        {
            right = Math.Min(left + minWidth, area.Right);
            left = right - minWidth;
        }
        if (bottom - top < minHeight)
        {
            bottom = Math.Min(top + minHeight, area.Bottom);
            top = bottom - minHeight;
        }
        return PixelRect.FromEdges(left, top, right, bottom);
    }
}
