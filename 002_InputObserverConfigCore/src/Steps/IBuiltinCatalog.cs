/*
 * Gives the step editor its builtins, recipe categories and plugin vocabularies, with lookups by
 * name or recipe id and a Changed event.
 */
using Input.Observer.Config.Core.Scripts;

namespace Input.Observer.Config.Core.Steps;

/// <summary>The builtins, recipes and plugin vocabularies the step editor offers.</summary>
public interface IBuiltinCatalog
{
    IReadOnlyList<BuiltinInfo> Builtins { get; }

    IReadOnlyList<RecipeCategory> Recipes { get; }

    BuiltinInfo Find(string name);

    BuiltinInfo ForRecipe(string recipeId);

    string ResolveArea(string builtinName);

    IReadOnlyList<PluginVocabulary> Plugins { get; }

    bool PluginsLoaded { get; }

    event EventHandler Changed;
}
