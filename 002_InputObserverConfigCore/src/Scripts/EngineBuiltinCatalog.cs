/*
 * Builds the engine's builtin catalog from an embedded JSON resource and lets plugin vocabularies
 * extend it. The constructor parses builtins through ReadBuiltin, which merges localized text,
 * culture docs and a static presentation overlay. It also reads areas and dotted constants grouped
 * into namespaces, keeping the native lists as a base. SetPlugins copies that base, appends plugin
 * areas and unclaimed builtin names, swaps in a fresh ScriptCatalog and lookup dictionary, then
 * raises Changed. Recipes and namespaces are fixed at construction and never change with plugins.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using Input.Observer.Config.Core.Steps;
namespace Input.Observer.Config.Core.Scripts;
/// <summary>
/// The engine's builtins, read from the embedded <c>builtin-catalog.json</c>
/// and extended by the loaded plugin vocabularies.
/// </summary>
public sealed class EngineBuiltinCatalog : IScriptCatalog, IBuiltinCatalog {
    /// <summary>
    /// ReadEmbeddedCatalog looks this name up in the assembly's manifest and throws
    /// InvalidOperationException if it is absent.
    /// </summary>
    private const string ResourceName = "Input.Observer.Config.Core.Scripts.builtin-catalog.json";

    // The engine's own rows, kept apart because SetPlugins rebuilds the whole
    // catalog from this base every time.
    private readonly IReadOnlyList<BuiltinInfo> _nativeBuiltins;
    /// <summary>
    /// Native areas, copied as the starting list by each SetPlugins call.
    /// </summary>
    private readonly IReadOnlyList<string> _nativeAreas;
    /// <summary>
    /// Built once from the JSON constants and passed unchanged into every ScriptCatalog, since
    /// plugins add no constants.
    /// </summary>
    private readonly IReadOnlyList<ScriptNamespace> _namespaces;

    /// <summary>
    /// Replaced wholesale by SetPlugins; the forwarding members read it on each call, so they
    /// always reflect the latest plugin set.
    /// </summary>
    private ScriptCatalog _script;
    /// <summary>
    /// Ordinal, so lookups are case-sensitive; swapped together with _script so Find and
    /// FindBuiltin see the same plugin set.
    /// </summary>
    private Dictionary<string, BuiltinInfo> _byName;

    // Each recipe (id, glyph, owning builtin); a recipe whose builtin the
    // catalog lacks is left out.
    private static readonly IReadOnlyList<(string Id, string Glyph, string Builtin)> RecipeMap = new[] {
        ("press-keys", "⌨", "KeyboardPressKeyCombo"),
        ("type-text", "✎", "KeyboardTypeText"),
        ("click", "◉", "MouseClick"),
        ("window", "▢", "WindowSendToNextMonitor"),
        ("notify", "✉", "ShellShowToast"),
        ("wait", "◷", "UtilityWait"),
    };

    /// <summary>
    /// Fixed at construction against the native builtins only, so a plugin builtin never makes a
    /// missing recipe appear.
    /// </summary>
    private readonly IReadOnlyList<(RecipeCategory Category, string Builtin)> _recipes;

    /// <summary>
    /// The docs are chosen from the current UI culture once, when the catalog is created; a later
    /// culture change does not reload them.
    /// </summary>
    public EngineBuiltinCatalog(IBuiltinTextProvider text) : this(ReadEmbeddedCatalog(), text,
        BuiltinDocs.ForCulture(System.Globalization.CultureInfo.CurrentUICulture),
        BuiltinDocs.ConstantsForCulture(System.Globalization.CultureInfo.CurrentUICulture)) {
    }
    /// <summary>
    /// Empty until SetPlugins runs.
    /// </summary>
    public IReadOnlyList<PluginVocabulary> Plugins { get; private set; } = System.Array.Empty<PluginVocabulary>();

    public EngineBuiltinCatalog(
        string catalogJson,
        IBuiltinTextProvider text,
        IReadOnlyDictionary<string, BuiltinDoc>? docs = null,
        ConstantDocs? constantDocs = null) {
        using JsonDocument document = JsonDocument.Parse(catalogJson);
        // The root must hold "builtins", "areas" and "constants" arrays; GetProperty throws
        // KeyNotFoundException when one is missing.
        JsonElement root = document.RootElement;
        // A missing docs map becomes empty, so every builtin gets empty summary, returns and
        // parameter descriptions.
        docs ??= new Dictionary<string, BuiltinDoc>();
        List<BuiltinInfo> builtins = root.GetProperty("builtins").EnumerateArray()
            .Select(b => ReadBuiltin(b, text, docs))
            .ToList();
        List<string> areas = root.GetProperty("areas").EnumerateArray()
            .Select(a => a.GetString()!).ToList();
        constantDocs ??= new ConstantDocs(new Dictionary<string, string>(),
            new Dictionary<string, string>());
        // Names split at the first dot: "MouseButton.Left" goes to namespace "MouseButton" as
        // member "Left", and "A.B.C" gives namespace "A", member "B.C". Names without a dot are
        // dropped. A repeated member within a namespace makes ToDictionary throw.
        List<ScriptNamespace> namespaces = root.GetProperty("constants").EnumerateArray()
            .Select(c => (Name: c.GetProperty("name").GetString()!, Value: c.GetProperty("value").GetInt64()))
            .Where(c => c.Name.Contains('.'))
            .GroupBy(c => c.Name[..c.Name.IndexOf('.')], StringComparer.Ordinal)
            .Select(g => new ScriptNamespace(
                Name: g.Key,
                Members: g.Select(c => c.Name[(c.Name.IndexOf('.') + 1)..]).ToList(),
                Description: constantDocs.Namespaces.GetValueOrDefault(g.Key),
                // Only members with a documented meaning carry a description.
                MemberDescriptions: g
                    .Where(c => constantDocs.Members.ContainsKey(c.Name))
                    .ToDictionary(c => c.Name[(c.Name.IndexOf('.') + 1)..],
                        c => constantDocs.Members[c.Name], StringComparer.Ordinal),
                Values: g.ToDictionary(c => c.Name[(c.Name.IndexOf('.') + 1)..], c => c.Value, StringComparer.Ordinal)))
            .ToList();
        _nativeBuiltins = builtins;
        _nativeAreas = areas;
        _namespaces = namespaces;
        _script = new ScriptCatalog(builtins, areas, _namespaces);
        // Duplicate builtin names in the JSON make ToDictionary throw here, unlike plugin
        // duplicates, which SetPlugins skips.
        _byName = builtins.ToDictionary(b => b.Name, StringComparer.Ordinal);
        // Each kept recipe's label comes from the text provider, falling back to its id.
        _recipes = RecipeMap
            .Where(r => _byName.ContainsKey(r.Builtin))
            .Select(r => (new RecipeCategory(r.Id, text.RecipeLabel(r.Id) ?? r.Id, r.Glyph), r.Builtin))
            .ToList();
        Recipes = _recipes.Select(r => r.Category).ToList();
    }

    // Whether SetPlugins has run.
    public bool PluginsLoaded { get; private set; }

    public event EventHandler? Changed;

    /// <summary>
    /// Not cumulative: each call starts again from the native rows, so calling it twice keeps only
    /// the second plugin list.
    /// </summary>
    public void SetPlugins(IReadOnlyList<PluginVocabulary> plugins) {
        // Rebuilt from the engine's rows on every load.
        List<BuiltinInfo> builtins = _nativeBuiltins.ToList();
        Dictionary<string, BuiltinInfo> byName = _nativeBuiltins.ToDictionary(b => b.Name, StringComparer.Ordinal);
        List<string> areas = _nativeAreas.ToList();
        foreach (PluginVocabulary vocabulary in plugins) {
            // An empty prefix adds no area, and a prefix already listed, native or from an earlier
            // plugin, is added only once.
            if (vocabulary.BuiltinPrefix.Length > 0 && !areas.Contains(vocabulary.BuiltinPrefix, StringComparer.Ordinal)) {
                areas.Add(vocabulary.BuiltinPrefix);
            }

            // A plugin builtin reusing a name already present is skipped: the
            // first one of a name wins.
            foreach (BuiltinInfo b in vocabulary.Builtins) {
                // Because byName is seeded with the native rows, a plugin can never replace an
                // engine builtin; the dropped entry is not reported.
                if (byName.TryAdd(b.Name, b)) builtins.Add(b);
            }
        }

        // _namespaces is reused as is; plugin vocabularies contribute builtins and areas only.
        _script = new ScriptCatalog(builtins, areas, _namespaces);
        _byName = byName;
        Plugins = plugins;
        PluginsLoaded = true;
        // Raised after every field has been swapped, so handlers read a consistent catalog.
        Changed?.Invoke(this, EventArgs.Empty);
    }

    // -- IScriptCatalog: rebuilt on every SetPlugins ----------------------------

    public IReadOnlyList<BuiltinInfo> Builtins => _script.Builtins;
    public IReadOnlyList<string> Areas => _script.Areas;
    public IReadOnlyList<ScriptNamespace> Namespaces => _script.Namespaces;

    /// <summary>
    /// Delegates to the current ScriptCatalog; Find below answers from _byName, built from the same
    /// rows.
    /// </summary>
    public BuiltinInfo? FindBuiltin(string name) => _script.FindBuiltin(name);

    public ScriptNamespace? FindNamespace(string name) => _script.FindNamespace(name);

    public bool IsArea(string name) => _script.IsArea(name);

    public string? ResolveArea(string builtinName) => _script.ResolveArea(builtinName);

    public IReadOnlyList<RecipeCategory> Recipes { get; }

    /// <summary>
    /// Ordinal, case-sensitive lookup returning null on a miss, including plugin builtins once
    /// SetPlugins has run.
    /// </summary>
    public BuiltinInfo? Find(string name) => _byName.TryGetValue(name, out BuiltinInfo? b) ? b : null;

    /// <summary>
    /// Linear scan over the recipe list; an unknown id returns null. A matching recipe always
    /// resolves, because recipes were kept only when their builtin existed.
    /// </summary>
    public BuiltinInfo? ForRecipe(string recipeId) {
        foreach ((RecipeCategory category, string builtin) in _recipes) {
            if (category.Id == recipeId) return Find(builtin);
        }
        return null;
    }

    /// <summary>
    /// Reads the whole resource as text through a StreamReader with its default encoding detection,
    /// disposing both the reader and the stream.
    /// </summary>
    internal static string ReadEmbeddedCatalog() {
        using Stream stream = typeof(EngineBuiltinCatalog).Assembly.GetManifestResourceStream(ResourceName)
            ?? throw new InvalidOperationException("Missing embedded resource " + ResourceName + ".");
        using StreamReader reader = new(stream);
        return reader.ReadToEnd();
    }

    // Per-builtin presentation overlay: the parameter edited as a key combo,
    // and curated member lists for constant-valued parameters.
    private readonly record struct Overlay(
        string? KeyComboParameter = null,
        IReadOnlyDictionary<string, IReadOnlyList<string>>? ConstantOptions = null);

    /// <summary>
    /// Qualifies each member with its namespace, so Options("key", "VirtualKey", "CapsLock") yields
    /// {"key": ["VirtualKey.CapsLock"]}.
    /// </summary>
    private static IReadOnlyDictionary<string, IReadOnlyList<string>> Options(
        string parameter, string ns, params string[] members) =>
        new Dictionary<string, IReadOnlyList<string>> { [parameter] = members.Select(m => ns + "." + m).ToArray() };

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> ButtonOptions =
        Options("button", "MouseButton", "Primary", "Secondary", "Left", "Right", "Middle", "X1", "X2");

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> DateTimeStyleOptions =
        Options("style", "DateTimeStyle", "ShortDate", "LongDate", "ShortTime", "LongTime",
            "ShortDateTime", "LongDateTime", "FileStamp");

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> DateTimePartOptions =
        Options("part", "DateTimePart", "Year", "Month", "Day", "Hour", "Minute", "Second", "Weekday");

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> SnapPositionOptions =
        Options("position", "SnapPosition", "Left", "Right", "Top", "Bottom", "TopLeft", "TopRight",
            "BottomLeft", "BottomRight", "LeftThird", "CenterThird", "RightThird", "Center");

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> LockKeyOptions =
        Options("key", "VirtualKey", "CapsLock", "NumLock", "Scroll");

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> ClipboardFormatOptions =
        Options("kind", "ClipboardFormat", "Text", "Image", "Html", "Rtf", "Files");

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> KnownFolderOptions =
        Options("folder", "KnownFolder",
            "Desktop", "Documents", "Downloads", "Pictures", "Music", "Videos", "Screenshots", "Profile",
            "RoamingAppData", "LocalAppData", "Startup", "ProgramFiles", "ProgramFilesX86", "ProgramData",
            "Windows", "System", "Fonts", "StartMenuPrograms", "CommonStartup", "PublicDesktop", "SendTo",
            "Recent");

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> SystemSoundOptions =
        Options("kind", "SystemSound", "Default", "Information", "Warning", "Error", "Question");

    private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> AudioEndpointOptions =
        Options("endpoint", "AudioEndpoint", "Playback", "Capture", "Communications");

    /// <summary>
    /// Keyed by builtin name, and each option map by parameter name, so only the named parameter
    /// gets a list. Only JSON builtins pass through ReadBuiltin, so plugin builtins get no overlay.
    /// </summary>
    private static readonly Dictionary<string, Overlay> Overlays = new Dictionary<string, Overlay>(StringComparer.Ordinal) {
        ["MultimediaChangeVolume"] = new Overlay { ConstantOptions = AudioEndpointOptions },
        ["MultimediaGetDefaultDeviceName"] = new Overlay { ConstantOptions = AudioEndpointOptions },
        ["MultimediaGetVolume"] = new Overlay { ConstantOptions = AudioEndpointOptions },
        ["MultimediaIsMuted"] = new Overlay { ConstantOptions = AudioEndpointOptions },
        ["MultimediaSetMute"] = new Overlay { ConstantOptions = AudioEndpointOptions },
        ["MultimediaSetVolume"] = new Overlay { ConstantOptions = AudioEndpointOptions },
        ["MultimediaToggleMute"] = new Overlay { ConstantOptions = AudioEndpointOptions },
        ["ClipboardHasFormat"] = new Overlay { ConstantOptions = ClipboardFormatOptions },
        ["DateTimeFormat"] = new Overlay { ConstantOptions = DateTimeStyleOptions },
        ["DateTimeGetPart"] = new Overlay { ConstantOptions = DateTimePartOptions },
        ["KeyboardPressKeyCombo"] = new Overlay { KeyComboParameter = "combo" },
        ["KeyboardSetLockState"] = new Overlay { ConstantOptions = LockKeyOptions },
        ["MouseClick"] = new Overlay { ConstantOptions = ButtonOptions },
        ["MouseDoubleClick"] = new Overlay { ConstantOptions = ButtonOptions },
        ["MouseButtonDown"] = new Overlay { ConstantOptions = ButtonOptions },
        ["MouseButtonUp"] = new Overlay { ConstantOptions = ButtonOptions },
        ["WindowSnap"] = new Overlay { ConstantOptions = SnapPositionOptions },
        ["ShellGetKnownFolder"] = new Overlay { ConstantOptions = KnownFolderOptions },
        ["UIPlaySystemSound"] = new Overlay { ConstantOptions = SystemSoundOptions },
    };

    /// <summary>
    /// Turns one JSON row into a BuiltinInfo, layering overlay, docs and localized text over the
    /// raw name, params and returns fields.
    /// </summary>
    private static BuiltinInfo ReadBuiltin(JsonElement element, IBuiltinTextProvider text,
        IReadOnlyDictionary<string, BuiltinDoc> docs) {
        string name = element.GetProperty("name").GetString()!;
        // A builtin without an entry gets the default Overlay, with no key-combo parameter and no
        // constant options.
        var overlay = Overlays.GetValueOrDefault(name);
        BuiltinDoc? doc = docs.GetValueOrDefault(name);
        List<ParameterInfo> parameters = element.GetProperty("params").EnumerateArray()
            .Select((p, index) => {
                string param = p.GetProperty("name").GetString()!;
                // The key-combo flag is true only where the parameter name equals the overlay's
                // KeyComboParameter, which here is "combo" of KeyboardPressKeyCombo.
                return new ParameterInfo(param, ParseKind(p.GetProperty("kind").GetString()!),
                    overlay.ConstantOptions?.GetValueOrDefault(param),
                    overlay.KeyComboParameter == param) {
                   // Descriptions match by position, not name: the third parameter takes
                   // doc.Parameters[2], and is empty when the doc lists fewer entries.
                   Label = text.ParameterLabel(name, param) ?? param,
                   Description = doc is not null && index < doc.Parameters.Count ? doc.Parameters[index] : string.Empty,
                };
            }).ToList();
        // The summary feeds both Summary and, when the text provider has no description, the
        // displayed description.
        string summary = doc?.Summary ?? string.Empty;
        return new BuiltinInfo(name, text.FriendlyName(name) ?? name,
            text.Description(name) ?? summary, parameters,
            ParseKind(element.GetProperty("returns").GetString()!)) {
            // "Easy" is the only non-advanced audience.
            IsAdvanced = element.GetProperty("audience").GetString() != "Easy",
            Summary = summary,
            ReturnsDescription = doc?.Returns ?? string.Empty,
        };
    }

    // An unknown kind reads as Any rather than throwing.
    private static ParameterValueKind ParseKind(string kind) =>
        Enum.TryParse<ParameterValueKind>(kind, out var parsed) ? parsed : ParameterValueKind.Any;
}
