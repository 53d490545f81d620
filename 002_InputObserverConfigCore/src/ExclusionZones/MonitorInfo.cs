namespace Input.Observer.Config.Core.ExclusionZones;

/// <summary>
/// A monitor in device-pixel (desktop) coordinates (origin top-left, positive
/// y downwards).
/// </summary>
/// <param name="Number">The 1-based number the app gives the monitor.</param>
/// <param name="Bounds">The monitor's rectangle in device pixels, y-down.</param>
/// <param name="IsPrimary">Whether this is the primary monitor.</param>
public sealed record MonitorInfo(int Number, PixelRect Bounds, bool IsPrimary);
