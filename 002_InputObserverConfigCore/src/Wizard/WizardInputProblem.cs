namespace Input.Observer.Config.Core.Wizard;

/// <summary>What is wrong with the wizard's input.</summary>
public enum WizardInputProblem
{
    /// <summary>
    /// None is zero, input with no problem.
    /// </summary>
    None = 0,
    StartsWithDollar = 1,
    LooksLikeCall = 2,
}
