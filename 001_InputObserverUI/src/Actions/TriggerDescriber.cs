/*
 * Turns a configured trigger into the localized text the Actions list shows. That text is a
 * one-line summary per trigger kind, a detail line and advanced tags built from the facts
 * TriggerFacts reports, qualifier strings, and keycaps that carry a short and a full caption.
 * Summary hands each kind to a private helper, while Detail and AdvancedTags both map every fact
 * through FactText. Keycaps and Qualifiers share ModifierNames and the button helpers, and
 * gesture, key and plugin names pass through Bidi.Name before they are placed into format strings.
 * The only state is the plugin event directory, which is read to resolve plugin event display
 * names.
 */
using System.Globalization;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Actions;

/// <summary>
/// Describes a configured trigger for the Actions list: the WPF
/// implementation of the core's <see cref="ITriggerDescriber"/> contract,
/// supplying the shared fact semantics with localized text and
/// the native key display names.
/// </summary>
internal sealed class TriggerDescriber : ITriggerDescriber
{
    /// <summary>
    /// Read-only lookup used only by PluginEventSummary to turn stored source and event identifiers
    /// into display names.
    /// </summary>
    private readonly PluginEventDirectory _pluginEvents;

    public TriggerDescriber(PluginEventDirectory pluginEvents)
    {
        _pluginEvents = pluginEvents;
    }

    /// <summary>
    /// Each kind falls back to its own placeholder text. A gesture id that matches no gesture, or a
    /// gesture with a null name, gives the no-gesture text, and a hotkey whose FormatCombo result
    /// is empty gives the no-hotkey text. Any kind not listed uses Pattern, and an empty Pattern
    /// gives the no-pattern text.
    /// </summary>
    public string Summary(TriggerModel trigger, ConfigDocument document)
    {
        return trigger.Kind switch
        {
            TriggerKind.Gesture => document.Gestures
                .FirstOrDefault(g => g.Id == trigger.GestureId)?.Name is { } gestureName
                ? Bidi.Name(gestureName)
                : Strings.ActionEditorDescNoGesture,
            TriggerKind.Hotkey => FormatCombo(trigger.Modifiers, trigger.VirtualKey) is { Length: > 0 } combo
                ? Bidi.Name(combo)
                : Strings.ActionEditorDescNoHotkey,
            TriggerKind.Wheel => WheelSummary(trigger, document),
            TriggerKind.Chord => ChordSummary(trigger),
            TriggerKind.MouseSequence => SequenceSummary(trigger),
            TriggerKind.PluginEvent => PluginEventSummary(trigger),
            _ => trigger.Pattern.Length > 0 ? Bidi.Name(trigger.Pattern) : Strings.ActionEditorDescNoPattern,
        };
    }

    /// <summary>
    /// Summary for the PluginEvent kind: the event and its source, by their
    /// display names where the plugin directory knows them.
    /// </summary>
    private string PluginEventSummary(TriggerModel trigger)
    {
        // Both identifiers are required, so if either is empty the placeholder is returned before
        // the directory is consulted.
        if (trigger.PluginEventSource.Length == 0 || trigger.PluginEventName.Length == 0)
        {
            return Strings.ActionEditorDescNoPluginEvent;
        }

        // If the source is unknown, both names fall back to the raw identifiers, because the event
        // is only looked up inside a source that was found.
        var source = _pluginEvents.FindSource(trigger.PluginEventSource);
        var sourceName = source?.DisplayName is { Length: > 0 } sourceDisplayName
            ? sourceDisplayName
            : trigger.PluginEventSource;
        // An event with a null or empty display name also shows its stored identifier.
        var eventName = source?.Find(trigger.PluginEventName)?.DisplayName is { Length: > 0 } eventDisplayName
            ? eventDisplayName
            : trigger.PluginEventName;
        // The event name is the first format argument and the source name is the second.
        return string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorPluginEventSummaryFormat, Bidi.Name(eventName), Bidi.Name(sourceName));
    }

    /// <summary>
    /// Summary for the Sequence kind. Double tap (the same button twice) or
    /// one button followed by another. Untyped, the second button
    /// defaults to the first, a single tap.
    /// </summary>
    private static string SequenceSummary(TriggerModel trigger)
    {
        var first = ButtonName(trigger.SequenceFirstButton);
        // A null second button means nothing was chosen, which is shown as a single tap of the
        // first button.
        if (trigger.SequenceSecondButton is not { } second)
        {
            return string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorSequenceSingleTapSummaryFormat, first);
        }

        // The same button twice, for example Left then Left, uses the double-tap format, which
        // takes only one name.
        if (second == trigger.SequenceFirstButton)
        {
            return string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorSequenceDoubleTapSummaryFormat, first);
        }

        return string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorSequenceSummaryFormat, first, ButtonName(second));
    }

    private static string ChordSummary(TriggerModel trigger)
    {
        // A null Button means any draw button may start the chord, so the generic any-button text
        // is used.
        var drawButton = trigger.Button is { } button ? ButtonName(button) : Strings.ActionEditorChordAnyDrawButton;
        if (trigger.IsKeyChord)
        {
            // A ChordKey of zero means no key has been picked yet, so the format without a key
            // name is used.
            return trigger.ChordKey == 0
                ? string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorKeyChordNoKeySummaryFormat, drawButton)
                : string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.ActionEditorKeyChordSummaryFormat,
                    drawButton,
                    Bidi.Name(KeyDisplayNames.GetLocalizedKeyName((int)trigger.ChordKey)));
        }

        // Before and Either each have their own format, and After or any other value shares the
        // After format.
        var format = trigger.Timing switch
        {
            ModifierTiming.Before => Strings.ActionEditorChordSummaryBeforeFormat,
            ModifierTiming.Either => Strings.ActionEditorChordSummaryEitherFormat,
            _ => Strings.ActionEditorChordSummaryAfterFormat,
        };
        return string.Format(CultureInfo.CurrentCulture, format, drawButton, ButtonName(trigger.ChordButton));
    }

    private static string WheelSummary(TriggerModel trigger, ConfigDocument document)
    {
        var direction = WheelDirectionName(trigger.WheelDirection);
        // Without a gesture id, the wheel trigger is described by its direction alone.
        if (trigger.GestureId.Length == 0)
        {
            return direction;
        }

        // If the id matches no gesture, or the gesture's name is null, the raw id is shown as the
        // shape name.
        var shape = document.Gestures.FirstOrDefault(g => g.Id == trigger.GestureId)?.Name ?? trigger.GestureId;
        return string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorWheelShapeSummaryFormat, direction, Bidi.Name(shape));
    }

    /// <summary>Full name of a wheel direction, shared by the wheel card's header and its picker tooltip.</summary>
    public static string WheelDirectionName(WheelDirection direction) => direction switch
    {
        WheelDirection.Down => Strings.ActionEditorWheelDownOption,
        WheelDirection.Left => Strings.ActionEditorWheelLeftOption,
        WheelDirection.Right => Strings.ActionEditorWheelRightOption,
        _ => Strings.ActionEditorWheelUpOption,
    };

    /// <summary>
    /// The facts keep the order TriggerFacts.Detail gives them and are joined with the localized
    /// separator. An empty fact list yields an empty string.
    /// </summary>
    public string Detail(TriggerModel trigger, ConfigDocument document)
    {
        return string.Join(Strings.ActionEditorDescSeparator, TriggerFacts.Detail(trigger).Select(fact => FactText(fact, trigger)));
    }

    /// <summary>
    /// The less common qualifiers set on a trigger, the "Advanced" chip: a
    /// chord's timing, a hotkey's registered mode, or the region cells a
    /// wheel shape must stay confined to.
    /// </summary>
    public IReadOnlyList<string> AdvancedTags(TriggerModel trigger) =>
        TriggerFacts.AdvancedTags(trigger).Select(fact => FactText(fact, trigger)).ToArray();

    /// <summary>
    /// Maps one fact to its text. HotkeyMode shows the unregistered option for every mode other
    /// than Registered, RegionCells shows only how many cells there are, and an unrecognized fact
    /// becomes an empty string.
    /// </summary>
    private static string FactText(TriggerFact fact, TriggerModel trigger) => fact switch
    {
        TriggerFact.AnyDrawButton => Strings.ActionEditorButtonAnyOption,
        TriggerFact.HotkeyMode => trigger.HotkeyMode == HotkeyMode.Registered
            ? Strings.ActionEditorModeRegisteredOption
            : Strings.ActionEditorModeUnregisteredOption,
        TriggerFact.Timing => string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorTagTimingFormat, TimingName(trigger.Timing)),
        TriggerFact.RegionCells => string.Format(CultureInfo.CurrentCulture, Strings.ActionEditorTagRegionCellsFormat, trigger.RegionCells.Count),
        TriggerFact.ModifiersHeld => Strings.ActionEditorTagModifiersHeld,
        TriggerFact.SwallowsKey => Strings.ActionEditorTagSwallowsKey,
        _ => string.Empty,
    };

    /// <summary>
    /// The qualifiers of a gesture, wheel, chord or sequence trigger: its
    /// modifier names (for a gesture with their timing), then the button of
    /// a gesture or wheel trigger. Other kinds carry none.
    /// </summary>
    public IReadOnlyList<string> Qualifiers(TriggerModel trigger)
    {
        var qualifiers = new List<string>();
        // Hotkey, plugin event and pattern kinds have no qualifiers, so they get an empty list.
        if (trigger.Kind is not (TriggerKind.Gesture or TriggerKind.Wheel or TriggerKind.Chord or TriggerKind.MouseSequence))
        {
            return qualifiers;
        }

        if (trigger.Modifiers != ModifierKey.None)
        {
            var modifiers = string.Join("+", ModifierNames(trigger.Modifiers).Select(m => m.FullName));
            // Modifier timing is added only for gestures whose timing is not Either. For example,
            // a Ctrl+Shift gesture with Before becomes the joined modifiers, the separator, then
            // the Before name, while wheel, chord and sequence triggers show the modifiers alone.
            qualifiers.Add(
                trigger.Kind != TriggerKind.Gesture || trigger.Timing == ModifierTiming.Either
                    ? modifiers
                    : modifiers + Strings.ActionEditorDescSeparator + TimingName(trigger.Timing));
        }

        // Chord and sequence summaries already name their buttons, so only gesture and wheel
        // triggers add the button as a qualifier.
        if (trigger.Kind is not (TriggerKind.Chord or TriggerKind.MouseSequence) && trigger.Button is { } button)
        {
            qualifiers.Add(ButtonName(button));
        }

        return qualifiers;
    }

    /// <summary>
    /// Keycaps for a trigger. For a draw-button chord the two buttons in the
    /// order set by the timing, then any keyboard modifiers; for a key chord
    /// the button, its keyboard modifiers and then the chord key; for a
    /// hotkey its modifiers and key.
    /// </summary>
    public IReadOnlyList<TriggerKeycap> Keycaps(TriggerModel trigger)
    {
        // Gesture, wheel and sequence triggers show every set modifier flag, mouse-button
        // modifiers included.
        switch (trigger.Kind)
        {
            case TriggerKind.Gesture:
            case TriggerKind.Wheel:
            case TriggerKind.MouseSequence:
                return ModifierNames(trigger.Modifiers);
            case TriggerKind.Chord:
            {
                var button = trigger.Button is { } mouseButton
                    ? ButtonKeycap(mouseButton)
                    : new TriggerKeycap(Strings.ActionEditorChordAnyDrawButton, Strings.ActionEditorButtonAnyOption);
                if (trigger.IsKeyChord)
                {
                    // Only the keyboard modifiers (Ctrl, Shift, Alt, Win) are shown here.
                    var captions = new List<TriggerKeycap> { button };
                    // Masking with the four keyboard flags drops any mouse-button modifier flags.
                    captions.AddRange(ModifierNames(trigger.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win)));
                    if (trigger.ChordKey != 0)
                    {
                        var key = KeyDisplayNames.GetLocalizedKeyName((int)trigger.ChordKey);
                        captions.Add(new TriggerKeycap(key, key));
                    }

                    return captions;
                }

                var chordButton = ButtonKeycap(trigger.ChordButton);
                // With Before timing the chord button comes first. For example, Button Right with
                // ChordButton Left gives [Left, Right]; with any other timing the result is
                // [Right, Left].
                return
                [
                    .. trigger.Timing == ModifierTiming.Before ? new[] { chordButton, button } : new[] { button, chordButton },
                    .. ModifierNames(trigger.Modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win)),
                ];
            }
            case TriggerKind.Hotkey:
            {
                // The same check Summary uses: a key of zero or a key that cannot be formatted
                // yields no keycaps, not a bare modifier list.
                if (FormatCombo(trigger.Modifiers, trigger.VirtualKey).Length == 0)
                {
                    return [];
                }

                var key = KeyDisplayNames.GetLocalizedKeyName((int)trigger.VirtualKey);
                return [.. ModifierNames(trigger.Modifiers), new TriggerKeycap(key, key)];
            }
            default:
                return [];
        }
    }

    /// <summary>
    /// Captions follow a fixed order: Ctrl, Shift, Alt, Win, then Left, Middle, Right, X1, X2,
    /// whatever order the flags were set in. Keyboard captions use one label for both the short and
    /// full text, while mouse captions pair a short label with a full one. For example, Ctrl with
    /// MouseLeft gives [Ctrl, mouse-left short and full].
    /// </summary>
    private static TriggerKeycap[] ModifierNames(ModifierKey modifiers)
    {
        var names = new List<TriggerKeycap>();
        if (modifiers.HasFlag(ModifierKey.Ctrl))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerCtrlLabel, Strings.ModifierPickerCtrlLabel));
        }

        if (modifiers.HasFlag(ModifierKey.Shift))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerShiftLabel, Strings.ModifierPickerShiftLabel));
        }

        if (modifiers.HasFlag(ModifierKey.Alt))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerAltLabel, Strings.ModifierPickerAltLabel));
        }

        if (modifiers.HasFlag(ModifierKey.Win))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerWinLabel, Strings.ModifierPickerWinLabel));
        }

        if (modifiers.HasFlag(ModifierKey.MouseLeft))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerMouseLeftShort, Strings.ModifierPickerMouseLeftLabel));
        }

        if (modifiers.HasFlag(ModifierKey.MouseMiddle))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerMouseMiddleShort, Strings.ModifierPickerMouseMiddleLabel));
        }

        if (modifiers.HasFlag(ModifierKey.MouseRight))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerMouseRightShort, Strings.ModifierPickerMouseRightLabel));
        }

        if (modifiers.HasFlag(ModifierKey.MouseX1))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerMouseX1Short, Strings.ModifierPickerMouseX1Label));
        }

        if (modifiers.HasFlag(ModifierKey.MouseX2))
        {
            names.Add(new TriggerKeycap(Strings.ModifierPickerMouseX2Short, Strings.ModifierPickerMouseX2Label));
        }

        return names.ToArray();
    }

    /// <summary>
    /// Returns an empty string when the virtual key is zero or cannot be turned into a key token
    /// (any key is allowed). Otherwise it returns the display text KeyComboCapture builds from the
    /// modifiers and key.
    /// </summary>
    private static string FormatCombo(ModifierKey modifiers, uint virtualKey)
    {
        return virtualKey == 0 || !KeyComboGrammar.TryFormatKeyToken((int)virtualKey, out var keyName, allowAnyKey: true)
            ? string.Empty
            : KeyComboCapture.BuildDisplayText(modifiers, (int)virtualKey);
    }

    /// <summary>
    /// MouseButton.Key, and any value not listed, uses the draw-source key caption for both the
    /// short and the full text.
    /// </summary>
    private static TriggerKeycap ButtonKeycap(MouseButton button) => button switch
    {
        MouseButton.Left => new TriggerKeycap(Strings.ModifierPickerMouseLeftShort, ButtonName(button)),
        MouseButton.Right => new TriggerKeycap(Strings.ModifierPickerMouseRightShort, ButtonName(button)),
        MouseButton.Middle => new TriggerKeycap(Strings.ModifierPickerMouseMiddleShort, ButtonName(button)),
        MouseButton.X1 => new TriggerKeycap(Strings.ModifierPickerMouseX1Short, ButtonName(button)),
        MouseButton.X2 => new TriggerKeycap(Strings.ModifierPickerMouseX2Short, ButtonName(button)),
        _ => new TriggerKeycap(Strings.DrawSourceKeyOption, Strings.DrawSourceKeyOption),
    };

    /// <summary>Localized name of a mouse button (the shared presentation of a draw button).</summary>
    public static string ButtonName(MouseButton button) => button switch
    {
        MouseButton.Left => Strings.GeneralPageDrawButtonLeftOption,
        MouseButton.Right => Strings.GeneralPageDrawButtonRightOption,
        MouseButton.Middle => Strings.GeneralPageDrawButtonMiddleOption,
        MouseButton.X1 => Strings.GeneralPageDrawButtonSideButton1Option,
        MouseButton.Key => Strings.DrawSourceKeyOption,
        _ => Strings.GeneralPageDrawButtonSideButton2Option,
    };

    /// <summary>
    /// Either, and any value not listed, maps to the Either option text.
    /// </summary>
    private static string TimingName(ModifierTiming timing) => timing switch
    {
        ModifierTiming.Before => Strings.ActionEditorTimingBeforeOption,
        ModifierTiming.After => Strings.ActionEditorTimingAfterOption,
        _ => Strings.ActionEditorTimingEitherOption,
    };
}
