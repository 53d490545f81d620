using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A steps problem shown as a sentence, slotted into an optional frame.
/// </summary>
public sealed class StepsProblemTextBlock : TextBlock
{
    /// <summary>
    /// One static array is shared by every instance and passed unchanged to each Fill, so it must
    /// not be modified.
    /// </summary>
    private static readonly BidiInlines.LtrSpan[] CodePieces =
    [
        new(1, 1),
        new(2, 2),
    ];

    public static readonly DependencyProperty ProblemProperty =
        DependencyProperty.Register(
            nameof(Problem),
            typeof(StepsProblem),
            typeof(StepsProblemTextBlock),
            new PropertyMetadata(defaultValue: null, propertyChangedCallback: OnInputChanged));

    public static readonly DependencyProperty FrameProperty =
        DependencyProperty.Register(
            nameof(Frame),
            typeof(string),
            typeof(StepsProblemTextBlock),
            new PropertyMetadata(defaultValue: null, propertyChangedCallback: OnInputChanged));

    public StepsProblem? Problem
    {
        get => (StepsProblem?)GetValue(ProblemProperty);
        set => SetValue(ProblemProperty, value);
    }

    public string? Frame
    {
        get => (string?)GetValue(FrameProperty);
        set => SetValue(FrameProperty, value);
    }

    private static void OnInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((StepsProblemTextBlock)d).Rebuild();
    }

    private void Rebuild()
    {
        StepsProblem? problem = Problem;
        if (problem is null)
        {
            // A null problem empties the block rather than leaving the last sentence showing.
            Inlines.Clear();
            return;
        }

        // The problem's pattern is slotted into the caller's frame, so the surrounding words are
        // the caller's and the problem's own words live in one resource.
        var pattern = Input.Observer.UI.Resources.StepsProblemText.Pattern(problem.Code);
        // With no frame the pattern stands alone. Otherwise every "{0}" is replaced, e.g. "Step 3:
        // {0}" becomes "Step 3: " plus the pattern. A frame without "{0}" is shown on its own, and
        // the pattern is dropped.
        var sentence = string.IsNullOrEmpty(Frame) ? pattern : Frame!.Replace("{0}", pattern, StringComparison.Ordinal);
        BidiInlines.Fill(this, sentence, Input.Observer.UI.Resources.StepsProblemText.Arguments(problem), CodePieces);
    }
}
