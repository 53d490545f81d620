using System.Globalization;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.Config.Core.Wizard;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Wizard;

/// <summary>
/// The names and text the new-item wizard writes, read from the resource catalog on each call so
/// they follow the current language.
/// </summary>
public sealed class WizardTextProvider : IWizardTextProvider
{
    public string GlobalGroupName => Strings.WizardGlobalGroupName;

    public string NewGestureName => Strings.WizardNewGestureName;

    /// <summary>
    /// "{trigger} {does}" through WizardNameFormat ({0} trigger, {1} what it does), then
    /// WizardNameInProgramFormat ({0} that name, {1} program) when a program is named.
    /// </summary>
    public string DefaultActionName(WizardNameParts parts)
    {
        var does = parts.Preset switch
        {
            WizardPreset.OpenProgram => Format(Strings.WizardNameOpenFormat, parts.PresetText),
            WizardPreset.PressKeys => Format(Strings.WizardNamePressKeysFormat, parts.PresetText),
            WizardPreset.TypeText or null => parts.PresetText,
            { } preset => PresetTitle(preset),
        };
        var name = does.Length == 0 ? parts.TriggerText : Format(Strings.WizardNameFormat, parts.TriggerText, does);
        return parts.ProgramName.Length == 0 ? name : Format(Strings.WizardNameInProgramFormat, name, parts.ProgramName);
    }

    /// <summary>WizardIgnoreGroupNameFormat, {0} the program.</summary>
    public string IgnoreGroupName(string programName) => Format(Strings.WizardIgnoreGroupNameFormat, programName);

    /// <summary>The combo as the key caps read; text that is no combo is shown as typed.</summary>
    public string DescribeCombo(string combo) =>
        KeyComboGrammar.TryParse(combo.Trim(), out var modifiers, out var vk, allowAnyKey: true)
            ? KeyComboCapture.BuildDisplayText(modifiers, vk)
            : combo.Trim();

    private static string PresetTitle(WizardPreset preset) => preset switch
    {
        WizardPreset.MaximizeRestore => Strings.WizardPresetMaximizeRestoreTitle,
        WizardPreset.Minimize => Strings.WizardPresetMinimizeTitle,
        WizardPreset.NextScreen => Strings.WizardPresetNextScreenTitle,
        WizardPreset.ToggleTopmost => Strings.WizardPresetToggleTopmostTitle,
        WizardPreset.CloseWindow => Strings.WizardPresetCloseWindowTitle,
        WizardPreset.PasteAsPlainText => Strings.WizardPresetPasteAsPlainTextTitle,
        WizardPreset.Back => Strings.WizardPresetBackTitle,
        WizardPreset.Forward => Strings.WizardPresetForwardTitle,
        _ => string.Empty,
    };

    private static string Format(string format, params object[] args) =>
        string.Format(CultureInfo.CurrentCulture, format, args);
}
