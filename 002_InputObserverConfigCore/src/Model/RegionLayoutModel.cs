using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Model
{
/// <summary>
/// Editable copy of one profile's grid. Operates on the rows/cols axis the config uses.
/// </summary>
public partial class RegionLayoutModel : ObservableObject
{
    [ObservableProperty]
    private bool _enabled;

    /// <summary>
    /// Rows and Cols are bytes (0 to 255) and default to a 1x1 grid.
    /// </summary>
    [ObservableProperty]
    private byte _rows = 1;

    [ObservableProperty]
    private byte _cols = 1;
}
}
