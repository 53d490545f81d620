namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// An <see cref="IBuiltinTextProvider"/> with no translated texts: every builtin keeps its own
/// name and documented description, and a recipe is labelled by its id.
/// </summary>
public sealed class FakeBuiltinTextProvider : IBuiltinTextProvider
{
    public string? FriendlyName(string builtin) => null;

    public string? Description(string builtin) => null;

    public string? ParameterLabel(string builtin, string parameter) => null;

    public string? RecipeLabel(string recipeId) => recipeId;
}
