using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Steps;
using System.Text.RegularExpressions;

namespace Input.Observer.Config.Core.Scripts;

/// This function walks every script bearing site in the document, both action scripts and the
/// snippet library, and reports the references that a plugin unload would break. Two kinds of
/// reference count, and they are found differently.
///
/// A whole language under the plugin. Every site whose engine is a plugin key that no loaded
/// plugin declares reports that key.
///
/// A call into the plugin, in a script or an inline steps body. The bodies are matched lexically.
/// A called name is reported unless the loaded catalog knows it, a loaded plugin declares it, or
/// it carries the prefix of a loaded plugin with no declared vocabulary and is capitalised past it.
/// Inside `steps`, a call is found as a function binding, the argument of `call`, or a capitalised
/// name opening a call.
public static partial class PluginReferenceCheck
{
    /// Reports every reference in the document that a plugin unload would break, in document
    /// order. A catalog that has not been rebound reports nothing, because until a rebind nothing
    /// knows what a plugin declares.
    public static IReadOnlyList<PluginReferenceIssue> Find(ConfigDocument document, IBuiltinCatalog catalog)
    {
        // Return early before walking the document, so a catalog that has not been rebound never
        // reports every plugin engine or unknown name as broken.
        if (!catalog.PluginsLoaded)
        {
            return Array.Empty<PluginReferenceIssue>();
        }

        // Issues come out in the same order as the sites. Within one site, names follow the order
        // in which they are first called.
        return RunnableScripts(document)
            .SelectMany(
                site => Problems(site.Script, catalog),
                (site, problem) => new PluginReferenceIssue(site.Scope, site.Group, site.Target, site.Event, problem.Name, problem.EngineOwner))
            .ToList();
    }

    /// Reports the references into one plugin grouped by the document members that hold them, in
    /// document order, for a removal prompt. Only the named plugin's own engine key and prefixed
    /// names are reported.
    public static IReadOnlyList<PluginReferenceIssue> DependentsOf(ConfigDocument document, PluginInfo plugin)
        => RunnableScripts(document)
            .SelectMany(
                site => Uses(site.Script, plugin),
                (site, use) => new PluginReferenceIssue(site.Scope, site.Group, site.Target, site.Event, use.Name, use.EngineOwner))
            .ToList();

    /// Every script bearing site of the document, with its scope and identity.
    private static IEnumerable<(ActionScriptModel Script, PluginReferenceScope Scope, string Group, string Target, GlobalEventKind? Event)> RunnableScripts(ConfigDocument document)
    {
        foreach (var group in document.ApplicationGroups)
        {
            foreach (var action in group.Actions)
            {
                yield return (action.Script, PluginReferenceScope.Action, group.Name, action.Name, null);
            }

            // A Before or After block counts only in Explicit mode. In any other mode its stored
            // script is not reported, even when it holds text.
            if (group.Before.Mode == BeforeAfterMode.Explicit)
            {
                yield return (group.Before.Script, PluginReferenceScope.GroupBefore, group.Name, string.Empty, null);
            }

            if (group.After.Mode == BeforeAfterMode.Explicit)
            {
                yield return (group.After.Script, PluginReferenceScope.GroupAfter, group.Name, string.Empty, null);
            }
        }

        if (document.GlobalBefore.Mode == BeforeAfterMode.Explicit)
        {
            yield return (document.GlobalBefore.Script, PluginReferenceScope.GlobalBefore, string.Empty, string.Empty, null);
        }

        if (document.GlobalAfter.Mode == BeforeAfterMode.Explicit)
        {
            yield return (document.GlobalAfter.Script, PluginReferenceScope.GlobalAfter, string.Empty, string.Empty, null);
        }

        // Disabled global events are skipped.
        foreach (var global in document.GlobalEvents.Where(e => e.Enabled))
        {
            yield return (global.Script, PluginReferenceScope.GlobalEvent, string.Empty, string.Empty, global.Kind);
        }

        // Snippets come last. Their name goes in the Group slot, and Target stays empty.
        foreach (var snippet in document.Snippets)
        {
            yield return (snippet.Script, PluginReferenceScope.Snippet, snippet.Name, string.Empty, null);
        }
    }

    /// The (name, engine key) dependencies that one plugin contributes to one script, deduplicated
    /// by name within the site, scoped to one plugin's engine key and prefixed names. Yields
    /// nothing for a site the plugin does not own.
    private static IEnumerable<(string Name, bool EngineOwner)> Uses(ActionScriptModel script, PluginInfo plugin)
    {
        // An engine match settles the site. The whole script belongs to the plugin, so its calls
        // are not listed one by one as well. An empty EngineKey never matches, so a plugin without
        // an engine cannot claim an empty engine field.
        if (plugin.EngineKey.Length > 0 && string.Equals(script.Engine, plugin.EngineKey, StringComparison.Ordinal))
        {
            yield return (plugin.EngineKey, true);
            yield break;
        }

        // Without a prefix, no called name can be tied to this plugin.
        if (plugin.BuiltinPrefix.Length == 0)
        {
            yield break;
        }

        // Distinct keeps only the first occurrence of each name, so a name called ten times in one
        // site still yields a single issue.
        foreach (var called in CalledNames(script).Distinct(StringComparer.Ordinal))
        {
            if (HasPrefix(called, plugin.BuiltinPrefix))
            {
                yield return (called, false);
            }
        }
    }

    /// Whether a stored engine field is an unregistered plugin key: a plugin engine shaped key that
    /// no loaded plugin declares. Inert before a rebind: a not yet rebound catalog rejects nothing.
    public static bool IsUnregisteredEngine(string engine, IBuiltinCatalog catalog)
        => catalog.PluginsLoaded
            && ScriptEngines.IsPluginKey(engine)
            && !catalog.Plugins.Any(p => string.Equals(p.EngineKey, engine, StringComparison.Ordinal));

    /// The problems one site has against the loaded vocabulary: its declared engine, or else every
    /// called name that neither the catalog nor a loaded plugin knows.
    private static IEnumerable<(string Name, bool EngineOwner)> Problems(ActionScriptModel script, IBuiltinCatalog catalog)
    {
        // An unregistered engine is reported on its own. The body is written for that engine, so
        // its calls are not checked against the loaded vocabulary.
        var engine = script.Engine;
        if (IsUnregisteredEngine(engine, catalog))
        {
            yield return (engine, true);
            yield break;
        }

        foreach (var called in CalledNames(script).Distinct(StringComparer.Ordinal))
        {
            // There are three ways a name is known: the catalog, a prefix-only plugin, or a
            // declared builtin of any loaded plugin. The declared-name test compares ordinally
            // with ==, just as Distinct does.
            if (catalog.Find(called) is not null || BelongsToRegisteredPlugin(called, catalog) ||
                catalog.Plugins.Any(p => p.Builtins.Any(b => b.Name == called)))
            {
                continue;
            }
            yield return (called, false);
        }
    }

    /// <summary>
    /// Only the "script" and "steps" engines are scanned for calls. Any other engine, including a
    /// registered plugin key, yields no names, so it reports nothing past the engine check.
    /// </summary>
    private static IEnumerable<string> CalledNames(ActionScriptModel script) => script.Engine switch
    {
        "script" => ScriptCalls(script.ScriptBody),
        "steps" => StepsCalls(script.StepsBody),
        _ => Enumerable.Empty<string>(),
    };

    /// Whether a called name belongs to a loaded plugin that declares no vocabulary: the name
    /// carries that plugin's prefix followed by a capital letter. Only plugins without declared
    /// builtins are consulted.
    private static bool BelongsToRegisteredPlugin(string name, IBuiltinCatalog catalog)
        => catalog.Plugins.Any(p => p.Builtins.Count == 0 && HasPrefix(name, p.BuiltinPrefix));

    /// <summary>
    /// The prefix must be followed by at least one character, and that character must be an ASCII
    /// capital. With prefix "Ms", "MsClick" matches, while "Msg" and "Ms" do not. An empty prefix
    /// never matches.
    /// </summary>
    private static bool HasPrefix(string name, string prefix)
        => prefix.Length > 0 && name.Length > prefix.Length
            && name.StartsWith(prefix, StringComparison.Ordinal) && char.IsAsciiLetterUpper(name[prefix.Length]);

    /// The identifiers a script calls: identifiers followed, past spaces and tabs, by a call paren,
    /// outside strings and comments, keywords excluded.
    private static IEnumerable<string> ScriptCalls(string body)
    {
        // The scan starts in code state. A string or comment that opens inside the body switches
        // the state, so identifiers inside it are not read as calls.
        var state = ScriptLexicalState.Code;
        for (var i = 0; i < body.Length; i++)
        {
            // A name starts only at the first identifier character of a run, and never on a digit.
            // This keeps a name from matching the tail of a longer identifier or a numeric
            // literal.
            if (state == ScriptLexicalState.Code && ScriptLanguage.IsIdentifierChar(body[i])
                && (i == 0 || !ScriptLanguage.IsIdentifierChar(body[i - 1])) && !char.IsAsciiDigit(body[i]))
            {
                var end = i;
                while (end < body.Length && ScriptLanguage.IsIdentifierChar(body[end]))
                {
                    end++;
                }

                var paren = end;
                // Only spaces and tabs may sit between the name and the paren. A line break there
                // means the name is not counted as a call.
                while (paren < body.Length && body[paren] is ' ' or '\t')
                {
                    paren++;
                }

                var name = body[i..end];
                // Keywords such as a conditional followed by a paren are excluded, so they are not
                // reported as unknown functions.
                if (paren < body.Length && body[paren] == '(' && !ScriptLanguage.Keywords.Contains(name))
                {
                    yield return name;
                }

                // Jump to the last character of the identifier. The loop increment then resumes
                // right after it, so the same run is not scanned again.
                i = end - 1;
                continue;
            }

            // Step returns the index to continue from, which may lie past a whole string or
            // comment. The loop increment then moves one further.
            i = ScriptLexicalScanner.Step(body, i, ref state);
        }
    }

    /// The names a steps body calls: the function selector of a step (`fn = "Name"`, `call = "Name"`)
    /// and any capitalised name that opens a call (`[if "F(x)", ...]`).
    private static IEnumerable<string> StepsCalls(string body)
        => StepsFunctionPattern().Matches(body)
            .Select(m => m.Groups[1].Value)
            .Concat(NestedCallPattern().Matches(body).Select(m => m.Groups[1].Value));

    /// <summary>
    /// Only bare identifiers inside matching single or double quotes are captured. A value with a
    /// dot or a space is not picked up as a selector.
    /// </summary>
    [GeneratedRegex("""\b(?:fn|call)\s*=\s*["']([A-Za-z_][A-Za-z0-9_]*)["']""")]
    private static partial Regex StepsFunctionPattern();

    /// A capitalised name followed by `(`, not preceded by an identifier character or `$`.
    [GeneratedRegex("""(?<![A-Za-z0-9_$])([A-Z][A-Za-z0-9_]*)\s*\(""")]
    private static partial Regex NestedCallPattern();
}
