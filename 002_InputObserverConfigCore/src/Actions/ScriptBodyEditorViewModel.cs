using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Scripts.AutoHotkey;

namespace Input.Observer.Config.Core.Actions;

/// <summary>Script-reactive editor for one action's body plus the "check syntax" affordance.</summary>
public sealed partial class ScriptBodyEditorViewModel : ObservableObject, IDisposable
{
    private readonly ActionScriptModel _script;
    private readonly IScriptParseService? _parser;

    [ObservableProperty] private bool _hasParseResult;
    [ObservableProperty] private bool _parseSucceeded;
    [ObservableProperty] private int _parseLineCount;
    [ObservableProperty] private string? _parseErrorMessage;

    /// <summary>Context variables the script body may interpolate.</summary>
    public IReadOnlyList<AhkContextVariable> ContextVariables { get; init; } = AhkContextVariables.For(Array.Empty<AhkContextGroup>());
    [ObservableProperty] private IReadOnlyList<ScriptDiagnostic> _parseDiagnostics = [];

    public ScriptBodyEditorViewModel(ActionScriptModel script, IBuiltinCatalog catalog, IScriptParseService? parser = null)
    {
        _script = script;
        _parser = parser;
        Steps = new ActionStepsViewModel(catalog);
        Steps.Attach(script);
        // The handler is removed in Dispose; without that, the model would keep this view model
        // alive through its event.
        _script.PropertyChanged += OnScriptChanged;
    }

    public void Dispose()
    {
        _script.PropertyChanged -= OnScriptChanged;
        // Detaching passes null so that the steps view model releases the script as well.
        Steps.Attach(null);
    }

    public ActionStepsViewModel Steps { get; }

    /// <summary>The highlighting language for the script's current engine.</summary>
    public ScriptEditorLanguage EditorLanguage => ScriptEditorLanguages.For(_script.Engine);

    /// <summary>The body of whichever builtin slot the execution-mode picker currently selects.</summary>
    public string Body
    {
        get => Steps.ExecutionMode switch
        {
            "ahk" => _script.AhkBody,
            // Each plugin-contributed engine has its own stored body.
            var key when ScriptEngines.IsPluginKey(key) => _script.GetPluginBody(key),
            _ => _script.ScriptBody,
        };
        set
        {
            // The setter must choose the slot with the same ExecutionMode tests as the getter, or
            // an edit would be stored in one body and read from another.
            if (Steps.ExecutionMode == "ahk") _script.AhkBody = value;
            else if (ScriptEngines.IsPluginKey(Steps.ExecutionMode)) _script.SetPluginBody(Steps.ExecutionMode, value);
            else _script.ScriptBody = value;
        }
    }

    /// <summary>"Wait until the program exits" — the AutoHotkey step's wait flag.</summary>
    public bool AhkWait { get => _script.AhkWait; set => _script.AhkWait = value; }

    private void OnScriptChanged(object? sender, PropertyChangedEventArgs e)
    {
        // The body edit fields bind to Body, which moves with whichever builtin slot
        // the execution mode selects — fan a change in any of them out to its binding.
        OnPropertyChanged(nameof(Body));
        OnPropertyChanged(nameof(AhkWait));
        // A null property name means all properties changed, so it is handled like an Engine
        // change.
        if (e.PropertyName is nameof(ActionScriptModel.Engine) or null)
        {
            OnPropertyChanged(nameof(EditorLanguage));
            OnPropertyChanged(nameof(CanParse));
            ParseCommand.NotifyCanExecuteChanged();
        }
        // Engine or ScriptBody changes, or a null name meaning every property changed, invalidate
        // any shown verdict; AhkBody and plugin bodies are not in this list.
        if (e.PropertyName is nameof(ActionScriptModel.ScriptBody) or nameof(ActionScriptModel.Engine) or null) ClearParseResult();
    }

    /// <summary>"Check syntax" is available when a parser is present and the steps are in script mode.</summary>
    public bool CanParse => _parser is not null && Steps.IsScriptMode;

    [RelayCommand(CanExecute = nameof(CanParse))]
    private async Task ParseAsync()
    {
        if (_parser is null) return;
        // The parser runs asynchronously, so the user may edit while it is pending; the body is
        // captured here and compared after the await.
        var body = Body; // snapshot — only show a result if the body is still unchanged
        var result = await _parser.ParseAsync(body);
        // A result for text that has since changed would describe the wrong body, so it is dropped
        // and the display stays as it is.
        if (!string.Equals(body, Body, StringComparison.Ordinal)) return;
        HasParseResult = true;
        ParseSucceeded = result.Verdict == ScriptParseVerdict.Success;
        ParseLineCount = result.LineCount;
        ParseErrorMessage = result.ErrorMessage;
        // Missing diagnostics become an empty list so that ClearParseResult can read Count without
        // a null check.
        ParseDiagnostics = result.Diagnostics ?? [];
    }

    private void ClearParseResult()
    {
        // The guards skip setting a property that already has the cleared value.
        if (HasParseResult) HasParseResult = false;
        if (ParseDiagnostics.Count > 0) ParseDiagnostics = [];
    }
}
