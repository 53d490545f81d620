using System.Runtime.CompilerServices;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.Persistence;

/// The config file as it stood when a document loaded — the table each entry
/// came from, for diagnostics that point at a line. Presentation only.
public sealed class ConfigTomlSource
{
    /// <summary>
    /// Weak keys let a model and its recorded table be collected together; the table never keeps
    /// the model alive.
    /// </summary>
    private readonly ConditionalWeakTable<object, TomlTable> _tables = [];

    public TomlTable? Root { get; internal set; }

    internal void Remember(object model, TomlTable table) => _tables.AddOrUpdate(model, table);

    internal TomlTable? SourceOf(object model) =>
        _tables.TryGetValue(model, out var table) ? table : null;
}
