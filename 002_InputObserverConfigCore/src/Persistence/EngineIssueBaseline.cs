using System.Linq;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Model;
using System.Collections.Generic;

namespace Input.Observer.Config.Core.Persistence;

/// <summary>
/// The issues the engine reported for the settings as it loaded. An engine
/// issue IS a repair the engine performed on the model, not an observation
/// about it — the engine keeps running on those repaired entries. The
/// baseline is only ever as good as the <see cref="ConfigIssueReport"/>
/// behind it — a truncated report can miss a repair, and the rule is unchanged.
/// </summary>
public sealed class EngineIssueBaseline(ConfigIssueReport report, ConfigDocument? described)
{
    /// <summary>No engine issues — a context built without a settings snapshot carries this.</summary>
    public static EngineIssueBaseline Empty { get; } = new(ConfigIssueReport.Empty, null);

    private readonly ConfigIssueReport _report = report;
    /// <summary>
    /// Only issues whose subject could be found in the described document are eligible to be struck
    /// later; null lookups stay out.
    /// </summary>
    private readonly HashSet<ConfigIssue> _subjectPresent = described == null
        ? []
        : [.. report.Repairs.Concat(report.Advisories).Where(issue => SubjectExists(issue, described) == true)];

    /// <summary>
    /// The engine's report with every issue whose subject no longer exists
    /// struck. Tie advisories are derived from the document fresh each call,
    /// so a baseline's stale copies never merge.
    /// </summary>
    public ConfigIssueReport Current(ConfigDocument document)
    {
        // Tie advisories from the engine are dropped and rebuilt from the current document
        // instead.
        var advisories = _report.Advisories
            .Where(issue => !EngineTieAdvisories.IsTieCode(issue.Code) && Keep(issue, document))
            .Concat(EngineTieAdvisories.Detect(document))
            .ToList();
        return new ConfigIssueReport(
            _report.Repairs.Where(issue => Keep(issue, document)).ToList(), advisories, _report.Truncated);
    }

    private bool Keep(ConfigIssue issue, ConfigDocument document)
    {
        // An issue whose subject was missing or unnamed at load is never struck.
        if (!_subjectPresent.Contains(issue))
        {
            // Not present when the snapshot was published — nothing to strike.
            return true;
        }

        // Only a definite false strikes; an unresolvable subject (null) keeps the issue.
        return SubjectExists(issue, document) != false;
    }

    /// <summary>
    /// Whether the issue's subject still exists; null when the issue names no
    /// subject its section can be looked up by.
    /// </summary>
    private static bool? SubjectExists(ConfigIssue issue, ConfigDocument document)
    {
        // An empty group id skips the lookup, and the group cases below then fall through to null.
        var group = issue.GroupId.Length == 0
            ? null
            : document.ApplicationGroups.FirstOrDefault(g => g.Id == issue.GroupId);
        switch (issue.Section)
        {
            case ConfigIssueSection.AppGroup:
            case ConfigIssueSection.ExclusionZone:
                if (issue.GroupId.Length > 0)
                {
                    return group != null;
                }
                break;
            case ConfigIssueSection.Action:
                if (issue.GroupId.Length > 0)
                {
                    // An action issue with no item id refers to its whole group, so the group's
                    // presence alone decides.
                    return group != null
                        && (issue.ItemId.Length == 0 || group.Actions.Any(a => a.Id == issue.ItemId));
                }
                break;
            case ConfigIssueSection.Gesture:
                if (issue.ItemId.Length > 0)
                {
                    return document.Gestures.Any(g => g.Id == issue.ItemId);
                }
                break;
            case ConfigIssueSection.Profile:
                if (issue.ItemId.Length > 0)
                {
                    return document.GestureProfiles.Any(p => p.Id == issue.ItemId);
                }
                break;
            case ConfigIssueSection.Snippet:
                if (issue.ItemId.Length > 0)
                {
                    return document.Snippets.Any(s => s.Id == issue.ItemId);
                }
                break;
        }

        return null;
    }
}
