using Input.Observer.Config.Core.Steps;

namespace Input.Observer.UI.Gallery;

/// <summary>
/// Canned data for the gallery's StepList sample -- includes rows built by
/// <see cref="StepRowModel.CreateSetValue"/> / <see cref="StepRowModel.CreateRepeat"/>, and uses the shared
/// <see cref="FakeBuiltinCatalog.SendKeys"/>/<see cref="FakeBuiltinCatalog.Wait"/>/etc. pins, so the
/// sample's vocabulary always matches the Config.Core test fixtures.
/// </summary>
internal static class CannedStepData
{
    /// <summary>
    /// These alias the FakeBuiltinCatalog pins, so the script catalog and the step list hold the
    /// same BuiltinInfo objects.
    /// </summary>
    internal static readonly BuiltinInfo SendKeys = FakeBuiltinCatalog.SendKeys;
    internal static readonly BuiltinInfo Wait = FakeBuiltinCatalog.Wait;
    internal static readonly BuiltinInfo MoveWindow = FakeBuiltinCatalog.MoveWindow;
    internal static readonly BuiltinInfo ShowHint = FakeBuiltinCatalog.ShowHint;
    internal static readonly BuiltinInfo Click = FakeBuiltinCatalog.Click;

    /// <summary>
    /// Row order matters. The window selects index 2, the MoveWindow row. The Depth 1 click must
    /// stay between the repeat row and its EndRepeat marker to read as the loop body.
    /// </summary>
    internal static List<StepRowModel> BuildSteps() =>
    [
        new(SendKeys, ["Control+T"]),
        new(Wait, ["80"]),
        new(MoveWindow, ["ContextGetWindow()", "true"]),
        new(ShowHint, ["Split right", "900"]),

        // Control-flow rows: a set-value step and a fixed repeat around an indented click.
        StepRowModel.CreateSetValue("delay", "250", StepLiteralKind.Integer),
        StepRowModel.CreateRepeat(StepRepeatKind.Fixed, "3", new StepConditionModel()),
        new(Click, ["MouseButton.Left"]) { Depth = 1 },
        StepRowModel.CreateMarker(StepRowKind.EndRepeat),
    ];
}
