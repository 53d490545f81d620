/*
 * Bundles the settings groups that the General page edits; only EffectiveConfig can be replaced
 * after construction, while the other groups are fixed at init.
 */
namespace Input.Observer.Config.Core.General;

public class GeneralPageSettings
{
    public required GestureMatchSettings Matching { get; init; }
    public required GeneralSettings General { get; init; }
    public required TextExpansionSettings TextExpansion { get; init; }
    public required WheelThrottleSettings WheelThrottle { get; init; }
    public required EffectiveConfigInfo EffectiveConfig { get; set; }
}
