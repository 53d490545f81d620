/*
 * Lists the twelve ready-made actions the wizard offers, numbered 0 to 11, with Empty last.
 */
namespace Input.Observer.Config.Core.Wizard;

/// <summary>The ready-made actions the wizard offers.</summary>
public enum WizardPreset
{
    PressKeys = 0,
    MaximizeRestore = 1,
    Minimize = 2,
    NextScreen = 3,
    ToggleTopmost = 4,
    CloseWindow = 5,
    OpenProgram = 6,
    TypeText = 7,
    PasteAsPlainText = 8,
    Back = 9,
    Forward = 10,
    Empty = 11,
}
