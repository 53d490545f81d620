/*
 * Loads one document's values into another without swapping the target's objects. Settings
 * sections are copied by writing them to TOML and reading the result into the target's section.
 * Collections are emptied and refilled, and global events and before/after hooks are copied field
 * by field. The autocorrect list is left untouched.
 */
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Model;

public static class ConfigDocumentContent
{
    /// <summary>
    ///     Replaces every setting, collection, and singleton without replacing their owner objects
    ///     or collection instances, so existing bindings stay valid.
    /// </summary>
    public static void ReplaceContents(ConfigDocument target, ConfigDocument content) {
        // Each section is written from the source and read straight into the target's existing
        // object, so values pass through the same codec as a loaded file.
        ConfigTomlCodec.ReadGeneral(ConfigTomlCodec.WriteGeneral(content.General.General), target.General.General);
        ConfigTomlCodec.ReadGestureMatching(ConfigTomlCodec.WriteGestureMatching(content.General.Matching),
            target.General.Matching);
        ConfigTomlCodec.ReadTextExpansion(ConfigTomlCodec.WriteTextExpansion(content.General.TextExpansion),
            target.General.TextExpansion);
        ConfigTomlCodec.ReadHintWindow(ConfigTomlCodec.WriteHintWindow(content.HintWindow), target.HintWindow);
        ConfigTomlCodec.ReadGestureTrail(ConfigTomlCodec.WriteGestureTrail(content.GestureTrail), target.GestureTrail);
        ConfigTomlCodec.ReadDisplayMessage(ConfigTomlCodec.WriteDisplayMessage(content.DisplayMessage),
            target.DisplayMessage);
        ConfigTomlCodec.ReadAutocorrect(ConfigTomlCodec.WriteAutocorrect(content.Autocorrect), target.Autocorrect);

        // The target collections receive the source's item objects themselves, not copies.
        ReplaceAll(target.Gestures, content.Gestures);
        ReplaceAll(target.GestureProfiles, content.GestureProfiles);
        ReplaceAll(target.ApplicationGroups, content.ApplicationGroups);
        ReplaceAll(target.ExclusionZones, content.ExclusionZones);
        ReplaceAll(target.Snippets, content.Snippets);

        // General.WheelThrottle is not read above; its values arrive only through these
        // WheelThrottleMs copies, and only if LinkWheelThrottle was called on the target.
        foreach (GlobalEventKind kind in GlobalEventKinds.All) {
            CopyGlobalEvent(content.GlobalEvent(kind), target.GlobalEvent(kind));
        }

        target.GlobalBefore.Mode = content.GlobalBefore.Mode;
        CopyScript(content.GlobalBefore.Script, target.GlobalBefore.Script);
        target.GlobalAfter.Mode = content.GlobalAfter.Mode;
        CopyScript(content.GlobalAfter.Script, target.GlobalAfter.Script);
    }

    public static void CopyGlobalEvent(GlobalEventModel from, GlobalEventModel to) {
        to.Enabled = from.Enabled;
        to.ConsumeEvent = from.ConsumeEvent;
        to.WheelThrottleMs = from.WheelThrottleMs;
        CopyScript(from.Script, to.Script);
    }

    public static void CopyScript(ActionScriptModel from, ActionScriptModel to) {
        to.CopyFrom(from);
    }

    public static void ReplaceAll<T>(this ICollection<T> target, IEnumerable<T> items) {
        // The items are captured into a list before Clear, so passing the target itself, or a
        // query over it, does not leave it empty.
        List<T> replacement = items.ToList();
        target.Clear();

        foreach (T item in replacement) {
            target.Add(item);
        }
    }
}
