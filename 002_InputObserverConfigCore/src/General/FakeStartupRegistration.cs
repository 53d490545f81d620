/*
 * Keeps the startup flag in memory; TrySetEnabled always stores it and reports success.
 */
namespace Input.Observer.Config.Core.General;

public sealed class FakeStartupRegistration : IStartupRegistration
{
    public bool IsEnabled { get; private set; }

    public bool TrySetEnabled(bool enabled)
    {
        IsEnabled = enabled;
        return true;
    }
}
