namespace Input.Observer.Config.Core.About;

/// <summary>
/// What the About tab shows: three lines stacked - the product name, the version string,
/// the copyright.
/// </summary>
/// <remarks>
/// A record, so a test can construct two and compare them rather than comparing strings out
/// of a window.
/// </remarks>
public sealed record AppVersionInfo(string ProductName, string DisplayVersion, string Copyright);

/// <summary>
/// Supplies the version information the About tab shows.
/// </summary>
public interface IAppVersionProvider
{
    /// <summary>
    /// Compare results with record equality; two instances with the same three strings are equal.
    /// </summary>
    AppVersionInfo GetVersion();
}
