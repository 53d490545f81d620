using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>Style of one hint text label.</summary>
public partial class HintLabelStyle : ObservableObject
{
    /// <param name="fontSizePt">Initial text size; defaults depend on the line (14 group/action, 12 note).</param>
    public HintLabelStyle(uint fontSizePt = 14)
    {
        // Assigns the backing field directly, so constructing a style raises no change
        // notification.
        _fontSizePt = fontSizePt;
    }

    /// <summary>
    /// Changes to any of these raise notifications, so a bound hint card restyles live.
    /// </summary>
    [ObservableProperty]
    private string _fontFamily = "Segoe UI";

    [ObservableProperty]
    private uint _fontSizePt;

    [ObservableProperty]
    private bool _fontBold;

    [ObservableProperty]
    private bool _fontItalic;

    /// <summary>Text color.</summary>
    [ObservableProperty]
    private uint _textColorArgb = 0xFF1F1F1Fu;
}
