/*
 * Turns configuration issues into localized text: a location string, a description string and a
 * combined display line. Format builds each ConfigIssueLine by calling Where and What, which
 * branch on the issue's section and code. Both pass their results through T, which looks up a
 * format string via IConfigIssueText and fills it in. Gesture, profile, snippet, group and action
 * names are looked up in the optional document, and the raw id is used when the document is null
 * or nothing matches. Nothing is cached, so every call reads the document and the text provider
 * again.
 */
namespace Input.Observer.Config.Core.Persistence;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

/// <summary>
/// Presents <see cref="ConfigIssue"/> values to the user as two lines: where the problem is and what is wrong.
/// Every visible string is looked up through <see cref="IConfigIssueText"/>.
/// </summary>
public static class ConfigIssueFormatter
{
	/// <summary>
	/// Formats every issue in <paramref name="issues"/>. Issues are never removed or reordered.
	/// </summary>
	public static IReadOnlyList<ConfigIssueLine> Format(
		IEnumerable<ConfigIssue> issues, ConfigDocument? document, IConfigIssueText text)
		=> issues.Select(issue => Format(issue, document, text)).ToList();

	/// <summary>Formats a single issue.</summary>
	public static ConfigIssueLine Format(ConfigIssue issue, ConfigDocument? document, IConfigIssueText text)
		=> new(Where(issue, document, text), What(issue, document, text), issue);

	/// <summary>
	/// The single display string for a line: "where: what". Key: <c>LineFormat</c>.
	/// </summary>
	/// <example>
	/// Where: Gesture "ToggleWindow" — applications with a key trigger
	/// </example>
	public static string Line(ConfigIssueLine line, IConfigIssueText text)
		=> T(text, "LineFormat", line.Where, line.What);

	/// <summary>Example: "WhereGesture" — Gesture "ToggleWindow"</summary>
	private static string Where(ConfigIssue issue, ConfigDocument? document, IConfigIssueText text)
	{
		// Resolved once up front because the AppGroup, Action and ExclusionZone branches all use
		// it, including the "in group" wording for actions. When the group id is empty or unknown
		// this is the id itself, which may be empty.
		var groupName = GroupName(document, issue.GroupId);

		// Sections that carry an item or group id name that one entry, such as "WhereGesture" with
		// the gesture's name, or its id when no gesture matches. An empty id picks the plural key
		// for the whole collection, and any section not listed falls back to "WhereConfig".
		return issue.Section switch
		{
			ConfigIssueSection.General => T(text, "WhereGeneral"),
			ConfigIssueSection.HintWindow => T(text, "WhereHintWindow"),
			ConfigIssueSection.GestureTrail => T(text, "WhereGestureTrail"),
			ConfigIssueSection.DisplayMessage => T(text, "WhereDisplayMessage"),
			ConfigIssueSection.GestureMatching => T(text, "WhereGestureMatching"),
			ConfigIssueSection.TextExpansion => T(text, "WhereTextExpansion"),
			ConfigIssueSection.Plugin => T(text, "WherePlugins"),
			ConfigIssueSection.Autocorrect => T(text, "WhereAutocorrect"),
			ConfigIssueSection.Gesture => issue.ItemId.Length > 0
				? T(text, "WhereGesture", document?.Gestures.FirstOrDefault(g => g.Id == issue.ItemId)?.Name ?? issue.ItemId)
				: T(text, "WhereGestures"),
			ConfigIssueSection.Profile => issue.ItemId.Length > 0
				? T(text, "WhereProfile",
					document?.GestureProfiles.FirstOrDefault(p => p.Id == issue.ItemId)?.Name ?? issue.ItemId)
				: T(text, "WhereProfiles"),
			ConfigIssueSection.AppGroup => issue.GroupId.Length > 0
				? T(text, "WhereAppGroup", groupName)
				: T(text, "WhereAppGroups"),
			ConfigIssueSection.Action => issue.ItemId.Length > 0
				? T(text, "WhereAction", ActionName(document, issue.GroupId, issue.ItemId), groupName)
				: T(text, "WhereActionsIn", groupName),
			ConfigIssueSection.ExclusionZone => issue.GroupId.Length > 0
				? T(text, "WhereGroupExclusionZone", issue.ItemId, groupName)
				: T(text, "WhereExclusionZone", issue.ItemId),
			ConfigIssueSection.GlobalEvent => issue.ItemId.Length > 0
				? T(text, "WhereGlobalEvent", text.GlobalEventTitle(issue.ItemId))
				: T(text, "WhereGlobalEvents"),
			ConfigIssueSection.GlobalBeforeAfter =>
				T(text, IsAfter(issue) ? "WhereGlobalAfter" : "WhereGlobalBefore"),
			ConfigIssueSection.Snippet => issue.ItemId.Length > 0
				? T(text, "WhereSnippet", document?.Snippets.FirstOrDefault(s => s.Id == issue.ItemId)?.Name ?? issue.ItemId)
				: T(text, "WhereSnippets"),
			_ => T(text, "WhereConfig")
		};
	}

	/// <summary>Describes what is wrong, e.g. "WhatDuplicateGlobalEvent".</summary>
	private static string What(ConfigIssue issue, ConfigDocument? document, IConfigIssueText text)
		=> issue.Code switch
		{
			ConfigIssueCode.ValueNotRecognized => issue.Value.Length > 0
				? T(text, "WhatValueNotRecognized", issue.Key, issue.Value)
				: T(text, "WhatValueNotRecognizedNoValue", issue.Key),
			ConfigIssueCode.EntryDropped => T(text, "WhatEntryDropped", issue.Key, issue.Value),
			ConfigIssueCode.EntryMissingValue => T(text, "WhatEntryMissingValue", issue.Key),
			ConfigIssueCode.GestureExampleDropped => T(text, "WhatGestureExampleDropped"),
			ConfigIssueCode.ModifiersStripped => T(text, "WhatModifiersStripped", issue.Key),
			ConfigIssueCode.IgnoreKeysStripped => T(text, "WhatIgnoreKeysStripped"),
			ConfigIssueCode.HintLabelsMigrated => T(text, "WhatHintLabelsMigrated"),
			ConfigIssueCode.TrailColorNudged => T(text, "WhatTrailColorNudged", issue.Value),
			ConfigIssueCode.DuplicateGlobalEvent => T(text, "WhatDuplicateGlobalEvent"),
			ConfigIssueCode.DuplicateGlobalGroup => T(text, "WhatDuplicateGlobalGroup"),
			ConfigIssueCode.StaleProfilesRemoved => T(text,
				issue.Value == "0" ? "WhatStaleProfilesRemovedNowEvery" : "WhatStaleProfilesRemoved"),
			ConfigIssueCode.ConsumeTurnedOff => T(text, "WhatConsumeTurnedOff"),
			ConfigIssueCode.StopAllNeedsModifier => T(text, "WhatStopAllNeedsModifier", HotkeyText(issue.Value, text)),
			ConfigIssueCode.ModifierIsDrawButton => T(text, "WhatModifierIsDrawButton"),
			ConfigIssueCode.ModifierIsIgnoreKey => T(text, "WhatModifierIsIgnoreKey"),
			ConfigIssueCode.NoRegionCells => T(text, "WhatNoRegionCells"),
			ConfigIssueCode.GestureTriggersTie => T(text, "WhatGestureTriggersTie",
				ActionName(document, Or(issue.OtherGroupId, issue.GroupId), issue.OtherId)),
			ConfigIssueCode.HotkeyBothModes => T(text, "WhatHotkeyBothModes",
				HotkeyText(issue.Value, text), ActionName(document, issue.OtherGroupId, issue.OtherId),
				GroupName(document, issue.OtherGroupId)),
			ConfigIssueCode.HotkeyTriggersTie => T(text, "WhatHotkeyTriggersTie",
				ActionName(document, Or(issue.OtherGroupId, issue.GroupId), issue.OtherId), HotkeyText(issue.Value, text)),
			ConfigIssueCode.RegexQualifierInvalid => T(text, "WhatRegexQualifierInvalid", issue.Value),
			ConfigIssueCode.HotkeyIsDrawKey => T(text, "WhatHotkeyIsDrawKey", HotkeyText(issue.Value, text)),
			ConfigIssueCode.WheelTriggersTie => T(text, "WhatWheelTriggersTie",
				ActionName(document, Or(issue.OtherGroupId, issue.GroupId), issue.OtherId)),
			ConfigIssueCode.ChordTriggersTie => T(text, "WhatChordTriggersTie",
				ActionName(document, Or(issue.OtherGroupId, issue.GroupId), issue.OtherId)),
			ConfigIssueCode.TextExpansionTriggersTie => T(text, "WhatTextExpansionTriggersTie", issue.Value,
				ActionName(document, Or(issue.OtherGroupId, issue.GroupId), issue.OtherId)),
			ConfigIssueCode.AutocorrectLinesSkipped => T(text, "WhatAutocorrectLinesSkipped",
				Number(issue.Value), Number(issue.Key)),
			ConfigIssueCode.WheelModifierShadowed => T(text,
				issue.Value == "down" ? "WhatWheelModifierShadowedDown" : "WhatWheelModifierShadowedUp",
				ActionName(document, Or(issue.OtherGroupId, issue.GroupId), issue.OtherId)),
			ConfigIssueCode.BeforeAfterNotRunnable => issue.Section == ConfigIssueSection.GlobalBeforeAfter
				? T(text, "WhatBeforeAfterNotRunnableGlobal")
				: T(text, "WhatBeforeAfterNotRunnable",
					T(text, IsAfter(issue) ? "WordAfter" : "WordBefore")),
			_ => T(text, "WhatUnknown", ((ushort)issue.Code).ToString(CultureInfo.CurrentCulture))
		};

	/// <summary>
	/// NumberStyles.None accepts digits only, with no sign, spaces or separators. For example,
	/// "12345" becomes "12,345" under an English culture. "-5", "1,000" and values too large for a
	/// long fail to parse and come back unchanged.
	/// </summary>
	private static string Number(string value) =>
		long.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out var n)
			? n.ToString("N0", CultureInfo.CurrentCulture) : value;

	/// <summary>
	/// Takes the first group whose id matches exactly, but uses its name only if that name is
	/// non-empty. Otherwise it returns the id, which also happens when the document is null.
	/// </summary>
	private static string GroupName(ConfigDocument? document, string groupId)
		=> document?.ApplicationGroups
			.FirstOrDefault(g => g.Id == groupId)?.Name is { Length: > 0 } name ? name : groupId;

	/// <summary>
	/// Lets conflict messages show the other action's display name rather than its internal id.
	/// </summary>
	private static string ActionName(ConfigDocument? document, string groupId, string actionId)
	{
		// The named group is searched first. If that group is missing, or holds no such action,
		// every group's actions are searched in document order and the first id match wins. So an
		// id used in several groups resolves inside the stated group whenever possible.
		var action = document?.ApplicationGroups.FirstOrDefault(g => g.Id == groupId)?
				.Actions.FirstOrDefault(a => a.Id == actionId)
			?? document?.ApplicationGroups.SelectMany(g => g.Actions).FirstOrDefault(a => a.Id == actionId);
		// A null or empty action name falls back to the action id.
		return action?.Name is { Length: > 0 } name ? name : actionId;
	}

	/// <summary>
	/// In the tie messages this falls back to the issue's own group when OtherGroupId is empty, so
	/// the conflicting action is looked up there first.
	/// </summary>
	private static string Or(string value, string fallback) => value.Length > 0 ? value : fallback;

	/// <summary>
	/// The prefix check is ordinal and case-sensitive, so a key such as "After..." or any other key
	/// is treated as "before".
	/// </summary>
	private static bool IsAfter(ConfigIssue issue) => issue.Key.StartsWith("after", StringComparison.Ordinal);

	/// <summary>
	/// Renders a hotkey token ("ctrl+shift+alt+win+&lt;key&gt;") in a locale-aware way. Returns the token
	/// verbatim when its key is not recognized.
	/// </summary>
	private static string HotkeyText(string token, IConfigIssueText text)
	{
		// For example, "ctrl+shift+f5" splits into ["ctrl", "shift", "f5"]. The last part is the
		// key and the earlier parts are modifiers.
		var parts = token.Split('+');
		// If the final part has no virtual key, the raw token is shown rather than a partial
		// rendering.
		if (parts.Length == 0 || TomlValueFormats.NameToVk(parts[parts.Length - 1]) is not { } vk) return token;

		var modifiers = ModifierKey.None;
		// The range [..^1] skips the key, so a single-part token such as "f5" loops zero times and
		// leaves no modifiers.
		foreach (var modifiersToken in parts[..^1])
		{
			ModifierKey key;
			switch (modifiersToken)
			{
				case "ctrl": key = ModifierKey.Ctrl; break;
				case "shift": key = ModifierKey.Shift; break;
				case "alt": key = ModifierKey.Alt; break;
				case "win": key = ModifierKey.Win; break;
				// An unrecognized modifier name adds None, so it is dropped without affecting the
				// result.
				default: key = ModifierKey.None; break;
			}

			// Flags accumulate with OR, so listing the same modifier twice adds nothing.
			modifiers |= key;
		}
		// The provider decides the final, locale-specific rendering from the parsed modifiers and
		// virtual key.
		return text.Hotkey(modifiers, vk);
	}

	/// <summary>Fills the localized text for <paramref name="key"/> with the arguments in the current culture.</summary>
	private static string T(IConfigIssueText text, string key, params string[] args)
	{
		// The array always has at least three slots, filled with empty strings beyond the supplied
		// arguments. For example, T(text, "WhereGeneral") still passes three values, so a
		// translation that mentions {0} to {2} formats without error.
		var values = new object[Math.Max(3, args.Length)];
		for (var i = 0; i < values.Length; i++)
			values[i] = i < args.Length ? Bidi.Name(args[i]) : string.Empty;
		// The format string is fetched from the provider on every call and filled using the
		// current culture.
		return string.Format(CultureInfo.CurrentCulture, text.Get(key), values);
	}
}
