using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.ImportExport;

// The outcome of validating an import: Accepted (both checks passed), or why not:
// Issues, or ParseDiagnostic when the TOML could not be parsed at all.
public sealed record ImportValidationResult(
    bool Accepted,
    ConfigIssueReport Issues,
    string ParseDiagnostic = "")
{
    /// <summary>
    /// An accepted result carries an empty report and no parse diagnostic.
    /// </summary>
    public static ImportValidationResult Accept() => new(true, ConfigIssueReport.Empty);
}
