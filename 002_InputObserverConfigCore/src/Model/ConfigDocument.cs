/*
 * Holds every settings section and list of the configuration as long-lived objects. The ChildNodes
 * list exposes them so a change tracker can reach and subscribe to each one. Global events are
 * created once, one per kind, and looked up by kind. LinkWheelThrottle keeps the wheel global
 * events' throttles and the general wheel throttle settings equal in both directions.
 */
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.Autocorrect;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Model;

/// <summary>
///     The single observable tree a settings UI binds against.
/// </summary>
public sealed class ConfigDocument : IConfigNode
{
    public required GeneralPageSettings General { get; init; }
    public GestureTrailSettings GestureTrail { get; } = new();

    public HintWindowSettings HintWindow { get; } = new();

    public DisplayMessageSettings DisplayMessage { get; } = new();

    public ObservableCollection<GestureDefinitionModel> Gestures { get; } = [];
    public ObservableCollection<ApplicationGroupModel> ApplicationGroups { get; } = [];
    public ObservableCollection<GestureProfileModel> GestureProfiles { get; } = [];
    public ObservableCollection<SnippetModel> Snippets { get; } = [];
    public ObservableCollection<ExclusionZoneModel> ExclusionZones { get; } = [];
    public BeforeAfterBindingModel GlobalBefore { get; } = new() { Mode = BeforeAfterMode.None };
    public BeforeAfterBindingModel GlobalAfter { get; } = new() { Mode = BeforeAfterMode.None };
    public AutocorrectSettingsModel Autocorrect { get; } = new();

    [JsonIgnore]
    public AutocorrectList AutocorrectList { get; } = new();

    /// <summary>
    /// Built in the order of GlobalEventKinds.All, so GlobalEvent's cast of the kind to an index
    /// finds the right model only when that order matches the enum values starting at zero.
    /// </summary>
    public IReadOnlyList<GlobalEventModel> GlobalEvents { get; } = GlobalEventKinds.All
        .Select(kind => new GlobalEventModel(kind)).ToList();

    public GlobalEventModel GlobalEvent(GlobalEventKind kind) {
        return GlobalEvents[(int)kind];
    }

    /// <summary>
    ///     Tie <see cref="GeneralSettings" />'s global throttle and the wheel
    ///     global events' own throttles together: a change to either side is mirrored to the other,
    ///     with the global events winning when either of them is non-zero. Call once, right after
    ///     loading, so the bidirectional subscriptions below stay bounded.
    /// </summary>
    public void LinkWheelThrottle() {
        GlobalEventModel vertical = GlobalEvent(GlobalEventKind.WheelVertical);
        GlobalEventModel horizontal = GlobalEvent(GlobalEventKind.WheelHorizontal);
        WheelThrottleSettings general = General.WheelThrottle;

        // If either event has a non-zero throttle, both event values are copied over, zero
        // included. For example, vertical 40 and horizontal 0 with general 10 and 20 makes general
        // 40 and 0.
        if (vertical.WheelThrottleMs != 0 || horizontal.WheelThrottleMs != 0) {
            general.VerticalThrottleMs = vertical.WheelThrottleMs;
            general.HorizontalThrottleMs = horizontal.WheelThrottleMs;
        } else {
            vertical.WheelThrottleMs = general.VerticalThrottleMs;
            horizontal.WheelThrottleMs = general.HorizontalThrottleMs;
        }

        // Each handler reads the live value from the captured objects, so one edit propagates to
        // the other side, which then raises its own change event.
        vertical.PropertyChanged += (_, e) => {
            if (e.PropertyName == nameof(GlobalEventModel.WheelThrottleMs)) {
                general.VerticalThrottleMs = vertical.WheelThrottleMs;
            }
        };
        horizontal.PropertyChanged += (_, e) => {
            if (e.PropertyName == nameof(GlobalEventModel.WheelThrottleMs)) {
                general.HorizontalThrottleMs = horizontal.WheelThrottleMs;
            }
        };
        general.PropertyChanged += (_, e) => {
            if (e.PropertyName == nameof(WheelThrottleSettings.VerticalThrottleMs)) {
                vertical.WheelThrottleMs = general.VerticalThrottleMs;
            } else if (e.PropertyName == nameof(WheelThrottleSettings.HorizontalThrottleMs)) {
                horizontal.WheelThrottleMs = general.HorizontalThrottleMs;
            }
        };
    }

    /// <summary>
    /// Excluded from JSON so the export does not repeat sections. General itself is not listed; its
    /// four parts are listed instead, so a tracker subscribes to those objects directly.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<object> ChildNodes {
        get {
            object[] documentChildren = [
                General.Matching, General.General, General.TextExpansion, General.WheelThrottle,
                GestureTrail, HintWindow, DisplayMessage,
                Gestures, ApplicationGroups, GestureProfiles, Snippets, ExclusionZones,
                GlobalBefore, GlobalAfter, Autocorrect, AutocorrectList,
            ];
            // The global events are appended after the fixed children, each as its own node.
            return documentChildren.Concat(GlobalEvents);
        }
    }
}
