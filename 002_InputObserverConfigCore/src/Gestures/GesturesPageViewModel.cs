using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Snippets;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// The Gestures page: the library with its filter and search, the selected gesture's name, variants
/// and users, deleting (refused while an action uses the gesture), and a test stroke scored against
/// the selected gesture with its verdict and lead.
/// </summary>
public sealed partial class GesturesPageViewModel : ObservableObject
{
    private readonly IConfigStore _store;
    private readonly IGestureScoringService _scoring;

    public GesturesPageViewModel(IConfigStore store, AppShellState shellState, IGestureScoringService scoring)
    {
        _store = store;
        _scoring = scoring;
        ShellState = shellState;
        // The page is rebuilt per navigation, so the library follows adds and removes made while
        // it shows (the trainer's saves included).
        Document.Gestures.CollectionChanged += OnGesturesChanged;
        RebuildCards();
        SelectedCard = VisibleCards.FirstOrDefault();
    }

    public AppShellState ShellState { get; }

    public ConfigDocument Document => _store.Document;

    /// <summary>Every gesture as a card, in document order.</summary>
    public ObservableCollection<GestureCard> Cards { get; } = [];

    /// <summary>The cards the filter and the search keep.</summary>
    public ObservableCollection<GestureCard> VisibleCards { get; } = [];

    [ObservableProperty]
    public partial GestureFilter Filter { get; set; }

    [ObservableProperty]
    public partial string SearchText { get; set; } = string.Empty;

    /// <summary>True when gestures exist but the filter or search keeps none.</summary>
    public bool HasNoMatches => Cards.Count > 0 && VisibleCards.Count == 0;

    partial void OnFilterChanged(GestureFilter value) => RefreshVisible();

    partial void OnSearchTextChanged(string value) => RefreshVisible();

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(DuplicateGestureCommand))]
    public partial GestureCard? SelectedCard { get; set; }

    /// <summary>The selected gesture, or null while nothing is selected.</summary>
    public GestureDefinitionModel? SelectedGesture => SelectedCard?.Gesture;

    public bool HasSelection => SelectedCard is not null;

    /// <summary>The name box; committed by <see cref="CommitNameCommand"/>.</summary>
    [ObservableProperty]
    public partial string NameText { get; set; } = string.Empty;

    /// <summary>The problem with the name box's text; empty when it can be committed.</summary>
    [ObservableProperty]
    public partial string NameError { get; set; } = string.Empty;

    partial void OnNameTextChanged(string value) =>
        NameError = SelectedGesture is not null && value.Trim().Length == 0 ? NameEmptyMessage : string.Empty;

    /// <summary>The actions that draw this gesture, one row per action.</summary>
    public ObservableCollection<GestureUsage> UsedBy { get; } = [];

    public bool IsUsed => UsedBy.Count > 0;

    /// <summary>A gesture an action uses is never deleted.</summary>
    public bool IsDeleteBlocked => IsUsed;

    /// <summary>The selected gesture's drawn variants.</summary>
    public ObservableCollection<IReadOnlyList<GesturePoint>> Examples { get; } = [];

    public bool HasExamples => Examples.Count > 0;

    /// <summary>The outline the selected gesture's variants average to; null without variants.</summary>
    public IReadOnlyList<GesturePoint>? AveragePattern => SelectedCard?.AveragePattern;

    partial void OnSelectedCardChanged(GestureCard? value)
    {
        NameText = value?.Gesture.Name ?? string.Empty;
        NameError = string.Empty;
        RefreshSelectionDetails();
        // A test stroke belongs to the gesture it was drawn for.
        ClearTest();
        OnPropertyChanged(nameof(SelectedGesture));
        OnPropertyChanged(nameof(HasSelection));
        OnPropertyChanged(nameof(AveragePattern));
        DeleteGestureCommand.NotifyCanExecuteChanged();
    }

    #region Names and texts set by the view

    /// <summary>The duplicate's name, {0} the original name.</summary>
    [ObservableProperty]
    public partial string CopyNameFormat { get; set; } = "{0}";

    [ObservableProperty]
    public partial string NameEmptyMessage { get; set; } = string.Empty;

    /// <summary>A card's variant count, {0} the count.</summary>
    [ObservableProperty]
    public partial CountPhrase VariantsPhrase { get; set; } = CountPhrase.Empty;

    [ObservableProperty]
    public partial string NoVariantsText { get; set; } = string.Empty;

    [ObservableProperty]
    public partial string UnusedText { get; set; } = string.Empty;

    /// <summary>A card's user count, {0} the count.</summary>
    [ObservableProperty]
    public partial CountPhrase UsedByPhrase { get; set; } = CountPhrase.Empty;

    /// <summary>A test score under the match threshold: {0} the score, {1} the match threshold.</summary>
    [ObservableProperty]
    public partial string VerdictLowFormat { get; set; } = "{0} {1}";

    /// <summary>A test score at or over the suggest threshold: {0} the score, {1} the match threshold.</summary>
    [ObservableProperty]
    public partial string VerdictMatchFormat { get; set; } = "{0} {1}";

    /// <summary>
    /// A match under the suggest threshold, worth keeping as a variant: {0} the score, {1} the
    /// match threshold.
    /// </summary>
    [ObservableProperty]
    public partial string VerdictKeepFormat { get; set; } = "{0} {1}";

    /// <summary>The verdict for a gesture with no variants to score against.</summary>
    [ObservableProperty]
    public partial string VerdictNoExamplesText { get; set; } = string.Empty;

    [ObservableProperty]
    public partial GestureLeadPhrases LeadPhrases { get; set; } = GestureLeadPhrases.Empty;

    partial void OnVariantsPhraseChanged(CountPhrase value) => RefreshSummaries();

    partial void OnNoVariantsTextChanged(string value) => RefreshSummaries();

    partial void OnUnusedTextChanged(string value) => RefreshSummaries();

    partial void OnUsedByPhraseChanged(CountPhrase value) => RefreshSummaries();

    partial void OnVerdictLowFormatChanged(string value) => OnPropertyChanged(nameof(VerdictText));

    partial void OnVerdictMatchFormatChanged(string value) => OnPropertyChanged(nameof(VerdictText));

    partial void OnVerdictKeepFormatChanged(string value) => OnPropertyChanged(nameof(VerdictText));

    partial void OnVerdictNoExamplesTextChanged(string value) => OnPropertyChanged(nameof(VerdictText));

    partial void OnLeadPhrasesChanged(GestureLeadPhrases value) => OnPropertyChanged(nameof(LeadText));

    #endregion

    #region Library

    private void OnGesturesChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        var selected = SelectedGesture;
        RebuildCards();
        // The selection survives a rebuild when its gesture is still listed.
        SelectedCard = VisibleCards.FirstOrDefault(c => c.Gesture == selected) ?? SelectedCard;
    }

    private void RebuildCards()
    {
        var byGesture = Cards.ToDictionary(c => c.Gesture);
        Cards.Clear();
        foreach (var gesture in Document.Gestures)
            Cards.Add(byGesture.GetValueOrDefault(gesture) ?? new GestureCard(gesture));
        RefreshSummaries();
    }

    /// <summary>Recomputes every card's outline, unused flag and summary line.</summary>
    private void RefreshSummaries()
    {
        foreach (var card in Cards)
        {
            var variants = card.Gesture.PointPatterns.Count;
            var users = FindUsages(card.Gesture).Count;
            card.IsUnused = users == 0;
            card.AveragePattern = GestureSmoothing.AveragePattern(card.Gesture.PointPatterns.ToList());
            var variantsText = variants == 0 ? NoVariantsText : VariantsPhrase.Format(variants);
            var usersText = users == 0 ? UnusedText : UsedByPhrase.Format(users);
            card.Summary = string.Join(" · ", new[] { variantsText, usersText }.Where(t => t.Length > 0));
        }

        RefreshVisible();
    }

    private void RefreshVisible()
    {
        var query = SearchText.Trim();
        var compare = CultureInfo.CurrentCulture.CompareInfo;
        var next = Cards.Where(c => Filter switch
            {
                GestureFilter.Bound => !c.IsUnused,
                GestureFilter.Unused => c.IsUnused,
                _ => true,
            })
            .Where(c => query.Length == 0
                || compare.IndexOf(c.Gesture.Name, query, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0)
            .ToList();
        if (!next.SequenceEqual(VisibleCards))
        {
            VisibleCards.Clear();
            foreach (var card in next)
                VisibleCards.Add(card);
        }

        OnPropertyChanged(nameof(HasNoMatches));
    }

    /// <summary>
    /// Shows a gesture in the library - clearing a filter or search that hides it - and selects
    /// it. The trainer calls this after saving.
    /// </summary>
    public void Reveal(GestureDefinitionModel gesture)
    {
        RebuildCards();
        if (Cards.FirstOrDefault(c => c.Gesture == gesture) is not { } card)
            return;
        if (!VisibleCards.Contains(card))
        {
            SearchText = string.Empty;
            Filter = GestureFilter.All;
        }

        // A saved variant changes the selected card's details without changing the selection.
        if (SelectedCard == card)
            RefreshSelectionDetails();
        else
            SelectedCard = card;
    }

    /// <summary>Reveals the gesture with this id; an unknown id does nothing.</summary>
    public void Reveal(string gestureId)
    {
        if (Document.Gestures.FirstOrDefault(g => g.Id == gestureId) is { } gesture)
            Reveal(gesture);
    }

    #endregion

    #region Selected gesture

    /// <summary>Every action that draws the gesture, in group and action order, with the most
    /// serious trigger issue of the trigger that draws it.</summary>
    private List<GestureUsage> FindUsages(GestureDefinitionModel gesture) =>
    [
        .. from g in Document.ApplicationGroups
           from a in g.Actions
           where a.Triggers.Any(t => t.ReferencesGesture && t.GestureId == gesture.Id)
           select new GestureUsage(a.Name, g.Name, a.Enabled, g, a, TriggerIssueDetector.Detect(Document, g, a)
               .Where(i => i.Trigger.ReferencesGesture && i.Trigger.GestureId == gesture.Id).MaxBy(i => i.Severity)),
    ];

    private void RefreshSelectionDetails()
    {
        UsedBy.Clear();
        Examples.Clear();
        if (SelectedGesture is { } gesture)
        {
            foreach (var usage in FindUsages(gesture))
                UsedBy.Add(usage);
            foreach (var pattern in gesture.PointPatterns)
                Examples.Add(pattern);
        }

        OnPropertyChanged(nameof(IsUsed));
        OnPropertyChanged(nameof(IsDeleteBlocked));
        OnPropertyChanged(nameof(HasExamples));
        OnPropertyChanged(nameof(AveragePattern));
        DeleteGestureCommand.NotifyCanExecuteChanged();
        RemoveExampleCommand.NotifyCanExecuteChanged();
    }

    /// <summary>Writes the name box to the gesture; a blank name reverts the box instead.</summary>
    [RelayCommand]
    private void CommitName()
    {
        if (SelectedGesture is not { } gesture)
            return;
        var name = NameText.Trim();
        if (name.Length == 0)
        {
            NameText = gesture.Name;
            return;
        }

        if (name != gesture.Name)
        {
            gesture.Name = name;
            RefreshVisible();
        }

        NameText = name;
    }

    /// <summary>Copies the selected gesture under a new unique name and selects the copy.</summary>
    [RelayCommand(CanExecute = nameof(HasSelection))]
    private void DuplicateGesture()
    {
        if (SelectedGesture is not { } gesture)
            return;
        var copy = gesture.Duplicate();
        var copyName = string.Format(CultureInfo.CurrentCulture, CopyNameFormat, gesture.Name);
        copy.Name = SnippetNames.MakeUnique(copyName, Document.Gestures.Select(g => g.Name));
        Document.Gestures.Add(copy);
        Reveal(copy);
    }

    private bool CanDeleteGesture() => SelectedGesture is not null && !IsDeleteBlocked;

    /// <summary>
    /// Removes the selected gesture and selects its neighbour; refused while an action uses it.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDeleteGesture))]
    private void DeleteGesture()
    {
        // Checked again here: a direct call must not delete a gesture an action still draws.
        if (SelectedCard is not { } card || FindUsages(card.Gesture).Count > 0)
            return;
        var index = VisibleCards.IndexOf(card);
        Document.Gestures.Remove(card.Gesture);
        SelectedCard = VisibleCards.Count == 0 ? null : VisibleCards[Math.Clamp(index, 0, VisibleCards.Count - 1)];
    }

    private bool CanRemoveExample(IReadOnlyList<GesturePoint>? example) => SelectedGesture is not null;

    /// <summary>Drops one variant of the selected gesture.</summary>
    [RelayCommand(CanExecute = nameof(CanRemoveExample))]
    private void RemoveExample(IReadOnlyList<GesturePoint>? example)
    {
        if (SelectedGesture is not { } gesture || example is null || !gesture.PointPatterns.Remove(example))
            return;
        RefreshSummaries();
        RefreshSelectionDetails();
        RescoreTest();
    }

    #endregion

    #region Test stroke

    /// <summary>The last test stroke drawn for the selected gesture; empty when none.</summary>
    public IReadOnlyList<GesturePoint> TestStroke { get; private set; } = [];

    public bool HasTestStroke => TestStroke.Count > 0;

    /// <summary>The test stroke's score against the selected gesture; null with no stroke or no variants.</summary>
    public double? TestScore { get; private set; }

    public string TestScoreText => TestScore?.ToString("0.0", CultureInfo.CurrentCulture) ?? string.Empty;

    /// <summary>True when the test stroke scores at or over the match threshold.</summary>
    public bool IsTestMatch => TestScore is { } score && score >= _store.Document.General.Matching.MatchThreshold;

    /// <summary>Which gesture the recogniser would hand over for the test stroke, against the selected one.</summary>
    public GestureLead? TestLead { get; private set; }

    public string LeadText => TestLead?.Format(LeadPhrases) ?? string.Empty;

    /// <summary>The sentence under the test pad; empty with no test stroke.</summary>
    public string VerdictText
    {
        get
        {
            if (!HasTestStroke || SelectedGesture is null)
                return string.Empty;
            if (TestScore is not { } score)
                return VerdictNoExamplesText;
            var matching = _store.Document.General.Matching;
            var format = score < matching.MatchThreshold
                ? VerdictLowFormat
                : score < matching.TrainingSuggestThreshold ? VerdictKeepFormat : VerdictMatchFormat;
            return string.Format(CultureInfo.CurrentCulture, format, TestScoreText,
                matching.MatchThreshold.ToString("0.0", CultureInfo.CurrentCulture));
        }
    }

    /// <summary>
    /// Scores a stroke drawn on the test pad against the selected gesture; a tap is ignored and
    /// leaves the last result.
    /// </summary>
    public void SetTestStroke(IReadOnlyList<GesturePoint> stroke)
    {
        if (SelectedGesture is null || !GestureStrokeCheck.IsDrawing(stroke))
            return;
        TestStroke = stroke;
        RescoreTest();
    }

    private void RescoreTest()
    {
        TestScore = null;
        TestLead = null;
        if (SelectedGesture is { } gesture && HasTestStroke && gesture.PointPatterns.Count > 0)
        {
            var mode = Document.General.Matching.VariantScoring;
            TestScore = TrainingRanking.Score(gesture, TestStroke, mode, _scoring);
            var ranked = Document.Gestures
                .Where(g => g.PointPatterns.Count > 0)
                .Select(g => (g.Id, g.Name, g == gesture ? TestScore.Value : TrainingRanking.Score(g, TestStroke, mode, _scoring)));
            TestLead = GestureLead.From(gesture.Id, ranked, Document.General.Matching.MatchThreshold);
        }

        RaiseTestChanged();
    }

    private void ClearTest()
    {
        TestStroke = [];
        TestScore = null;
        TestLead = null;
        RaiseTestChanged();
    }

    private void RaiseTestChanged()
    {
        OnPropertyChanged(nameof(TestStroke));
        OnPropertyChanged(nameof(HasTestStroke));
        OnPropertyChanged(nameof(TestScore));
        OnPropertyChanged(nameof(TestScoreText));
        OnPropertyChanged(nameof(IsTestMatch));
        OnPropertyChanged(nameof(TestLead));
        OnPropertyChanged(nameof(LeadText));
        OnPropertyChanged(nameof(VerdictText));
        SaveTestAsVariantCommand.NotifyCanExecuteChanged();
        ClearTestStrokeCommand.NotifyCanExecuteChanged();
    }

    private bool CanSaveTestAsVariant() => SelectedGesture is not null && HasTestStroke;

    /// <summary>Adds the test stroke to the selected gesture as another variant.</summary>
    [RelayCommand(CanExecute = nameof(CanSaveTestAsVariant))]
    private void SaveTestAsVariant()
    {
        if (SelectedGesture is not { } gesture || !HasTestStroke)
            return;
        gesture.PointPatterns.Add(TrainingRanking.Thin(TestStroke));
        ClearTest();
        RefreshSummaries();
        RefreshSelectionDetails();
    }

    [RelayCommand(CanExecute = nameof(HasTestStroke))]
    private void ClearTestStroke() => ClearTest();

    #endregion
}
