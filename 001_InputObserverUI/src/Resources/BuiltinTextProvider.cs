/*
 * Maps builtin names, parameter names and recipe ids to localized text from the shared Strings
 * resource table in the current UI culture. A missing or empty resource gives null, so callers can
 * fall back to their own text. Recipe ids with no entry in the table come back unchanged.
 */
using System.Globalization;
using System.Resources;
using Input.Observer.Config.Core.Scripts;

namespace Input.Observer.UI.Resources;

/// <summary>
/// Reads builtin names, descriptions, parameter labels, and recipe labels from the resources.
/// </summary>
public sealed class BuiltinTextProvider : IBuiltinTextProvider
{
    private static readonly ResourceManager Resources = new("Input.Observer.UI.Resources.Strings", typeof(Strings).Assembly);

    public string? FriendlyName(string builtin)
        => Lookup($"BuiltinName{builtin}");

    public string? Description(string builtin)
        => Lookup($"BuiltinDescription{builtin}");

    public string? ParameterLabel(string builtin, string parameter)
    {
        if (parameter.Length == 0)
            return null;

        // Only the first character is upper-cased, invariantly. A parameter "delay" on builtin
        // "Wait" tries ParameterLabelWaitDelay first, then the shared ParameterLabelDelay.
        string title = parameter[0].ToString().ToUpperInvariant() + parameter[1..];
        return Lookup($"ParameterLabel{builtin}{title}") ?? Lookup($"ParameterLabel{title}");
    }

    public string? RecipeLabel(string recipeId) => recipeId switch
    {
        "press-keys" => Strings.StepsRecipePressKeys,
        "type-text" => Strings.StepsRecipeTypeText,
        "click" => Strings.StepsRecipeClick,
        "window" => Strings.StepsRecipeWindow,
        "notify" => Strings.StepsRecipeNotify,
        "wait" => Strings.StepsRecipeWait,
        _ => recipeId
    };

    private static string? Lookup(string key)
    {
        string? text = Resources.GetString(key, CultureInfo.CurrentUICulture);
        return text?.Length > 0 ? text : null;
    }
}
