/*
 * Builds localized text that describes plugin reference issues: where an issue sits, a capped
 * multi-line list of issues, and a sentence naming the plugin being referenced. Dependent places
 * the location from Where and the referenced name into one template. Lines accepts any per-issue
 * describer, such as Dependent, and joins the results into one block.
 */
namespace Input.Observer.UI.Plugins
{
    using System.Globalization;
    using Input.Observer.Config.Core.GlobalEvents;
    using Input.Observer.Config.Core.Localization;
    using Input.Observer.Config.Core.Model;
    using Input.Observer.Config.Core.Scripts;
    using Input.Observer.UI.Resources;

    internal static class PluginReferenceText
    {
        /// <summary>
        /// Chooses a format by scope and wraps owner and item names in Bidi.Name. A GlobalEvent
        /// issue with no Event value is formatted with an empty title, and any scope not listed
        /// here falls through to the snippet format.
        /// </summary>
        public static string Where(PluginReferenceIssue issue, IGlobalEventTextProvider events)
        {
            return issue.Scope switch
            {
                PluginReferenceScope.Action => string.Format(CultureInfo.CurrentCulture, Strings.PluginReferenceActionFormat, Bidi.Name(issue.Owner), Bidi.Name(issue.Item)),
                PluginReferenceScope.GroupBefore => string.Format(CultureInfo.CurrentCulture, Strings.PluginReferenceGroupBeforeFormat, Bidi.Name(issue.Owner)),
                PluginReferenceScope.GroupAfter => string.Format(CultureInfo.CurrentCulture, Strings.PluginReferenceGroupAfterFormat, Bidi.Name(issue.Owner)),
                PluginReferenceScope.GlobalBefore => Strings.PluginReferenceGlobalBefore,
                PluginReferenceScope.GlobalAfter => Strings.PluginReferenceGlobalAfter,
                PluginReferenceScope.GlobalEvent =>
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.PluginReferenceGlobalEventFormat,
                        issue.Event is { } kind ? events.Title(kind) : string.Empty),
                _ => string.Format(CultureInfo.CurrentCulture, Strings.PluginReferenceSnippetFormat, Bidi.Name(issue.Owner)),
            };
        }

        public static string Lines(
            IReadOnlyList<PluginReferenceIssue> issues,
            Func<PluginReferenceIssue, string> describe,
            int maxLines = 10)
        {
            // With 13 issues and the default maxLines of 10, the first 10 are described and one
            // extra line reports the remaining 3. With 10 or fewer, no extra line is added, and an
            // empty list yields an empty string.
            List<string> lines = issues.Take(maxLines).Select(describe).ToList();
            if (issues.Count > maxLines)
            {
                lines.Add(string.Format(CultureInfo.CurrentCulture, Strings.PluginReferenceMoreFormat, issues.Count - maxLines));
            }

            return string.Join(Environment.NewLine, lines);
        }

        public static string Dependent(PluginReferenceIssue issue, IGlobalEventTextProvider events)
        {
            // IsEngine picks the engine wording over the built-in wording, and both templates
            // receive the same two arguments.
            string template = issue.IsEngine
                ? Strings.PluginsDependentEngineFormat
                : Strings.PluginsDependentBuiltinFormat;
            return string.Format(
                CultureInfo.CurrentCulture,
                template,
                Where(issue, events),
                Bidi.Name(issue.Reference));
        }
    }
}
