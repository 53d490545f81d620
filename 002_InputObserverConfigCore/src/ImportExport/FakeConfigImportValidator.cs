/*
 * Accepts every TOML text without inspecting it, returning an already-completed accepted result
 * with an empty issue report.
 */
namespace Input.Observer.Config.Core.ImportExport;

// Validator that accepts everything.
public sealed class FakeConfigImportValidator : IConfigImportValidator
{
    public Task<ImportValidationResult> ValidateAsync(string configToml, CancellationToken cancellationToken = default) =>
        Task.FromResult(ImportValidationResult.Accept());
}
