namespace Input.Observer.Config.Core.Gestures;

/// <summary>A gesture that runs nearby in the recogniser's own terms: its name and its score.</summary>
public sealed record GestureNeighbour(string Name, double Score);
