namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// The sentence of a <see cref="GestureLead"/> for each kind. Each format is a complete sentence with two holes,
/// <c>{0}</c> the margin and <c>{1}</c> the other gesture, so a language can move the verb and reorder the holes as a unit.
/// </summary>
public sealed record GestureLeadPhrases(string ClearFormat, string CloseFormat, string BeatenFormat)
{
    /// <summary>The nothing-loaded default: just the margin and the other gesture's name, so a missed set never shows blank.</summary>
    public static GestureLeadPhrases Empty { get; } = new(
        ClearFormat: "{0} {1}",
        CloseFormat: "{0} {1}",
        BeatenFormat: "{0} {1}");
}
