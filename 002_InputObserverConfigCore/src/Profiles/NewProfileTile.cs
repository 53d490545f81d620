namespace Input.Observer.Config.Core.Profiles;

/// <summary>The gallery's "new profile" tile, shown after the cards while below the cap.</summary>
public sealed class NewProfileTile
{
    /// <summary>The one tile; the gallery tells it from the cards by type.</summary>
    public static NewProfileTile Instance { get; } = new();

    private NewProfileTile()
    {
    }
}
