using System.Windows;
using System.Windows.Input;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

/// <summary>
/// The app's <see cref="IKeyComboCaptureService"/>: while armed, the next key pressed in any of the
/// app's windows, with the modifiers held at that moment, becomes the captured combination. The
/// key press is kept from reaching the window, so a combination such as Alt+F or Ctrl+S does not
/// also run its menu or command. Escape alone cancels the capture.
/// </summary>
public sealed class KeyboardKeyComboCaptureService : IKeyComboCaptureService
{
    private bool _armed;

    public event EventHandler<KeyComboCaptureResult>? KeyCaptured;

    public Task ArmAsync(CancellationToken cancellationToken = default)
    {
        if (!_armed)
        {
            _armed = true;
            InputManager.Current.PreProcessInput += OnPreProcessInput;
        }
        return Task.CompletedTask;
    }

    public Task DisarmAsync(CancellationToken cancellationToken = default)
    {
        if (_armed)
        {
            _armed = false;
            InputManager.Current.PreProcessInput -= OnPreProcessInput;
        }
        return Task.CompletedTask;
    }

    private void OnPreProcessInput(object sender, PreProcessInputEventArgs e)
    {
        if (e.StagingItem.Input is not KeyEventArgs { RoutedEvent: var routed } args
            || (routed != Keyboard.PreviewKeyDownEvent && routed != Keyboard.PreviewKeyUpEvent))
        {
            return;
        }

        // With Alt held the key arrives as Key.System and the real key in SystemKey.
        var key = args.Key == Key.System ? args.SystemKey : args.Key;
        if (IsModifier(key))
        {
            // A modifier alone completes nothing; it waits for the key it modifies.
            return;
        }

        // Both the press and its release are kept from the window; only the press is captured.
        e.Cancel();
        if (routed != Keyboard.PreviewKeyDownEvent || args.IsRepeat)
        {
            return;
        }

        var modifiers = HeldModifiers();
        if (key == Key.Escape && modifiers == ModifierKey.None)
        {
            KeyCaptured?.Invoke(this, KeyComboCaptureResult.Cancelled());
            return;
        }

        var vk = KeyInterop.VirtualKeyFromKey(key);
        KeyCaptured?.Invoke(this, KeyComboGrammar.TryFormat(modifiers, vk, out var combo, allowAnyKey: true)
            ? KeyComboCaptureResult.Captured(combo)
            : KeyComboCaptureResult.Rejected(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                Strings.KeyComboCaptureUnsupportedKeyFormat, KeyDisplayNames.GetLocalizedKeyName(vk))));
    }

    private static bool IsModifier(Key key) => key is Key.LeftCtrl or Key.RightCtrl or Key.LeftShift or Key.RightShift
        or Key.LeftAlt or Key.RightAlt or Key.LWin or Key.RWin;

    private static ModifierKey HeldModifiers()
    {
        var held = ModifierKey.None;
        var keys = Keyboard.Modifiers;
        if ((keys & ModifierKeys.Control) != 0) held |= ModifierKey.Ctrl;
        if ((keys & ModifierKeys.Shift) != 0) held |= ModifierKey.Shift;
        if ((keys & ModifierKeys.Alt) != 0) held |= ModifierKey.Alt;
        if ((keys & ModifierKeys.Windows) != 0) held |= ModifierKey.Win;
        return held;
    }
}
