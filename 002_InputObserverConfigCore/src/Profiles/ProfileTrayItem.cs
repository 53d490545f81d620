namespace Input.Observer.Config.Core.Profiles;

/// <summary>One pill of the activation tray: its label and whether it marks the active profile.</summary>
public sealed record ProfileTrayItem(string Label, bool IsActive)
{
    public override string ToString() => Label;
}
