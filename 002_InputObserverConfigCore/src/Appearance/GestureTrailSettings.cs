using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>Live-draw trail overlay (Components: Trail/Draw).</summary>
public partial class GestureTrailSettings : ObservableObject, IConfigNode
{
    /// <summary>Transparency-key RGB.</summary>
    public const uint TransparencyKeyRgb = 0x00FF00FFu;

    /// <summary>
    /// Ignores the alpha byte: 0xFFFF00FF and 0x00FF00FF both match the key, so any alpha on that
    /// RGB counts.
    /// </summary>
    public static bool IsTransparencyKey(uint argb) =>
        (argb & 0x00FFFFFFu) == TransparencyKeyRgb;

    /// <summary>Per-button trail color overrides.</summary>
    public ObservableCollection<TrailButtonColor> ColorsByButton
    {
        get;
    } = new();

    /// <summary>Per-button trail width overrides.</summary>
    public ObservableCollection<TrailButtonWidth> WidthsByButton
    {
        get;
    } = new();

    /// <summary>
    /// Lower the target surface to the background once the cursor is idle.
    /// </summary>
    [ObservableProperty]
    private bool _lowerSurfaceWhenIdle;

    /// <summary>
    /// Exposes the two override collections as child nodes; the scalar properties below are not
    /// listed here.
    /// </summary>
    public IEnumerable<object> ChildNodes
    {
        get
        {
            return [ColorsByButton, WidthsByButton];
        }
    }

    [ObservableProperty]
    private PresentationOwner _drawOwner;

    [ObservableProperty]
    private PresentationOwner _hintOwner;

    /// <summary>
    /// Default 8 px.
    /// </summary>
    [ObservableProperty]
    private int _minDrawDistancePx = 8;

    [ObservableProperty]
    private int _lineWidthPx = 4;

    /// <summary>Maximum trail length in pixels. 0 = unbounded.</summary>
    [ObservableProperty]
    private int _maxVisibleLengthPx;

    /// <summary>Default trail line color; see <see cref="Opacity"/>.</summary>
    [ObservableProperty]
    private uint _defaultColorArgb = 0xFF5B8CFFu;

    /// <summary>Overall line opacity 0–1.</summary>
    [ObservableProperty]
    private double _opacity = 1.0;
}
