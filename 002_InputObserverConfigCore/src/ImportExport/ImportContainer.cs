using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.ImportExport;

// An action-container group the file used, with the target group the user picked for it.
public sealed partial class ImportContainer : ObservableObject
{
    public required string Key { get; init; }            // file group identifier
    public required string FileGroupName { get; init; }
    public required bool IsGlobal { get; init; }

    /// <summary>
    /// Null means no target chosen; under merge this blocks import only while the container still
    /// has actions being imported.
    /// </summary>
    [ObservableProperty]
    public partial string? TargetGroupId { get; set; }
}
