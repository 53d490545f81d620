namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// The settings calls a product's form makes, over the pipe a worker's host offers them on.
/// </summary>
/// <remarks>
/// The calls go through <see cref="IPluginService"/>. Paging is this type's business, not
/// the caller's: a reply that doesn't carry a whole section says there are more still, and
/// the concatenation of what arrives is rejected unless it adds up.
/// </remarks>
public sealed class HostedSettingsClient(IPluginService service, string pluginId)
{
	/// <summary>The plugin a call is about.</summary>
	public string PluginId { get; } = pluginId;

	/// <summary>The product's sections, in the order it declared them.</summary>
	public Task<HostedSettingsReply> ListSectionsAsync(CancellationToken cancellationToken = default) =>
		service.SettingsAsync(PluginId, HostedSettingsRequest.ListSections(), cancellationToken);

	/// <summary>Every field of one section, fetching as many pages as it takes.</summary>
	public async Task<HostedSettingsReply> ReadSectionAsync(string key, CancellationToken cancellationToken = default)
	{
		var fields = new List<SettingField>();
		HostedSettingsReply page;
		do
		{
			// Each request asks for the fields after those already held, so the next page's
			// FirstField must equal fields.Count.
			page = await service.SettingsAsync(PluginId, HostedSettingsRequest.GetSection(key, fields.Count), cancellationToken);
			// An unsuccessful page is returned as it stands, and fields read so far are dropped.
			if (!page.Succeeded) return page;
			// A page that starts anywhere else, or an empty page while fields remain, would stall
			// or misalign the concatenation.
			if (page.FirstField != fields.Count
				|| (page.FieldList.Count == 0 && page.TotalFields > fields.Count))
				throw new InvalidDataException("Settings pages don't add up.");
			fields.AddRange(page.FieldList);
		} while (fields.Count < page.TotalFields);

		// The result reads as one page that starts at field 0 and holds every field collected.
		return page with { FirstField = 0, TotalFields = fields.Count, Fields = fields };
	}

	/// <summary>Writes one field's value; the reply's <c>Value</c> is what it's now.</summary>
	public Task<HostedSettingsReply> SetAsync(string fieldKey, SettingValue value, CancellationToken cancellationToken = default) =>
		service.SettingsAsync(PluginId, HostedSettingsRequest.Set(fieldKey, value), cancellationToken);

	/// <summary>Puts one section's every field back to its default.</summary>
	public Task<HostedSettingsReply> ResetSectionAsync(string key, CancellationToken cancellationToken = default) =>
		service.SettingsAsync(PluginId, HostedSettingsRequest.ResetSection(key), cancellationToken);
}
