namespace Input.Observer.Config.Core.Sandbox;

/// <summary>A rectangle on the sandbox desktop, in pixels; the right and bottom edges are outside it.</summary>
public sealed record SandboxRect(int X, int Y, int Width, int Height)
{
    /// <summary>
    /// Whether the point lies inside; summed in long so X + Width cannot overflow int.
    /// </summary>
    public bool Contains(int x, int y) =>
        x >= X && y >= Y && x < (long)X + Width && y < (long)Y + Height;
}
