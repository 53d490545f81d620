namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// One problem found when opening a visual editor on the profile text.
/// <see cref="Code"/> says whether it is a hard stop (the text cannot be
/// shown without changing)
/// or a warning; <see cref="Name"/>, <see cref="Text"/> and
/// <see cref="Number"/> describe it so that the user can find it in the text.
/// </summary>
public sealed record StepsProblem(
	StepsProblemCode Code,
	int Number = 0,
	string Text = "",
	string Name = "")
{
}
