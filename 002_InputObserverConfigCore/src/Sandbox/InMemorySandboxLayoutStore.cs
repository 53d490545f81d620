namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// Хранилище документа Песочницы в памяти, без файла.
/// </summary>
public sealed class InMemorySandboxLayoutStore : ISandboxLayoutStore
{
    /// <inheritdoc />
    public SandboxDocument Load() => Document;

    /// <inheritdoc />
    public void Save(SandboxDocument document) => Document = document;

    /// <summary>Текущий документ.</summary>
    public SandboxDocument Document { get; private set; } = new();
}
