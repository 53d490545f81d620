using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// Per-button gesture trail color entry: appearance.gestureTrail.colors
/// maps a button to an ARGB so each button's trail can have its own color.
/// </summary>
public partial class TrailButtonColor : ObservableObject
{
    /// <summary>
    /// Defaults to the right button when the entry is created without one.
    /// </summary>
    [ObservableProperty]
    private MouseButton _button = MouseButton.Right;

    /// <summary>
    /// Used only when no color is given; the row always sets one.
    /// </summary>
    [ObservableProperty]
    private uint _colorArgb = 0xFF5B8CFF;
}
