/*
 * Wraps a CompletionItem as one AvalonEdit completion row. The row shows DisplayText in the
 * monospace font, filters on MatchText and offers the description as wrapping text. On acceptance
 * it replaces the typed segment with InsertText, then reports the item through a callback.
 */
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls.ScriptEditing;

/// <summary>One row of the completion popup.</summary>
internal sealed class ScriptCompletionData:ICompletionData
{
    private readonly Action<CompletionItem> _onAccepted;

    public ScriptCompletionData(CompletionItem item,Action<CompletionItem> onAccepted)
    {
        Item=item;
        _onAccepted=onAccepted;
        var text=new TextBlock{Text=item.DisplayText};
        // A resource reference rather than a fixed value, so the font follows later changes to the
        // MonoFontFamily resource.
        text.SetResourceReference(TextBlock.FontFamilyProperty,"MonoFontFamily");
        Content=text;
    }

    public CompletionItem Item{get;}

    public System.Windows.Media.ImageSource? Image=>null;

    public string Text=>Item.MatchText;

    public object Content{get;}

    /// <summary>
    /// Null when there is no description, so no empty description panel appears.
    /// </summary>
    public object? Description
        =>string.IsNullOrEmpty(Item.Description) ? null
            : new TextBlock{Text=Item.Description,FlowDirection=UiLanguage.FlowDirection,TextWrapping=TextWrapping.Wrap};

    public double Priority=>0;

    public void Complete(TextArea textArea,ISegment completionSegment,EventArgs insertionRequestEventArgs)
    {
        // The replacement happens before the callback, so the callback sees the document with the
        // text already inserted.
        textArea.Document.Replace(completionSegment,Item.InsertText);
        _onAccepted(Item);
    }
}
