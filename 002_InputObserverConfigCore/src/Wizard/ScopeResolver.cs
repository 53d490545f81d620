namespace Input.Observer.Config.Core.Wizard;

using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Qualifiers;

/// <param name="Outcome">What the run does.</param>
/// <param name="Group">The group the run configures; <see langword="null"/> until one is added.</param>
/// <param name="InsertIndex">Where a new group goes in the document's group list.</param>
public sealed record ScopeDecision(ScopeOutcome Outcome, ApplicationGroupModel? Group, int InsertIndex)
{
    /// <summary>A disabled group that matches the window when no enabled one does.</summary>
    public ApplicationGroupModel? DisabledMatch { get; init; }

    /// <summary>The matching group is disabled, so its entries are inert.</summary>
    public bool GroupDisabled { get; init; }

    /// <summary>The run's kind is switched off on the matching group.</summary>
    public bool KindTurnedOff { get; init; }

    /// <summary>Profiles the matching group is restricted to.</summary>
    public IReadOnlyList<GestureProfileModel> RestrictedToProfiles { get; init; } = [];

    /// <summary>
    /// A group that ignores this window only while it is fullscreen matched it.
    /// </summary>
    public bool IgnoredOnlyWhenFullscreen { get; init; }

    /// <summary>That group.</summary>
    public ApplicationGroupModel? FullscreenIgnoreGroup { get; init; }

    /// <summary>The matched group whose place a new ignore group takes.</summary>
    public ApplicationGroupModel? Replaces { get; init; }

    /// <summary>
    /// An empty list means the group applies under every profile.
    /// </summary>
    public bool IsProfileRestricted => RestrictedToProfiles.Count > 0;

    /// <summary>
    /// AlreadyIgnored and Blocked both stop the run.
    /// </summary>
    public bool CanProceed => Outcome is ScopeOutcome.UseGroup or ScopeOutcome.CreateGroup;
}

/// <summary>
/// Which group a wizard run acts on and where in the configuration.
/// </summary>
public static class ScopeResolver
{
    /// <summary>The group the window belongs to, or <see langword="null"/>.</summary>
    public static ApplicationGroupModel? Resolve(ConfigDocument document, IdentifiedWindow window)
        => InMatchOrder(document).FirstOrDefault(group => MatchesGroup(group, window));

    /// <summary>
    /// Like <see cref="Resolve"/>, but a group that only ignores a window
    /// while it is fullscreen is passed over.
    /// </summary>
    public static ApplicationGroupModel? ResolveWhenNotFullscreen(ConfigDocument document, IdentifiedWindow window)
        => InMatchOrder(document).FirstOrDefault(group
            => (!group.IsIgnored || !group.IgnoreOnlyWhenFullscreen) && MatchesGroup(group, window));

    // Enabled, non-global groups, ignore groups first.
    private static IEnumerable<ApplicationGroupModel> InMatchOrder(ConfigDocument document)
        => document.ApplicationGroups
            .Where(group => group.Enabled && !group.IsGlobal)
            .OrderBy(group => !group.IsIgnored);

    /// <summary>
    /// The first Global group in list order, enabled or not, ignoring or not.
    /// </summary>
    public static ApplicationGroupModel? GlobalGroup(ConfigDocument document)
        => document.ApplicationGroups.FirstOrDefault(group => group.IsGlobal);

    /// <summary>
    /// Whether a window outside the group falls through to the Global group:
    /// the engine's rule, nothing else — whether one happens to exist is the
    /// caller's question, not this one.
    /// </summary>
    public static bool FallsBackToGlobal(ConfigDocument document, ApplicationGroupModel group)
        => !group.IsGlobal && group.BubbleUpToGlobal && !document.General.General.DisableGlobalActionBubbling;

    /// <summary>
    /// The Global group a window outside this group falls through to, or null when bubbling is off,
    /// there is no Global group, or that group ignores windows outright; one that ignores only
    /// while fullscreen still counts.
    /// </summary>
    public static ApplicationGroupModel? BubbleTarget(
        ConfigDocument document, ApplicationGroupModel group)
        => FallsBackToGlobal(document, group) && GlobalGroup(document) is { } global
            && (!global.IsIgnored || global.IgnoreOnlyWhenFullscreen)
                ? global
                : null;

    /// <summary>
    /// Whether a group's qualifiers match a window: under All every rule
    /// must, in any other mode one suffices. No qualifiers is no claim at all.
    /// </summary>
    public static bool MatchesGroup(ApplicationGroupModel group, IdentifiedWindow window)
    {
        // A group with no qualifiers would otherwise pass under All, since All on an empty list is
        // true.
        if (group.Qualifiers.Count == 0)
        {
            return false;
        }

        return group.QualifierMatchMode == QualifierMatchMode.All
            ? group.Qualifiers.All(rule => QualifierMatcher.Matches(rule, window))
            : group.Qualifiers.Any(rule => QualifierMatcher.Matches(rule, window));
    }

    /// <summary>
    /// What a wizard run means here: the group the window already belongs
    /// to, a new group, or none at all — matched only by a group that
    /// ignores the window. Without a program the run targets the Global group.
    /// </summary>
    public static ScopeDecision Decide(ConfigDocument document, WizardKind kind, WizardProgram? program)
    {
        // Ignoring needs a window to name, so an ignore run without a program stops here.
        if (kind == WizardKind.IgnoreProgram)
        {
            return program is null
                ? new ScopeDecision(ScopeOutcome.Blocked, null, 0)
                : DecideIgnore(document, program);
        }

        if (program is null)
        {
            return DecideGlobal(document, kind);
        }

        // A group that only ignores its window while fullscreen is noted,
        // and passed over for the group the run configures.
        var exempting = Resolve(document, program.Window);
        // Resolve tries ignore groups first, so a fullscreen-only ignore group wins here whenever
        // it matches.
        var fullscreenIgnore = exempting is { IsIgnored: true, IgnoreOnlyWhenFullscreen: true }
            ? exempting
            : null;

        // This second lookup skips that group, so the run still finds the group that actually
        // configures the window.
        var group = ResolveWhenNotFullscreen(document, program.Window);
        // An ignore group that ignores at all times leaves nothing to configure.
        if (group is { IsIgnored: true })
        {
            return new ScopeDecision(ScopeOutcome.Blocked, group, 0);
        }

        if (group is null)
        {
            // A new group is appended. A disabled group that would match is reported so the person
            // can turn it on instead of duplicating it.
            return new ScopeDecision(ScopeOutcome.CreateGroup, null, document.ApplicationGroups.Count)
            {
                DisabledMatch = document.ApplicationGroups.FirstOrDefault(
                    g => g is { Enabled: false, IsGlobal: false, IsIgnored: false } && MatchesGroup(g, program.Window)),
                IgnoredOnlyWhenFullscreen = fullscreenIgnore is not null,
                FullscreenIgnoreGroup = fullscreenIgnore
            };
        }

        // InsertIndex is 0 because nothing is inserted.
        return new ScopeDecision(ScopeOutcome.UseGroup, group, 0)
        {
            KindTurnedOff = IsKindTurnedOff(group, kind),
            RestrictedToProfiles = ProfilesOf(document, group),
            IgnoredOnlyWhenFullscreen = fullscreenIgnore is not null,
            FullscreenIgnoreGroup = fullscreenIgnore
        };
    }

    /// <summary>
    /// Runs without a program target the Global group, which is looked up whether enabled or not; a
    /// disabled one is used and flagged.
    /// </summary>
    private static ScopeDecision DecideGlobal(ConfigDocument document, WizardKind kind)
    {
        var group = GlobalGroup(document);
        if (group is null)
        {
            // No Global group yet: one is appended at the end.
            return new ScopeDecision(ScopeOutcome.CreateGroup, null, document.ApplicationGroups.Count);
        }

        // A Global group that ignores only while fullscreen is still usable and reported as such;
        // one that always ignores blocks the run.
        if (group is { IsIgnored: true, IgnoreOnlyWhenFullscreen: false })
        {
            return new ScopeDecision(ScopeOutcome.Blocked, group, 0);
        }

        return new ScopeDecision(ScopeOutcome.UseGroup, group, 0)
        {
            GroupDisabled = !group.Enabled,
            KindTurnedOff = IsKindTurnedOff(group, kind),
            RestrictedToProfiles = ProfilesOf(document, group),
            IgnoredOnlyWhenFullscreen = group.IsIgnored,
            FullscreenIgnoreGroup = group.IsIgnored ? group : null
        };
    }

    /// <summary>
    /// Uses Resolve, not ResolveWhenNotFullscreen, so a fullscreen-only ignore group also counts as
    /// already ignoring.
    /// </summary>
    private static ScopeDecision DecideIgnore(ConfigDocument document, WizardProgram program)
    {
        var group = Resolve(document, program.Window);
        if (group is { IsIgnored: true })
        {
            return new ScopeDecision(ScopeOutcome.AlreadyIgnored, group, 0)
            {
                IgnoredOnlyWhenFullscreen = group.IgnoreOnlyWhenFullscreen
            };
        }

        // A new ignore group takes the place of the group that matched.
        if (group is not null)
        {
            // Inserting at the matched group's index places the ignore group before it. For
            // example, a match at index 3 puts the new group at 3 and the old one moves to 4.
            return new ScopeDecision(ScopeOutcome.CreateGroup, null, document.ApplicationGroups.IndexOf(group))
            {
                Replaces = group
            };
        }

        // No group matches, so the ignore group is appended.
        return new ScopeDecision(ScopeOutcome.CreateGroup, null, document.ApplicationGroups.Count);
    }

    /// <summary>
    /// Only gesture and hotkey runs have a per-group switch; every other kind is never off.
    /// </summary>
    private static bool IsKindTurnedOff(ApplicationGroupModel group, WizardKind kind) => kind switch
    {
        WizardKind.GestureAction => !group.GesturesEnabled,
        WizardKind.HotkeyAction => !group.HotkeysEnabled,
        _ => false
    };

    /// <summary>
    /// Profiles the group is limited to, in document order.
    /// </summary>
    private static IReadOnlyList<GestureProfileModel> ProfilesOf(ConfigDocument document, ApplicationGroupModel group)
    {
        // No ids means no restriction, not a restriction to nothing.
        if (group.ProfileIds.Count == 0)
        {
            return [];
        }

        var profiles = document.GestureProfiles.Where(p => group.ProfileIds.Contains(p.Id)).ToList();
        // When no id resolves to a known profile, the first id stands in as both id and name, so
        // the restriction is still reported rather than dropped.
        return profiles.Count > 0 ? profiles : [new GestureProfileModel { Id = group.ProfileIds[0], Name = group.ProfileIds[0] }];
    }
}
