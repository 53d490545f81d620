namespace Input.Observer.Config.Core.Plugins;

/// <summary>Outcome of one purchase, with the style and product ids it granted.
/// </summary>
public sealed record PurchaseResult(
    StylePurchaseOutcome Outcome,
    IReadOnlyList<uint> StyleIds,
    IReadOnlyList<uint> ProductIds)
{
    /// <summary>
    /// Cap on a file's size in bytes, 1560 at most.
    /// </summary>
    public const int MaxFileBytes = 1560;
}
