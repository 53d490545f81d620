/*
 * ArmAsync starts waiting for the next key combination, which arrives through KeyCaptured;
 * DisarmAsync stops the wait.
 */
namespace Input.Observer.Config.Core.Triggers;

/// <summary>Captures the next key combination pressed.</summary>
public interface IKeyComboCaptureService
{
    Task ArmAsync(CancellationToken cancellationToken = default);

    Task DisarmAsync(CancellationToken cancellationToken = default);

    event EventHandler<KeyComboCaptureResult> KeyCaptured;
}
