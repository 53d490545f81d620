using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Model;

public static class ConfigDocumentExport
{
    private static readonly JsonSerializerOptions Options = new() {
        WriteIndented = true,
        ReferenceHandler = ReferenceHandler.IgnoreCycles,
    };

    /// <summary>
    ///     Writes the tree as a JSON export. The autocorrect list is <c>[JsonIgnore]</c>d
    ///     and so is not part of the export.
    /// </summary>
    public static string ToJson(ConfigDocument document) {
        return JsonSerializer.Serialize(document, Options);
    }

    /// <summary>
    ///     The bytes of the autocorrect list to save beside the config.
    /// </summary>
    public static byte[] AutocorrectListFor(ConfigDocument document) {
        return document.AutocorrectList.BytesToSave();
    }

    /// <summary>
    ///     The list path for a given config path: the config file's name with its extension dropped,
    ///     plus <c>.autocorrect.txt</c>, beside it.
    /// </summary>
    public static string AutocorrectListPath(string savedPath) {
        // For example, dir/settings.toml gives dir/settings.autocorrect.txt. A bare file name
        // gives a path with no directory.
        return Path.Combine(Path.GetDirectoryName(savedPath) ?? string.Empty,
            Path.GetFileNameWithoutExtension(savedPath) + ".autocorrect.txt");
    }
}
