namespace Input.Observer.Config.Core.ExclusionZones;

/// <summary>
/// In-memory implementation: returns whatever the monitors were at construction
/// (two sample ones by default).
/// </summary>
public sealed class FakeMonitorLayoutService : IMonitorLayoutService
{
	/// <summary>
	/// The two monitors used when none are given: a 1920×1080 primary on
	/// the left and a 2560×1440 secondary to its right, top-aligned.
	/// </summary>
	public static readonly IReadOnlyList<MonitorInfo> TwoMonitors =
	[
		new MonitorInfo(1, new PixelRect(0, 0, 1920, 1080), IsPrimary: true),
		new MonitorInfo(2, new PixelRect(1920, 0, 2560, 1440), IsPrimary: false),
	];

	/// <summary>
	/// The list is kept as given, not copied, so the caller's later changes show up in GetMonitors.
	/// </summary>
	private readonly IReadOnlyList<MonitorInfo> _monitors;

	/// <summary>
	/// Builds the service with the two sample monitors.
	/// </summary>
	public FakeMonitorLayoutService()
		: this(TwoMonitors)
	{
	}

	/// <summary>
	/// Builds the service with a custom layout.
	/// </summary>
	/// <param name="monitors">The monitors it will report.</param>
	public FakeMonitorLayoutService(IReadOnlyList<MonitorInfo> monitors)
	{
		// No null check: a null list is returned as is from GetMonitors.
		_monitors = monitors;
	}

	/// <summary>
	/// Returns the monitors this service was built with.
	/// </summary>
	/// <returns>The monitors.</returns>
	public IReadOnlyList<MonitorInfo> GetMonitors()
	{
		return _monitors;
	}
}
