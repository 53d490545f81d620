namespace Input.Observer.Config.Core.Triggers;

/// <summary>When a modifier must be pressed.</summary>
public enum ModifierTiming
{
    /// <summary>
    /// Either accepts the modifier pressed before or after.
    /// </summary>
    Before = 0,
    After = 1,
    Either = 2,
}
