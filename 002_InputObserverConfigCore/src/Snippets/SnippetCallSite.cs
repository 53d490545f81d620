using System.Text.RegularExpressions;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Snippets;

/// <summary>
/// Where a snippet is called — the location a "Find snippet usages" search
/// reports back (<see cref="SnippetCallerKind"/>).
/// </summary>
public sealed record SnippetCallSite(SnippetCallerKind Kind, string Name, string Scope);

/// <summary>
/// Who calls a snippet, and what a rename rewrites.
///
/// A call is a script naming the snippet as the quoted first argument of one
/// of the two scripting functions, either in the script body or in the steps.
/// </summary>
public static class SnippetCallSites
{
    /// <summary>
    /// Only a literal first argument counts: the name stops at the first quote, backslash or line
    /// break, so a name built at run time or holding an escape is never seen as a call.
    /// </summary>
    private static readonly Regex ScriptCall = new(
        """(?<head>\bSnippet(?:Execute|Get)Script\s*\(\s*")(?<name>[^"\\\r\n]*)(?=")""",
        RegexOptions.CultureInvariant);

    // Steps scripts are TOML: { fn = "SnippetExecuteScript", args = ["name"] },
    // and the first argument is always the name.
    private static readonly Regex StepsCall = new(
        """(?<head>\bfn\s*=\s*"Snippet(?:Execute|Get)Script"[^\[]*?\bargs\s*=\s*\[\s*")(?<name>[^"\\\r\n]*)(?=")""",
        RegexOptions.CultureInvariant);

    /// <summary>Names called by one script.</summary>
    /// <remarks>Text, not a parse: the scan keeps working while the script is
    /// mid-edit.</remarks>
    public static IEnumerable<string> NamesCalledBy(ActionScriptModel script)
    {
        foreach (Match match in ScriptCall.Matches(script.ScriptBody))
        {
            yield return match.Groups["name"].Value;
        }

        foreach (Match match in StepsCall.Matches(script.StepsBody))
        {
            yield return match.Groups["name"].Value;
        }
    }

    /// <summary>
    /// Everywhere a given name is called, once per place it is called from.
    /// </summary>
    public static IReadOnlyList<SnippetCallSite> Find(
        ConfigDocument document,
        string name,
        SnippetModel? except = null)
    {
        // Names are compared ordinally here, so a call written in different case from the snippet
        // is not a usage, though names clash case-insensitively when checked.
        return Callers(document, except)
            .Where(caller => caller.names.Contains(name))
            .Select(caller => caller.site)
            .ToList();
    }

    /// <summary>The count the library lists per snippet.</summary>
    public static IReadOnlyDictionary<string, int> CountByName(ConfigDocument document)
    {
        // Ordinal keys match Find; a snippet nobody calls has no entry, so readers should treat a
        // missing key as zero.
        var counts = new Dictionary<string, int>(StringComparer.Ordinal);
        foreach (var caller in Callers(document, except: null))
        {
            foreach (var name in caller.names)
            {
                // Each caller adds at most one per name, since its names are a set: a script
                // calling "a" three times counts once.
                counts[name] = counts.GetValueOrDefault(name) + 1;
            }
        }

        return counts;
    }

    /// <summary>
    /// Renames one snippet everywhere it is called, touching nothing else:
    /// calls to other names stand as written.
    /// </summary>
    /// <returns>How many script bodies changed, for the rename to report.</returns>
    public static int Rewrite(ConfigDocument document, string oldName, string newName)
    {
        // Counts bodies, not calls: a script whose body and steps both change adds two.
        var touched = 0;
        foreach (var script in Scripts(document))
        {
            var bodyChanged = RewriteText(ScriptCall, script.ScriptBody, oldName, newName);
            // RewriteText hands back the very same instance when nothing changed, so reference
            // equality is the change test and untouched scripts are never reassigned.
            if (!ReferenceEquals(bodyChanged, script.ScriptBody))
            {
                script.ScriptBody = bodyChanged;
                touched++;
            }

            var stepsChanged = RewriteText(StepsCall, script.StepsBody, oldName, newName);
            if (!ReferenceEquals(stepsChanged, script.StepsBody))
            {
                script.StepsBody = stepsChanged;
                touched++;
            }
        }

        return touched;
    }

    private static string RewriteText(Regex pattern, string text, string oldName, string newName)
    {
        var rewritten = pattern.Replace(text, match =>
        {
            // Other names, and calls that merely contain the old name, are returned untouched.
            if (match.Groups["name"].Value != oldName)
            {
                return match.Value;
            }

            // Head first, so the surrounding punctuation the script wrote by
            // hand is kept exactly as it stands.
            var head = match.Groups["head"];
            // The closing quote sits in the lookahead, not the match, so it survives the
            // replacement.
            return head.Value + newName;
        });

        // Returning the input instance on no change is what lets the caller compare by reference.
        return rewritten == text ? text : rewritten;
    }

    /// <summary>
    /// Must walk the same scripts as Callers, or a rename would miss places Find reports; unlike
    /// Callers it also rewrites the renamed snippet's own recursive calls.
    /// </summary>
    private static IEnumerable<ActionScriptModel> Scripts(ConfigDocument document)
    {
        foreach (var group in document.ApplicationGroups)
        {
            foreach (var action in group.Actions)
            {
                yield return action.Script;
            }

            yield return group.Before.Script;
            yield return group.After.Script;
        }

        yield return document.GlobalBefore.Script;
        yield return document.GlobalAfter.Script;
        foreach (var trigger in document.GlobalEvents)
        {
            yield return trigger.Script;
        }

        foreach (var snippet in document.Snippets)
        {
            yield return snippet.Script;
        }
    }

    /// <summary>Every script, and where it lives.</summary>
    private static IEnumerable<(SnippetCallSite site, HashSet<string> names)> Callers(
        ConfigDocument document,
        SnippetModel? except)
    {
        foreach (var group in document.ApplicationGroups)
        {
            foreach (var action in group.Actions)
            {
                yield return Entry(new SnippetCallSite(SnippetCallerKind.Action, action.Name, group.Name), action.Script);
            }

            // Hooks carry the group name and no scope; global hooks carry neither.
            yield return Entry(new SnippetCallSite(SnippetCallerKind.GroupBefore, group.Name, string.Empty), group.Before.Script);
            yield return Entry(new SnippetCallSite(SnippetCallerKind.GroupAfter, group.Name, string.Empty), group.After.Script);
        }

        yield return Entry(new SnippetCallSite(SnippetCallerKind.GlobalBefore, string.Empty, string.Empty), document.GlobalBefore.Script);
        yield return Entry(new SnippetCallSite(SnippetCallerKind.GlobalAfter, string.Empty, string.Empty), document.GlobalAfter.Script);
        foreach (var trigger in document.GlobalEvents)
        {
            yield return Entry(new SnippetCallSite(SnippetCallerKind.GlobalEvent, GlobalEventKinds.IdOf(trigger.Kind), string.Empty), trigger.Script);
        }

        // except lets the caller leave out one snippet, such as the one being renamed or
        // inspected, so its own calls are not listed.
        foreach (var snippet in document.Snippets.Where(s => !ReferenceEquals(s, except)))
        {
            yield return Entry(new SnippetCallSite(SnippetCallerKind.Snippet, snippet.Name, string.Empty), snippet.Script);
        }
    }

    private static (SnippetCallSite site, HashSet<string> names) Entry(SnippetCallSite site, ActionScriptModel script)
    {
        // A set: a script naming the same snippet twice is one calling site.
        return (site, new HashSet<string>(NamesCalledBy(script), StringComparer.Ordinal));
    }
}
