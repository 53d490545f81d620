using System;
using System.Collections.Generic;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Scripts.AutoHotkey;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.AppGroups;

/// <summary>
/// Editor for one <c>before</c>/<c>after</c> slot. The slot is script-only, so this is just
/// the mode (Default / a script) over the binding's script.
/// </summary>
public sealed class BeforeAfterEditorViewModel : ObservableObject, IDisposable
{
    private readonly BeforeAfterBindingModel _binding;
    /// <summary>
    /// The context values this scope exposes: those of gestures, hotkeys, text expansion,
    /// mouse buttons, the wheel and plugin events.
    /// </summary>
    public IReadOnlyList<AhkContextVariable> ContextVariables { get; } = AhkContextVariables.For([
        AhkContextGroup.Gesture,
        AhkContextGroup.Hotkey,
        AhkContextGroup.TextExpansion,
        AhkContextGroup.MouseButton,
        AhkContextGroup.Wheel,
        AhkContextGroup.PluginEvent]);

    public BeforeAfterEditorViewModel(BeforeAfterBindingModel binding, IBuiltinCatalog catalog, bool isGlobalScope = false)
    {
        // The binding is kept for the editor's lifetime; Dispose must unhook from this same
        // instance and its Script, so neither may be swapped out here.
        _binding = binding;
        IsGlobalScope = isGlobalScope;
        Steps = new ActionStepsViewModel(catalog);
        // Attach at the (flat) body level so step bodies bind to Script.StepsBody directly.
        Steps.Attach(binding.Script);
        _binding.PropertyChanged += OnBindingChanged;
        // Subscribes to the Script object present now; if the binding later holds a different
        // Script, this handler stays on the old one.
        _binding.Script.PropertyChanged += OnScriptChanged;
    }

    /// <summary>Detach the delegating re-raise handlers from the long-lived models.</summary>
    public void Dispose()
    {
        _binding.PropertyChanged -= OnBindingChanged;
        _binding.Script.PropertyChanged -= OnScriptChanged;
        // Detaches the step list from the script so it no longer holds the body after disposal.
        Steps.Attach(null);
    }

    /// <summary>The editable step list (raw step views over this script's <c>steps</c> body).</summary>
    public ActionStepsViewModel Steps { get; }

    /// <summary>The CodeEditor syntax-highlighting language for the current engine.</summary>
    public ScriptEditorLanguage EditorLanguage => ScriptEditorLanguages.For(_binding.Script.Engine);

    /// <summary>
    /// True for the application's global handlers: their <c>after</c> fires once per action
    /// (it does not repeat for multi-window apps), so the explanation text must not claim an
    /// app scope where app-group <c>before</c>/<c>after</c> (which run once per window) do.
    /// </summary>
    public bool IsGlobalScope { get; } 

    /// <summary>True for a group's own handlers (the <c>before</c>/<c>after</c> editor on a non-global group).</summary>
    public bool IsGroupScope => !IsGlobalScope;

    public BeforeAfterMode Mode
    {
        get => _binding.Mode;
        set
        {
            // The mode is written first so listeners see Explicit before the engine default is
            // filled in.
            _binding.Mode = value;
            // Picking a script starts on the steps builder.
            if (value == BeforeAfterMode.Explicit && _binding.Script.Engine == "")
                _binding.Script.Engine = "steps";
        }
    }

    /// <summary>
    /// These computed flags raise no change of their own; OnBindingChanged re-raises them along
    /// with Mode.
    /// </summary>
    public bool IsExplicit => Mode == BeforeAfterMode.Explicit;
    public bool IsDefault => Mode == BeforeAfterMode.Inherited;

    /// <summary>The body's engine (<c>steps</c>, <c>ahk</c> or a plugin key); empty = none.</summary>
    public string Engine
    {
        get => _binding.Script.Engine;
        set => _binding.Script.Engine = value;
    }

    /// <summary>The active <see cref="Engine"/>'s body in the flat per-engine storage.</summary>
    public string Body
    {
        // Plugin keys are tested before the fallback, so any engine that is neither steps, ahk nor
        // a plugin key, including the empty one, reads and writes ScriptBody.
        get => Engine switch
        {
            "steps" => _binding.Script.StepsBody,
            "ahk" => _binding.Script.AhkBody,
            _ when ScriptEngines.IsPluginKey(Engine) => _binding.Script.GetPluginBody(Engine),
            _ => _binding.Script.ScriptBody,
        };
        set
        {
            // Must pick the same storage as the getter, or an edit would land in one body and be
            // read back from another.
            switch (Engine)
            {
                case "steps": _binding.Script.StepsBody = value; break;
                case "ahk": _binding.Script.AhkBody = value; break;
                case var _ when ScriptEngines.IsPluginKey(Engine): _binding.Script.SetPluginBody(Engine, value); break;
                default: _binding.Script.ScriptBody = value; break;
            }
        }
    }

    public bool AhkWait
    {
        get => _binding.Script.AhkWait;
        set => _binding.Script.AhkWait = value;
    }

    // Either model changing (e.g. the whole group snapshot being replaced) must refresh the slot's UI.
    private void OnBindingChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Any binding property change re-raises all three, whatever e.PropertyName names, so the
        // slot never shows a stale mode.
        OnPropertyChanged(nameof(Mode));
        OnPropertyChanged(nameof(IsExplicit));
        OnPropertyChanged(nameof(IsDefault));
    }

    private void OnScriptChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Engine changes also swap the body and highlighting language, so all script-derived
        // properties are raised together.
        OnPropertyChanged(nameof(Engine));
        OnPropertyChanged(nameof(EditorLanguage));
        OnPropertyChanged(nameof(Body));
        OnPropertyChanged(nameof(AhkWait));
    }
}
