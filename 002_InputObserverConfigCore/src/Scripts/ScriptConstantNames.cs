using System.Text.Json;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// The fixed constant names a script may write: the enumerable keys of the constants catalog
/// (<see cref="EngineBuiltinCatalog.ReadEmbeddedCatalog"/>'s <c>constants</c>), read once.
/// </summary>
public static partial class ScriptConstantNames
{
    /// <summary>
    /// Requires exactly one dot between two identifiers, e.g. "VirtualKey.Enter"; "a.b.c" and
    /// "1x.y" fail.
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex(@"^[A-Za-z_][A-Za-z0-9_]*\.[A-Za-z_][A-Za-z0-9_]*$")]
    private static partial System.Text.RegularExpressions.Regex Shape();

    /// <summary>
    /// Lazy parses the embedded catalog once, on first use, in a thread-safe way.
    /// </summary>
    private static readonly Lazy<HashSet<string>> Names =
        new(() => Read(EngineBuiltinCatalog.ReadEmbeddedCatalog()));

    /// <summary>Whether <paramref name="text"/> is a constant the catalog enumerates.</summary>
    public static bool IsKnown(string? text) => text is not null && Names.Value.Contains(text);

    private static readonly Lazy<Dictionary<int, string>> VirtualKeys =
        new(() => ReadVirtualKeys(EngineBuiltinCatalog.ReadEmbeddedCatalog()));

    /// <summary>
    /// The <c>VirtualKey.&lt;name&gt;</c> constant for a key index, or false when none maps
    /// to it.
    /// </summary>
    public static bool TryGetVirtualKeyName(int vk, out string name) =>
        VirtualKeys.Value.TryGetValue(vk, out name!);

    /// <summary>
    /// The <c>VirtualKey.&lt;name&gt;</c> constants mapping a key index to its name, the first
    /// per index so indexes shared by several names keep one unambiguous name.
    /// </summary>
    internal static Dictionary<int, string> ReadVirtualKeys(string catalogJson)
    {
        using var doc = JsonDocument.Parse(catalogJson);
        var map = new Dictionary<int, string>();
        foreach (var constant in doc.RootElement.GetProperty("constants").EnumerateArray())
        {
            // Every constants entry must carry a string "name"; a missing one throws from
            // GetProperty.
            var name = constant.GetProperty("name").GetString()!;

            if (name.StartsWith("VirtualKey.", StringComparison.Ordinal)
                && constant.TryGetProperty("value", out var value)
                && value.TryGetInt32(out var vk))
            {
                // TryAdd keeps the first name per index, so later aliases never replace it.
                map.TryAdd(vk, name);
            }
        }

        return map;
    }

    /// <summary>The dotted namespace shape a constant name has, whether known or not.</summary>
    public static bool IsShaped(string? text) => text is not null && Shape().IsMatch(text);

    internal static HashSet<string> Read(string catalogJson)
    {
        using var doc = JsonDocument.Parse(catalogJson);
        var constants = doc.RootElement.GetProperty("constants");
        return constants.EnumerateArray()
            .Select(c => c.GetProperty("name").GetString()!)
            .ToHashSet(StringComparer.Ordinal);
    }
}
