namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>
/// When a button combination's modifiers are captured.
/// </summary>
public enum SpModifierCapture
{
    /// <summary>
    /// Values are explicit, so reordering the members keeps each one's meaning.
    /// </summary>
    Before = 0,
    After = 1,
    Either = 2,
}

/// <summary>
/// The mouse button fields' bits.
/// </summary>
public static class SpMouseButtons
{
    /// <summary>
    /// None has no bit set. Test a button with (value &amp; Left) != 0, not equality, because
    /// fields can hold several bits.
    /// </summary>
    public const int None = 0;
    /// <summary>
    /// Each value is one bit, 1 &lt;&lt; 20 for Left up to 1 &lt;&lt; 24 for XButton2, so Left |
    /// Right is 3145728.
    /// </summary>
    public const int Left = 1048576;
    public const int Right = 2097152;
    public const int Middle = 4194304;
    public const int XButton1 = 8388608;
    public const int XButton2 = 16777216;
}

/// <summary>
/// The ignore-key indices.
/// </summary>
public static class SpIgnoreKey
{
    public const int Control = 0;
    public const int Alt = 1;
    public const int Shift = 2;
    public const int Win = 3;
    /// <summary>
    /// None lies well outside the indices 0 to 3, so it can never be taken for one of the four
    /// keys.
    /// </summary>
    public const int None = 999;
}

/// <summary>
/// Why an export cannot be opened.
/// </summary>
public enum SpReadProblem
{
    None,
    LegacyBinary,
    TooLarge,
    PasswordRequired,
    WrongPassword,
    NotStrokesPlus,
}

/// <summary>
/// A gesture's region type.
/// </summary>
public enum SpRegionType
{
    /// <summary>
    /// Values are explicit, from None 0 to Custom 5.
    /// </summary>
    None = 0,
    VerticalSplit = 1,
    HorizontalSplit = 2,
    Quadrant = 3,
    Grid = 4,
    Custom = 5,
}

/// <summary>
/// What one report line of an import is about.
/// </summary>
public enum SpReportKind
{
    UnsupportedCriterion,
    ApproximateCriterion,
    GroupDisabledNoCriteria,
    ActionNeedsPorting,
    UnknownGesture,
    ButtonOnlyAction,
    HotkeyWithoutKey,
    ExpansionWithoutToken,
    ExpansionNeedsPunctuationOff,
    InactiveGesture,
    EmptyGesture,
    UnsupportedEvent,
    DroppedFeature,
    UnsupportedSetting,
}

public enum SpActionType
{
    /// <summary>A chain of steps.</summary>
    Steps = 0,

    /// <summary>A script.</summary>
    Script = 1,
}

/// <summary>
/// Values are explicit: None 0, Own 1, Global 2.
/// </summary>
public enum SpBeforeAfter
{
    None = 0,
    Own = 1,
    Global = 2,
}

/// <summary>
/// A text expansion's delivery.
/// </summary>
public enum SpTextExpansionType
{
    Text = 0,
    TextViaClipboard = 1,
    RichTextViaClipboard = 2,
    HtmlViaClipboard = 3,
    SendKeys = 4,
    Script = 5,
}

/// <summary>
/// Where the hint window is shown.
/// </summary>
public enum SpHintLocation
{
    /// <summary>
    /// Unnumbered: TopLeft is 0 and Custom 10. The eight edge places run clockwise from the top
    /// left, Left being 7.
    /// </summary>
    TopLeft,
    Top,
    TopRight,
    Right,
    BottomRight,
    Bottom,
    BottomLeft,
    Left,
    Cursor,
    CursorCenterBottom,
    Custom,
}

/// <summary>
/// Which kinds of note the import writes.
/// </summary>
public enum SpNoteKind
{
    /// <summary>
    /// Six members echo SpReportKind names at other values: UnknownGesture is 1 here and 4 there.
    /// </summary>
    NeedsPorting,
    UnknownGesture,
    ButtonOnlyAction,
    HotkeyWithoutKey,
    ExpansionWithoutToken,
    ExpansionNeedsPunctuationOff,
}

/// <summary>
/// The texts the import writes into notes.
/// </summary>
public interface ISpImportText
{
    string Note(SpNoteKind kind, string detail);
}
