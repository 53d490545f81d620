namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>
/// How many open windows a rule matches; <paramref name="NotCountable"/> when its pattern does not
/// compile, so nothing could be counted.
/// </summary>
public sealed record WindowScanResult(int Count, bool NotCountable = false)
{
    public bool IsInvalidPattern => NotCountable;
}
