using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Model;

public partial class AutocorrectSettingsModel : ObservableObject, IConfigNode
{
    [ObservableProperty]
    private bool _enabled;

    /// <summary>
    /// Matches the case of the typed word by default.
    /// </summary>
    [ObservableProperty]
    private bool _followCase = true;

    [ObservableProperty]
    private bool _undoWithBackspace = true;

    [ObservableProperty]
    private bool _undoKeepsEnding;

    [ObservableProperty]
    private bool _correctAtEnter = true;

    [ObservableProperty]
    private bool _correctAtTab = true;

    [ObservableProperty]
    private bool _correctAfterCaretMove;

    /// <summary>
    /// Starts as a copy of DefaultExcludedApps, so an empty config still keeps the listed password
    /// managers and terminals out of autocorrect.
    /// </summary>
    public ObservableCollection<string> ExcludedApps { get; } =
        new(DefaultExcludedApps);

    /// <summary>
    /// The renderer's init default — seeds <see cref="ExcludedApps"/>
    /// only when the config has no user value. These are the
    /// password managers and terminals almost everyone wants kept
    /// out of autocorrect.
    /// </summary>
    public static IReadOnlyList<string> DefaultExcludedApps { get; } =
    [
        "KeePass.exe",
        "KeePassXC.exe",
        "1Password.exe",
        "Bitwarden.exe",
        "WindowsTerminal.exe",
        "conhost.exe",
        "cmd.exe",
        "powershell.exe",
        "pwsh.exe",
        "mintty.exe",
        "putty.exe",
    ];

    /// <summary>
    /// Exposes ExcludedApps as the only child node, so changes inside the collection are reached
    /// through it rather than through a property of this model.
    /// </summary>
    public IEnumerable<object> ChildNodes => [ExcludedApps];

    /// <summary>
    /// Ceiling for <see cref="ClipboardRestoreDelayMs"/>: the engine
    /// clamps higher values, so the editor caps them here too rather
    /// than showing a value the engine would silently change.
    /// </summary>
    public const uint MaxClipboardRestoreDelayMs = 5_000;

    [ObservableProperty]
    private bool _useClipboard;

    [ObservableProperty]
    private bool _restoreClipboard = true;

    /// <summary>
    /// Milliseconds to wait before the old clipboard is put back; the editor keeps it at or below
    /// MaxClipboardRestoreDelayMs.
    /// </summary>
    [ObservableProperty]
    private uint _clipboardRestoreDelayMs = 150;
}
