using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Triggers;
using System.Collections.ObjectModel;

namespace Input.Observer.Config.Core.General;

/// <summary>
/// Holds general application settings that are not specific to any other configuration section.
/// </summary>
public partial class GeneralSettings : ObservableObject, IConfigNode
{
    /// <summary>
    /// Inclusive lower bound for the trigger-window rectangle hand-back encroachment.
    /// Zero disables the encroachment entirely.
    /// </summary>
    public const int MinCombinationHandBackPx = 0;

    /// <summary>
    /// Inclusive upper bound for the trigger-window rectangle hand-back encroachment.
    /// </summary>
    public const int MaxCombinationHandBackPx = 200;

    /// <summary>
    /// Inclusive lower bound for <see cref="TapSequenceWindowMs"/>.
    /// </summary>
    public const uint MinTapSequenceWindowMs = 100u;

    /// <summary>
    /// Inclusive upper bound for <see cref="TapSequenceWindowMs"/>.
    /// </summary>
    public const uint MaxTapSequenceWindowMs = 1000u;

    /// <summary>
    /// Gets the mouse buttons which are used to draw the trigger-window rectangle.
    /// </summary>
    public ObservableCollection<MouseButton> DrawButtons { get; } = [MouseButton.Right];

    /// <summary>
    /// Gets an optional second button set for combination triggering.
    /// </summary>
    /// <remarks>
    /// Empty by default.
    /// </remarks>
    public ObservableCollection<MouseButton> CombinationOnlyButtons { get; } = [];

    /// <summary>
    /// Gets a value indicating whether the specified modifier and key combination matches the
    /// configured stop-all hotkey (modifiers and virtual key only).
    /// </summary>
    /// <remarks>
    /// When enabled but <see cref="StopAllActionsHotkeyVirtualKey"/> is zero, this returns false until a valid virtual
    /// key is configured.
    /// </remarks>
    public bool IsStopAllCombo(ModifierKey modifiers, uint virtualKey) =>
        StopAllActionsHotkeyEnabled &&
        StopAllActionsHotkeyVirtualKey != 0 &&
        virtualKey == StopAllActionsHotkeyVirtualKey &&
        ((ushort)StopAllActionsHotkeyModifiers & 15) == ((ushort)modifiers & 15);

    /// <inheritdoc/>
    public IEnumerable<object?> ChildNodes => [DrawButtons, CombinationOnlyButtons];

    /// <summary>
    /// Gets or sets the maximum hand-back encroachment, in pixels, of the trigger-window rectangle.
    /// </summary>
    /// <remarks>
    /// Valid values lie between <see cref="MinCombinationHandBackPx"/> and <see cref="MaxCombinationHandBackPx"/>.
    /// </remarks>
    [ObservableProperty]
    private int _combinationHandBackPx = 20;

    /// <summary>
    /// Gets or sets the Windows virtual key code of the key whose hold opens the trigger-window rectangle.
    /// </summary>
    /// <remarks>
    /// A value of <c>0</c> disables the key.
    /// </remarks>
    [ObservableProperty]
    private uint _drawKey;

    /// <summary>
    /// Gets or sets the optional timeout period, expressed in milliseconds, that triggers the cancellation of an active input observer session.
    /// </summary>
    [ObservableProperty]
    private uint? _cancelTimeoutMs = 500;

    /// <summary>
    /// Gets or sets the keyboard modifier keys that should be ignored for all key actions.
    /// </summary>
    [ObservableProperty]
    private ModifierKey _ignoreModifierKeys = ModifierKey.Ctrl;

    /// <summary>
    /// Gets or sets a value indicating whether the stop-all hotkey is kept from bubbling to the
    /// engine pipeline while focus is inside the config editor.
    /// </summary>
    [ObservableProperty]
    private bool _disableGlobalActionBubbling;

    /// <summary>
    /// Gets or sets a value indicating whether the Auto Hotkey plugin loader should be enabled at startup.
    /// </summary>
    [ObservableProperty]
    private bool _ahkEnabled;

    /// <summary>
    /// Gets or sets the path of the Auto Hotkey executable.
    /// </summary>
    [ObservableProperty]
    private string _ahkExecutablePath = string.Empty;

    /// <summary>
    /// Gets or sets the before/after action timeout, expressed in milliseconds.
    /// </summary>
    [ObservableProperty]
    private uint _beforeAfterActionTimeoutMs = 3000;

    /// <summary>
    /// Gets or sets the maximum number of plugin command requests that can be queued before execution.
    /// </summary>
    [ObservableProperty]
    private int _maxPluginCommandQueueSize = 10;

    /// <summary>
    /// Gets or sets the timeout in milliseconds for AutoHotkey plugin command responses.
    /// </summary>
    [ObservableProperty]
    private int _pluginCallTimeoutMs = 10000;

    /// <summary>
    /// Gets or sets the maximum number of plugin calls that can be in-flight simultaneously.
    /// </summary>
    [ObservableProperty]
    private int _maxPluginCallsInFlight = 16;

    /// <summary>
    /// Gets or sets the maximum retained Macro Recorder history files.
    /// Older history files are removed beyond this count.
    /// </summary>
    [ObservableProperty]
    private uint _macroRecordingsRetentionCount = 50;

    /// <summary>
    /// Gets or sets a value indicating whether Macro Recorder should require an interactive modal start confirmation after the delay elapses.
    /// </summary>
    [ObservableProperty]
    private bool _macroRecordingStartConfirmationEnabled = true;

    /// <summary>
    /// Gets or sets the post-toggle delay in milliseconds before Macro Recorder can confirm start.
    /// </summary>
    [ObservableProperty]
    private uint _macroRecordingStartConfirmationDelayMs = 300;

    /// <summary>
    /// Gets or sets a value indicating whether configured Macro Recorder completion-toast actions should run after stop.
    /// </summary>
    [ObservableProperty]
    private bool _macroRecordingStopToastEnabled = true;

    /// <summary>
    /// Script file-load timeout in milliseconds.
    /// Default <c>10000</c> ms (10 s).
    /// </summary>
    [ObservableProperty]
    private uint _loadScriptTimeoutMs = 10000;

    /// <summary>
    /// Script file-unload timeout in milliseconds.
    /// Default <c>10000</c> ms (10 s).
    /// </summary>
    [ObservableProperty]
    private uint _unloadScriptTimeoutMs = 10000;

    /// <summary>
    /// Master switch for the stop-all global hotkey; when <see langword="false"/>, the combo never fires
    /// even if chord fields are still populated.
    /// </summary>
    [ObservableProperty]
    private bool _stopAllActionsHotkeyEnabled = true;

    /// <summary>
    /// Modifier keys that must be held for <see cref="StopAllActionsHotkeyVirtualKey"/> to match the
    /// global stop-all hotkey (Ctrl+Shift+Alt by default).
    /// </summary>
    [ObservableProperty]
    private ModifierKey _stopAllActionsHotkeyModifiers =
        ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt;

    /// <summary>
    /// Windows virtual key code of the stop-all hotkey (default <c>0x78</c>, F9). A value of
    /// <c>0</c> means no key is assigned and the stop-all combo cannot match (see
    /// <see cref="IsStopAllCombo"/>).
    /// </summary>
    [ObservableProperty]
    private uint _stopAllActionsHotkeyVirtualKey = 0x78;

    /// <summary>
    /// Maximum number of scripts the engine runs concurrently. Default <c>50</c>.
    /// </summary>
    [ObservableProperty]
    private uint _maxConcurrentScriptExecutions = 50;

    /// <summary>
    /// Maximum seconds a physical action may remain pending or busy before selected input
    /// may be swallowed. Default <c>120</c>.
    /// </summary>
    [ObservableProperty]
    private uint _consumePhysicalInputMaxSeconds = 120;

    /// <summary>
    /// Macro replay speed percentage; <c>100</c> = real time, less than <c>100</c> slows playback,
    /// greater than <c>100</c> speeds it up. Default <c>100</c>.
    /// </summary>
    [ObservableProperty]
    private uint _macroReplaySpeedPercent = 100;

    /// <summary>
    /// Macro replay pointer-move step interval. Default <c>1</c>.
    /// </summary>
    [ObservableProperty]
    private uint _macroReplayMoveStepInterval = 1;

    /// <summary>
    /// Macro replay window wait timeout, in milliseconds. Default <c>2000</c>.
    /// </summary>
    [ObservableProperty]
    private uint _macroReplayWindowWaitMs = 2000;

    /// <summary>
    /// Gets or sets a value indicating whether window executable resolution uses a process-scoped cache.
    /// </summary>
    [ObservableProperty]
    private bool _cacheWindowExecutables = true;

    /// <summary>
    /// Gets or sets the minimum gesture movement, in pixels. Default <c>5</c>.
    /// </summary>
    [ObservableProperty]
    private int _minGestureMovementPx = 5;

    /// <summary>
    /// Gets or sets a value indicating whether the cancel timeout is reset on every observed input.
    /// </summary>
    [ObservableProperty]
    private bool _resetCancelTimeoutOnInput = true;

    /// <summary>
    /// Upper bound, in milliseconds, on how long a trigger-window rectangle can stay open.
    /// Default <c>10000</c>.
    /// </summary>
    [ObservableProperty]
    private uint _maxCaptureDurationMs = 10000;

    /// <summary>
    /// Duration, in milliseconds, of the post-release wheel-modifier window. After
    /// a trigger fires, additional wheel-up / wheel-down events arriving inside
    /// this window are routed to the matching wheel scripts. Default 500 ms.
    /// </summary>
    [ObservableProperty]
    private uint _wheelModifierWindowMs = 500;

    /// <summary>
    /// Gets or sets a value indicating whether two-key tap sequences are detected.
    /// </summary>
    [ObservableProperty]
    private bool _tapSequencesEnabled;

    /// <summary>
    /// Window in milliseconds during which a quick second distinct-key stroke matches a
    /// registered tap sequence binding. Default 300 ms. Range
    /// <see cref="MinTapSequenceWindowMs"/> to <see cref="MaxTapSequenceWindowMs"/>.
    /// </summary>
    [ObservableProperty]
    private uint _tapSequenceWindowMs = 300;

    /// <summary>
    /// Gets or sets a value indicating whether swallowed key-up events are completed after a capture ends.
    /// </summary>
    [ObservableProperty]
    private bool _completeSwallowedKeyUpsAfterCapture = true;

    /// <summary>
    /// Gets or sets the maximum number of lines retained by the diagnostic console.
    /// </summary>
    [ObservableProperty]
    private uint _diagnosticConsoleMaxLines = 5000;

    /// <summary>
    /// Gets or sets a value indicating whether the working set is trimmed when the diagnostic console closes.
    /// </summary>
    [ObservableProperty]
    private bool _diagnosticConsoleTrimWorkingSetOnClose = true;

    /// <summary>
    /// Gets or sets a value indicating whether matching scripts activate the window under the pointer after
    /// focus is restored.
    /// </summary>
    [ObservableProperty]
    private bool _activateWindowBelowMouseOnMatch = true;

    /// <summary>
    /// Gets or sets a value indicating whether keys are sent for app commands.
    /// </summary>
    [ObservableProperty]
    private bool _sendKeysForAppCommands = false;

    /// <summary>
    /// Delay, in milliseconds, between consecutive characters when typing text. Default 30 ms.
    /// </summary>
    [ObservableProperty]
    private uint _typeTextInterCharDelayMs = 30;

    /// <summary>
    /// Gets or sets a value indicating whether the engine pipeline routes observable outcomes to Windows toast notifications.
    /// </summary>
    [ObservableProperty]
    private bool _toastNotificationsEnabled = true;

    /// <summary>
    /// Gets or sets the UI culture override; empty when none is configured.
    /// </summary>
    [ObservableProperty]
    private string _cultureOverride = string.Empty;

    /// <summary>
    /// When <see langword="true"/>, the process may change the foreground lock timeout
    /// before foreground handoff.
    /// </summary>
    [ObservableProperty]
    private bool _allowSetForegroundLockTimeout = true;

    /// <summary>
    /// Duration in milliseconds that the application shell continues showing its ready-state splash screen.
    /// </summary>
    [ObservableProperty]
    private uint _splashDisplayDurationMs = 1000;

    /// <summary>
    /// Gets or sets the default UI theme preference for application windows.
    /// </summary>
    [ObservableProperty]
    private AppThemeMode _theme;

    /// <summary>
    /// Gets or sets how system messages are handled.
    /// </summary>
    [ObservableProperty]
    private ConsoleMessageAction _systemMessageAction;

    /// <summary>
    /// Gets or sets how user messages are handled.
    /// </summary>
    [ObservableProperty]
    private ConsoleMessageAction _userMessageAction;

    /// <summary>
    /// Gets or sets the engine UI font family. Default <c>Segoe UI</c>.
    /// </summary>
    [ObservableProperty]
    private string _engineUiFontFamily = "Segoe UI";

    /// <summary>
    /// Gets or sets the engine UI font size in points. Default <c>12</c>.
    /// </summary>
    [ObservableProperty]
    private uint _engineUiFontSizePt = 12;

    /// <summary>
    /// Gets or sets the editor font family. Default <c>Consolas</c>.
    /// </summary>
    [ObservableProperty]
    private string _engineEditFontFamily = "Consolas";

    /// <summary>
    /// Gets or sets the editor font size in points. Default <c>13</c>.
    /// </summary>
    [ObservableProperty]
    private uint _engineEditFontSizePt = 13;
}
