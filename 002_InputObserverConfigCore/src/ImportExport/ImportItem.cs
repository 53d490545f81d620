using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.ImportExport;

// One entity in the import file, with the user's decision for it.
public sealed partial class ImportItem : ObservableObject
{
    public required ImportEntityKind Kind { get; init; }
    public required string Key { get; init; }
    public required string Name { get; init; }      // what was in the file
    public string LiveName { get; init; } = "";
    public string LiveId { get; init; } = "";
    public string NewName { get; init; } = "";
    public required ImportMatch Match { get; init; }

    /// <summary>
    /// Null means undecided; under merge, CanImport stays false while any item that needs a decision is null.
    /// </summary>
    [ObservableProperty]
    public partial ImportDecision? Decision { get; set; }

    public required IReadOnlyList<ImportDecision> AllowedDecisions { get; init; }

    public bool HasScript { get; init; }

    public bool HasAhkScript { get; init; }

    // more than one decision available.
    public bool NeedsDecision => AllowedDecisions.Count > 1;

    /// <summary>
    /// Matched against ImportContainer.Key to find the actions belonging to a container.
    /// </summary>
    public string ContainerKey { get; init; } = "";
}
