/*
 * Maps global event kinds, event groups and script state to the UI's localized resource strings.
 * Each member is a pure switch with a catch-all arm, so a value not listed still gets text instead
 * of throwing.
 */
namespace Input.Observer.UI.GlobalEvents;

using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.Model;
using Resources;

/// <summary>
/// Translates <see cref="GlobalEventKind"/>/<see cref="GlobalEventGroup"/> keys into the
/// UI's localized strings.
/// </summary>
internal sealed class GlobalEventTextProvider : IGlobalEventTextProvider
{
    /// <summary>
    /// Kinds are matched one by one, and anything unlisted falls to the no-match title. That
    /// includes NoMatch itself, which has no arm of its own here.
    /// </summary>
    public string Title(GlobalEventKind kind) => kind switch
    {
        GlobalEventKind.MouseLeft => Strings.GlobalEventsTitleMouseLeft,
        GlobalEventKind.MouseMiddle => Strings.GlobalEventsTitleMouseMiddle,
        GlobalEventKind.MouseRight => Strings.GlobalEventsTitleMouseRight,
        GlobalEventKind.MouseX1 => Strings.GlobalEventsTitleMouseX1,
        GlobalEventKind.MouseX2 => Strings.GlobalEventsTitleMouseX2,
        GlobalEventKind.WheelVertical => Strings.GlobalEventsTitleWheelVertical,
        GlobalEventKind.WheelHorizontal => Strings.GlobalEventsTitleWheelHorizontal,
        GlobalEventKind.Load => Strings.GlobalEventsTitleLoad,
        GlobalEventKind.Unload => Strings.GlobalEventsTitleUnload,
        GlobalEventKind.HardwareChanged => Strings.GlobalEventsTitleHardwareChanged,
        GlobalEventKind.ForegroundChanged => Strings.GlobalEventsTitleForegroundChanged,
        GlobalEventKind.Release => Strings.GlobalEventsTitleRelease,
        _ => Strings.GlobalEventsTitleNoMatch,
    };

    /// <summary>
    /// Only two groups are named. Every other group value, including any added later, gets the
    /// system card title.
    /// </summary>
    public string GroupTitle(GlobalEventGroup group) => group switch
    {
        GlobalEventGroup.MouseAndWheel => Strings.GlobalEventsMouseCardTitle,
        GlobalEventGroup.GestureOutcomes => Strings.GlobalEventsOutcomesCardTitle,
        _ => Strings.GlobalEventsSystemCardTitle,
    };

    /// <summary>
    /// The isDrawButton flag is read only in the catch-all arm, which is where the mouse button
    /// kinds land. For example, MouseLeft with isDrawButton true gives the down-only text, and with
    /// false gives the down-and-up text. Both wheel directions share one per-tick text.
    /// </summary>
    public string Behavior(GlobalEventKind kind, bool isDrawButton) => kind switch
    {
        GlobalEventKind.WheelVertical or GlobalEventKind.WheelHorizontal => Strings.GlobalEventsBehaviorPerTick,
        GlobalEventKind.Load => Strings.GlobalEventsBehaviorOnLoad,
        GlobalEventKind.Unload => Strings.GlobalEventsBehaviorPromptsOnOverrun,
        GlobalEventKind.HardwareChanged => Strings.GlobalEventsBehaviorRealArrivals,
        GlobalEventKind.ForegroundChanged => Strings.GlobalEventsBehaviorSkippedWhileDisabled,
        GlobalEventKind.Release => Strings.GlobalEventsBehaviorAnyDrawButton,
        GlobalEventKind.NoMatch => Strings.GlobalEventsBehaviorAfterCapture,
        _ => isDrawButton
            ? Strings.GlobalEventsBehaviorDownOnly
            : Strings.GlobalEventsBehaviorDownUp,
    };

    /// <summary>
    /// When hasScript is false, the result is the none text whatever the engine and count.
    /// Otherwise the engine picks a pair of resource key names (the singular key, then the format
    /// key), which CountText.Of resolves against itemCount. Any engine other than "steps" or "ahk"
    /// uses the generic script pair.
    /// </summary>
    public string ScriptSummary(string engine, int itemCount, bool hasScript) => !hasScript
        ? Strings.GlobalEventsSummaryNone
        : engine switch
        {
            "steps" => CountText.Of(itemCount, "GlobalEventsSummaryStepsOne", "GlobalEventsSummaryStepsFormat"),
            "ahk" => CountText.Of(itemCount, "GlobalEventsSummaryAhkOne", "GlobalEventsSummaryAhkFormat"),
            _ => CountText.Of(itemCount, "GlobalEventsSummaryScriptOne", "GlobalEventsSummaryScriptFormat"),
        };
}
