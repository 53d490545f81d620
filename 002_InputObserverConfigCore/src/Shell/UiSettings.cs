namespace Input.Observer.Config.Core.Shell;

using System.IO;
using System.Text.Json;

/// <summary>
/// The last-used main-window placement, absolute screen pixels. <see cref="Left"/> and
/// <see cref="Top"/> are meaningful only when the window was last on a normal screen; maximized
/// / other-state placements store <see cref="IsMaximized"/> <c>true</c> with best-effort dimensions.
/// Pure value — the shell converts to/from its domain type.
/// </summary>
/// <param name="NavRailWidth">
/// Logical width of the left navigation rail at the time — pairs with <see cref="Width"/>
/// so a restored DPI scale can still place the pane divider where it was. <c>null</c> before
/// this field existed / when the rail was not laid out.
/// </param>
public sealed record UiWindowPlacement(double Left, double Top, double Width, double Height, bool IsMaximized, double? NavRailWidth = null);

/// <summary>
/// The persisted UI session: last window placement, advanced/simple mode, the
/// last-selected navigation item, the per-list/per-collection page selection & theme, the
/// archived style indices & style-preview mode, the separately-movable Help popup placement,
/// the width and group-issue-visibility toggle for the object list, the per-page collapsed
/// list sections, the collapsed editor sections, and the main window nav-rail collapsed toggle.
/// Pure data with records for value equality; unknown properties from a newer version are
/// ignored on load (<see cref="UiSettingsStore"/>).
/// </summary>
/// <param name="NavItemId">
/// One of the shell's <c>NavPageIds</c>, or <c>null</c> when nothing had been selected.
/// </param>
public sealed record UiSettings(
    UiWindowPlacement? Placement = null,
    bool IsAdvancedMode = false,
    string? NavItemId = null,
    Dictionary<string, PageSelection>? Pages = null,
    AppThemeMode? LastTheme = null,
    Dictionary<string, List<uint>>? ArchivedStyles = null,
    bool StylePreviewLight = false,
    UiWindowPlacement? HelpPlacement = null,
    double? ObjectListWidth = null,
    // Persisted as its opposite-sense name so a record without the property
    // (older files, or tests constructing UiSettings positionally) defaults to visible.
    bool GroupIssuesHidden = false,
    bool ScriptCallTipsHidden = false,
    Dictionary<string, List<string>>? CollapsedListSections = null,
    Dictionary<string, bool>? EditorSections = null,
    bool NavRailCollapsed = false);

/// <summary>
/// Reads and writes <see cref="UiSettings"/> as JSON under
/// <c>%LOCALAPPDATA%\Input.Observer\ui-settings.json</c>. Never throws on I/O or
/// parse problems: a missing, unreadable or corrupt file loads as defaults (first-run
/// behavior), and save failures are swallowed — the settings are best-effort
/// persistence, not data worth crashing over. The file path is injectable.
/// </summary>
public sealed class UiSettingsStore
{
    /// <summary>
    /// The default settings file, under the user's local application data directory.
    /// </summary>
    public static readonly string DefaultFilePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "Input.Observer", "ui-settings.json");

    private readonly string _filePath;

    /// <param name="filePath">An explicit settings file (tests); defaults to <see cref="DefaultFilePath"/>.</param>
    public UiSettingsStore(string? filePath = null)
    {
        // A null path always means the per-user default file under local application data.
        _filePath = filePath ?? DefaultFilePath;
    }

    /// <summary>
    /// Loads the persisted settings, or <see cref="UiSettings"/> defaults when the file is
    /// missing, unreadable or corrupt. Non-finite placement doubles load as null. Never throws.
    /// </summary>
    public UiSettings Load()
    {
        try
        {
            // A missing file is the normal first run, not an error, so it returns defaults without
            // going through the catch.
            if (!File.Exists(_filePath))
            {
                return new UiSettings();
            }

            // A file holding the JSON literal null deserializes to null rather than throwing, so
            // it falls back to defaults like a missing file. Missing properties keep the record's
            // parameter defaults.
            var loaded = JsonSerializer.Deserialize<UiSettings>(File.ReadAllText(_filePath));
            return WithoutNonFinite(loaded ?? new UiSettings());
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or
            System.Text.Json.JsonException)
        {
            // A corrupt or unreadable file must never crash the app — first-run defaults.
            return new UiSettings();
        }
    }

    /// <summary>
    /// Writes the settings file (creating the directory), silently ignoring I/O failures.
    /// Never throws.
    /// </summary>
    public void Save(UiSettings settings)
    {
        // Sanitizing before serializing matters because System.Text.Json throws ArgumentException
        // on NaN or Infinity by default, and that exception is not among those caught below.
        settings = WithoutNonFinite(settings);
        try
        {
            var dir = Path.GetDirectoryName(_filePath);
            // GetDirectoryName returns null for a root path, and then there is no directory to
            // create.
            if (dir is not null)
            {
                Directory.CreateDirectory(dir);
            }

            // The whole file is rewritten each time. A failure partway through can leave a corrupt
            // file, which the next Load treats as first run.
            File.WriteAllText(_filePath, JsonSerializer.Serialize(settings));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Best-effort persistence: losing the placement must never crash the app.
        }
    }

    // `with` copies the record; an unset placement (null) has nothing to sanitize.
    private static UiSettings WithoutNonFinite(UiSettings s)
    {
        // Each non-finite value is dropped on its own, so one bad placement does not discard the
        // other fields. For example, a Width of NaN clears Placement but keeps HelpPlacement and
        // the mode flags.
        if (s.Placement is not null && !IsFinite(s.Placement))
        {
            s = s with { Placement = null };
        }

        if (s.HelpPlacement is not null && !IsFinite(s.HelpPlacement))
        {
            s = s with { HelpPlacement = null };
        }

        if (s.ObjectListWidth is { } w && !double.IsFinite(w))
        {
            s = s with { ObjectListWidth = null };
        }

        return s;
    }

    /// <summary>
    /// NavRailWidth may be null. Only a present non-finite value fails the check, so older
    /// placements without the rail width stay valid.
    /// </summary>
    private static bool IsFinite(UiWindowPlacement p) =>
        double.IsFinite(p.Left) && double.IsFinite(p.Top)
        && double.IsFinite(p.Width) && double.IsFinite(p.Height)
        && (p.NavRailWidth is not { } nrw || double.IsFinite(nrw));
}
