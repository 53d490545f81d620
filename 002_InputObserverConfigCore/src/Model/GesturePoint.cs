namespace Input.Observer.Config.Core.Model;

/// <summary>
/// One sampled point of a user-drawn mouse gesture. A gesture pattern is an ordered
/// sequence of these.
/// </summary>
public readonly record struct GesturePoint(int X, int Y);
