using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Model
{
/// <summary>
/// A named action owned by an application group. Many triggers can invoke it.
/// </summary>
public partial class ActionModel : ObservableObject, IConfigNode
{
    /// <summary>
    /// Each instance gets a fresh GUID in "D" form, and Duplicate relies on this for the copy's new
    /// id.
    /// </summary>
    [ObservableProperty]
    private string _id = Guid.NewGuid().ToString("D");

    [ObservableProperty]
    private string _name = string.Empty;

    [ObservableProperty]
    private string _category = string.Empty;

    [ObservableProperty]
    private bool _enabled = true;

    [ObservableProperty]
    private string _note = string.Empty;

    [ObservableProperty]
    private string _comments = string.Empty;

    /// <summary>Structured triggers that invoke this action. Many may target one action.</summary>
    public ObservableCollection<TriggerModel> Triggers { get; } = new();

    /// <summary>The script body this action runs.</summary>
    public ActionScriptModel Script { get; } = new();

    /// <summary>
    /// Profiles this action is assigned to.
    /// </summary>
    public ObservableCollection<string> ProfileIds { get; } = new();

    /// <summary>
    /// The child nodes of this action: its triggers, script and profile assignments.
    /// </summary>
    public IEnumerable<object> ChildNodes => [Triggers, Script, ProfileIds];

    /// <summary>
    /// A copy safe to insert into <b>any</b> group: a new id, every trigger cloned,
    /// the script and profile assignments copied.
    /// </summary>
    public ActionModel Duplicate()
    {
        // Id is deliberately left out of the initializer so the copy keeps its own new GUID.
        var copy = new ActionModel
        {
            Name = Name,
            Category = Category,
            Enabled = Enabled,
            Note = Note,
            Comments = Comments
        };

        // Triggers go through Clone rather than being added as the same instances.
        foreach (TriggerModel trigger in Triggers)
            copy.Triggers.Add(trigger.Clone());

        // Triggers are cloned and profile ids are copied into the copy's own collections.
        copy.Script.CopyFrom(Script);

        foreach (string profileId in ProfileIds)
            copy.ProfileIds.Add(profileId);

        return copy;
    }
}
}
