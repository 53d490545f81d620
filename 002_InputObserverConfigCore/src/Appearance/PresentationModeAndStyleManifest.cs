/*
 * Describes presentation-mode choices for plugin capabilities and reads a style catalog manifest
 * from JSON. A row view model holds the options offered for one capability. It passes a user's
 * pick to its ModeChosen callback, while the Updating flag lets its owner set Selected without
 * triggering that callback. The catalog parses styles and categories from a JSON document and
 * indexes styles by id for Find. It can also tell whether it belongs to a given plugin executable.
 * FirstParty is built once from an embedded resource and falls back to Empty when the resource is
 * missing or malformed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Plugins;

namespace Input.Observer.Config.Core.Appearance;

public sealed record PresentationModeOption(string Label, PresentationOwner Mode, uint? StyleId = null);
public sealed partial class PresentationModeRowViewModel : ObservableObject
{
    [ObservableProperty]
    private PresentationModeOption? _selected;

    public PluginCapability Capability { get; }

    public ObservableCollection<PresentationModeOption> Options { get; } = new ObservableCollection<PresentationModeOption>();

    /// <summary>
    /// Set by the owner; receives this row and the newly selected option.
    /// </summary>
    internal Action<PresentationModeRowViewModel, PresentationModeOption>? ModeChosen { get; set; }

    /// <summary>
    /// While true, changes to Selected raise no ModeChosen call, so code can set Selected without
    /// it being treated as a user choice.
    /// </summary>
    internal bool Updating { get; set; }

    public PresentationModeRowViewModel(PluginCapability capability)
    {
        Capability = capability;
    }

    /// <summary>
    /// Runs from the generated Selected setter after the value changes; clearing the selection to
    /// null is never reported.
    /// </summary>
    partial void OnSelectedChanged(PresentationModeOption? value)
    {
        if (!Updating && value != null)
        {
            ModeChosen?.Invoke(this, value);
        }
    }
}
public sealed record StyleManifestEntry(uint Id, string Key, string Category, string Accent, bool Free, string Plugin, IReadOnlyList<string>? HiddenInRegions = null)
{
    /// <summary>
    /// An empty region or a null region list means the style is shown; otherwise a case-insensitive
    /// match, such as "EU" against a list holding "eu", hides it.
    /// </summary>
    public bool HiddenIn(string region)
    {
        if (region.Length > 0)
        {
            IReadOnlyList<string>? hiddenInRegions = HiddenInRegions;
            if (hiddenInRegions == null)
            {
                return false;
            }
            return hiddenInRegions.Any<string>((string r) => string.Equals(r, region, StringComparison.OrdinalIgnoreCase));
        }
        return false;
    }
}
public sealed record StyleManifestCategory(string Key, IReadOnlyList<uint> Styles);
public sealed class StyleCatalogManifest
{
    public static StyleCatalogManifest Empty { get; } = new StyleCatalogManifest(Array.Empty<StyleManifestCategory>(), Array.Empty<StyleManifestEntry>());

    public static StyleCatalogManifest FirstParty { get; } = LoadEmbedded();

    public IReadOnlyList<StyleManifestCategory> Categories { get; }

    public IReadOnlyList<StyleManifestEntry> Styles { get; }

    private readonly Dictionary<uint, StyleManifestEntry> _byId;

    private StyleCatalogManifest(IReadOnlyList<StyleManifestCategory> categories, IReadOnlyList<StyleManifestEntry> styles)
    {
        Categories = categories;
        Styles = styles;
        // ToDictionary throws ArgumentException if two styles share an id, so ids must be unique
        // within one manifest.
        _byId = styles.ToDictionary((StyleManifestEntry s) => s.Id);
    }

    public StyleManifestEntry? Find(uint id)
    {
        return _byId.GetValueOrDefault(id);
    }

    public bool Describes(string exePath)
    {
        // Only the first style's Plugin is compared: for "plugins/Foo.exe" the name "Foo" matches
        // a Plugin of "foo", and an empty catalog never matches.
        return Styles.Count > 0 && string.Equals(Path.GetFileNameWithoutExtension(exePath), Styles[0].Plugin, StringComparison.OrdinalIgnoreCase);
    }

    public static StyleCatalogManifest Parse(string json)
    {
        JsonDocument jsonDocument = JsonDocument.Parse(json);
        try
        {
            JsonElement rootElement = jsonDocument.RootElement;
            // The fields id, key, category, accent, free and plugin are required. A missing field
            // throws KeyNotFoundException, and a wrong JSON type throws InvalidOperationException
            // or FormatException. Null strings become empty, and a hiddenInRegions value that is
            // absent or not an array gives null.
            List<StyleManifestEntry> styles = (from s in rootElement.GetProperty("styles").EnumerateArray()
                                               select new StyleManifestEntry(s.GetProperty("id").GetUInt32(), s.GetProperty("key").GetString() ?? string.Empty,
                                                s.GetProperty("category").GetString() ?? string.Empty,
                                                s.GetProperty("accent").GetString() ?? string.Empty,
                                                s.GetProperty("free").GetBoolean(),
                                                s.GetProperty("plugin").GetString() ?? string.Empty,
                                                s.TryGetProperty("hiddenInRegions", out var hidden) && hidden.ValueKind == JsonValueKind.Array
                                                    ? hidden.EnumerateArray().Select((JsonElement r) => r.GetString() ?? string.Empty).ToList() : null)).ToList();
            // Category style ids are kept as given and are not checked against the parsed styles.
            return new StyleCatalogManifest((from c in rootElement.GetProperty("categories").EnumerateArray()
                                             select new StyleManifestCategory(c.GetProperty("key").GetString() ?? string.Empty, c.GetProperty("styles").EnumerateArray().Select((JsonElement id) => id.GetUInt32()).ToList())).ToList(), styles);
        }
        finally
        {
            if (jsonDocument != null)
            {
                jsonDocument.Dispose();
            }
        }
    }

    private static StyleCatalogManifest LoadEmbedded()
    {
        try
        {
            // If no resource has this exact name, the catalog is Empty rather than an error.
            Stream? manifestResourceStream = typeof(StyleCatalogManifest).Assembly.GetManifestResourceStream("Input.Observer.Config.Core.StyleCatalog.manifest.json");
            try
            {
                if (manifestResourceStream == null)
                {
                    return Empty;
                }
                using StreamReader streamReader = new StreamReader(manifestResourceStream);
                return Parse(streamReader.ReadToEnd());
            }
            finally
            {
                if (manifestResourceStream != null)
                {
                    manifestResourceStream.Dispose();
                }
            }
        }
        catch (Exception ex) when (ex is JsonException || ex is KeyNotFoundException || ex is InvalidOperationException || ex is FormatException)
        {
            // Malformed JSON and missing or mistyped fields give Empty, so building FirstParty
            // does not throw for these cases.
            return Empty;
        }
    }
}
