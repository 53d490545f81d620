namespace Input.Observer.Config.Core.Sandbox;

/// <summary>Runs a script in the engine's sandbox.</summary>
public interface ISandboxChannel
{
    /// <summary>
    /// The token aborts the wait; the run's outcome is in the result.
    /// </summary>
    Task<SandboxRunResult> RunAsync(SandboxRunRequest request, CancellationToken cancellationToken = default);
}
