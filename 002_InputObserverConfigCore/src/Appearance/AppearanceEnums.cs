namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// The captioned sections of the Appearance page.
/// </summary>
public enum AppearanceSection
{
    ThemeAndLanguage,
    GestureTrail,
    HintWindow,
    HintText,
    Messages,
}

/// <summary>
/// One control on the Appearance page, in the window's reading order.
/// </summary>
public enum AppearanceField
{
    /// <summary>
    /// Declaration order is the window's reading order, so a new control goes where it sits on the
    /// page, which shifts every later value.
    /// </summary>
    Theme,
    Language,
    TrailMode,
    TrailColor,
    TrailWidth,
    TrailButtonOverrides,
    TrailOpacity,
    TrailMinDrawDistance,
    TrailMaxVisibleLength,
    TrailLowerSurface,
    HintMode,
    HintPosition,
    HintMonitor,
    HintOffsetX,
    HintOffsetY,
    HintCursorPadding,
    HintOpacity,
    HintBackground,
    HintKeepAfterRelease,
    HintMinEvaluationTime,
    HintMinEvaluationDistance,
    HintMinPoints,
    HintShowDelay,
    HintGroupText,
    HintActionText,
    HintNoteText,
    MessageMode,
}

/// <summary>
/// Which monitor the hint window is shown on.
/// </summary>
public enum HintWindowMonitor
{
    /// <summary>
    /// PrimaryMonitor is the zero value and so the default.
    /// </summary>
    PrimaryMonitor,
    GestureStartMonitor,
}

/// <summary>
/// The anchor point of the hint window on its monitor.
/// </summary>
public enum HintWindowPosition
{
    /// <summary>
    /// FollowCursor is 0 and Custom 10. The nine fixed anchors between them run row by row, TopLeft
    /// 1 to BottomRight 9.
    /// </summary>
    FollowCursor,
    TopLeft, TopCenter, TopRight,
    MiddleLeft, MiddleCenter, MiddleRight,
    BottomLeft, BottomCenter, BottomRight,
    Custom,
}

/// <summary>
/// Which component a presentation comes from.
/// </summary>
public enum PresentationOwner
{
    /// <summary>
    /// Internal is the zero value, so an unset owner reads as Internal.
    /// </summary>
    Internal,
    Disabled,
    Plugin,
}

/// <summary>
/// Why the picker shows nothing active.
/// </summary>
public enum RendererGapReason
{
    NoRenderer,
    Starting,
    SwitchedOff,
    NotRunning,
    NotDrawing,
}

/// <summary>
/// The kinds of tile the style picker lays out.
/// </summary>
public enum StyleTileKind
{
    ClassicLine,
    /// <summary>
    /// None is a tile here, not a missing value. ClassicLine is zero, so default(StyleTileKind) is
    /// ClassicLine.
    /// </summary>
    None,
    Shuffle,
    Renderer,
    Style,
}

/// <summary>
/// A tab of the trail drawer.
/// </summary>
public enum TrailTab
{
    /// <summary>The styles that fill it right now.</summary>
    InUse,

    /// <summary>Every style the set reports.</summary>
    Gallery,

    /// <summary>The built-in motion and colour controls.</summary>
    Options,
}

/// <summary>
/// A region the user can pick, identified by its code.
/// </summary>
public interface IUserRegion
{
    string Code { get; }
}
