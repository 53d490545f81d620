/*
 * Covers the gestures page, the training flow and the scoring helpers behind them. Page tests
 * resolve the view model from the core container, select a fixture gesture through Reveal, and
 * check what reaches the store's document. Scoring tests call the static helpers directly with
 * small point paths built by Path. One test swaps in a fixed scoring double so that variant
 * combining can be checked with exact numbers. The fixture decides which gestures are in use by
 * actions, and the delete and conflict tests depend on that.
 */
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Model;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class GesturesTests
{
    private static ServiceProvider Services() => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();

    /// <summary>
    /// Turns (X, Y) pairs into gesture points in the given order, so the stroke runs in that order.
    /// </summary>
    private static IReadOnlyList<GesturePoint> Path(params (int X, int Y)[] points) =>
        points.Select(p => new GesturePoint(p.X, p.Y)).ToArray();

    private static GesturesPageViewModel Page(ServiceProvider services, string selectId)
    {
        var page = services.GetRequiredService<GesturesPageViewModel>();
        // Reveal selects by id; the assert makes a missing fixture id fail here rather than in a
        // later check.
        page.Reveal(selectId);
        Assert.Equal(selectId, page.SelectedGesture?.Id);
        return page;
    }

    [Fact]
    public void RenamingAGestureWritesTheNewNameToTheDocument()
    {
        using var services = Services();
        var page = Page(services, FixtureConfig.GestureZigZag);

        // Padding is trimmed on commit, and the name box then shows the trimmed text.
        page.NameText = "  Lightning  ";
        page.CommitNameCommand.Execute(null);

        var store = services.GetRequiredService<IConfigStore>();
        Assert.Equal("Lightning", store.Document.Gestures.Single(g => g.Id == FixtureConfig.GestureZigZag).Name);
        Assert.Equal("Lightning", page.NameText);
    }

    [Fact]
    public void ABlankNameIsRefusedAndTheBoxReverts()
    {
        using var services = Services();
        var page = Page(services, FixtureConfig.GestureCheck);
        page.NameEmptyMessage = "empty";

        page.NameText = "   ";
        // The error appears as soon as a whitespace-only name is typed, before any commit, and
        // uses the message assigned above.
        Assert.Equal("empty", page.NameError);
        page.CommitNameCommand.Execute(null);

        // Committing the blank name changes nothing, and the box goes back to the stored name.
        Assert.Equal("Check mark", page.SelectedGesture!.Name);
        Assert.Equal("Check mark", page.NameText);
    }

    [Fact]
    public void DeletingAGestureAnActionUsesIsRefused()
    {
        using var services = Services();
        var store = services.GetRequiredService<IConfigStore>();
        var page = Page(services, FixtureConfig.GestureCircle);

        Assert.True(page.IsDeleteBlocked);
        Assert.NotEmpty(page.UsedBy);
        Assert.False(page.DeleteGestureCommand.CanExecute(null));
        // Run despite CanExecute being false, to show that the command itself does not remove a
        // gesture in use.
        page.DeleteGestureCommand.Execute(null);

        Assert.Contains(store.Document.Gestures, g => g.Id == FixtureConfig.GestureCircle);
    }

    [Fact]
    public void TwoActionsTyingOnAGestureAreMarkedAsConflictsInUsedBy()
    {
        using var services = Services();
        // "Close tab" and "Close tab (legacy)" draw the check mark in the same Chrome scope.
        var page = Page(services, FixtureConfig.GestureCheck);

        Assert.Equal(2, page.UsedBy.Count);
        Assert.All(page.UsedBy, u => Assert.Equal(TriggerIssueKind.GestureSameScope, u.Conflict?.Kind));
    }

    [Fact]
    public void DeletingAnUnusedGestureRemovesItAndSelectsANeighbour()
    {
        using var services = Services();
        var store = services.GetRequiredService<IConfigStore>();
        var page = Page(services, FixtureConfig.GestureZigZag);
        Assert.False(page.IsDeleteBlocked);

        // After the delete, the selection moves to another gesture and the deleted gesture's card
        // leaves the visible list.
        page.DeleteGestureCommand.Execute(null);

        Assert.DoesNotContain(store.Document.Gestures, g => g.Id == FixtureConfig.GestureZigZag);
        Assert.NotNull(page.SelectedGesture);
        Assert.DoesNotContain(page.VisibleCards, c => c.Gesture.Id == FixtureConfig.GestureZigZag);
    }

    [Fact]
    public void ATestStrokeCloseToTheGestureMatchesAndAFarOneDoesNot()
    {
        using var services = Services();
        var page = Page(services, FixtureConfig.GestureSwipeRight);

        // A left-to-right stroke whose height wobbles by only a few pixels, close to a rightward
        // swipe.
        page.SetTestStroke(Path((0, 5), (40, 6), (80, 4), (120, 7)));
        Assert.True(page.IsTestMatch);
        Assert.NotEqual(string.Empty, page.VerdictText);

        page.SetTestStroke(Path((0, 120), (2, 80), (0, 40), (3, 0)));
        Assert.False(page.IsTestMatch);
        // The stroke is an upward swipe, so the lead names the gesture that beats the selected one.
        Assert.Equal(GestureLeadKind.Beaten, page.TestLead?.Kind);
        Assert.Equal("Swipe up", page.TestLead?.OtherName);
    }

    [Fact]
    public void ATapIsNotATestStroke()
    {
        using var services = Services();
        var page = Page(services, FixtureConfig.GestureSwipeRight);

        // Two points about two pixels apart count as a tap, so no stroke is kept and no score is
        // computed.
        page.SetTestStroke(Path((10, 10), (12, 11)));

        Assert.False(page.HasTestStroke);
        Assert.Null(page.TestScore);
    }

    [Fact]
    public void FilteringByUnusedShowsOnlyGesturesNoActionDraws()
    {
        using var services = Services();
        var page = services.GetRequiredService<GesturesPageViewModel>();

        page.Filter = GestureFilter.Unused;

        Assert.NotEmpty(page.VisibleCards);
        Assert.All(page.VisibleCards, c => Assert.True(c.IsUnused));
        // Revealing a used gesture while the Unused filter hides it resets the filter to All, so
        // the gesture can be selected.
        page.Reveal(FixtureConfig.GestureCircle);
        Assert.Equal(GestureFilter.All, page.Filter);
        Assert.Equal(FixtureConfig.GestureCircle, page.SelectedGesture?.Id);
    }

    [Fact]
    public void ATrainingStrokeSavedAsANewGestureEntersTheDocument()
    {
        using var services = Services();
        var store = services.GetRequiredService<IConfigStore>();
        var training = services.GetRequiredService<TrainingViewModel>();
        GestureDefinitionModel? saved = null;
        training.GestureSaved += (_, g) => saved = g;
        training.NewGestureName = "New gesture";
        // Blocked on synchronously because this test method is not async.
        training.StartAsync().GetAwaiter().GetResult();

        // Three points form a two-segment peak, which is saved below under its own name instead of
        // NewGestureName.
        training.SubmitStroke(Path((0, 0), (60, 60), (120, 0)));
        Assert.True(training.HasResult);
        training.NewName = "Roof";
        training.SaveAsNewCommand.Execute(null);

        Assert.NotNull(saved);
        var gesture = Assert.Single(store.Document.Gestures, g => g.Name == "Roof");
        Assert.Single(gesture.PointPatterns);
        // Saving as a new gesture clears the pending result.
        Assert.False(training.HasResult);
    }

    [Theory]
    [InlineData(VariantScoringMode.BestVariant, 90)]
    [InlineData(VariantScoringMode.AverageVariants, 60)]
    public void AGesturesScoreIsItsBestOrItsAverageVariant(VariantScoringMode mode, double expected)
    {
        var gesture = new GestureDefinitionModel { Name = "g" };
        gesture.PointPatterns.Add(Path((0, 0), (1, 1)));
        gesture.PointPatterns.Add(Path((0, 0), (2, 2)));
        // Scores by pattern alone: the variant whose second point has X 1 scores 90 and the other
        // scores 30, so the best is 90 and the average is (90 + 30) / 2 = 60.
        var scoring = new FixedScoring(p => p[1].X == 1 ? 90 : 30);

        Assert.Equal(expected, TrainingRanking.Score(gesture, Path((0, 0), (5, 5)), mode, scoring));
    }

    [Fact]
    public void ScoringIsAHundredForTheSameDirectionsAndZeroForOppositeOnes()
    {
        var right = Path((0, 0), (30, 0), (60, 0), (90, 0), (120, 0));
        var left = Path((120, 0), (90, 0), (60, 0), (30, 0), (0, 0));

        // The same path scores 100 and the reversed path scores 0, both checked to six decimal
        // places.
        Assert.Equal(100, GestureMathScoring.Score(right, right, 16), 6);
        Assert.Equal(0, GestureMathScoring.Score(right, left, 16), 6);
        // A pattern with too few points to resample scores nothing.
        Assert.Equal(0, GestureMathScoring.Score(right, Path((5, 5)), 16));
    }

    [Fact]
    public void ThinningKeepsTheEndsAndCapsThePointCount()
    {
        var stroke = Enumerable.Range(0, 1000).Select(i => new GesturePoint(i, i)).ToArray();

        // Cutting 1000 points to 10 keeps the first and last points exactly; when the cap is not
        // below the count, the same array instance comes back.
        var thinned = TrainingRanking.Thin(stroke, 10);

        Assert.Equal(10, thinned.Count);
        Assert.Equal(stroke[0], thinned[0]);
        Assert.Equal(stroke[^1], thinned[^1]);
        Assert.Same(stroke, TrainingRanking.Thin(stroke, 1000));
    }

    [Fact]
    public void TheAveragedPatternHasAtLeastTheMinimumSamplesAndIgnoresEmptyVariants()
    {
        // The empty variant is skipped, leaving one two-point pattern that is brought up to
        // MinimumSampleCount points; if only empty variants are given, there is nothing to average
        // and the result is null.
        var average = GestureSmoothing.AveragePattern([Path((0, 0), (100, 0)), []]);

        Assert.NotNull(average);
        Assert.Equal(GestureSmoothing.MinimumSampleCount, average.Count);
        Assert.Null(GestureSmoothing.AveragePattern([[]]));
    }

    [Theory]
    [InlineData(90, 80, GestureLeadKind.Clear, 10)]
    [InlineData(82, 78.5, GestureLeadKind.Close, 3.5)]
    [InlineData(70, 85, GestureLeadKind.Beaten, 15)]
    // Nothing would be handed over: the target on top under the threshold, or a rival on top
    // under it.
    [InlineData(70, 60, null, 0)]
    [InlineData(60, 70, null, 0)]
    public void TheLeadComparesTheTargetWithItsBestRival(double target, double rival, GestureLeadKind? kind, double margin)
    {
        // With a threshold of 75, the margin is the score gap: 90 − 80 = 10 is clear, 82 − 78.5 =
        // 3.5 is close, and 85 − 70 = 15 is beaten.
        var lead = GestureLead.From("t", [("t", "Target", target), ("r", "Rival", rival)], 75);

        Assert.Equal(kind, lead?.Kind);
        if (lead is not null)
        {
            Assert.Equal(margin, lead.Margin, 6);
            Assert.Equal("Rival", lead.OtherName);
        }
    }

    /// <summary>
    /// Ignores the stroke and scores each pattern with the given function.
    /// </summary>
    private sealed class FixedScoring(Func<IReadOnlyList<GesturePoint>, double> byPattern) : IGestureScoringService
    {
        public double Score(IReadOnlyList<GesturePoint> stroke, IReadOnlyList<GesturePoint> pattern) => byPattern(pattern);
    }
}
