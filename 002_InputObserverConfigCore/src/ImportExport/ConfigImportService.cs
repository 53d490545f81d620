using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Snippets;

namespace Input.Observer.Config.Core.ImportExport;

/// <summary>
/// The data service over both transfer halves: produce bytes, and write a reviewed plan
/// into the live model. Validation is injected so the platform only fills a seam.
/// </summary>
public sealed class ConfigImportService
{
    private readonly IConfigStore _store;
    private readonly IConfigImportValidator _validator;

    public ConfigImportService(IConfigStore store, IConfigImportValidator validator)
    {
        _store = store;
        _validator = validator;
    }

    public ExportResult Export(ExportRequest request)
        => ConfigExporter.Export(_store.Document, request, _store.TomlSource);

    public ImportPlan Plan(ImportFile file) => ConfigImportPlanner.Plan(_store.Document, file);

    /// <summary>
    /// Applies a reviewed plan: merges into a scratch copy, runs the entity checks and the
    /// engine's own validation of the candidate text, and only then applies the plan to the
    /// document of <see cref="IConfigStore"/>. A checked refusal leaves the store untouched; so
    /// does an unavailable validator.
    /// </summary>
    public async Task<ImportOutcome> ImportAsync(
        ImportPlan plan, CancellationToken cancellationToken = default)
    {
        var source = new ConfigTomlSource();
        // The candidate is a full round trip through text, so merging into it cannot touch the
        // live document.
        var candidate = ConfigTomlCodec.Read(
            ConfigTomlCodec.Write(_store.Document, _store.TomlSource), source);
        // The plan is applied twice: once here on the copy and, only after every check passes,
        // again on the live document.
        ConfigImportApplier.Apply(candidate, plan);

        var problems = Check(candidate);
        // Entity checks run first so a broken reference never reaches the engine validator.
        if (problems.Count > 0)
            return new ImportOutcome(ImportOutcomeKind.RefusedByChecks, problems, null);

        ImportValidationResult validation;
        try
        {
            validation = await _validator.ValidateAsync(
                ConfigTomlCodec.WriteText(candidate, source), cancellationToken);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            return new ImportOutcome(
                ImportOutcomeKind.ValidatorUnavailable, [], null, exception.Message);
        }
        if (!validation.Accepted)
            return new ImportOutcome(
                ImportOutcomeKind.RefusedByEngine, [], validation, Merged: candidate);

        // The live apply assumes the plan yields the same result on the store document as it did
        // on the copy.
        ConfigImportApplier.Apply(_store.Document, plan);
        return new ImportOutcome(ImportOutcomeKind.Imported, [], validation, Merged: candidate);
    }

    /// <summary>
    /// The entity checks, side-effect free: an import referencing a gesture or profile that
    /// does not exist anywhere ends up here, never as an exception.
    /// </summary>
    public static IReadOnlyList<MergeProblem> Check(ConfigDocument document)
    {
        var problems = new List<MergeProblem>();
        // More than one global group is a problem; none at all is not.
        if (document.ApplicationGroups.Count(g => g.IsGlobal) > 1)
            problems.Add(MergeProblem.MultipleGlobalGroups);
        var gestureIds = document.Gestures.Select(g => g.Id).ToHashSet(StringComparer.Ordinal);
        var actions = document.ApplicationGroups.SelectMany(g => g.Actions).ToList();
        // Only triggers that reference a gesture are checked, ordinally against ids in the merged
        // document.
        if (actions.SelectMany(a => a.Triggers).Any(t => t.ReferencesGesture && !gestureIds.Contains(t.GestureId)))
            problems.Add(MergeProblem.DanglingGestureReference);
        var profileIds = document.GestureProfiles.Select(p => p.Id).ToHashSet(StringComparer.Ordinal);
        // Profile ids from both groups and their actions must resolve; each problem kind is
        // reported once, not per occurrence.
        if (document.ApplicationGroups.SelectMany(g => g.ProfileIds)
            .Concat(actions.SelectMany(a => a.ProfileIds))
            .Any(id => !profileIds.Contains(id)))
            problems.Add(MergeProblem.DanglingProfileReference);
        // Snippet names are compared with the snippet comparer, so names it treats as equal count
        // as duplicates.
        if (document.Snippets.GroupBy(s => s.Name, SnippetNames.Comparer).Any(g => g.Count() > 1))
            problems.Add(MergeProblem.DuplicateSnippetName);
        return problems;
    }
}
