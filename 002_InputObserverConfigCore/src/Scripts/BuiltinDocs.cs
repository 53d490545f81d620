using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Scripts;

//
// JSON reader for the embedded builtin exports. The source ships a culture list; the reader
// selects the host's UI culture with fallback and returns flat docs for documentation
// lookups. It deliberately does not change Thread.CurrentUICulture.
//

public sealed record ConstantDocs(IReadOnlyDictionary<string, string> Namespaces, IReadOnlyDictionary<string, string> Members);

public static class BuiltinDocs
{
    public const string ResourceName = "Input.Observer.Config.Core.Scripts.builtins.json";

    // the source baseline culture.
    private const string CultureOverrideBaseline = "en-US";

    // each callable mapped to its culture-picked docs; a missing entry leaves the
    // shipped description untouched.
    public static IReadOnlyDictionary<string, BuiltinDoc> ForCulture(string exportJson, CultureInfo culture)
    {
        using JsonDocument doc = JsonDocument.Parse(exportJson);
        JsonElement root = doc.RootElement;
        // A missing "cultures" or "builtins" property throws, so the export must carry both.
        string picked = PickCulture(root.GetProperty("cultures").EnumerateArray().Select(c => c.GetString()!).ToList(), culture);
        var map = new Dictionary<string, BuiltinDoc>(StringComparer.Ordinal);
        foreach (JsonElement builtin in root.GetProperty("builtins").EnumerateArray())
        {
            if (!builtin.TryGetProperty("docs", out JsonElement docs)) continue;
            BuiltinDoc? baseline = Read(docs, CultureOverrideBaseline);
            // reuse the baseline docs when the picked culture is that baseline.
            BuiltinDoc? local = picked == CultureOverrideBaseline ? baseline : Read(docs, picked);
            // A builtin with a docs object but neither culture gets no entry, which leaves its
            // shipped description untouched.
            if (baseline is null && local is null) continue;
            // An empty baseline lets a builtin documented only in the picked culture still get an
            // entry, with blanks for the missing parts.
            baseline ??= new BuiltinDoc(string.Empty, string.Empty, Array.Empty<string>());
            // With no local entry every field falls back to the baseline, so the result is the
            // English text.
            local ??= baseline;
            // Parameters merge index by index over the longer list, e.g. 3 localized and 4
            // baseline entries give 4, the last taken from the baseline.
            int length = Math.Max(baseline.Parameters.Count, local.Parameters.Count);
            // A later builtin with the same name overwrites the earlier one.
            map[builtin.GetProperty("name").GetString()!] = new BuiltinDoc(
                Or(local.Summary, baseline.Summary),
                Or(local.Returns, baseline.Returns),
                Enumerable.Range(0, length).Select(i => Or(At(local.Parameters, i), At(baseline.Parameters, i))).ToList());
        }
        return map;
    }

    // The shipped multilingual docs are canonical data.
    public static IReadOnlyDictionary<string, BuiltinDoc> ForCulture(CultureInfo culture)
    {
        return ForCulture(ReadEmbedded(), culture);
    }

    // namespace and constant name to the picked doc; members without a doc or
    // culture are absent, letting a doc-less member omit the hover.
    public static ConstantDocs ConstantsForCulture(string exportJson, CultureInfo culture)
    {
        using JsonDocument doc = JsonDocument.Parse(exportJson);
        JsonElement root = doc.RootElement;
        string picked = PickCulture(root.GetProperty("cultures").EnumerateArray().Select(c => c.GetString()!).ToList(), culture);
        var namespaces = new Dictionary<string, string>(StringComparer.Ordinal);
        // The "namespaces" array is optional, but "constants" below is required and throws when
        // absent.
        if (root.TryGetProperty("namespaces", out JsonElement nsArray))
            foreach (JsonElement element in nsArray.EnumerateArray())
            {
                if (Text(element, picked) is { } text)
                    namespaces[element.GetProperty("name").GetString()!] = text;
            }
        var constants = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (JsonElement element in root.GetProperty("constants").EnumerateArray())
        {
            if (Text(element, picked) is { } text)
                constants[element.GetProperty("name").GetString()!] = text;
        }
        return new ConstantDocs(namespaces, constants);
    }

    // Reads the embedded, shipped docs. This does not mutate Thread.CurrentUICulture.
    public static ConstantDocs ConstantsForCulture(CultureInfo culture)
    {
        return ConstantsForCulture(ReadEmbedded(), culture);
    }

    // element.docs.<picked> or the baseline; null when neither is present.
    private static string? Text(JsonElement element, string culture)
    {
        if (!element.TryGetProperty("docs", out JsonElement docs)) return null;
        foreach (string key in new[] { culture, CultureOverrideBaseline })
        {
            if (docs.TryGetProperty(key, out JsonElement text))
            {
                string? value = text.GetString();
                // An empty or null text for the picked culture falls through to the baseline key
                // rather than ending the lookup.
                if (value is { Length: > 0 }) return value;
            }
        }
        return null;
    }

    // shipped culture resolution delegates to CultureOverride; a result that is not
    // among the shipped cultures falls back to the baseline.
    public static string PickCulture(IReadOnlyList<string> shipped, CultureInfo culture)
    {
        string resolved = CultureOverride.ResolveShipped(culture, shipped).Name;
        // The comparison ignores case, so "EN-us" from the resolver still matches a shipped
        // "en-US" and returns the shipped spelling.
        return shipped.FirstOrDefault(c => string.Equals(c, resolved, StringComparison.OrdinalIgnoreCase))
            ?? CultureOverrideBaseline;
    }

    private static BuiltinDoc? Read(JsonElement docs, string culture)
    {
        // Null when the culture key is absent, while missing fields inside a present entry become
        // empty strings.
        if (!docs.TryGetProperty(culture, out JsonElement entry)) return null;
        string? summary = entry.TryGetProperty("summary", out JsonElement s) ? s.GetString() : null;
        string? returns = entry.TryGetProperty("returns", out JsonElement r) ? r.GetString() : null;
        IReadOnlyList<string> ps = entry.TryGetProperty("params", out JsonElement p)
            ? p.EnumerateArray().Select(x => x.GetString() ?? string.Empty).ToList()
            : Array.Empty<string>();
        return new BuiltinDoc(summary ?? string.Empty, returns ?? string.Empty, ps);
    }

    private static string At(IReadOnlyList<string> list, int index) => index < list.Count ? list[index] : string.Empty;

    /// <summary>
    /// An empty string counts as missing, so a blank translation falls back to the baseline text.
    /// </summary>
    private static string Or(string preferred, string fallback) => preferred.Length > 0 ? preferred : fallback;

    private static string ReadEmbedded()
    {
        using Stream stream = typeof(BuiltinDocs).Assembly.GetManifestResourceStream(ResourceName)
            ?? throw new InvalidOperationException($"Missing embedded resource {ResourceName}.");
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }

}
