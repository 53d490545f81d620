namespace Input.Observer.Config.Core.Wizard;

using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Gestures;
using Model;

/// <summary>
/// Draft state for the new-gesture wizard: three examples, a name, advisories.
/// </summary>
public sealed partial class NewGestureDraft : ObservableObject
{
    private readonly ConfigDocument _document;
    private readonly IGestureScoringService _scoring;

    /// <summary>Create a draft named <paramref name="name"/>, scoring with <paramref name="scoring"/>.</summary>
    public NewGestureDraft(ConfigDocument document, IGestureScoringService scoring, string name)
    {
        _document = document;
        _scoring = scoring;
        _name = name;
    }

    /// <summary>
    /// Stored examples only (up to <see cref="RequiredExamples"/>).
    /// </summary>
    public ObservableCollection<IReadOnlyList<GesturePoint>> Examples { get; } = [];

    /// <summary>Examples needed before the gesture is complete.</summary>
    public int RequiredExamples => GestureAdvisor.RequiredExamples;

    /// <summary>
    /// <c>true</c> once the name is non-blank and there are enough examples.
    /// </summary>
    public bool IsComplete => Examples.Count >= RequiredExamples && Name.Trim().Length > 0;

    [ObservableProperty]
    private string _name;

    [ObservableProperty]
    private SimilarGesture? _similarGesture;

    [ObservableProperty]
    private bool _examplesInconsistent;

    /// <summary>Add one example stroke; ignored once the required count is reached.</summary>
    public void AddExample(IReadOnlyList<GesturePoint> stroke)
    {
        // Extra strokes after the third are dropped silently, so the list never holds more than
        // RequiredExamples.
        if (Examples.Count >= RequiredExamples)
        {
            return;
        }

        Examples.Add(stroke);
        // Every change to the examples recomputes both advisories and re-raises IsComplete, since
        // that depends on the example count.
        this.Refresh();
    }

    /// <summary>Remove every example and refresh the advisories.</summary>
    public void Clear()
    {
        Examples.Clear();
        this.Refresh();
    }

    private void Refresh()
    {
        // The similar-gesture advisory is worked out from the whole current example set, including
        // when it is empty after Clear.
        this.SimilarGesture = GestureAdvisor.MostSimilar(_document, _scoring, Examples);
        this.ExamplesInconsistent = GestureAdvisor.AreInconsistent(_document, _scoring, Examples);
        this.OnPropertyChanged(nameof(IsComplete));
    }

    /// <summary>
    /// IsComplete is computed rather than stored, so a name edit must raise its change notification
    /// by hand.
    /// </summary>
    partial void OnNameChanged(string value)
    {
        this.OnPropertyChanged(nameof(IsComplete));
    }
}
