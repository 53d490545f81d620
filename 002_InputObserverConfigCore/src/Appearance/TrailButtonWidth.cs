using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// Per-button gesture trail line width entry: appearance.gestureTrail.widths
/// maps a button to a pixel width so each button's trail can be sized differently.
/// </summary>
public partial class TrailButtonWidth : ObservableObject
{
    /// <summary>
    /// Defaults to the right button when the entry is created without one.
    /// </summary>
    [ObservableProperty]
    private MouseButton _button = MouseButton.Right;

    /// <summary>
    /// Used only when no width is given; the row always sets one.
    /// </summary>
    [ObservableProperty]
    private int _widthPx = 4;
}
