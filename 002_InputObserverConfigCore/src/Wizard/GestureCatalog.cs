using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Wizard;

/// <summary>
/// One gesture offered to the wizard. <see cref="UsedBy"/> is the ACTION already holding it,
/// not the gesture's name.
/// </summary>
public sealed record GestureOption(
    GestureDefinitionModel Gesture,
    ActionModel? UsedBy,
    ActionModel? OverridesGlobal,
    ActionModel? SharedWith = null)
{
    /// <summary>
    /// Only UsedBy decides use; an option with just OverridesGlobal or SharedWith set still counts
    /// as free.
    /// </summary>
    public bool IsUsed => UsedBy is not null;
}

/// <summary>A library gesture the recorded motion resembles.</summary>
public sealed record SimilarGesture(GestureDefinitionModel Gesture, double Score);
