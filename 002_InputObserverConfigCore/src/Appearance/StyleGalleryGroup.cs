namespace Input.Observer.Config.Core.Appearance;

using System.Collections.Generic;

/// <summary>One section of the style gallery.</summary>
public sealed record StyleGalleryGroup(
	string Title,
	IReadOnlyList<StyleTileViewModel> Tiles,
	string Key = "",
	bool ShowTitle = true);
