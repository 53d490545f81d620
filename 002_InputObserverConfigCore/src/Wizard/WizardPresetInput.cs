namespace Input.Observer.Config.Core.Wizard;

/// <summary>What a preset asks the user for.</summary>
public enum WizardPresetInput
{
    /// <summary>
    /// None means the preset needs nothing from the user.
    /// </summary>
    None = 0,
    KeyCombo = 1,
    Command = 2,
    Text = 3,
}
