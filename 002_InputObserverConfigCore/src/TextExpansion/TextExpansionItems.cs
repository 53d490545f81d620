using System.Linq;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.TextExpansion;

/// <summary>
/// Recognizes the <i>text expansion</i> actions the editor understands.
///
/// An action is one only when it is all of:
/// <list type="bullet">
/// <item>triggered by exactly one <see cref="TriggerKind.Expansion"/> snippet,</item>
/// <item>assigned to no profile,</item>
/// <item>scripted in the default, <c>steps</c>, <c>script</c> or <c>ahk</c> engine,</item>
/// <item>and carries no non-blank PluginBody for any OS.</item>
/// </list>
/// Any other action stays in the generic Actions editor.
/// </summary>
public static class TextExpansionItems
{
    public static bool IsItem(ActionModel action)
    {
        // One Expansion trigger and no profiles; a profile-bound or multi-trigger action stays
        // generic even when its body would be recognized.
        if (action.Triggers.Count != 1 || action.Triggers[0].Kind != TriggerKind.Expansion
            || action.ProfileIds.Count > 0)
            return false;
        // An action with no plugin bodies passes, since All is true on an empty collection. A body
        // holding only whitespace also counts as absent.
        return action.Script.Engine is "" or "steps" or "script" or "ahk"
            && action.Script.PluginBodies.Values.All(string.IsNullOrWhiteSpace);
    }

    /// <summary>
    /// Items only shadow Comments, never Note — when Note holds prose but Comments does
    /// not, move Note across.
    /// </summary>
    public static void MoveNoteToComments(ActionModel action)
    {
        // The cheap length checks run before IsItem. Existing Comments are never overwritten, and
        // an empty Note does nothing.
        if (action.Note.Length > 0 && action.Comments.Length == 0 && IsItem(action))
        {
            // Copy before clearing, so the prose is never lost between the two assignments.
            action.Comments = action.Note;
            action.Note = string.Empty;
        }
    }

    /// <summary>
    /// What the item's one step is — the recognized expansion's type, otherwise
    /// Script or AutoHotkey by engine. Anything else reads as Steps.
    /// </summary>
    public static ExpansionType TypeOf(ActionModel action)
    {
        // A recognized steps body reports its own type. An unrecognized steps body falls through
        // to Steps below.
        if (TryGetSpec(action, out var spec))
            return spec.Type;
        // The default engine "" also reads as Steps, because only "script" and "ahk" map
        // elsewhere.
        return action.Script.Engine switch
        {
            "script" => ExpansionType.Script,
            "ahk" => ExpansionType.AutoHotkey,
            _ => ExpansionType.Steps,
        };
    }

    /// <summary>
    /// The action's single text expansion, recognized by <see cref="ExpansionCompiler"/>;
    /// false when the action is not in the steps engine or its body is not recognized.
    /// </summary>
    public static bool TryGetSpec(ActionModel action,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out ExpansionSpec? spec)
    {
        // Only a steps-engine body is recognized as an expansion.
        spec = action.Script.Engine == "steps"
            ? ExpansionCompiler.Recognize(action.Script.StepsBody) : null;
        // On true, spec is non-null, which matches the NotNullWhen contract callers rely on.
        return spec != null;
    }
}
