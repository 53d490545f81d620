/*
 * Turns a wizard preset, plus at most one typed text, into a steps body. InputFor tells which kind
 * of text a preset asks for, and CheckInput flags typed text that starts with '$' or that
 * ArgumentValidator takes for a call. BuildStepsBody expands the preset into a fixed list of step
 * records and serializes them through StepsBodyCodec, with KindsFor supplying parameter kinds.
 * ForActions lists the presets offered for actions.
 */
namespace Input.Observer.Config.Core.Wizard;

using Input.Observer.Config.Core.Steps;

public static class WizardPresets
{
    /// <summary>
    /// Presets not listed here, such as MaximizeRestore or Empty, ask for no text.
    /// </summary>
    public static WizardPresetInput InputFor(WizardPreset preset) => preset switch
    {
        WizardPreset.PressKeys => WizardPresetInput.KeyCombo,
        WizardPreset.OpenProgram => WizardPresetInput.Command,
        WizardPreset.TypeText => WizardPresetInput.Text,
        _ => WizardPresetInput.None
    };

    /// <summary>
    /// What is wrong with the text typed for a preset, if anything.
    /// </summary>
    public static WizardInputProblem CheckInput(string input)
    {
        // Trimming first means leading spaces cannot hide the prefix: "  $x" still gives
        // StartsWithDollar.
        var expression = input.Trim();
        if (expression.StartsWith('$'))
        {
            return WizardInputProblem.StartsWithDollar;
        }

        return ArgumentValidator.IsCall(expression) ? WizardInputProblem.LooksLikeCall : WizardInputProblem.None;
    }

    /// <summary>
    /// The steps body one preset assembles. The input is the one text the
    /// preset asks for: key combination, program or type-in text, verbatim
    /// as the person wrote it.
    /// </summary>
    public static string BuildStepsBody(WizardPreset preset, string input)
    {
        var steps = Steps(preset, input);
        // An empty step list returns an empty string without calling the codec, and a null Body
        // from the codec also becomes an empty string.
        return steps.Count == 0 ? string.Empty : StepsBodyCodec.Write(steps, KindsFor, null).Body ?? string.Empty;
    }

    private static IReadOnlyList<StepData> Steps(WizardPreset preset, string input)
    {
        // A preset that needs text but got only whitespace builds no steps, so BuildStepsBody
        // returns an empty string.
        if (InputFor(preset) != WizardPresetInput.None && string.IsNullOrWhiteSpace(input))
        {
            return [];
        }

        // The foreground window, kept as $window for the steps after it.
        var window = new StepCallData("ContextGetWindow", [], "window");

        // Window presets put the ContextGetWindow step first so "$window" is set before it is
        // used, as PasteAsPlainText does with "$text". PressKeys and TypeText pass the input
        // untrimmed, OpenProgram trimmed, and Empty falls to the default and yields no steps.
        return preset switch
        {
            WizardPreset.PressKeys => [Call("KeyboardPressKeyCombo", input)],
            WizardPreset.MaximizeRestore =>
            [
                window,
                new StepIfData(new StepConditionData(StepConditionKind.Call, false, "WindowIsMaximized", ["$window"], "", "", "==", "")),
                Call("WindowRestore", "$window"),
                new StepElseData(),
                Call("WindowMaximize", "$window"),
                new StepEndIfData()
            ],
            WizardPreset.Minimize => [window, Call("WindowMinimize", "$window")],
            WizardPreset.NextScreen => [window, Call("WindowSendToNextMonitor", "$window", "true")],
            WizardPreset.ToggleTopmost => [window, Call("WindowToggleTopmost", "$window")],
            WizardPreset.CloseWindow => [window, Call("WindowClose", "$window")],
            WizardPreset.OpenProgram => [Call("ShellRun", input.Trim())],
            WizardPreset.TypeText => [Call("KeyboardTypeText", input)],
            WizardPreset.PasteAsPlainText =>
            [
                new StepCallData("ClipboardGetText", [], "text"),
                Call("ClipboardPasteReplacementText", "$text")
            ],
            WizardPreset.Back => [Call("KeyboardPressKeyCombo", "%{LEFT}")],
            WizardPreset.Forward => [Call("KeyboardPressKeyCombo", "%{RIGHT}")],
            _ => []
        };
    }

    /// <summary>
    /// These call steps store no result, unlike the steps that set $window or $text.
    /// </summary>
    private static StepCallData Call(string function, params string[] arguments) => new(function, arguments, null);

    /// <summary>
    /// Only WindowSendToNextMonitor gets explicit kinds, so "$window" is written as a Window and
    /// "true" as a Bool; every other function gets null.
    /// </summary>
    private static IReadOnlyList<ParameterValueKind>? KindsFor(string function)
        => function == "WindowSendToNextMonitor"
            ? [ParameterValueKind.Window, ParameterValueKind.Bool]
            : null;

    /// <summary>
    /// Empty is offered here but builds no steps, so choosing it gives an empty body.
    /// </summary>
    public static IReadOnlyList<WizardPreset> ForActions { get; } =
    [
        WizardPreset.PressKeys, WizardPreset.MaximizeRestore, WizardPreset.Minimize, WizardPreset.NextScreen,
        WizardPreset.ToggleTopmost, WizardPreset.CloseWindow, WizardPreset.OpenProgram, WizardPreset.TypeText,
        WizardPreset.PasteAsPlainText, WizardPreset.Back, WizardPreset.Forward, WizardPreset.Empty
    ];
}
