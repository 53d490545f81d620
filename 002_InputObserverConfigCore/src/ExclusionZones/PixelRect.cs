namespace Input.Observer.Config.Core.ExclusionZones;

/// <summary>
/// An axis-aligned rectangle in integer pixel coordinates, with the origin in
/// the top-left and y growing downwards.
/// </summary>
/// <param name="X">The left edge, in pixels.</param>
/// <param name="Y">The top edge, in pixels.</param>
/// <param name="Width">The width, in pixels.</param>
/// <param name="Height">The height, in pixels.</param>
public record struct PixelRect(int X, int Y, int Width, int Height)
{
	/// <summary>
	/// The edge opposite to the left one, exclusive: X + Width.
	/// </summary>
	public int Right => X + Width;

	/// <summary>
	/// The edge opposite to the top one, exclusive: Y + Height.
	/// </summary>
	public int Bottom => Y + Height;

	/// <summary>
	/// Whether the rectangle has no area (width or height zero or negative).
	/// </summary>
	public bool IsEmpty => Width <= 0 || Height <= 0;

	/// <summary>
	/// Builds a rectangle from its two corners.
	/// </summary>
	/// <param name="left">The left edge.</param>
	/// <param name="top">The top edge.</param>
	/// <param name="right">The edge opposite to the left one.</param>
	/// <param name="bottom">The edge opposite to the top one.</param>
	/// <returns>The rectangle with the given edges.</returns>
	public static PixelRect FromEdges(int left, int top, int right, int bottom)
		=> new(left, top, right - left, bottom - top);

	/// <summary>
	/// Whether the point is inside: the left and top edges are inclusive, the
	/// right and bottom ones exclusive.
	/// </summary>
	/// <param name="x">The point's x.</param>
	/// <param name="y">The point's y.</param>
	/// <returns>True when the point is in the rectangle.</returns>
	public bool Contains(int x, int y)
		=> x >= X && x < Right && y >= Y && y < Bottom;

	/// <summary>
	/// Whether the two rectangles share some area; touching edges don't count.
	/// </summary>
	/// <param name="other">The rectangle to test against.</param>
	/// <returns>True when the rectangles overlap.</returns>
	public bool IntersectsWith(PixelRect other)
		=> other.X < Right && X < other.Right && other.Y < Bottom && Y < other.Bottom;

	/// <summary>
	/// The rectangle moved by the offset, same size.
	/// </summary>
	/// <param name="dx">The horizontal offset.</param>
	/// <param name="dy">The vertical offset.</param>
	/// <returns>The moved rectangle.</returns>
	public PixelRect Offset(int dx, int dy)
		=> this with { X = X + dx, Y = Y + dy };

	/// <summary>
	/// The smallest rectangle covering both; an empty operand contributes
	/// nothing, so the other one is returned as is.
	/// </summary>
	/// <param name="other">The rectangle to cover too.</param>
	/// <returns>The rectangle covering both.</returns>
	public PixelRect Union(PixelRect other)
	{
		if (IsEmpty)
		{
			return other;
		}

		if (other.IsEmpty)
		{
			return this;
		}

		// Example: (0,0,10,10) united with (20,5,5,5) gives edges 0,0,25,15, that is (0,0,25,15).
		return FromEdges(
			Math.Min(X, other.X), Math.Min(Y, other.Y),
			Math.Max(Right, other.Right), Math.Max(Bottom, other.Bottom));
	}

	/// <summary>
	/// The squared distance from the point to the nearest point of the
	/// rectangle; zero when the point is inside.
	/// </summary>
	/// <param name="x">The point's x.</param>
	/// <param name="y">The point's y.</param>
	/// <returns>The squared distance to the rectangle.</returns>
	public long DistanceSquaredTo(int x, int y)
	{
		// Right and Bottom are exclusive, so the last pixel inside is Right - 1; for a rect at
		// X=0, Width=10, x=12 gives dx = 12 - 9 = 3.
		long dx = x < X ? X - x : (x >= Right ? x - (Right - 1) : 0);
		long dy = y < Y ? Y - y : (y >= Bottom ? y - (Bottom - 1) : 0);
		// Computed in long so squares of large pixel offsets don't overflow int.
		return dx * dx + dy * dy;
	}
}
