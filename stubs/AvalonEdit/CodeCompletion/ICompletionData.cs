// Stand-in for AvalonEdit: one entry of a completion list.
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion;

/// <summary>An entry of the completion list.</summary>
public interface ICompletionData
{
    ImageSource? Image { get; }

    /// <summary>The text the list filters on.</summary>
    string Text { get; }

    /// <summary>What the list shows for the entry.</summary>
    object Content { get; }

    /// <summary>Shown beside the list while the entry is selected; null shows nothing.</summary>
    object? Description { get; }

    double Priority { get; }

    /// <summary>Puts the entry into the text in place of <paramref name="completionSegment"/>.</summary>
    void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
}
