namespace Input.Observer.Config.Core.Wizard;

/// <summary>
/// Words a <see cref="WizardNameBuilder"/> produced, kept apart so a display can set
/// the target word in a heavier weight than the words around it.
/// </summary>
public sealed record WizardNameParts(WizardKind Kind, string TriggerText, WizardPreset? Preset, string PresetText, string ProgramName);
