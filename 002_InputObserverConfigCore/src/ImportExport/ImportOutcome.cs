/*
 * Import result: outcome kind, entity problems, engine validation, failure detail and merged
 * candidate.
 */
namespace Input.Observer.Config.Core.ImportExport;

public sealed record ImportOutcome(
    ImportOutcomeKind Kind,
    IReadOnlyList<MergeProblem> MergeProblems,
    ImportValidationResult? Validation,
    string Detail = "",
    Model.ConfigDocument? Merged = null);
