/*
 * Judges a proposed text-expansion pattern against a config document and returns advice sorted by
 * severity. An empty pattern short-circuits with a single blocking finding. Otherwise the
 * pattern-rule check runs first, then every enabled action's expansion triggers are scanned for an
 * exact match and classified by group and profile coverage. Last, a word-likeness or length
 * heuristic is applied.
 */
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Wizard;

/// <summary>
/// One piece of advice about an expansion pattern. <see cref="Blocks"/> is true only for
/// findings of <see cref="ConflictSeverity.Danger"/> severity.
/// </summary>
public sealed record ExpansionFinding(
    ExpansionFindingKind Kind,
    ConflictSeverity Severity,
    ActionModel? Action = null,
    ApplicationGroupModel? Group = null)
{
    public bool Blocks => Severity == ConflictSeverity.Danger;
}

public static class ExpansionAdvisor
{
    /// The prefix field's suggestions.
    public static IReadOnlyList<char> PrefixCandidates { get; } = [';', '\'', '[', ']', ':', '"'];

    /// <summary>
    /// Where the pattern already lives today, ordered worst-first.
    /// <paramref name="targetGroup"/> may be null — then every live use is "in another group".
    /// </summary>
    public static IReadOnlyList<ExpansionFinding> Check(
        ConfigDocument document, ApplicationGroupModel? targetGroup, string pattern)
    {
        var findings = new List<ExpansionFinding>();
        // Early return: an empty pattern yields exactly one finding, and none of the later checks
        // run.
        if (pattern.Length == 0)
        {
            findings.Add(new ExpansionFinding(ExpansionFindingKind.Empty, ConflictSeverity.Danger));
            return findings;
        }

        // An unmatchable pattern is flagged as Danger but scanning continues, so the caller still
        // sees any existing uses too.
        if (!ExpansionPatternRules.Check(pattern, true, true).CanMatch)
        {
            findings.Add(new ExpansionFinding(ExpansionFindingKind.BoundaryCharacter, ConflictSeverity.Danger));
        }

        foreach (var group in document.ApplicationGroups)
        {
            foreach (var action in group.Actions.Where(a => a.Enabled))
            {
                // Ordinal comparison is case-sensitive, so ";ab" and ";AB" do not clash. Any()
                // means an action adds at most one finding even if several of its triggers match.
                if (!action.Triggers.Any(t =>
                        t.Kind == TriggerKind.Expansion
                        && string.Equals(t.Pattern, pattern, StringComparison.Ordinal)))
                {
                    continue;
                }

                // Identity, not value equality: a null target, or any other group instance, puts
                // the match here as Info.
                if (!ReferenceEquals(group, targetGroup))
                {
                    findings.Add(new ExpansionFinding(
                        ExpansionFindingKind.OtherGroup, ConflictSeverity.Info, action, group));
                }
                else if (WizardTriggerCoverage.CoversEveryProfile(action))
                {
                    findings.Add(new ExpansionFinding(
                        ExpansionFindingKind.SameGroup, ConflictSeverity.Danger, action, group));
                }
                else
                {
                    findings.Add(new ExpansionFinding(
                        ExpansionFindingKind.SameGroupSomeProfiles, ConflictSeverity.Warn, action, group));
                }
            }
        }

        // Applies only to non-empty patterns: "btw" or "42" counts as word-like. A single letter
        // such as "a" lands here, so it gets LooksLikeWord rather than TooShort.
        if (pattern.All(char.IsLetterOrDigit))
        {
            findings.Add(new ExpansionFinding(ExpansionFindingKind.LooksLikeWord, ConflictSeverity.Warn));
        }
        else if (pattern.Length == 1)
        {
            findings.Add(new ExpansionFinding(ExpansionFindingKind.TooShort, ConflictSeverity.Warn));
        }

        // Sorts by descending Severity enum value; the sort is stable, so findings of equal
        // severity keep their scan order.
        return findings.OrderByDescending(f => f.Severity).ToList();
    }
}
