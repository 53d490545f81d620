/*
 * Turns the bytes of a transfer file into an ImportFile or a typed failure, and never touches the
 * live store. Bytes are checked for encryption, decoded as strict UTF-8 with any leading byte
 * order mark trimmed, and parsed as TOML. Every schema_version stamp is then gated against the
 * current version. The export block and the never-imported keys are removed from the raw table
 * before section flags and the typed content are taken from it. A file left with nothing in it is
 * refused.
 */
using System.Text;
using System.Text.RegularExpressions;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Tomlyn;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.ImportExport;

/// <summary>
/// Records a stamp with the current major but a higher minor; such a file still reads, with paths
/// shaped like key[1].actions[0].
/// </summary>
public sealed record SchemaVersionNote(string EntityPath, string Version);

/// <summary>
/// One transfer file, parsed. <see cref="Root"/> is the raw table without the export block and
/// the keys that never import; <see cref="Content"/> is a typed reading of it.
/// </summary>
public sealed class ImportFile
{
    public required TomlTable Root { get; init; }

    /// <summary>
    /// An independent typed view over a clone of <see cref="Root"/>.
    /// </summary>
    public ConfigDocument ReadContent()
    {
        return ConfigTomlCodec.Read(TomlNodes.Clone(Root), source: null);
    }

    /// <summary>
    /// Read once during parsing and shared by every caller, whereas ReadContent builds a fresh
    /// document on each call.
    /// </summary>
    public required ConfigDocument Content { get; init; }
    /// <summary>
    /// Flags are set only for the top-level keys where a table was found in the raw file.
    /// </summary>
    public required ImportSections Sections { get; init; }
    /// <summary>
    /// Kinds come from the entries of global_events; a kind the codec cannot parse is dropped, and
    /// repeats collapse.
    /// </summary>
    public required IReadOnlySet<GlobalEventKind> GlobalEventKinds { get; init; }
    /// <summary>Group ids named by the export's `action_container_group_ids`.</summary>
    public required IReadOnlySet<string> ContainerGroupIds { get; init; }
    /// <summary>
    /// True when the export kind is entire_config, or, when no export kind was read, when a general
    /// table is present and at least one application group was read.
    /// </summary>
    public required bool IsWholeConfig { get; init; }
    /// <summary>Keys that were stripped because they never import.</summary>
    public required IReadOnlyList<string> IgnoredKeys { get; init; }
    public required IReadOnlyList<SchemaVersionNote> NewerMinorVersions { get; init; }
}

/// <summary>
/// File is null on failure; a success carries ImportReadProblem.None.
/// </summary>
public sealed record ImportReadResult(
    ImportFile? File,
    ImportReadProblem Problem,
    string Detail = "")
{
    public static ImportReadResult Failed(ImportReadProblem problem, string detail = "")
        => new(null, problem, detail);
}

/// <summary>
/// Reads a transfer file: encryption check, TOML parse, version gate, the "nothing to
/// import" decision. Reading never touches the live store — an encrypted/foreign/newer file is
/// rejected before anything about it is offered.
/// </summary>
public static class ConfigImportReader
{
    public static ImportReadResult Read(byte[] bytes)
    {
        // Checked on the raw bytes, before any decoding is tried.
        if (ImportExportRules.IsEncryptedFile(bytes))
            return ImportReadResult.Failed(ImportReadProblem.Encrypted);
        string text;
        try
        {
            // Throwing on invalid bytes turns a non-UTF-8 file into NotToml instead of letting it
            // through with replacement characters.
            text = new UTF8Encoding(false, throwOnInvalidBytes: true).GetString(bytes);
        }
        catch (DecoderFallbackException exception)
        {
            return ImportReadResult.Failed(ImportReadProblem.NotToml, exception.Message);
        }
        // GetString keeps a leading byte order mark as U+FEFF, and the TOML parser would then see
        // it as content.
        return Read(text.TrimStart('\uFEFF'));
    }

    /// <summary>(major, minor). Two parts only; `major` alone means `major.0`.</summary>
    public static (int Major, int Minor)? ParseVersion(string? text)
    {
        // Examples: "1" gives (1, 0), "1.2" gives (1, 2), while "1.2.3", "1.", "-1" and " 1" all
        // give null.
        if (string.IsNullOrWhiteSpace(text))
            return null;
        var parts = text.Split('.');
        // NumberStyles.None accepts digits only, so signs, whitespace and separators fail the
        // parse.
        if (parts.Length > 2
            || !int.TryParse(parts[0], System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out var major))
            return null;
        var minor = 0;
        if (parts.Length == 2
            && !int.TryParse(parts[1], System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out minor))
            return null;
        return (major, minor);
    }

    public static ImportReadResult Read(string text)
    {
        TomlTable root;
        try
        {
            // Only these two exception types become NotToml; any other propagates to the caller.
            root = TomlNodes.Parse(text);
        }
        catch (Exception exception) when (exception is TomlException or InvalidOperationException)
        {
            return ImportReadResult.Failed(ImportReadProblem.NotToml, exception.Message);
        }

        // Version gate — every versioned entity stamp, scope included.
        var newer = new List<SchemaVersionNote>();
        // A stamp that does not parse is skipped rather than refused. With the current 1.0, a
        // "2.0" stamp refuses the whole file, "1.3" is noted, and "0.9" passes silently.
        foreach (var (path, rawVersion) in VersionedEntities(root))
        {
            var version = ParseVersion(rawVersion);
            if (version is null)
                continue;
            if (version.Value.Major > CurrentVersion.Major)
                return ImportReadResult.Failed(
                    ImportReadProblem.NewerSchema, $"{path} ({rawVersion})");
            if (version.Value.Major == CurrentVersion.Major && version.Value.Minor > CurrentVersion.Minor)
                newer.Add(new SchemaVersionNote(path, rawVersion));
        }

        // The `[export]` block's content never imports. Noted, not echoed.
        var export = TomlNodes.GetTable(root, "export");
        // Removed after the version gate, so a stamp inside the export block is still checked, and
        // before section detection and content reading, so nothing in it is taken as content.
        root.Remove("export");

        // Keys that never import — stripped and listed, never an error.
        var ignored = ImportExportRules.StripNeverImported(root);

        // Section presence straight from the raw table: a file that omits a key must not appear
        // to carry it.
        var sections = ImportSections.None;
        // A key whose value is not found as a table sets no flag, so an omitted section never
        // looks present.
        void Section(string key, ImportSections flag)
        {
            if (TomlNodes.GetTable(root, key) is not null)
                sections |= flag;
        }
        Section("general", ImportSections.General);
        Section("gesture_matching", ImportSections.GestureMatching);
        Section("text_expansion", ImportSections.TextExpansion);
        Section("hint_window", ImportSections.HintWindow);
        Section("gesture_trail", ImportSections.GestureTrail);
        Section("display_message", ImportSections.DisplayMessage);
        Section("global_before_action", ImportSections.GlobalBefore);
        Section("global_after_action", ImportSections.GlobalAfter);

        var globalEvents = TomlNodes.TablesIn(root, "global_events")
            .Select(t => ConfigTomlCodec.ParseGlobalEventKind(TomlNodes.GetString(t, "kind", string.Empty)))
            .OfType<GlobalEventKind>()
            .ToHashSet();

        // Read from a clone of the stripped table, so neither the export block nor the ignored
        // keys reach the typed content.
        var content = ConfigTomlCodec.Read(TomlNodes.Clone(root), source: null);

        // Without an export block the set is empty; ids compare ordinally.
        var containerGroupIds = export is null
            ? new HashSet<string>(StringComparer.Ordinal)
            : TomlNodes.Strings(export, "action_container_group_ids").ToHashSet(StringComparer.Ordinal);

        var exportKind = export is null ? null : TomlNodes.GetString(export, "kind", string.Empty);
        var wholeConfig = exportKind == "entire_config"
            || (exportKind is null && sections.HasFlag(ImportSections.General) && content.ApplicationGroups.Count > 0);

        var file = new ImportFile
        {
            Root = root,
            Content = content,
            Sections = sections,
            GlobalEventKinds = globalEvents,
            ContainerGroupIds = containerGroupIds,
            IsWholeConfig = wholeConfig,
            IgnoredKeys = ignored,
            NewerMinorVersions = newer,
        };

        // A file holding only an export block, only ignored keys, or only unreadable entries
        // carries nothing.
        var carriesSomething =
            sections != ImportSections.None
            || globalEvents.Count > 0
            || content.Gestures.Count > 0
            || content.GestureProfiles.Count > 0
            || content.ApplicationGroups.Count > 0
            || content.ExclusionZones.Count > 0
            || content.Snippets.Count > 0;
        if (!carriesSomething)
            return ImportReadResult.Failed(ImportReadProblem.NothingToImport);
        return new ImportReadResult(file, ImportReadProblem.None);
    }

    /// <summary>
    /// Every table that carries a `schema_version`, scope included.
    /// </summary>
    private static IEnumerable<(string Path, string Version)> VersionedEntities(TomlTable root)
    {
        // Only the top level and one nesting level are walked: a table's own stamp, each table
        // entry of an array, and the tables under each entry's actions key.
        foreach (var (key, value) in root)
        {
            if (value is TomlTable single)
            {
                var version = Version(single);
                if (version is not null)
                    yield return (key, version);
                continue;
            }
            // Values of any other type, such as plain strings or numbers, hold no stamp and are
            // skipped.
            if (value is not (TomlTableArray or TomlArray))
                continue;
            var index = 0;
            foreach (var entry in TomlNodes.TablesIn(value))
            {
                var path = $"{key}[{index.ToString(System.Globalization.CultureInfo.InvariantCulture)}]";
                var version = Version(entry);
                if (version is not null)
                    yield return (path, version);
                var actionIndex = 0;
                foreach (var action in TomlNodes.TablesIn(entry, "actions"))
                {
                    var actionVersion = Version(action);
                    if (actionVersion is not null)
                        yield return ($"{path}.actions[{actionIndex.ToString(System.Globalization.CultureInfo.InvariantCulture)}]", actionVersion);
                    actionIndex++;
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Only a string value counts as a stamp; a numeric schema_version gives null and escapes the
    /// gate.
    /// </summary>
    private static string? Version(TomlTable table)
        => TomlNodes.Get(table, "schema_version") as string;

    /// <summary>
    /// Parsed as (1, 0), so any major-1 stamp with a minor above 0 is only noted.
    /// </summary>
    private static readonly (int Major, int Minor) CurrentVersion = ParseVersion("1.0")!.Value;
}
