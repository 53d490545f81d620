namespace Input.Observer.Config.Core.Gestures;

using Model;

/// <summary>
/// The drawing check: is a stroke a drawn gesture, or just a stray tap?
/// </summary>
/// <remarks>
/// A stroke counts as drawn once its bounding box is at least <see cref="MinExtent"/>
/// points across in some direction.
/// </remarks>
public static class GestureStrokeCheck
{
    /// <summary>The smallest bounding-box dimension, in points, that counts as a drawn gesture.</summary>
    public const int MinExtent = 12;

    /// <summary>
    /// <c>true</c> when the stroke spans at least <see cref="MinExtent"/> in some direction.
    /// </summary>
    public static bool IsDrawing(IReadOnlyList<GesturePoint> stroke)
    {
        // Fewer than two points cannot span any distance, so an empty or single-point stroke is a
        // tap.
        if (stroke.Count < 2)
        {
            return false;
        }

        // Seeding the bounds from the first point rather than from zero keeps strokes at negative
        // coordinates measured correctly.
        var minX = stroke[0].X;
        var maxX = stroke[0].X;
        var minY = stroke[0].Y;
        var maxY = stroke[0].Y;
        foreach (var p in stroke)
        {
            minX = Math.Min(minX, p.X);
            maxX = Math.Max(maxX, p.X);
            minY = Math.Min(minY, p.Y);
            maxY = Math.Max(maxY, p.Y);
        }

        // Only the larger side must reach the limit, so a straight horizontal line 12 points long
        // counts even with zero height.
        return Math.Max(maxX - minX, maxY - minY) >= MinExtent;
    }
}
