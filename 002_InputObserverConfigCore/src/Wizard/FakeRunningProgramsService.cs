namespace Input.Observer.Config.Core.Wizard;

using Input.Observer.Config.Core.Qualifiers;

/// <summary>
/// Fake tant qu'aucune source vivante n'existe: le
/// dropdown programmes et les process paths du dialogue de qualifiers de la
/// sub-card consomment cette abstraction et y basculeront sans changement
/// de callers le jour où le vivant arrive.
/// </summary>
public sealed class FakeRunningProgramsService : IRunningProgramsService
{
    /// <summary>
    /// Untitled windows are skipped and paths grouped case-insensitively, so one entry per
    /// executable, keeping its first window.
    /// </summary>
    public IReadOnlyList<WizardProgram> Programs { get; set; } = FakeWindowScanService.DefaultWindows
        .Where(w => w.Title.Length > 0)
        .GroupBy(w => w.ExecutablePath, StringComparer.OrdinalIgnoreCase)
        .Select(g => new WizardProgram(Path.GetFileNameWithoutExtension(g.Key), g.First()))
        .ToList();

    /// <summary>
    /// The setter lets callers replace the list; each call returns the current value with no real
    /// enumeration.
    /// </summary>
    public Task<IReadOnlyList<WizardProgram>> ListAsync(CancellationToken cancellationToken)
        => Task.FromResult(Programs);
}
