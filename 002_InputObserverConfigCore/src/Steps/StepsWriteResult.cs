namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// The outcome of <see cref="StepsModel.Write"/>: a canonical <c>.steps</c> <paramref name="Body"/> and a problem <paramref name="Error"/>.
/// </summary>
public sealed record StepsWriteResult( string Body, StepsProblem Error );
