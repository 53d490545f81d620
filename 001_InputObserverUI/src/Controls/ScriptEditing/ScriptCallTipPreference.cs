using System;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.UI.Controls.ScriptEditing;

/// <summary>
/// Whether the signature call tip ("you are typing a call to X(...)") is shown. The
/// value is read once from UiSettings on first use (shown unless the user has hidden
/// it), and every change is written back to UiSettings and announced through
/// <see cref="Changed"/>.
/// </summary>
internal static class ScriptCallTipPreference
{
    private static bool? _isOn;

    public static event EventHandler? Changed;

    public static bool IsOn
    {
        // Cached after the first read; later changes made to UiSettings elsewhere are not seen.
        get => _isOn ??= !new UiSettingsStore(null).Load().ScriptCallTipsHidden;
        set
        {
            // Unchanged values return early, so setting the same value neither writes settings nor
            // raises Changed.
            if (value == IsOn)
            {
                return;
            }

            _isOn = value;
            var store = new UiSettingsStore(null);
            // Reloads before saving so other settings in the record are kept; only the hidden
            // flag, inverted from value, changes.
            store.Save(store.Load() with { ScriptCallTipsHidden = !value });
            Changed?.Invoke(null, EventArgs.Empty);
        }
    }
}
