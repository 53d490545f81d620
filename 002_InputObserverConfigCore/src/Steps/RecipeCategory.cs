namespace Input.Observer.Config.Core.Steps;
/// <summary>
/// A grouping of recipes for the add rail.
/// </summary>
public sealed record RecipeCategory(string Id, string Label, string Glyph = "");
