namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// A builtin that gives a value an argument can be handed, and the group it is
/// listed under.
/// </summary>
public sealed record StepValueSource(string Builtin, StepValueSourceGroup Group)
{
	/// <summary>The call as it is written into an argument.</summary>
	public string ArgumentText => StepValueSources.TextFor(Builtin);
}
