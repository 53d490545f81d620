/*
 * Wraps Tomlyn parsing and serialization and gives typed reads from a TomlTable, where integers
 * arrive as long and are range-checked into narrower types, falling back to the caller's default
 * otherwise. Arrays of tables are read whether stored as a TomlTableArray or as a plain TomlArray
 * holding tables. Clone, CloneValue and CloneArray recurse into each other to deep-copy nested
 * tables and arrays, while scalar values are carried over as they are. SameContent compares tables
 * by key regardless of order, but compares arrays element by element in order.
 */
using System.Collections.Generic;
using System.Linq;
using Tomlyn;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.Persistence;

// Uniform table access over Tomlyn's model tree. Reads tolerate malformed values by falling back
// to the default.
internal static class TomlNodes
{
    /// <summary>
    /// A null result from deserialization becomes an empty table, so callers can index the result
    /// without a null check.
    /// </summary>
    public static TomlTable Parse(string text) =>
        TomlSerializer.Deserialize<TomlTable>(text) ?? new TomlTable();

    public static string Serialize(TomlTable table) => TomlSerializer.Serialize(table);

    public static object? Get(TomlTable table, string key) =>
        table.TryGetValue(key, out var value) ? value : null;

    public static string GetString(TomlTable table, string key, string fallback) =>
        Get(table, key) as string ?? fallback;

    public static bool GetBool(TomlTable table, string key, bool fallback) =>
        Get(table, key) is bool value ? value : fallback;

    public static long? GetLong(TomlTable table, string key) =>
        Get(table, key) is long value ? value : null;

    /// <summary>
    /// Only long values qualify, so -1, 5000000000 or a double such as 3.0 all yield the fallback.
    /// </summary>
    public static uint GetUInt(TomlTable table, string key, uint fallback) =>
        GetLong(table, key) is { } value and >= 0 and <= uint.MaxValue ? (uint)value : fallback;

    public static int GetInt(TomlTable table, string key, int fallback) =>
        GetLong(table, key) is { } value and >= int.MinValue and <= int.MaxValue ? (int)value : fallback;

    /// <summary>
    /// The accepted range is 1 to 255, so a stored 0 yields the fallback just like a missing key.
    /// </summary>
    public static byte GetRegionIndex(TomlTable table, string key, byte fallback) =>
        GetLong(table, key) is { } value and >= 1 and <= byte.MaxValue ? (byte)value : fallback;

    /// <summary>
    /// An integer such as 3 is accepted and widened to 3.0; strings and other types give the
    /// fallback.
    /// </summary>
    public static double GetDouble(TomlTable table, string key, double fallback) => Get(table, key) switch {
        double value => value,
        long value => value,
        _ => fallback,
    };

    public static TomlTable? GetTable(TomlTable table, string key) => Get(table, key) as TomlTable;

    /// <summary>
    /// Elements of a plain TomlArray that are not tables are skipped. A missing key arrives as null
    /// and gives an empty sequence.
    /// </summary>
    public static IEnumerable<TomlTable> TablesIn(object? value) => value switch {
        TomlTableArray arr => arr,
        TomlArray arr => arr.OfType<TomlTable>(),
        _ => Enumerable.Empty<TomlTable>(),
    };

    public static IEnumerable<TomlTable> TablesIn(TomlTable table, string key) => TablesIn(Get(table, key));

    public static TomlTableArray ToTableArray(IEnumerable<TomlTable> tables)
    {
        var array = new TomlTableArray();
        foreach (var entry in tables) {
            array.Add(entry);
        }

        return array;
    }

    /// <summary>
    /// Non-string elements are dropped, so ["a", 1] reads as ["a"].
    /// </summary>
    public static List<string> Strings(TomlTable table, string key) =>
        Get(table, key) is TomlArray array ? array.OfType<string>().ToList() : [];

    public static TomlArray ToArray(IEnumerable<string> values)
    {
        var array = new TomlArray();
        foreach (var value in values) {
            array.Add(value);
        }

        return array;
    }

    // A detached copy of the node's content, independent of the document it came from.
    public static TomlTable Clone(TomlTable source)
    {
        var clone = new TomlTable();
        foreach (var (key, value) in source) {
            clone[key] = CloneValue(value);
        }

        return clone;
    }

    public static object? CloneValue(object? value) => value switch {
        TomlTable table => Clone(table),
        TomlTableArray array => ToTableArray(array.Select(Clone)),
        TomlArray array => CloneArray(array),
        _ => value,
    };

    // Structural equality of content, for change detection.
    public static bool SameContent(object? a, object? b) => (a, b) switch {
        (TomlTable x, TomlTable y) => x.Count == y.Count && x.All(pair =>
            y.TryGetValue(pair.Key, out var other) && SameContent(pair.Value, other)),
        (TomlTableArray x, TomlTableArray y) => x.Count == y.Count && x.Zip(y).All(pair => SameContent(pair.First, pair.Second)),
        (TomlArray x, TomlArray y) => x.Count == y.Count && x.Zip(y).All(pair => SameContent(pair.First, pair.Second)),
        _ => Equals(a, b),
    };

    private static TomlArray CloneArray(TomlArray source)
    {
        var clone = new TomlArray();
        foreach (var value in source) {
            // Null elements are kept in place so the copy has the same length and positions as the
            // source.
            clone.Add(value is null ? null! : CloneValue(value));
        }

        return clone;
    }
}
