using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Conflicts;

/// <summary>
/// A gesture that collides with an existing gesture.
/// </summary>
/// <param name="Drawn">The gesture the user is adding or changing.</param>
/// <param name="Caught">The existing gesture it collides with.</param>
/// <param name="Action">The action <paramref name="Caught"/> belongs to.</param>
/// <param name="ActionGroup">The application group <paramref name="Action"/> belongs to.</param>
public sealed record GestureCollision(
    GestureDefinitionModel Drawn,
    GestureDefinitionModel Caught,
    ActionModel Action,
    ApplicationGroupModel ActionGroup);
