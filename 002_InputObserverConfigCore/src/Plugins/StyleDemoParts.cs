namespace Input.Observer.Config.Core.Plugins;

/// <summary>Which parts of a style a demo plays.</summary>
[Flags]
public enum StyleDemoParts : byte
{
    /// <summary>
    /// Bits combine, so a demo can play any mix; there is no zero member for nothing.
    /// </summary>
    Trail = 1,
    Hint = 2,
    Message = 4,
}
