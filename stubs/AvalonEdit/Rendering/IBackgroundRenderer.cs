// Stand-in for AvalonEdit: something drawn beneath the text of the editor.
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Rendering;

/// <summary>Draws into one layer of a <see cref="TextView"/> each time the view renders.</summary>
public interface IBackgroundRenderer
{
    KnownLayer Layer { get; }

    void Draw(TextView textView, DrawingContext drawingContext);
}
