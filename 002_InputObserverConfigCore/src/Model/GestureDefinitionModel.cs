using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Model;

/// <summary>
/// A named gesture definition that matches one or more alternative gesture patterns.
/// </summary>
public partial class GestureDefinitionModel : ObservableObject, IConfigNode
{
    /// <summary>
    /// Every new instance draws a fresh GUID, so Duplicate gets a distinct id simply by not copying
    /// this field.
    /// </summary>
    [ObservableProperty] private string _id = Guid.NewGuid().ToString("D");

    [ObservableProperty] private string _name = string.Empty;

    /// <summary>
    /// The alternative patterns that match this gesture.
    /// </summary>
    public ObservableCollection<IReadOnlyList<GesturePoint>> PointPatterns { get; } = [];

    /// <summary>
    /// Yields the collection itself, so adding or removing a pattern is tracked. The patterns are
    /// plain read-only lists, so tracking doesn't descend into them.
    /// </summary>
    public IEnumerable<object> ChildNodes => [PointPatterns];

    /// <summary>
    /// A copy with its own id and the same name. The patterns themselves are read-only
    /// lists and are shared with the original.
    /// </summary>
    public GestureDefinitionModel Duplicate()
    {
        GestureDefinitionModel duplicate = new()
        {
            Name = Name
        };
        foreach (IReadOnlyList<GesturePoint> pattern in PointPatterns)
        {
            duplicate.PointPatterns.Add(pattern);
        }
        return duplicate;
    }
}
