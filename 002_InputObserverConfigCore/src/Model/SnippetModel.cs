using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Model;

/// <summary>A reusable, named script with a category.</summary>
public partial class SnippetModel : ObservableObject, IConfigNode
{
    [ObservableProperty] private string _id = Guid.NewGuid().ToString("D");

    [ObservableProperty] private string _name = string.Empty;

    [ObservableProperty] private string _category = string.Empty;

    public ActionScriptModel Script { get; } = new();

    public IEnumerable<object> ChildNodes => [Script];

    /// <summary>
    /// A copy with its own id, same pattern as <see cref="GestureDefinitionModel.Duplicate"/>.
    /// </summary>
    public SnippetModel Duplicate()
    {
        SnippetModel duplicate = new()
        {
            Name = Name,
            Category = Category
        };
        // Script is get-only, so the copy keeps its own ActionScriptModel and takes the content
        // over through CopyFrom. Id is left at its fresh value.
        duplicate.Script.CopyFrom(Script);
        return duplicate;
    }
}
