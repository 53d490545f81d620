using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// Hint window (Components: HintWindow) — the floating card that shows
/// the matched gesture.
/// </summary>
public partial class HintWindowSettings : ObservableObject, IConfigNode
{
    /// <summary>How long the final hint may stay after button release.</summary>
    public const uint MaxKeepAfterReleaseMs = 2000;

    /// <summary>
    /// Child nodes are the three label styles, in group, action, note order.
    /// </summary>
    public IEnumerable<object> ChildNodes
    {
        get
        {
            return [GroupLabel, ActionLabel, NoteLabel];
        }
    }

    [ObservableProperty]
    private bool _enabled = true;

    [ObservableProperty]
    private HintWindowPosition _position;

    /// <summary>
    /// Unless changed, the card appears on the monitor where the gesture started.
    /// </summary>
    [ObservableProperty]
    private HintWindowMonitor _monitor = HintWindowMonitor.GestureStartMonitor;

    [ObservableProperty]
    private int _customOffsetX;

    [ObservableProperty]
    private int _customOffsetY;

    /// <summary>Gap between the cursor and a <see cref="HintWindowPosition.NearCursor"/> hint card.</summary>
    [ObservableProperty]
    private int _followCursorPaddingPx = 12;

    /// <summary>
    /// Default 0.85, slightly translucent.
    /// </summary>
    [ObservableProperty]
    private double _opacity = 0.85;

    /// <summary>Card background color; text colors are set per label in <see cref="HintLabelStyle.TextColorArgb"/>.</summary>
    [ObservableProperty]
    private uint _backgroundColorArgb = 0xFFF7F7F5u;

    /// <summary>
    /// Getter-only, so each label style object is fixed; only its own properties change. Group and
    /// action start at 14 pt.
    /// </summary>
    public HintLabelStyle GroupLabel
    {
        get;
    } = new(14);

    public HintLabelStyle ActionLabel
    {
        get;
    } = new(14);

    /// <summary>
    /// The note line starts smaller, at 12 pt.
    /// </summary>
    public HintLabelStyle NoteLabel
    {
        get;
    } = new(12);

    /// <summary>
    /// Defaults 150 ms and 24 px.
    /// </summary>
    [ObservableProperty]
    private uint _minEvaluationTimeMs = 150;

    [ObservableProperty]
    private int _minEvaluationDistancePx = 24;

    /// <summary>
    /// How many trajectory points the session must have accumulated before the
    /// hint window appears at all. 0/1 = show right away.
    /// </summary>
    [ObservableProperty]
    private uint _minPointsBeforeShow;

    /// <summary>
    /// How long (ms) to wait after the first evaluation clears the gates above
    /// before actually showing/updating the hint.
    /// </summary>
    [ObservableProperty]
    private uint _showDelayMs;

    /// <summary>
    /// After button release, keep the final hint visible
    /// for at most this long. Default 0 = hide immediately.
    /// </summary>
    [ObservableProperty]
    private uint _keepAfterReleaseMs;
}
