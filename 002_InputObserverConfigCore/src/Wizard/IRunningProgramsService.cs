namespace Input.Observer.Config.Core.Wizard;

/// <summary>The programs running now, for the wizard.</summary>
public interface IRunningProgramsService
{
    /// <summary>
    /// The token aborts the listing.
    /// </summary>
    Task<IReadOnlyList<WizardProgram>> ListAsync(CancellationToken cancellationToken);
}
