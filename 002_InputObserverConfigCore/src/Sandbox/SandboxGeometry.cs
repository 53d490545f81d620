namespace Input.Observer.Config.Core.Sandbox;

/// <summary>Which monitor a window is on, and the rect a window reports for its state.</summary>
public static class SandboxGeometry
{
    /// <summary>The rect a minimized window reports.</summary>
    public static readonly SandboxRect MinimizedRect = new SandboxRect(-32000, -32000, 160, 28);

    /// <summary>The monitor holding the rect's centre, else the one it overlaps most; 0 with no
    /// monitors.</summary>
    public static int MonitorIndexFor(SandboxRect rect, IReadOnlyList<SandboxMonitorSpec> monitors)
    {
        if (monitors.Count == 0)
        {
            return 0;
        }
        // Integer halving: a 101-wide rect at X 0 gives centre X 50.
        var centerX = rect.X + rect.Width / 2;
        var centerY = rect.Y + rect.Height / 2;
        for (var i = 0; i < monitors.Count; i++)
        {
            if (monitors[i].Bounds.Contains(centerX, centerY))
            {
                return i;
            }
        }
        // No monitor holds the centre: the largest overlap wins, and with no overlap at all the
        // first monitor (area 0 beats -1).
        var best = 0;
        var bestArea = -1L;
        for (var i = 0; i < monitors.Count; i++)
        {
            var area = OverlapArea(monitors[i].Bounds, rect);
            if (area > bestArea)
            {
                bestArea = area;
                best = i;
            }
        }
        return best;
    }

    /// <summary>The rect a window reports: the parked rect when minimized, its monitor's work
    /// area when maximized, otherwise its own.</summary>
    public static SandboxRect ReportedRect(SandboxRect rect, SandboxWindowState state, IReadOnlyList<SandboxMonitorSpec> monitors)
    {
        switch (state)
        {
            case SandboxWindowState.Minimized:
                return MinimizedRect;
            // Maximized with no monitors falls through to the window's own rect.
            case SandboxWindowState.Maximized when monitors.Count > 0:
                return monitors[MonitorIndexFor(rect, monitors)].WorkArea;
            default:
                return rect;
        }
    }

    private static long OverlapArea(SandboxRect a, SandboxRect b)
    {
        long left = Math.Max(a.X, b.X);
        long top = Math.Max(a.Y, b.Y);
        // Right and bottom edges are summed in long so X + Width cannot overflow int.
        var right = Math.Min((long)a.X + a.Width, (long)b.X + b.Width);
        var bottom = Math.Min((long)a.Y + a.Height, (long)b.Y + b.Height);
        if (right <= left || bottom <= top)
        {
            return 0;
        }
        return (right - left) * (bottom - top);
    }
}
