using System.Resources;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Resources;

/// <summary>Whole mebibytes in a byte count.</summary>
public static class SizeText
{
    /// <summary>
    /// The division truncates, so 1,572,864 bytes (1.5 MiB) gives 1, and anything under 1 MiB gives
    /// 0.
    /// </summary>
    public static long Mebibytes(long bytes) => bytes / (1024L * 1024L);
}
