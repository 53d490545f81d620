using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Snippets;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// Drives the config-window training pane.
/// </summary>
public sealed partial class TrainingViewModel : ObservableObject, IDisposable
{
  /// <summary>
  /// The number of ranked matching gestures shown for the last captured stroke.
  /// </summary>
  public const int DisplayedMatchCount = 5;

  private readonly IConfigStore _store;
  private readonly ITrainingService _service;

  /// <summary>
  /// Creates the view model.
  /// </summary>
  public TrainingViewModel(IConfigStore store, ITrainingService service)
  {
    _store = store;
    _service = service;

    // Both handlers are detached in Dispose; without it the service keeps this view model alive.
    _service.StateChanged += OnServiceStateChanged;
    _service.ResultAvailable += OnResultAvailable;
  }

  /// <summary>
  /// Detaches the service events.
  /// </summary>
  public void Dispose()
  {
    _service.StateChanged -= OnServiceStateChanged;
    _service.ResultAvailable -= OnResultAvailable;
  }

  /// <summary>
  /// Raised after the Save as new variant / Save as new gesture action persisted a gesture or
  /// variant.
  /// </summary>
  public event EventHandler<GestureDefinitionModel>? GestureSaved;

  /// <summary>
  /// Whether training is currently capturing strokes.
  /// </summary>
  public bool IsActive => _service.IsActive;

  /// <summary>
  /// Whether captured strokes draw in the window rather than into the pad.
  /// </summary>
  public bool DrawsInWindow => _service.DrawsInWindow;

  /// <summary>
  /// The config threshold above which a match counts as that gesture.
  /// </summary>
  public double MatchThreshold => _store.Document.General.Matching.MatchThreshold;

  /// <summary>
  /// The lower config threshold below which the last stroke is too unlike any shape to suggest a
  /// variant.
  /// </summary>
  public double SuggestThreshold => _store.Document.General.Matching.TrainingSuggestThreshold;

  /// <summary>
  /// Turns training on.
  /// </summary>
  public Task<bool> StartAsync() => _service.SetActiveAsync(true);

  /// <summary>
  /// Turns training off.
  /// </summary>
  public Task<bool> StopAsync() => _service.SetActiveAsync(false);

  private void OnServiceStateChanged(object? sender, EventArgs args) => OnPropertyChanged(nameof(IsActive));

  /// <summary>
  /// The last captured stroke, empty when there is no result.
  /// </summary>
  public IReadOnlyList<GesturePoint> Stroke { get; private set; } = [];

  /// <summary>
  /// Whether the last capture has a result to display.
  /// </summary>
  public bool HasResult => Stroke.Count > 0;

  /// <summary>
  /// Whether the last capture matched any gesture.
  /// </summary>
  public bool HasMatches => Matches.Count > 0;

  /// <summary>
  /// The match row selected as the save target, the top match after a capture.
  /// </summary>
  [ObservableProperty]
  [NotifyPropertyChangedFor(nameof(SaveVariantText))]
  [NotifyCanExecuteChangedFor(nameof(SaveAsVariantCommand))]
  public partial TrainingMatchRow? SelectedMatch { get; set; }

  /// <summary>
  /// The text for the save variant action, <see cref="SaveVariantFormat"/> with the selected
  /// match's name filled in.
  /// </summary>
  public string SaveVariantText
    => string.Format(CultureInfo.CurrentCulture, SaveVariantFormat, Bidi.Name(SelectedMatch?.Name));

  /// <summary>
  /// The top match rows, best score first and <see cref="DisplayedMatchCount"/> at most.
  /// </summary>
  public ObservableCollection<TrainingMatchRow> Matches { get; } = [];

  /// <summary>
  /// The name entered for the captured gesture.
  /// </summary>
  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(SaveAsNewCommand))]
  public partial string NewName { get; set; } = string.Empty;

  /// <summary>
  /// The text shown above the matches, empty until the last capture has a result.
  /// </summary>
  public string SuggestionText
  {
    get
    {
      if (!HasResult)
      {
        return string.Empty;
      }

      // A result with no rows means no saved gesture survived the id check, shown as the
      // empty-library text.
      if (Matches.Count == 0)
      {
        return SuggestEmptyLibraryText;
      }

      var top = Matches[0];

      // The top score is compared with the suggest threshold, not the match threshold, to choose
      // between the variant and new-gesture wording.
      return IsVariantSuggested
        ? string.Format(CultureInfo.CurrentCulture, SuggestVariantFormat, top.ScoreText, Bidi.Name(top.Name))
        : string.Format(CultureInfo.CurrentCulture, SuggestNewFormat, top.ScoreText, Bidi.Name(top.Name),
            SuggestThreshold.ToString("0.0", CultureInfo.CurrentCulture));
    }
  }

  /// <summary>
  /// Whether the last capture scored at or above the threshold against a gesture, so the page
  /// marks that row as the suggested save target.
  /// </summary>
  public bool IsVariantSuggested => Matches.Count > 0 && Matches[0].Score >= SuggestThreshold;

  /// <summary>
  /// The assembled lead for the last capture, <see langword="null"/> when the last capture
  /// matched no gesture.
  /// </summary>
  public GestureLead? Lead { get; private set; }

  /// <summary>
  /// Whether <see cref="Lead"/> is assembled.
  /// </summary>
  public bool HasLead => Lead is not null;

  /// <summary>
  /// The localized lead sentence, empty without a lead.
  /// </summary>
  public string LeadText => Lead?.Format(LeadPhrases) ?? string.Empty;

  /// <summary>
  /// Submits one raw drawn stroke, rejecting a tap-only stroke as an accidental click so it
  /// neither captures nor disturbs the last result.
  /// </summary>
  public void SubmitStroke(IReadOnlyList<GesturePoint> stroke)
  {
    // A tap-only stroke returns before reaching the service, so the previous result stays on
    // screen.
    if (!GestureStrokeCheck.IsDrawing(stroke))
    {
      return;
    }

    _service.SubmitStroke(stroke);
  }

  private void OnResultAvailable(object? sender, TrainingResult result)
  {
    // Saved gestures are indexed by id so a match whose gesture was removed from the document
    // since the service ranked it is dropped rather than shown or used in the lead.
    var byId = _store.Document.Gestures.ToDictionary(g => g.Id, StringComparer.Ordinal);
    var ranked = result.Matches
      .Where(m => byId.ContainsKey(m.GestureId))
      .OrderByDescending(m => m.Score)
      .ToList();

    // The lead sees every surviving match, not only the displayed ones, and is null when none
    // survived, which makes HasLead false.
    Lead = ranked.Count == 0
      ? null
      : GestureLead.From(ranked[0].GestureId,
          ranked.Select(m => (m.GestureId, byId[m.GestureId].Name, m.Score)), MatchThreshold);

    // Rows are cut to DisplayedMatchCount after ranking, so with eight surviving matches only the
    // five best scores appear.
    var top = ranked
      .Take(DisplayedMatchCount)
      .Select(m => new TrainingMatchRow(byId[m.GestureId], m.Score, m.Score >= MatchThreshold))
      .ToList();

    // The collection is cleared and refilled in place because the page binds to this same
    // instance.
    Matches.Clear();

    foreach (var row in top)
    {
      Matches.Add(row);
    }

    Stroke = result.Stroke;
    // The top row becomes the default save target; with no rows it is null, which disables Save as
    // variant.
    SelectedMatch = Matches.FirstOrDefault();
    // The offered name is made unique against the existing gesture names, so saving it unchanged
    // doesn't duplicate a name.
    NewName = SnippetNames.MakeUnique(NewGestureName, _store.Document.Gestures.Select(g => g.Name));
    // Raised last, after every field is set, so bound readers see one consistent result.
    RaiseResultChanged();
  }

  private void RaiseResultChanged()
  {
    // Stroke, Lead and the derived properties are plain properties, so each change has to be
    // announced here by hand.
    OnPropertyChanged(nameof(Stroke));
    OnPropertyChanged(nameof(HasResult));
    OnPropertyChanged(nameof(HasMatches));
    OnPropertyChanged(nameof(IsVariantSuggested));
    OnPropertyChanged(nameof(SuggestionText));
    OnPropertyChanged(nameof(Lead));
    OnPropertyChanged(nameof(HasLead));
    OnPropertyChanged(nameof(LeadText));
    // The commands' can-execute checks read HasResult, which changes without any generated
    // notification.
    SaveAsVariantCommand.NotifyCanExecuteChanged();
    SaveAsNewCommand.NotifyCanExecuteChanged();
    DiscardCommand.NotifyCanExecuteChanged();
  }

  private bool CanSaveAsVariant() => HasResult && SelectedMatch is not null;

  [RelayCommand(CanExecute = nameof(CanSaveAsVariant))]
  private void SaveAsVariant()
  {
    // The selected row can outlive its gesture in the document; saving into a removed gesture
    // would leave the variant unsaved.
    if (!HasResult || SelectedMatch is not { } match || !_store.Document.Gestures.Contains(match.Gesture))
    {
      return;
    }

    // The stroke is thinned before it is stored as a pattern, and it is taken before Clear empties
    // Stroke.
    match.Gesture.PointPatterns.Add(TrainingRanking.Thin(Stroke));
    Clear();
    // Raised after Clear, so handlers see the pane already reset.
    GestureSaved?.Invoke(this, match.Gesture);
  }

  private bool CanSaveAsNew() => HasResult && NewName.Trim().Length > 0;

  [RelayCommand(CanExecute = nameof(CanSaveAsNew))]
  private void SaveAsNew()
  {
    var name = NewName.Trim();
    // The command can be invoked directly, so the can-execute rules are checked again here.
    if (!HasResult || name.Length == 0)
    {
      return;
    }

    var gesture = new GestureDefinitionModel { Name = name };
    gesture.PointPatterns.Add(TrainingRanking.Thin(Stroke));
    // The new gesture enters the document with only its name set and one pattern.
    _store.Document.Gestures.Add(gesture);
    Clear();
    GestureSaved?.Invoke(this, gesture);
  }

  [RelayCommand(CanExecute = nameof(HasResult))]
  private void Discard()
    => Clear();

  private void Clear()
  {
    // Every result field is reset together so HasResult, Matches and the commands all return to
    // the empty state.
    Stroke = [];
    Lead = null;
    Matches.Clear();
    SelectedMatch = null;
    NewName = string.Empty;
    RaiseResultChanged();
  }

  /// <summary>
  /// Sets the base name offered for a new gesture.
  /// </summary>
  [ObservableProperty]
  public partial string NewGestureName { get; set; } = string.Empty;

  /// <summary>
  /// Sets the save variant action's format.
  /// </summary>
  [ObservableProperty]
  public partial string SaveVariantFormat { get; set; } = "{0}";

  partial void OnSaveVariantFormatChanged(string value)
    => OnPropertyChanged(nameof(SaveVariantText));

  /// <summary>
  /// Sets the variant suggestion format ({0} score, {1} name).
  /// </summary>
  [ObservableProperty]
  public partial string SuggestVariantFormat { get; set; } = "{0} {1}";

  partial void OnSuggestVariantFormatChanged(string value)
    => OnPropertyChanged(nameof(SuggestionText));

  /// <summary>
  /// Sets the new gesture suggestion format ({0} best score, {1} gesture name, {2} threshold).
  /// </summary>
  [ObservableProperty]
  public partial string SuggestNewFormat { get; set; } = "{0} {1} {2}";

  partial void OnSuggestNewFormatChanged(string value)
    => OnPropertyChanged(nameof(SuggestionText));

  /// <summary>
  /// Sets the text shown when the library is empty.
  /// </summary>
  [ObservableProperty]
  public partial string SuggestEmptyLibraryText { get; set; } = string.Empty;

  partial void OnSuggestEmptyLibraryTextChanged(string value)
    => OnPropertyChanged(nameof(SuggestionText));

  /// <summary>
  /// Sets the lead sentence phrases.
  /// </summary>
  [ObservableProperty]
  public partial GestureLeadPhrases LeadPhrases { get; set; } = GestureLeadPhrases.Empty;

  partial void OnLeadPhrasesChanged(GestureLeadPhrases value)
    => OnPropertyChanged(nameof(LeadText));
}
