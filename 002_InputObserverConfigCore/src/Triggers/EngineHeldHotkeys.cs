using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Triggers;

/// <summary>
/// The hotkey combinations the engine registered from the last saved configuration,
/// less the ones it reported it could not register.
/// </summary>
public sealed class EngineHeldHotkeys : IDisposable
{
    /// <summary>
    /// Modifier bits outside these four are dropped from every stored and queried combination, so
    /// extra flags on a trigger never make two otherwise equal combinations differ.
    /// </summary>
    private const ModifierKey ComboModifiers = ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win;

    private readonly IConfigStore _store;
    private readonly IHotkeyRegistrationChannel _channel;
    private int _refreshGeneration;
    private HashSet<(ModifierKey, uint)> _combos = new();
    private HashSet<(ModifierKey, uint)> _failed = new();

    public EngineHeldHotkeys(IConfigStore store, IHotkeyRegistrationChannel channel)
    {
        _store = store;
        _channel = channel;
        _store.Changed += OnStoreChanged;
        Capture();
    }

    ///<summary>True once the combinations of a saved configuration have been captured.</summary>
    public bool IsKnown { get; private set; }

    ///<summary>Raised when the set of combinations that failed to register changes.</summary>
    public event EventHandler? FailuresChanged;

    ///<summary>Whether the engine holds the combination: registered and not failed.</summary>
    public bool Holds(ModifierKey modifiers, uint virtualKey)
    {
        var combo = (modifiers & ComboModifiers, virtualKey);
        return _combos.Contains(combo) && !_failed.Contains(combo);
    }

    ///<summary>Whether the engine reported that the combination could not be registered.</summary>
    public bool FailedToRegister(ModifierKey modifiers, uint virtualKey) =>
        _failed.Contains((modifiers & ComboModifiers, virtualKey));

    public void Dispose() => _store.Changed -= OnStoreChanged;

    ///<summary>Asks the engine again which combinations failed; an older answer arriving late is ignored.</summary>
    public async Task RefreshFailuresAsync()
    {
        // Each call takes a fresh number; only the call still holding the latest number when its
        // answer arrives may replace the failed set.
        var generation = ++_refreshGeneration;

        HashSet<(ModifierKey, uint)> failed;
        try
        {
            failed = (await _channel.GetFailedAsync())
                .Select(combo => (combo.Item1 & ComboModifiers, combo.Item2))
                .ToHashSet();
        }
        catch (ConfigChannelUnavailableException)
        {
            return;
        }

        // An identical answer changes nothing and raises no event, so listeners redraw only on a
        // real difference.
        if (generation != _refreshGeneration || failed.SetEquals(_failed))
        {
            return;
        }

        _failed = failed;
        FailuresChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnStoreChanged(object? sender, ConfigChangedEventArgs e) => Capture();

    private void Capture()
    {
        // A document with unsaved edits is not what the engine loaded, so the captured
        // combinations stay those of the last saved state.
        if (_store.UnsavedChangeCount != 0)
        {
            return;
        }

        _combos = RegisteredCombos(_store.Document);
        IsKnown = true;
        // Fire-and-forget: a constructor or event handler cannot await, and the generation check
        // discards any answer overtaken by a later refresh.
        _ = RefreshFailuresAsync();
    }

    ///<summary>The combinations a document asks the engine to register, optionally leaving one action out.</summary>
    public static HashSet<(ModifierKey, uint)> RegisteredCombos(ConfigDocument document, ActionModel? except = null)
    {
        var combos = new HashSet<(ModifierKey, uint)>();

        GeneralSettings general = document.General.General;
        // A virtual key of zero means no key was chosen, so it is never counted as a registered
        // combination.
        if (general.StopAllActionsHotkeyEnabled && general.StopAllActionsHotkeyVirtualKey != 0)
        {
            combos.Add((general.StopAllActionsHotkeyModifiers & ComboModifiers, general.StopAllActionsHotkeyVirtualKey));
        }

        foreach (var group in document.ApplicationGroups)
        {
            // Groups whose hotkeys are not live contribute nothing, even for enabled actions.
            if (!TriggerIssueDetector.HotkeysLive(group))
            {
                continue;
            }

            foreach (var action in group.Actions)
            {
                // Reference equality, so an equal but distinct action is still counted; this lets
                // a caller ask what would remain without one specific action.
                if (!action.Enabled || ReferenceEquals(action, except))
                {
                    continue;
                }

                foreach (var trigger in action.Triggers)
                {
                    if (trigger.Kind == TriggerKind.Hotkey && trigger.HotkeyMode == HotkeyMode.Registered && trigger.VirtualKey != 0)
                    {
                        combos.Add((trigger.Modifiers & ComboModifiers, trigger.VirtualKey));
                    }
                }
            }
        }

        return combos;
    }
}
