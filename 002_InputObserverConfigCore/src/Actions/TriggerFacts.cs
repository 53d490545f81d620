/*
 * Picks, by trigger kind, which facts a trigger's detail row and advanced-tags row show, adding a
 * fact only when its setting calls for it. Kinds no case matches get an empty list.
 */
using System.Collections.Generic;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Actions;

/// <summary>Which words the detail and advanced rows show for a trigger's settings.</summary>
public static class TriggerFacts
{
    /// <summary>
    /// Gesture and wheel triggers with no button set report that any draw button works; every
    /// hotkey reports its mode; other kinds report nothing.
    /// </summary>
    public static IReadOnlyList<TriggerFact> Detail(TriggerModel trigger)
    {
        var facts = new List<TriggerFact>();
        switch (trigger.Kind)
        {
            case TriggerKind.Gesture or TriggerKind.Wheel:
                if (trigger.Button == null)
                    facts.Add(TriggerFact.AnyDrawButton);
                break;
            case TriggerKind.Hotkey:
                facts.Add(TriggerFact.HotkeyMode);
                break;
        }
        return facts;
    }

    public static IReadOnlyList<TriggerFact> AdvancedTags(TriggerModel trigger)
    {
        var facts = new List<TriggerFact>();
        switch (trigger.Kind)
        {
            case TriggerKind.Gesture:
                // Timing is tagged only when no modifier is set: a timing other than Either with
                // Ctrl held adds nothing here.
                if (trigger.Timing != ModifierTiming.Either && trigger.Modifiers == ModifierKey.None)
                    facts.Add(TriggerFact.Timing);
                if (trigger.RegionCells.Count > 0)
                    facts.Add(TriggerFact.RegionCells);
                if (trigger.HasKeyboardModifiers && trigger.ModifierHandling == ModifierHandling.LeaveHeld)
                    facts.Add(TriggerFact.ModifiersHeld);
                break;
            case TriggerKind.Hotkey:
                // Swallowing the final key counts only for an unregistered hotkey, even if
                // ConsumeFinalKey is set on a registered one.
                if (trigger.HotkeyMode == HotkeyMode.Unregistered && trigger.ConsumeFinalKey)
                    facts.Add(TriggerFact.SwallowsKey);
                // Hotkeys tag held modifiers without the HasKeyboardModifiers check the other
                // kinds make.
                if (trigger.ModifierHandling == ModifierHandling.LeaveHeld)
                    facts.Add(TriggerFact.ModifiersHeld);
                break;
            case TriggerKind.Wheel or TriggerKind.Chord or TriggerKind.MouseSequence:
                if (trigger.HasKeyboardModifiers && trigger.ModifierHandling == ModifierHandling.LeaveHeld)
                    facts.Add(TriggerFact.ModifiersHeld);
                break;
        }
        return facts;
    }
}
