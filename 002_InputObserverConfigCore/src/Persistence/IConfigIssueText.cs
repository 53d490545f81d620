namespace Input.Observer.Config.Core.Persistence;

using Input.Observer.Config.Core.Triggers;

/// <summary>
/// Lookup of the localized text displayed alongside a <see cref="ConfigIssue"/>. <see cref="ConfigIssueFormatter"/>
/// fills the looked-up format strings with the issue's values using the current culture.
/// </summary>
public interface IConfigIssueText
{
	/// <summary>
	/// Resolves <paramref name="key"/> to its localized format string, e.g. <c>WhereGlobalEvents</c>.
	/// </summary>
	string Get(string key);

	/// <summary>Resolves the display title of a global event.</summary>
	string GlobalEventTitle(string id);

	/// <summary>Renders a hotkey made of <paramref name="modifiers"/> and the virtual key <paramref name="vk"/>.</summary>
	string Hotkey(ModifierKey modifiers, uint vk);
}
