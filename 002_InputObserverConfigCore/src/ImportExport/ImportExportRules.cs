/*
 * Defines the key names that mark an export and its kind, the settings an import never carries
 * over, and a byte-prefix check for encrypted files. StripNeverImported changes the parsed table
 * it is given in place.
 */
using Tomlyn;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.ImportExport;

public static class ImportExportRules
{
    public const string ExportHeaderKey = "export";
    public const string ExportKindKey = "kind";
    public const string ActionContainerGroupIdsKey = "action_container_group_ids";
    public const string EntireConfigKindToken = "entire_config";
    public const string SelectionKindToken = "selection";

    public static readonly IReadOnlyList<string> NeverImportedTopLevelKeys =
        ["plugins", "config_location"];

    public static readonly IReadOnlyList<string> NeverImportedGeneralKeys =
        [
            "ahk_enabled", "ahk_executable_path", "password_cache_seconds",
            "seed_version", "start_with_windows",
        ];

    // Removes the never-imported keys in place and returns what was removed, bare
    // names for top-level keys, dotted names for general.* keys, in the order above.
    public static IReadOnlyList<string> StripNeverImported(TomlTable root)
    {
        List<string> removed = [];
        foreach (var key in NeverImportedTopLevelKeys)
        {
            // Remove returns false for absent keys, so only keys that were actually present are
            // reported.
            if (root.Remove(key)) removed.Add(key);
        }
        // A missing general entry, or one that is not a table, skips this step.
        if (root.TryGetValue("general", out var general) && general is TomlTable generalTable)
        {
            foreach (var key in NeverImportedGeneralKeys)
            {
                // Example: removing ahk_enabled records general.ahk_enabled.
                if (generalTable.Remove(key)) removed.Add($"general.{key}");
            }
        }
        return removed;
    }

    // 8-byte magic at offset 0.
    public static bool IsEncryptedFile(ReadOnlySpan<byte> bytes) =>
        bytes.Length >= EncryptedFileMagic.Length && bytes[..EncryptedFileMagic.Length].SequenceEqual(EncryptedFileMagic);

    /// <summary>
    /// Inputs shorter than this prefix are never treated as encrypted.
    /// </summary>
    private static readonly byte[] EncryptedFileMagic = [0x8f, 0x49, 0x4f, 0x43, 0x46, 0x47, 0x0d, 0x0a];
}
