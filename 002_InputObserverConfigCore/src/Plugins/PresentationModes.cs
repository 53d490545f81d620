/*
 * Records which owner presents each plugin capability, with a built-in default where every
 * capability is presented internally.
 */
using Input.Observer.Config.Core.Appearance;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>The presentation cluster projection of <c>Presentation</c>'s per-capability owners (ADR 0040).</summary>
public sealed record PresentationModes(PresentationOwner Trail, PresentationOwner Hint, PresentationOwner Message)
{
    /// <summary>
    /// All three capabilities are owned internally.
    /// </summary>
    public static PresentationModes BuiltIn { get; } = new(PresentationOwner.Internal, PresentationOwner.Internal, PresentationOwner.Internal);

    /// <summary>
    /// Hint and DisplayMessage pick their own owners; any other capability falls back to the Trail
    /// owner.
    /// </summary>
    public PresentationOwner For(PluginCapability capability) => capability switch
    {
        PluginCapability.Hint => Hint,
        PluginCapability.DisplayMessage => Message,
        _ => Trail
    };
}
