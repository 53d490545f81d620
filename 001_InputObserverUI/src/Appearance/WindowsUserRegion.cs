using System.Runtime.InteropServices;
using System.Text;
using Input.Observer.Config.Core.Appearance;

namespace Input.Observer.UI.Appearance;

/// <summary>
/// The Windows user-defined geographic location.
/// </summary>
/// <remarks>
/// The code is the location the user chose in Windows settings; an empty string
/// means none could be read.
/// </remarks>
internal sealed class WindowsUserRegion : IUserRegion
{
    /// <summary>
    /// The return value counts characters including the terminator and is 0 on failure.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetUserDefaultGeoName(StringBuilder geoName, int geoNameCount);

    /// <inheritdoc />
    public string Code
    {
        get
        {
            // The capacity, terminator included, is what the call is told it may write.
            var buffer = new StringBuilder(16);
            // A result of 1 is just the terminator, an empty name, so only values above 1 give a
            // code.
            return GetUserDefaultGeoName(buffer, buffer.Capacity) > 1 ? buffer.ToString() : string.Empty;
        }
    }
}
