namespace Input.Observer.Config.Core.Wizard;

using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

/// <summary>
/// "große Geste auswählen": préremplit la création depuis la bibliothèque.
/// Recommande d'abord une composition libre (zéro cible d'entrée a auquel le
/// profil apprend le même geste est un faux message neutre) et ne présente
/// qu'une libre déjà partagée dans la cible avec avertissement, jamais comme
/// recommandée.
/// </summary>
public static class GestureAdvisor
{
    public const int RequiredExamples = 3;

    /// <summary>
    /// Options par libre: used by = plus haute source du geste en
    /// profil General ou Application active; shared with = plus haute source
    /// sous la cible. Une action `group` ne colore que sa propre
    /// source: elle n'affecte ni shared with du General, ni rien d'autre.
    /// </summary>
    public static IReadOnlyList<GestureOption> Options(
        ConfigDocument document,
        ApplicationGroupModel? targetGroup)
    {
        // With no target profile there is no bubble scope, so SharedWith stays null for every
        // gesture.
        var global = targetGroup is null ? null : ScopeResolver.BubbleTarget(document, targetGroup);
        return [.. document.Gestures.Select(gesture =>
        {
            // Materialised once because it is read twice: for the covering user and, failing that,
            // for the fallback action.
            var groupUsers = PlainUsers(targetGroup, gesture.Id).ToList();
            // Avant orphelin, une action ne bleuit qu'avec un déclencheur
            // complet (profils non couverts → compteur). Sinon rôle ordinaire
            // et ouverture normale: signaler ici bloquerait une réécriture
            // volontaire du même geste.
            var usedBy = groupUsers.FirstOrDefault(
                u => WizardTriggerCoverage.CoversEveryStroke(document, targetGroup!, u.Action, u.Trigger)).Action;
            // The last field keeps a non-covering user only when no covering one exists, so an
            // option never carries both.
            return new GestureOption(
                gesture,
                UsedBy: usedBy,
                SharedWith: PlainUsers(global, gesture.Id).FirstOrDefault().Action,
                OverridesGlobal: usedBy is null ? groupUsers.FirstOrDefault().Action : null);
        })];
    }

    /// <summary>
    /// Recommandation initiale: première composition sans action ni
    /// avertissement, dans l'ordre de la bibliothèque (d&#233;faut: Nord de B,
    /// D, C en second à W1e). <see langword="null"/> si toutes en ont: on
    /// recommande alors la libre de plus haute N/A.
    /// </summary>
    public static GestureOption? FirstFree(IReadOnlyList<GestureOption> options)
        => options.FirstOrDefault(o => o is { UsedBy: null, SharedWith: null });

    /// <summary>
    /// La libre la plus ressemblante aux exemples (ligne « Semblable à » de la
    /// W2, composition Formule B). <see langword="null"/> dès qu'aucun motif
    /// n'approche: la ligne est alors absente. Aucun avertissement <c>08</c> §6
    /// ne la déclenche: c'est une consultation, pas le gesture-topbar.
    /// </summary>
    public static SimilarGesture? MostSimilar(
        ConfigDocument document,
        IGestureScoringService scoring,
        IReadOnlyList<IReadOnlyList<GesturePoint>> examples)
    {
        // Max over an empty sequence throws, so no examples means no suggestion rather than a
        // failure.
        if (examples.Count == 0)
        {
            return null;
        }

        SimilarGesture? best = null;
        foreach (var gesture in document.Gestures)
        {
            // A gesture with no patterns cannot be scored and would also make the inner Max throw.
            if (gesture.PointPatterns.Count == 0)
            {
                continue;
            }

            // A gesture scores by its best example-to-pattern pair, so one close example is enough
            // to rank it.
            var score = examples.Max(example => gesture.PointPatterns.Max(pattern => scoring.Score(example, pattern)));
            // Strict comparison keeps the earliest gesture in library order on a tie.
            if (best is null || score > best.Score)
            {
                best = new SimilarGesture(gesture, score);
            }
        }

        // The best candidate is still dropped when it falls below the match threshold, so the line
        // only appears for a real match.
        return best is not null && best.Score >= document.General.Matching.MatchThreshold ? best : null;
    }

    /// <summary>
    /// Incohérence entre exemples (ligne « Les exemples ne se ressemblent pas »,
    /// card <c>08</c> §6 first-shape): un exemple sous le seuil par rapport au
    /// premier. Un seul exemple n'est pas une incohérence.
    /// </summary>
    public static bool AreInconsistent(
        ConfigDocument document,
        IGestureScoringService scoring,
        IReadOnlyList<IReadOnlyList<GesturePoint>> examples)
        => examples.Skip(1)
            .Any(example => scoring.Score(example, examples[0]) < document.General.Matching.MatchThreshold);

    /// <summary>Action et déclencheur du binding plain du geste à la portée donnée.</summary>
    private static IEnumerable<(ActionModel Action, TriggerModel Trigger)> PlainUsers(
        ApplicationGroupModel? group,
        string gestureId)
    {
        // A null scope has no users; this is how a missing bubble target yields no SharedWith.
        if (group is null)
        {
            yield break;
        }

        foreach (var action in group.Actions.Where(a => a.Enabled))
        {
            // Only plain bindings count: no modifiers, and region cells required when the
            // profile's region layout is on.
            foreach (var trigger in action.Triggers.Where(t =>
                t.Kind == TriggerKind.Gesture &&
                t.GestureId == gestureId &&
                t.Modifiers == 0 &&
                (!group.RegionLayout.Enabled || t.RegionCells.Count > 0)))
            {
                yield return (action, trigger);
            }
        }
    }
}
