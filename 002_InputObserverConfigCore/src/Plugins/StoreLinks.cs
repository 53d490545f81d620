namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// The URL of a product's page on the Input Observer store, which can sell it: a button's
/// target when the listing can't download and unlock a worker itself.
/// </summary>
/// <remarks>
/// A product's own page is <c>/addons/{productKey}</c> and a style's is
/// <c>/styles/{styleKey}</c>. The layout lives here rather than being scattered over the shells.
/// </remarks>
public static class StoreLinks
{
	/// <summary>Where the store lives.</summary>
	public const string SiteBase = "https://addons-hub.example";

	/// <summary>A style's page.</summary>
	public static string StyleUrl(string styleKey) =>
		$"{SiteBase}/styles/{Uri.EscapeDataString(styleKey)}";

	/// <summary>
	/// A product's page, or null when its id keeps it off the store: only a store product
	/// key (see <see cref="PluginNaming.IsValidProductKey"/>) names a page, and an id
	/// outside that shape shouldn't go anywhere.
	/// </summary>
	public static string? AddonUrl(string productKey) =>
		PluginNaming.IsValidProductKey(productKey) ? $"{SiteBase}/addons/{productKey}" : null;
}
