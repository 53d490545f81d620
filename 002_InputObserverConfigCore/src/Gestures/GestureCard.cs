using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// What the Gestures page binds to. Wraps one gesture; the <see cref="AveragePattern"/> is the outline to draw.
/// </summary>
public partial class GestureCard(GestureDefinitionModel gesture) : ObservableObject
{
    /// <summary>
    /// The card only wraps this model; the other properties are set from outside and raise change
    /// notifications.
    /// </summary>
    public GestureDefinitionModel Gesture { get; } = gesture;

    /// <summary>A short line of text the card shows about its gesture.</summary>
    [ObservableProperty]
    public partial string Summary { get; set; } = string.Empty;

    /// <summary>
    /// True while no action in any group imports this gesture, which is the one thing worth saying about a gesture the user
    /// barely looks at.
    /// </summary>
    [ObservableProperty]
    public partial bool IsUnused { get; set; }

    /// <summary>
    /// Null while there is no outline to draw for the gesture.
    /// </summary>
    [ObservableProperty]
    public partial IReadOnlyList<GesturePoint>? AveragePattern { get; set; }
}
