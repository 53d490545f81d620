namespace Input.Observer.Config.Core.Triggers;

/// <summary>
/// A modifier the <c>observer.</c> namespace does not provide, and why.
/// <para>
/// Some come from the catalog (<c>observer.toml</c> <c>[modifiers.rejected]</c>); the
/// rest are enforced here, where they are named and explained rather than surfacing as
/// generic parse errors.
/// </para>
/// </summary>
public class DisallowedModifier
{
    public ModifierKey Key { get; }
    public string Reason { get; }

    ///<summary>True when the modifier is forbidden only as a before-timing word.</summary>
    public bool BeforeTimingOnly { get; }

    /// <summary>
    /// Defaults to a modifier forbidden everywhere; pass true only when it is refused just as a
    /// before-timing word.
    /// </summary>
    public DisallowedModifier(ModifierKey key, string reason, bool beforeTimingOnly = false)
    {
        Key = key;
        Reason = reason;
        BeforeTimingOnly = beforeTimingOnly;
    }
}
