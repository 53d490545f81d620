namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>Counts the open windows a rule matches.</summary>
public interface IWindowScanService
{
    /// <summary>
    /// The result carries a QualifierMatchesStatus, so a bad pattern is reported rather than
    /// thrown.
    /// </summary>
    Task<WindowScanResult> CountMatchesAsync(QualifierRule rule, CancellationToken cancellationToken);
}
