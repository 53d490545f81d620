/*
 * Holds one observable presentation owner that decides where messages are displayed.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>Message display location.</summary>
public partial class DisplayMessageSettings : ObservableObject
{
    /// <summary>
    /// The toolkit generates a public Owner property that raises change notifications.
    /// </summary>
    [ObservableProperty]
    private PresentationOwner _owner;
}
