namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// One sidebar entry of the style gallery: the category key the tab selects by, and its shown
/// title. A record, so an unchanged sidebar compares equal and is not refilled.
/// </summary>
public sealed record StyleGalleryCategory(string Key, string Title);
