using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>The buttons that have customisations (path, colour or style) and the user's inclusion set for shuffling.</summary>
public sealed record TrailChoices(IReadOnlyList<ButtonStyle> Buttons, IReadOnlyList<uint> ShuffleSet)
{
    /// <summary>
    /// One shared instance with no buttons and an empty shuffle set; For then returns null for
    /// every button.
    /// </summary>
    public static TrailChoices Empty { get; } = new([], []);

    /// <summary>
    /// Only the first entry for a button counts if the list holds duplicates; null when the button
    /// has no customisation.
    /// </summary>
    public ButtonStyle? For(MouseButton button) => Buttons.FirstOrDefault(b => b.Button == button);
}
