namespace Input.Observer.Config.Core.Actions;

/// <summary>
/// A trigger fact an action type cares about.
/// </summary>
public enum TriggerFact
{
    /// <summary>
    /// Values follow declaration order, AnyDrawButton 0 to SwallowsKey 5, so add new facts at the
    /// end.
    /// </summary>
    AnyDrawButton,
    HotkeyMode,
    Timing,
    RegionCells,
    ModifiersHeld,
    SwallowsKey,
}
