using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Input.Observer.UI.Actions;

/// <summary>Converts an execution-mode value to its chooser label.</summary>
public sealed class ExecutionModeConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        ActionEditorOptions.ExecutionModeOption(value as string, ((App)System.Windows.Application.Current).Services.GetRequiredService<IBuiltinCatalog>());

    /// <inheritdoc />
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is ChoiceOption option ? option.Value : Binding.DoNothing;
}

/// <summary>
/// Puts the execution mode's chooser label, or the stored engine key when nothing
/// offers it, into the format string given as the binding's parameter.
/// </summary>
public sealed class ExecutionModeNameConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is string engine && parameter is string format
            ? string.Format(culture, format, (ActionEditorOptions.ExecutionModeOption(engine, ((App)System.Windows.Application.Current).Services.GetRequiredService<IBuiltinCatalog>())?.DisplayName ?? engine))
            : string.Empty;

    /// <inheritdoc />
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>Shows the control whose trigger kind matches the binding's parameter value.</summary>
public sealed class TriggerKindVisibilityConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is TriggerKind kind && string.Equals(kind.ToString(), parameter as string, StringComparison.Ordinal) ? Visibility.Visible : Visibility.Collapsed;

    /// <inheritdoc />
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>Formats a <see cref="TriggerIssue"/> for the gesture editor's issue list.</summary>
public sealed class TriggerIssueTextConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Anything that is not a TriggerIssue, null included, shows as an empty string.
        if (value is not TriggerIssue issue)
            return string.Empty;
        // The Severity value is returned as it is, not as text, so a binding with this parameter
        // gets the raw value rather than a string.
        if (string.Equals(parameter as string, "Severity", StringComparison.Ordinal))
            return issue.Severity;
        // These parameters have no text from this converter and return empty before any name is
        // looked up. The pattern match is exact, so other spellings fall through to the detail
        // text.
        if (parameter is "Note" or "Resolve" or "ResolveAll")
            return string.Empty;
        // Both names are computed for every kind, even kinds whose text uses neither. A missing
        // action or group passes null to Bidi.Name.
        var other = Bidi.Name(issue.OtherAction?.Name);
        var otherGroup = Bidi.Name(issue.OtherGroup?.Name);
        // Only "Title" gives the title. Any other parameter, or none, gives the detail text.
        var title = string.Equals(parameter as string, "Title", StringComparison.Ordinal);
        // Kinds not listed fall back to the unknown-gesture texts. KeyChordNoKey reuses the
        // hotkey no-key texts. HotkeyTakenOutside and HotkeyTakenOutsideMaybeUnsaved share a title
        // but differ in detail. For ExpansionNeverMatches, any pattern problem other than the three
        // named gets the empty-pattern detail.
        return issue.Kind switch
        {
            TriggerIssueKind.GestureSameScope => title
                ? Strings.ActionEditorIssueGestureTitle
                : Format(issue.ThisActionWins ? Strings.ActionEditorIssueGestureWinsDetailFormat : Strings.ActionEditorIssueGestureLosesDetailFormat, other),
            TriggerIssueKind.HotkeyCombo => title
                ? Strings.ActionEditorIssueHotkeyTitle
                : Format(Strings.ActionEditorIssueHotkeyDetailFormat, other, otherGroup),
            TriggerIssueKind.HotkeySameScope => title
                ? Strings.ActionEditorIssueHotkeySameScopeTitle
                : Format(issue.ThisActionWins ? Strings.ActionEditorIssueHotkeyWinsDetailFormat : Strings.ActionEditorIssueHotkeyLosesDetailFormat, other),
            TriggerIssueKind.HotkeyNoKey => title ? Strings.ActionEditorIssueHotkeyNoKeyTitle : Strings.ActionEditorIssueHotkeyNoKeyDetail,
            TriggerIssueKind.HotkeyStopAll => title ? Strings.ActionEditorIssueHotkeyStopAllTitle : Strings.ActionEditorIssueHotkeyStopAllDetail,
            TriggerIssueKind.HotkeyMacroStop => title ? Strings.ActionEditorIssueHotkeyMacroStopTitle : Strings.ActionEditorIssueHotkeyMacroStopDetail,
            TriggerIssueKind.HotkeyAltGr => title ? Strings.WizardHotkeyAltGrTitle : Strings.WizardHotkeyAltGrDetail,
            TriggerIssueKind.HotkeyDrawKey => title ? Strings.ActionEditorIssueHotkeyDrawKeyTitle : Strings.ActionEditorIssueHotkeyDrawKeyDetail,
            TriggerIssueKind.HotkeyTakenOutside => title ? Strings.WizardHotkeyTakenTitle : Strings.WizardHotkeyTakenDetail,
            TriggerIssueKind.HotkeyTakenOutsideMaybeUnsaved => title ? Strings.WizardHotkeyTakenTitle : Strings.WizardHotkeyTakenUnsavedDetail,
            TriggerIssueKind.ExpansionSameScope => title
                ? Strings.ActionEditorIssueExpansionTitle
                : Format(issue.ThisActionWins ? Strings.ActionEditorIssueExpansionWinsDetailFormat : Strings.ActionEditorIssueExpansionLosesDetailFormat, other),
            TriggerIssueKind.ExpansionFormSameScope => title
                ? Strings.ActionEditorIssueExpansionFormTitle
                : Format(issue.ThisActionWins ? Strings.ActionEditorIssueExpansionFormWinsDetailFormat : Strings.ActionEditorIssueExpansionFormLosesDetailFormat, other, Bidi.Ltr(issue.SharedForm ?? string.Empty)),
            TriggerIssueKind.ExpansionNeverMatches => title
                ? Strings.ActionEditorIssueExpansionNeverTitle
                : issue.PatternCheck.Problem switch
                {
                    ExpansionPatternProblem.Space => Strings.ActionEditorIssueExpansionSpaceDetail,
                    ExpansionPatternProblem.ControlCharacter => Strings.ActionEditorIssueExpansionControlDetail,
                    ExpansionPatternProblem.BoundaryPunctuation => Format(Strings.ActionEditorIssueExpansionPunctuationDetailFormat, issue.PatternCheck.Character.ToString()),
                    _ => Strings.ActionEditorIssueExpansionEmptyDetail,
                },
            TriggerIssueKind.ExpansionTurnedOff => title ? Strings.ActionEditorIssueExpansionOffTitle : Strings.ActionEditorIssueExpansionOffDetail,
            TriggerIssueKind.GestureButtonNotEnabled => title ? Strings.ActionEditorIssueButtonTitle : Strings.ActionEditorIssueButtonDetail,
            TriggerIssueKind.GestureButtonCombinationOnly => title ? Strings.ActionEditorIssueCombinationOnlyTitle : Strings.ActionEditorIssueCombinationOnlyDetail,
            TriggerIssueKind.WheelSameScope => title
                ? Strings.ActionEditorIssueWheelTitle
                : Format(issue.ThisActionWins ? Strings.ActionEditorIssueWheelWinsDetailFormat : Strings.ActionEditorIssueWheelLosesDetailFormat, other),
            TriggerIssueKind.WheelModifierShadowed => title
                ? Strings.ActionEditorIssueWheelShadowedTitle
                : Format(issue.WheelDirection == WheelDirection.Down ? Strings.ActionEditorIssueWheelShadowedDownDetailFormat : Strings.ActionEditorIssueWheelShadowedUpDetailFormat, other),
            TriggerIssueKind.ChordSameScope => title
                ? (issue.Trigger.IsKeyChord ? Strings.ActionEditorIssueKeyChordTitle : Strings.ActionEditorIssueChordTitle)
                : Format(issue.ThisActionWins
                    ? (issue.Trigger.IsKeyChord ? Strings.ActionEditorIssueKeyChordWinsDetailFormat : Strings.ActionEditorIssueChordWinsDetailFormat)
                    : (issue.Trigger.IsKeyChord ? Strings.ActionEditorIssueKeyChordLosesDetailFormat : Strings.ActionEditorIssueChordLosesDetailFormat), other),
            TriggerIssueKind.ChordHeldDrawButton => title ? Strings.ActionEditorIssueChordHeldDrawButtonTitle : Strings.ActionEditorIssueChordHeldDrawButtonDetail,
            TriggerIssueKind.KeyChordNoKey => title ? Strings.ActionEditorIssueHotkeyNoKeyTitle : Strings.ActionEditorIssueHotkeyNoKeyDetail,
            TriggerIssueKind.SequenceSameScope => title
                ? Strings.ActionEditorIssueSequenceTitle
                : Format(issue.ThisActionWins ? Strings.ActionEditorIssueSequenceWinsDetailFormat : Strings.ActionEditorIssueSequenceLosesDetailFormat, other),
            TriggerIssueKind.SequenceButtonNotDrawButton => title ? Strings.ActionEditorIssueSequenceButtonTitle : Strings.ActionEditorIssueSequenceButtonDetail,
            TriggerIssueKind.SequencesTurnedOff => title ? Strings.ActionEditorIssueSequencesOffTitle : Strings.ActionEditorIssueSequencesOffDetail,
            TriggerIssueKind.PluginEventSameScope => title
                ? Strings.ActionEditorIssuePluginEventTitle
                : Format(issue.ThisActionWins ? Strings.ActionEditorIssuePluginEventWinsDetailFormat : Strings.ActionEditorIssuePluginEventLosesDetailFormat, other),
            TriggerIssueKind.GestureNoRegionCells =>
                title ? Strings.ActionEditorIssueNoCellsTitle : Strings.ActionEditorIssueNoCellsDetail,
            TriggerIssueKind.GestureNoExamples =>
                title ? Strings.ActionEditorIssueNoExamplesTitle : Strings.ActionEditorIssueNoExamplesDetail,
            TriggerIssueKind.GestureCellOutsideGrid =>
                title ? Strings.AppGroupsIssueCellOutsideTitle : Strings.ActionEditorIssueCellOutsideDetail,
            _ => title ? Strings.ActionEditorIssueUnknownGestureTitle : Strings.ActionEditorIssueUnknownGestureDetail,
        };
    }

    /// <inheritdoc />
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    /// <summary>
    /// The culture passed to Convert is not used; text follows CurrentCulture. Each pattern may use
    /// only the placeholders for the arguments passed, {0} or {0} and {1}, or string.Format throws
    /// a FormatException.
    /// </summary>
    private static string Format(string pattern, params object[] args) =>
        string.Format(CultureInfo.CurrentCulture, pattern, args);
}

/// <summary>Display lists for the trigger editor's choosers.</summary>
internal static partial class ActionEditorOptions
{
    /// <summary>
    /// The draw buttons a binding can use: entries without a button value, the enabled
    /// draw buttons, and the Draw Key when <paramref name="drawKey"/> is set.
    /// </summary>
    public static IReadOnlyList<ChoiceOption> DrawButtonChoices(IEnumerable<MouseButton> enabledDrawButtons, uint drawKey = 0)
    {
        // Duplicate buttons in the input collapse here, and the input is enumerated only once.
        var allowed = new HashSet<MouseButton>(enabledDrawButtons);
        // The Draw Key is not among the enabled mouse buttons. A nonzero key adds its entry to the
        // allowed set, and zero means there is no Draw Key.
        if (drawKey != 0)
            allowed.Add(MouseButton.Key);
        var choices = new List<ChoiceOption>();
        // The result keeps the order of Button, not the order of the enabled buttons.
        foreach (var choice in Button)
        {
            // Entries without a value are always kept. Entries whose value is not a MouseButton
            // are always dropped.
            if (choice.Value is null || (choice.Value is MouseButton button && allowed.Contains(button)))
                choices.Add(choice);
        }
        // With no enabled buttons and a zero Draw Key, only the entries without a value remain.
        return choices;
    }

    /// <summary>
    /// The buttons a trigger can name, in the order a chooser offers them: any draw button (no
    /// value), the five mouse buttons, then the Draw Key.
    /// </summary>
    public static IReadOnlyList<ChoiceOption> Button =>
    [
        new ChoiceOption(null!, Strings.ActionEditorButtonAnyOption),
        .. ChordButtons,
        new ChoiceOption(MouseButton.Key, TriggerDescriber.ButtonName(MouseButton.Key)),
    ];

    /// <summary>The built-in execution modes.</summary>
    public static IReadOnlyList<ChoiceOption> ExecutionMode =>
    [
        new("steps", Strings.ActionEditorModeStepsOption),
        new("script", Strings.ActionEditorModeScriptOption),
        new("ahk", Strings.ActionEditorModeAhkOption),
    ];

    /// <summary>
    /// The built-in modes. <paramref name="includeAhk"/> keeps the AutoHotkey option,
    /// which is otherwise left out.
    /// </summary>
    public static IReadOnlyList<ChoiceOption> ExecutionModeChoices(bool includeAhk)
    {
        var choices = new List<ChoiceOption>();
        // ExecutionMode builds a new list on every read, with labels read from Strings at that
        // moment, so they follow the current UI language.
        foreach (var option in ExecutionMode)
        {
            // Equals(object, object) compares the stored string by content, so a separately built
            // "ahk" still matches.
            if (includeAhk || !Equals(option.Value, "ahk"))
                choices.Add(option);
        }
        return choices;
    }

    /// <summary>
    /// Every mode the action can be put in: the built-in modes, one entry for every
    /// plugin the catalog offers, and the plugin engines the action is already using,
    /// so a plugin that was removed still has an entry.
    /// </summary>
    public static IReadOnlyList<ChoiceOption> ExecutionModeChoices(bool includeAhk, IBuiltinCatalog catalog, params string?[] currentEngines)
    {
        // The order is built-in modes first, then catalog plugins in catalog order, then plugin
        // engines in use that nothing else offers.
        var choices = new List<ChoiceOption>(ExecutionModeChoices(includeAhk));
        foreach (var plugin in catalog.Plugins)
        {
            // A plugin with an empty key is skipped, since its entry would store no engine.
            // Plugins are not checked against each other, so two plugins with the same key give
            // two entries.
            if (plugin.EngineKey.Length > 0)
                choices.Add(new ChoiceOption(plugin.EngineKey, Bidi.Name(plugin.DisplayName)));
        }
        // A plugin engine in use that no entry offers goes after the offered plugins.
        foreach (var currentEngine in currentEngines)
            if (ScriptEngines.IsPluginKey(currentEngine)
                && !choices.Exists(choice => Equals(choice.Value, currentEngine)))
            {
                // IsPluginKey has just passed for this key, so ExecutionModeOption returns an
                // entry here, never null. The Exists check runs after each add, so a key repeated
                // in currentEngines gets one entry.
                choices.Add(ExecutionModeOption(currentEngine, catalog));
            }
        return choices;
    }

    /// <summary>The choice for an engine key, or the stored value as given when nothing offers it.</summary>
    public static ChoiceOption? ExecutionModeOption(string? engine, IBuiltinCatalog catalog)
    {
        // Built-in modes are matched first and without the includeAhk filter, so a stored "ahk"
        // still gets its label when the chooser leaves it out.
        foreach (var option in ExecutionMode)
        {
            if (Equals(option.Value, engine))
                return option;
        }
        // A key that is neither built-in nor a plugin key gets no choice. ExecutionModeConverter
        // then yields null, and ExecutionModeNameConverter shows the raw key.
        if (!ScriptEngines.IsPluginKey(engine))
            return null;
        // Keys are compared ordinally. The first catalog plugin with the key supplies the label.
        foreach (var plugin in catalog.Plugins)
            if (plugin.EngineKey == engine)
                return new ChoiceOption(engine, Bidi.Name(plugin.DisplayName));
        // A plugin key the catalog no longer offers still gets an entry, marked as unregistered.
        // Its value stays the stored key, so ExecutionModeConverter.ConvertBack writes back the
        // same engine.
        return new ChoiceOption(engine, string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorModePluginUnregisteredFormat, Bidi.Name(engine)));
    }

    /// <summary>The mouse wheel directions, in the order a chooser offers them.</summary>
    public static IReadOnlyList<ChoiceOption> WheelDirections =>
    [
        new(WheelDirection.Up, TriggerDescriber.WheelDirectionName(WheelDirection.Up)),
        new(WheelDirection.Down, TriggerDescriber.WheelDirectionName(WheelDirection.Down)),
        new(WheelDirection.Left, TriggerDescriber.WheelDirectionName(WheelDirection.Left)),
        new(WheelDirection.Right, TriggerDescriber.WheelDirectionName(WheelDirection.Right)),
    ];

    /// <summary>The five buttons a chord can pair with, in the order a chooser offers them.</summary>
    public static IReadOnlyList<ChoiceOption> ChordButtons =>
    [
        new(MouseButton.Left, TriggerDescriber.ButtonName(MouseButton.Left)),
        new(MouseButton.Right, TriggerDescriber.ButtonName(MouseButton.Right)),
        new(MouseButton.Middle, TriggerDescriber.ButtonName(MouseButton.Middle)),
        new(MouseButton.X1, TriggerDescriber.ButtonName(MouseButton.X1)),
        new(MouseButton.X2, TriggerDescriber.ButtonName(MouseButton.X2)),
    ];

    /// <summary>The chord buttons a sequence can begin with: those among the enabled draw buttons.</summary>
    public static IReadOnlyList<ChoiceOption> SequenceButtonChoices(IEnumerable<MouseButton> enabledDrawButtons)
    {
        // Only the five chord buttons can appear, so an enabled KeyboardDrawKey never becomes a
        // sequence start.
        var allowed = new HashSet<MouseButton>(enabledDrawButtons);
        var choices = new List<ChoiceOption>();
        foreach (var choice in ChordButtons)
        {
            // Order follows ChordButtons, whatever order the enabled buttons come in.
            if (choice.Value is MouseButton button && allowed.Contains(button))
                choices.Add(choice);
        }
        // No enabled chord buttons gives an empty list, and SequenceSecondButtonChoices then
        // offers only the "none" entry.
        return choices;
    }

    /// <summary>The second button of a sequence: none, or any chord button.</summary>
    public static IReadOnlyList<ChoiceOption> SequenceSecondButtons =>
        [new ChoiceOption(null, Strings.ActionEditorSequenceSecondNoneOption), .. ChordButtons];

    /// <summary>The second button of a sequence: none, or any button a sequence can begin with.</summary>
    public static IReadOnlyList<ChoiceOption> SequenceSecondButtonChoices(IEnumerable<MouseButton> enabledDrawButtons) =>
        [new ChoiceOption(null, Strings.ActionEditorSequenceSecondNoneOption), .. SequenceButtonChoices(enabledDrawButtons)];

    /// <summary>Whether a chord's other input is a mouse button (false) or a key (true).</summary>
    public static IReadOnlyList<ChoiceOption> ChordInputs =>
    [
        new(false, Strings.ActionEditorChordInputButtonOption),
        new(true, Strings.ActionEditorChordInputKeyOption),
    ];

    /// <summary>When a chord's button must be held by the time the other key is pressed.</summary>
    public static IReadOnlyList<ChoiceOption> ChordOrders =>
    [
        new(ModifierTiming.After, Strings.ActionEditorChordOrderAfterOption),
        new(ModifierTiming.Before, Strings.ActionEditorChordOrderBeforeOption),
        new(ModifierTiming.Either, Strings.ActionEditorChordOrderEitherOption),
    ];

    /// <summary>What happens to a chord's modifiers when its action runs.</summary>
    public static IReadOnlyList<ChoiceOption> ModifierHandling =>
    [
        new(Input.Observer.Config.Core.Model.ModifierHandling.ReleaseAndRestore, Strings.ActionEditorModifierHandlingReleaseOption),
        new(Input.Observer.Config.Core.Model.ModifierHandling.LeaveHeld, Strings.ActionEditorModifierHandlingLeaveOption),
    ];

    /// <summary>The examples of hidden code, in the order they are shown.</summary>
    public static IReadOnlyList<string> HiddenExamples =>
    [
        Strings.ActionEditorHiddenExampleTiming,
        Strings.ActionEditorHiddenExampleRegions,
        Strings.ActionEditorHiddenExampleMode,
        Strings.ActionEditorHiddenExampleConsume,
        Strings.ActionEditorHiddenExampleModifiers,
        Strings.ActionEditorHiddenExampleProfiles,
        Strings.ActionEditorHiddenExampleCode,
    ];
}
