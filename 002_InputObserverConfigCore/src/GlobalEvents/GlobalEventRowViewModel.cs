using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts.AutoHotkey;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.GlobalEvents;

/// <summary>
/// One Global Events row: either a <see cref="GlobalEventKind.ButtonDraw"/> mode (mirrored through
/// <see cref="ConfigDocument.General"/>'s shared draw-buttons list) or an ordinary global event backed by
/// <see cref="ConfigDocument.GlobalEvent"/>.
/// </summary>
public sealed partial class GlobalEventRowViewModel : ObservableObject, IDisposable
{
    /// <summary>The largest value the Wheel throttle control accepts, in milliseconds.</summary>
    public const uint MaxWheelThrottleMs = 60000;

    private readonly ConfigDocument _document;
    private readonly IBuiltinCatalog _catalog;
    private readonly Func<bool, bool> _confirmConvertToScript;
    private readonly IGlobalEventTextProvider _text;

    [ObservableProperty] private bool _isSelected;

    public GlobalEventRowViewModel(
        GlobalEventModel model,
        ConfigDocument document,
        IBuiltinCatalog catalog,
        IGlobalEventTextProvider text,
        Func<bool, bool> confirmConvertToScript)
    {
        Model = model;
        _document = document;
        _catalog = catalog;
        _text = text;
        _confirmConvertToScript = confirmConvertToScript;

        // Every subscription made here is removed in Dispose; a row that is never disposed stays
        // reachable from the document's models and the shared draw-buttons list.
        Model.PropertyChanged += OnModelChanged;
        Model.Script.PropertyChanged += OnModelChanged;
        // The draw-buttons list and the general settings belong to the whole document, so a change
        // there must refresh this row's draw-button and AutoHotkey state as well.
        _document.General.General.DrawButtons.CollectionChanged += OnDrawButtonsChanged;
        _document.General.General.PropertyChanged += OnModelChanged;
    }

    /// <summary>The underlying <see cref="GlobalEventModel"/>.</summary>
    public GlobalEventModel Model { get; }

    public GlobalEventKind Kind => Model.Kind;

    public GlobalEventGroup Group => GlobalEventKinds.GroupOf(Kind);

    // ---- Display ----------------------------------------------------------------------------

    public string Title => _text.Title(Kind);
    public string BehaviorText => _text.Behavior(Kind, IsDrawButton);
    public string SummaryText => _text.ScriptSummary(ScriptEngine, ScriptItemCount, HasScript);

    /// <summary>The stable <c>[Event.&lt;Id&gt;]</c> tag of this row's kind.</summary>
    public string IdTag => GlobalEventKinds.IdOf(Kind);

    public bool IsSystemEvent => Group == GlobalEventGroup.SystemAndLifecycle;

    /// <summary>False for kinds whose event can never be consumed.</summary>
    public bool IsConsumable => GlobalEventKinds.IsConsumable(Kind);

    /// <summary><c>true</c> for <see cref="GlobalEventKind.WheelUp"/> and <see cref="GlobalEventKind.WheelDown"/> — the
    /// only rows the wheel throttle applies to.</summary>
    public bool IsWheel => GlobalEventKinds.IsWheel(Kind);

    // ---- The plain Enabled flag -----------------------------------------------------------------

    public bool IsEnabled
    {
        get => Model.Enabled;
        set => Model.Enabled = value;
    }

    /// <summary>The Consume value as stored on the model.</summary>
    public bool ConsumeEvent
    {
        get => Model.ConsumeEvent;
        set => Model.ConsumeEvent = value;
    }

    /// <summary>The stored Wheel throttle in milliseconds; <c>0</c> = off.</summary>
    public uint WheelThrottleMs
    {
        get => Model.WheelThrottleMs;
        set => Model.WheelThrottleMs = value;
    }

    /// <summary>A <c>double</c> shim over <see cref="WheelThrottleMs"/> for the <c>Slider</c> that edits it: the value is
    /// rounded and clamped to 0–<see cref="MaxWheelThrottleMs"/>.</summary>
    public double WheelThrottleValue
    {
        get => Model.WheelThrottleMs;
        // Rounds before clamping, so 12.6 stores 13, -5 stores 0 and 70000 stores 60000; the clamp
        // also keeps the uint cast from seeing a negative value.
        set => Model.WheelThrottleMs = (uint)Math.Clamp(Math.Round(value), 0, MaxWheelThrottleMs);
    }

    // ---- ButtonDraw ---------------------------------------------------------------------------

    public bool IsDrawButton => GlobalEventKinds.ButtonFor(Kind) is { } button && _document.General.General.DrawButtons.Contains(button);

    /// <summary>
    /// On a draw-button row Consume stays editable only while it is set, so a stored value that is
    /// ignored can still be cleared but not newly switched on.
    /// </summary>
    public bool IsConsumeEditable => IsConsumable && (!IsDrawButton || Model.ConsumeEvent);

    /// <summary>
    /// A draw-button row keeps its stored Consume value, but that value takes no effect; the row
    /// flags it as an issue.
    /// </summary>
    public bool HasIgnoredConsume => IsDrawButton && Model.ConsumeEvent;

    // ---- Conflict signals -----------------------------------------------------------------------

    public bool ConsumesWithoutScript => IsEnabled && IsConsumable && !IsDrawButton && Model.ConsumeEvent && !HasScript;

    /// <summary>A nonzero throttle on a wheel row that consumes its event: throttled ticks are dropped.</summary>
    public bool ConsumeDropsThrottledTicks => IsWheel && Model.ConsumeEvent && Model.WheelThrottleMs != 0;

    // ---- Script summary ---------------------------------------------------------------------------

    public string ScriptEngine => Model.Script.Engine;

    /// <summary>True when AutoHotkey is enabled in the general settings or is the selected engine of this row.</summary>
    public bool IsAhkOffered => _document.General.General.AhkEnabled || ScriptEngine == "ahk";

    /// <summary>
    /// A body of only whitespace counts as no script.
    /// </summary>
    public bool HasScript => ScriptBody.Trim().Length > 0;

    /// <summary>How many items the script holds for the selected engine: the number of <c>[[steps]]</c> tables for
    /// steps, otherwise the number of nonempty lines. Counted from the raw script text.</summary>
    public int ScriptItemCount
    {
        get
        {
            string body = ScriptBody;
            // The count is an ordinal text match, so "[[steps]]" inside a comment or a string is
            // counted too.
            return ScriptEngine == "steps"
                ? CountOccurrences(body, "[[steps]]")
                : body.Split('\n').Count(line => line.Trim().Length > 0);
        }
    }

    /// <summary>An enabled row with no script.</summary>
    public bool IsEnabledWithoutScript => IsEnabled && !HasScript;

    /// <summary>A row can be toggled when it is enabled or has a script.</summary>
    public bool CanToggle => IsEnabled || HasScript;

    /// <summary>An enabled System row, or a nonzero wheel throttle.</summary>
    public bool IsAdvancedNonDefault => IsSystemEvent && IsEnabled || IsWheel && WheelThrottleMs != 0;

    public bool HasIssue => IsEnabledWithoutScript || HasIgnoredConsume || ConsumeDropsThrottledTicks;

    /// <summary>The script body editor while this row is selected; <c>null</c> otherwise.</summary>
    public ScriptBodyEditorViewModel? Editor { get; private set; }

    public void Dispose()
    {
        Model.PropertyChanged -= OnModelChanged;
        Model.Script.PropertyChanged -= OnModelChanged;
        _document.General.General.DrawButtons.CollectionChanged -= OnDrawButtonsChanged;
        _document.General.General.PropertyChanged -= OnModelChanged;
        Editor?.Dispose();
        Editor = null;
    }

    /// <summary>
    /// An unknown engine key yields an empty body, so HasScript is false and the item count is 0.
    /// </summary>
    private string ScriptBody => ScriptEngine switch
    {
        "steps" => Model.Script.StepsBody,
        "script" => Model.Script.ScriptBody,
        "ahk" => Model.Script.AhkBody,
        _ when ScriptEngines.IsPluginKey(ScriptEngine) => Model.Script.GetPluginBody(ScriptEngine),
        _ => string.Empty
    };

    private static int CountOccurrences(string text, string token)
    {
        int count = 0;
        // The search resumes after the whole token, so matches never overlap: "[[steps]][[steps]]"
        // counts 2.
        for (int i = text.IndexOf(token, StringComparison.Ordinal); i >= 0; i = text.IndexOf(token, i + token.Length, StringComparison.Ordinal))
            count++;
        return count;
    }

    private void OnModelChanged(object? sender, PropertyChangedEventArgs e) => RaiseDerived();

    private void OnDrawButtonsChanged(object? sender, NotifyCollectionChangedEventArgs e) => RaiseDerived();

    /// <summary>
    /// Every derived property is raised on any change because most of them read several sources at
    /// once (model, script, general settings, draw buttons); a new derived property must be added
    /// here or the view will not refresh it.
    /// </summary>
    private void RaiseDerived()
    {
        OnPropertyChanged(nameof(IsEnabled));
        OnPropertyChanged(nameof(ConsumeEvent));
        OnPropertyChanged(nameof(WheelThrottleMs));
        OnPropertyChanged(nameof(WheelThrottleValue));
        OnPropertyChanged(nameof(IsDrawButton));
        OnPropertyChanged(nameof(BehaviorText));
        OnPropertyChanged(nameof(SummaryText));
        OnPropertyChanged(nameof(IsConsumeEditable));
        OnPropertyChanged(nameof(HasIgnoredConsume));
        OnPropertyChanged(nameof(ConsumesWithoutScript));
        OnPropertyChanged(nameof(ConsumeDropsThrottledTicks));
        OnPropertyChanged(nameof(ScriptEngine));
        OnPropertyChanged(nameof(IsAhkOffered));
        OnPropertyChanged(nameof(HasScript));
        OnPropertyChanged(nameof(ScriptItemCount));
        OnPropertyChanged(nameof(IsEnabledWithoutScript));
        OnPropertyChanged(nameof(CanToggle));
        OnPropertyChanged(nameof(IsAdvancedNonDefault));
        OnPropertyChanged(nameof(HasIssue));
    }

    partial void OnIsSelectedChanged(bool value)
    {
        // The old editor is always disposed before any new one is made, so at most one editor
        // exists per row and deselecting leaves none.
        Editor?.Dispose();
        Editor = null;
        if (value)
        {
            Editor = new ScriptBodyEditorViewModel(Model.Script, _catalog)
            {
                ContextVariables = AhkContextVariables.ForGlobalEvent(Kind)
            };
            // Passed on as given: the page's delegate reads its own hook at call time, so a hook
            // the View assigns later still applies.
            Editor.Steps.ConfirmConvertToScript = _confirmConvertToScript;
        }
        OnPropertyChanged(nameof(Editor));
    }
}
