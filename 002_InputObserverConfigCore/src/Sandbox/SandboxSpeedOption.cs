namespace Input.Observer.Config.Core.Sandbox;

/// <summary>A replay speed, as a multiplier, plus its display label.</summary>
public sealed record SandboxSpeedOption(double Value, string Label)
{
    /// <summary>
    /// Lists and drop-downs that call ToString show Label.
    /// </summary>
    public override string ToString() => Label;
}
