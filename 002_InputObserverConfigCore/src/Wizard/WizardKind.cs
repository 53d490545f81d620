namespace Input.Observer.Config.Core.Wizard;

/// <summary>What the wizard creates.</summary>
public enum WizardKind
{
    /// <summary>
    /// IgnoreProgram creates a group rather than an action.
    /// </summary>
    GestureAction = 0,
    HotkeyAction = 1,
    TextExpansion = 2,
    IgnoreProgram = 3,
}
