using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// The completion catalog backing <see cref="IScriptCatalog"/>. Immutable once built.
/// </summary>
public sealed class ScriptCatalog : IScriptCatalog
{
    private readonly Dictionary<string, BuiltinInfo> _builtinsByName;
    private readonly Dictionary<string, ScriptNamespace> _namespacesByName;
    private readonly HashSet<string> _areas;

    public ScriptCatalog(
        IEnumerable<BuiltinInfo> builtins,
        IEnumerable<string> areas,
        IEnumerable<ScriptNamespace> namespaces)
    {
        // The lists keep the caller's order; the lookups below index them by exact, case-sensitive
        // name.
        Builtins = builtins.ToList();
        Areas = areas.ToList();
        Namespaces = namespaces.ToList();

        // ToDictionary throws on a duplicate builtin or namespace name, so names must be unique.
        _builtinsByName = Builtins.ToDictionary(b => b.Name, StringComparer.Ordinal);
        _namespacesByName = Namespaces.ToDictionary(n => n.Name, StringComparer.Ordinal);
        _areas = new HashSet<string>(Areas, StringComparer.Ordinal);
    }

    public IReadOnlyList<BuiltinInfo> Builtins { get; }

    public IReadOnlyList<string> Areas { get; }

    public IReadOnlyList<ScriptNamespace> Namespaces { get; }

    public BuiltinInfo? FindBuiltin(string name) =>
        _builtinsByName.TryGetValue(name, out var builtin) ? builtin : null;

    public ScriptNamespace? FindNamespace(string name) =>
        _namespacesByName.TryGetValue(name, out var ns) ? ns : null;

    public bool IsArea(string name) => _areas.Contains(name);

    public event EventHandler? Changed
    {
        // The catalog never changes, so subscriptions are accepted and dropped.
        add { }
        remove { }
    }

    /// <summary>
    /// The longest area that prefixes <paramref name="builtinName"/> and ends where an
    /// upper-case segment begins (or at the name's end); empty when none does.
    /// </summary>
    public string ResolveArea(string builtinName)
    {
        var best = string.Empty;
        foreach (var area in Areas)
        {
            // Skipping areas no longer than the current best makes the longest matching area win,
            // whatever the order of Areas.
            if (area.Length <= best.Length || !builtinName.StartsWith(area, StringComparison.Ordinal))
            {
                continue;
            }

            // The area must end exactly where the subject begins, not mid-identifier.
            if (builtinName.Length <= area.Length || char.IsAsciiLetterUpper(builtinName[area.Length]))
            {
                // "mouse" resolves for "mouseMove" and for "mouse" itself, but not for
                // "mousewheel", where the next letter is lower-case.
                best = area;
            }
        }

        return best;
    }
}
