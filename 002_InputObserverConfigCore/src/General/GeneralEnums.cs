using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.General;

/// <summary>
/// One control on the General page.
/// </summary>
public enum GeneralField
{
    /// <summary>
    /// Add new fields at the end; members are unnumbered, so inserting one shifts every later
    /// value.
    /// </summary>
    DrawButtons,
    CombinationOnlyButtons,
    DrawKey,
    IgnoreModifierKeys,
    MinGestureMovement,
    CombinationHandBack,
    WheelModifierWindow,
    TapSequences,
    CancelTimeout,
    ResetCancelTimeoutOnInput,
    MaxCaptureDuration,
    ActivateWindowOnMatch,
    FallBackToGlobal,
    CompleteSwallowedKeyUps,
    CacheWindowExecutables,
    WheelThrottle,
    StopAllActionsHotkey,
    AhkEnabled,
    AhkExecutable,
    ToastNotifications,
    StartWithWindows,
    SplashDuration,
    EffectiveConfigFile,
}

/// <summary>
/// What a mouse button trigger can be: the mouse buttons, or a key used as a draw button.
/// </summary>
public enum MouseButton
{
    /// <summary>
    /// Left is zero and the default. Key, value 5, stands for a keyboard key, not a mouse button.
    /// </summary>
    Left,
    Right,
    Middle,
    X1,
    X2,

    /// <summary>A key used as a draw button.</summary>
    Key,
}

/// <summary>
/// What happens when a console message arrives.
/// </summary>
public enum ConsoleMessageAction
{
    /// <summary>
    /// DoNothing is zero, so the default ignores the message.
    /// </summary>
    DoNothing,
    ShowMessageBox,
    OpenConsole,
}
