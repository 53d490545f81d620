using System.Text.Json;

namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// Файловая реализация ISandboxLayoutStore. Лежит в %LocalAppData%\Input.Observer —
/// макеты это только состояние Песочницы.
/// </summary>
public sealed class SandboxLayoutStore : ISandboxLayoutStore
{
    /// <summary>Полный путь к дефолтному файлу документа.</summary>
    public static readonly string DefaultFilePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "Input.Observer",
        "sandbox-layouts.json");

    private readonly string _filePath;

    /// <summary>Создаёт хранилище по указанному пути (по умолчанию — %LocalAppData%).</summary>
    /// <param name="filePath">Полный путь к файлу документа.</param>
    public SandboxLayoutStore(string? filePath = null)
    {
        // A null path means the shared default under LocalApplicationData, so tests can pass a
        // temporary file path instead.
        _filePath = filePath ?? DefaultFilePath;
    }

    /// <inheritdoc />
    public SandboxDocument Load()
    {
        try
        {
            if (!File.Exists(_filePath))
            {
                return new SandboxDocument();
            }

            var json = File.ReadAllText(_filePath);
            // A file holding the JSON literal null deserializes to null, so it also falls back to
            // an empty document, the same as a missing file.
            return JsonSerializer.Deserialize<SandboxDocument>(json) ?? new SandboxDocument();
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException
                                                or JsonException or NotSupportedException)
        {
            // Битый или недоступный файл не должен ронять окно — стартуем с пустого документа.
            return new SandboxDocument();
        }
    }

    /// <inheritdoc />
    public void Save(SandboxDocument document)
    {
        try
        {
            var dir = Path.GetDirectoryName(_filePath);
            if (dir is not null)
            {
                // CreateDirectory does nothing if the folder exists, so the first save on a new
                // machine creates the Input.Observer folder without extra checks.
                Directory.CreateDirectory(dir);
            }

            // The whole document is rewritten on each save; layouts, the selection and drafts are
            // always saved together.
            File.WriteAllText(_filePath, JsonSerializer.Serialize(document));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Недоступное хранилище не должно ломать Песочницу — сохранение просто не произошло.
        }
    }
}
