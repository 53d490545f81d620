/*
 * Observable vertical and horizontal wheel throttle durations, both starting at zero and raising
 * change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.General;

public partial class WheelThrottleSettings : ObservableObject
{
    [ObservableProperty]
    public partial uint VerticalThrottleMs { get; set; }

    [ObservableProperty]
    public partial uint HorizontalThrottleMs { get; set; }
}
