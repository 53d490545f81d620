namespace Input.Observer.Config.Core.Wizard;

/// <summary>The pages of the wizard.</summary>
public enum WizardStep
{
    /// <summary>
    /// The pages in the order the wizard goes through them.
    /// </summary>
    Kind = 0,
    Scope = 1,
    Trigger = 2,
    Does = 3,
    Finish = 4,
}
