using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.Config.Core.Wizard;

namespace Input.Observer.Config.Core.Conflicts;

public static class GestureCollisionDetector
{
    /// <summary>
    /// <paramref name="onlyDrawn"/>: <c>null</c> szuka kolizji dla wszystkich gestów dokumentu
    /// (pętla zbiorcza); podany gest — wyłącznie dla niego.
    /// </summary>
    public static IReadOnlyList<GestureCollision> Detect(
        ConfigDocument document, ApplicationGroupModel group, GestureDefinitionModel? onlyDrawn = null)
    {
        var collisions = new List<GestureCollision>();
        // A disabled or ignored group, or one with gestures off, fires no gestures, so it yields
        // no collisions.
        if (!group.Enabled || group.IsIgnored || !group.GesturesEnabled) return collisions;

        var matching = document.General.Matching;
        int precision = (int)matching.Precision;
        // Dziedziczenie jak w runtime: gesty grupy "*" są dodawane do kandydatów grupy.
        var global = ScopeResolver.BubbleTarget(document, group);

        // Kandydaci: gesty wyzwalaczy tej grupy i jej grupy "*".
        var ids = new List<string>();
        CollectGestureIds(group, ids);
        // Ids already gathered from the group are skipped, so the group's candidates come before
        // "*" candidates in tie-breaking.
        if (global is not null) CollectGestureIds(global, ids);
        var candidates = new List<(GestureDefinitionModel Gesture, List<IReadOnlyList<double>> Margins)>();
        foreach (string id in ids)
        {
            var gesture = document.Gestures.FirstOrDefault(g => g.Id == id);
            // Gestures that are unknown or have no patterns cannot be recognised and are left out
            // of the candidates.
            if (gesture?.PointPatterns is { } patterns && patterns.Count > 0)
            {
                candidates.Add((gesture, patterns.Select(p =>
                    GestureMathScoring.Margins(p, precision)).ToList()));
            }
        }

        // With no candidates, nothing can be caught, so the probe loop is skipped.
        if (candidates.Count == 0) return collisions;

        // Sondy: każdy wzorzec każdego rysowanego gestu.
        IEnumerable<GestureDefinitionModel> drawns = onlyDrawn is null ? document.Gestures : new[] { onlyDrawn };
        foreach (var drawn in drawns)
        foreach (var pattern in drawn.PointPatterns)
        {
            var probeMargins = GestureMathScoring.Margins(pattern, precision);
            // A pattern yielding no margins cannot be scored and is skipped.
            if (probeMargins.Count == 0) continue;
            GestureDefinitionModel? winner = BestCandidate(candidates, probeMargins, matching);
            // A probe caught by its own gesture is not a collision; both reference and Id are
            // checked so a copy with the same Id still counts as itself.
            if (winner is null || ReferenceEquals(winner, drawn) || winner.Id == drawn.Id) continue;
            // One collision per drawn/caught pair, even when several patterns of the drawn gesture
            // hit the same winner.
            if (collisions.Any(c => ReferenceEquals(c.Drawn, drawn) && ReferenceEquals(c.Caught, winner))) continue;

            (ActionModel Action, ApplicationGroupModel Group)? action = ResolvePlainAction(document, group, global, winner.Id);
            // A caught gesture whose only actions need modifiers, a region cell-less trigger, or a
            // disabled "*" group reports nothing.
            if (action is { } a)
                collisions.Add(new GestureCollision(drawn, winner, a.Action, a.Group));
        }
        return collisions;
    }

    /// <summary>Id gestów z wyzwalaczy Gest akcji grupy, bez powtórzeń.</summary>
    private static void CollectGestureIds(ApplicationGroupModel group, List<string> ids)
    {
        foreach (var trigger in group.Actions.SelectMany(a => a.Triggers))
        {
            if (trigger.Kind == TriggerKind.Gesture && !ids.Contains(trigger.GestureId))
                ids.Add(trigger.GestureId);
        }
    }

    /// <summary>
    /// Najlepszy kandydat dla marginesów sondy: wynik gestu to średnia wariantów (tylko dla
    /// <c>AverageVariants</c>, inaczej maks.); liczy się tylko wynik &gt; 0 i nie niższy od progu; remis — pierwszy
    /// w kolejności kandydatów (deterministyczny).
    /// </summary>
    private static GestureDefinitionModel? BestCandidate(
        List<(GestureDefinitionModel Gesture, List<IReadOnlyList<double>> Margins)> candidates,
        IReadOnlyList<double> probeMargins,
        GestureMatchSettings matching)
    {
        GestureDefinitionModel? winner = null;
        double winnerScore = 0d;

        foreach (var candidate in candidates)
        {
            IEnumerable<double> scores = candidate.Margins.Select(v =>
                GestureMathScoring.ScoreMargins(probeMargins, v));
            double score = matching.VariantScoring == VariantScoringMode.AverageVariants
                ? scores.Average()
                : scores.Max();
            // A zero or negative score never wins, even when the threshold is zero or below.
            if (score <= 0) continue;
            if (score < matching.MatchThreshold) continue;
            // Strict greater-than keeps the earlier candidate on a tie, so own-group gestures beat
            // "*" gestures at an equal score.
            if (winner is null || score > winnerScore)
            {
                winner = candidate.Gesture;
                winnerScore = score;
            }
        }
        return winner;
    }

    /// <summary>
    /// Akcja, którą odpaliłby ten gest (bez modyfikatorów): najpierw z własnej grupy, potem z "*" (o ile jest
    /// włączona i ma włączone gesty). null gdy żadna akcja gestem nie pasuje.
    /// </summary>
    private static (ActionModel Action, ApplicationGroupModel Group)? ResolvePlainAction(
        ConfigDocument document, ApplicationGroupModel group, ApplicationGroupModel? global, string gestureId)
    {
        // The group's own action shadows a "*" action for the same gesture.
        if (PlainAction(group, gestureId) is { } own) return (own, group);
        if (global is not null && global.Enabled && global.GesturesEnabled &&
            PlainAction(global, gestureId) is { } fromGlobal)
            return (fromGlobal, global);
        return null;
    }

    private static ActionModel? PlainAction(ApplicationGroupModel group, string gestureId)
    {
        ActionModel? empty = null, any = null;
        SpecificityKey bestKey = default;
        foreach (var action in group.Actions)
        foreach (var trigger in action.Triggers)
        {
            // With a region layout enabled, a trigger without cells can never fire, so it is not
            // treated as a match.
            if (!action.Enabled || trigger.Kind != TriggerKind.Gesture ||
                trigger.GestureId != gestureId || trigger.Modifiers != 0 ||
                (group.RegionLayout.Enabled && trigger.RegionCells.Count == 0))
                continue;
            // The first trigger with no button and no profiles is preferred outright over the most
            // specific one.
            if (empty is null && trigger.Button is null && action.ProfileIds.Count == 0) empty = action;
            var key = Specificity.Of(group, action, trigger);
            // Lower specificity key wins; on equal keys the first action found stays.
            if (any is null || key.CompareTo(bestKey) < 0)
            {
                any = action;
                bestKey = key;
            }
        }
        return empty ?? any;
    }
}
