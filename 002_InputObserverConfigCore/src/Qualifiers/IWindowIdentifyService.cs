namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>Identifies a window the user points at.</summary>
public interface IWindowIdentifyService
{
    /// <summary>
    /// Completes when the user has pointed at a window; the token aborts the wait.
    /// </summary>
    Task<IdentifiedWindow?> IdentifyAsync(CancellationToken cancellationToken);
}
