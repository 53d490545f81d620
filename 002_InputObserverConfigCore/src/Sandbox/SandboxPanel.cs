namespace Input.Observer.Config.Core.Sandbox;

/// <summary>Which panel of the sandbox is shown.</summary>
public enum SandboxPanel
{
    /// <summary>
    /// Which panel the sandbox shows, Steps being the default.
    /// </summary>
    Steps = 0,
    BeforeRun = 1,
}
