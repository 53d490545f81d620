namespace Input.Observer.Config.Core.Sandbox;


/// <summary>Pair of a panel enum plus its short display label.</summary>
public sealed record SandboxPanelOption(SandboxPanel Panel, string Label)
{
    /// <summary>
    /// Lists and drop-downs that call ToString show Label, not the record's default member dump.
    /// </summary>
    public override string ToString() => Label;
}
