using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Model
{
/// <summary>
/// A before/after binding: a mode and the script it runs.
/// </summary>
public partial class BeforeAfterBindingModel : ObservableObject, IConfigNode
{
    /// <summary>
    /// Mode defaults to the enum's zero value until it is set. Script is get-only and is edited in
    /// place.
    /// </summary>
    [ObservableProperty]
    private BeforeAfterMode _mode;

    /// <summary>The script run for this binding.</summary>
    public ActionScriptModel Script { get; } = new();

    /// <summary>
    /// The child nodes of this binding: its script.
    /// </summary>
    public IEnumerable<object> ChildNodes => [Script];
}
}
