/*
 * Checks imported TOML by passing it to the store's validation and turning the reply's outcome
 * into an import result. Accepted and refused outcomes keep the store's issue report, a failed
 * validation keeps only the reply's detail text, and any other outcome throws.
 */
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.ImportExport;

public sealed class ChannelConfigImportValidator(ChannelConfigStore store) : IConfigImportValidator
{
    public async Task<ImportValidationResult> ValidateAsync(
        string configToml,
        CancellationToken cancellationToken = default)
    {
        var reply = await store.ValidateAsync(configToml, cancellationToken);
        return reply.Outcome switch
        {
            CommitOutcome.Ok => new ImportValidationResult(true, reply.Issues, ""),
            CommitOutcome.ValidateRefused => new ImportValidationResult(false, reply.Issues, ""),
            CommitOutcome.ValidateFailed => new ImportValidationResult(
                false, ConfigIssueReport.Empty, reply.Detail),
            _ => throw new ConfigChannelUnavailableException(
                $"The engine didn't validate the import ({reply.Outcome}).")
        };
    }
}
