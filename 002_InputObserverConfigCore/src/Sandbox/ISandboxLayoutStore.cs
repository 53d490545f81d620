namespace Input.Observer.Config.Core.Sandbox;

/// <summary>Keeps the sandbox's layout between sessions.</summary>
public interface ISandboxLayoutStore
{
    /// <summary>
    /// Returns the stored layout; Save replaces it whole.
    /// </summary>
    SandboxDocument Load();

    void Save(SandboxDocument document);
}
