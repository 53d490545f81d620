using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.ImportExport;

// What the card list edits. CanImport is what the Import button binds. The merge
// and replace outcomes are both precomputed, so flipping the toggle re-runs nothing.
public sealed partial class ImportPlan : ObservableObject
{
    public required ImportFile File { get; init; }
    public required IReadOnlyList<ImportItem> Items { get; init; }
    public required IReadOnlyList<ImportContainer> Containers { get; init; }
    public required IReadOnlyList<ImportPlanProblem> Problems { get; init; }
    public required IReadOnlyList<UnresolvedReference> UnresolvedWhenMerging { get; init; }
    public required IReadOnlyList<UnresolvedReference> UnresolvedWhenReplacing { get; init; }
    public required IReadOnlyList<string> MissingSnippetsWhenMerging { get; init; }
    public required IReadOnlyList<string> MissingSnippetsWhenReplacing { get; init; }
    public required int LiveProfileCount { get; init; }
    public required int FileProfileCount { get; init; }

    public bool IsWholeConfig => File.IsWholeConfig;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanImport), nameof(Unresolved), nameof(MissingSnippets),
        nameof(ProfileCountAfterImport), nameof(ExceedsProfileCap))]
    public partial bool ReplaceWholeConfig { get; set; }

    public IReadOnlyList<UnresolvedReference> Unresolved =>
        ReplaceWholeConfig ? UnresolvedWhenReplacing : UnresolvedWhenMerging;

    public IReadOnlyList<string> MissingSnippets =>
        ReplaceWholeConfig ? MissingSnippetsWhenReplacing : MissingSnippetsWhenMerging;

    /// <summary>
    /// Example: 60 live profiles with 5 decided Add gives 65 under merge, over the cap of 64;
    /// replace counts only the file's profiles.
    /// </summary>
    public int ProfileCountAfterImport => ReplaceWholeConfig
        ? FileProfileCount
        : LiveProfileCount + AddedProfileCount;

    // Over the cap under replace, or under merge when profiles are being added.
    public bool ExceedsProfileCap =>
        ProfileCountAfterImport > GestureProfileModel.MaxCount &&
        (ReplaceWholeConfig || AddedProfileCount > 0);

    /// <summary>
    /// Undecided profiles add nothing, so the count rises as decisions are made; with nothing
    /// added, a merge is never capped even when the live count is already above 64.
    /// </summary>
    private int AddedProfileCount =>
        Items.Count(i => i.Kind == ImportEntityKind.Profile && i.Decision is ImportDecision.Add or ImportDecision.ImportAsCopy);

    // No problems, no unresolved references, not over the cap; under merge also every
    // item decided as required and every container with actions given a target group.
    public bool CanImport =>
        Problems.Count == 0 && Unresolved.Count == 0 && !ExceedsProfileCap && (ReplaceWholeConfig ||
        (Items.All(i => !i.NeedsDecision || i.Decision != null) &&
         Containers.All(c => c.TargetGroupId != null || !HasActionsIn(c))));

    // "apply to all remaining": only undecided cards, and only where
    // the decision is one of their offers.
    public void DecideAll(ImportDecision decision)
    {
        foreach (var item in Items.Where(i => i.Decision == null && i.AllowedDecisions.Contains(decision)))
            item.Decision = decision;
    }

    // Decision toggles and container targets flip CanImport without re-running anything.
    public void WatchForChanges()
    {
        // Must run before edits, or CanImport bindings will not update when items or containers
        // change.
        foreach (var item in Items) item.PropertyChanged += OnPartChanged;
        foreach (var container in Containers) container.PropertyChanged += OnPartChanged;
    }

    private void OnPartChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Profile decisions change the added count, so the cap properties must be refreshed as
        // well.
        if (sender is ImportItem { Kind: ImportEntityKind.Profile })
        {
            OnPropertyChanged(nameof(ProfileCountAfterImport));
            OnPropertyChanged(nameof(ExceedsProfileCap));
        }
        OnPropertyChanged(nameof(CanImport));
    }

    /// <summary>
    /// Undecided actions count as imported, so the container needs a target until each action gets
    /// another decision; replace skips this check entirely.
    /// </summary>
    private bool HasActionsIn(ImportContainer container) =>
        Items.Any(i => i.Kind == ImportEntityKind.Action && i.ContainerKey == container.Key &&
            i.Decision is null or ImportDecision.Add or ImportDecision.ImportAsCopy);
}
