/*
 * Describes the script editor's vocabulary as builtins, areas and namespaces, with lookups by name
 * and a Changed event.
 */
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>The vocabulary the script editor knows.</summary>
public interface IScriptCatalog
{
    IReadOnlyList<BuiltinInfo> Builtins { get; }

    IReadOnlyList<string> Areas { get; }

    IReadOnlyList<ScriptNamespace> Namespaces { get; }

    BuiltinInfo FindBuiltin(string name);

    ScriptNamespace FindNamespace(string name);

    bool IsArea(string name);

    /// <summary>
    /// Maps a builtin's name to the name of an area.
    /// </summary>
    string ResolveArea(string builtinName);

    event EventHandler Changed;
}
