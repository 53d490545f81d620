namespace Input.Observer.Config.Core.Scripts;

/// <summary>The display text of the builtins and recipes.</summary>
public interface IBuiltinTextProvider
{
    /// <summary>
    /// Each method returns the display text for the name or id it is given, or null when it has none.
    /// </summary>
    string? FriendlyName(string builtin);

    string? Description(string builtin);

    string? ParameterLabel(string builtin, string parameter);

    string? RecipeLabel(string recipeId);
}
