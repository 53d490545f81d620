/*
 * Builds the localized choice lists behind the text expansion page's controls: the expansion
 * types, the boolean tab toggle and the boundary labels shown as examples. Each list property
 * builds a new list on every read, while TypeNoteConverter is one instance shared by every binding
 * that uses it. TypeNote turns an ExpansionType into its explanatory note and works one way only.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Extensions.DependencyInjection;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.TextExpansion;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.TextExpansion;

/// <summary>
/// Choice lists for the text expansion page's combo boxes and segmented
/// toggles.
/// </summary>
internal static class TextExpansionOptions
{
	/// <summary>
	/// Always includes AutoHotkey; callers that must hide it use TypesFor(false) instead.
	/// </summary>
	public static IReadOnlyList<ChoiceOption> Types => TypesFor(includeAhk: true);

	public static IReadOnlyList<ChoiceOption> TypesFor(bool includeAhk)
	{
		List<ChoiceOption> types =
		[
			new(ExpansionType.Text, Strings.TextExpansionTypeText),
			new(ExpansionType.TextClipboard, Strings.TextExpansionTypeTextClipboard),
			new(ExpansionType.Rtf, Strings.TextExpansionTypeRtf),
			new(ExpansionType.Html, Strings.TextExpansionTypeHtml),
			new(ExpansionType.Steps, Strings.ActionEditorModeStepsOption),
			new(ExpansionType.Script, Strings.ActionEditorModeScriptOption)
		];
		// AutoHotkey is appended last, so the first six entries keep the same order either way:
		// TypesFor(false) has six entries and TypesFor(true) has seven.
		if (includeAhk)
			types.Add(new(ExpansionType.AutoHotkey, Strings.ActionEditorModeAhkOption));
		return types;
	}

	/// <summary>
	/// The converter holds no state, so one instance serves every binding.
	/// </summary>
	public static IValueConverter TypeNoteConverter { get; } = new TypeNote();

	/// <summary>Warning text for a cursor marker too far in from the end.</summary>
	public static string CursorMarkerTooFarWarning =>
		string.Format(CultureInfo.CurrentCulture,
			Strings.TextExpansionCursorMarkerTooFarFormat, ExpansionCursorMarker.MaxCharactersAfter);

	/// <summary>
	/// The option values are booleans: false selects the replacements tab and true selects the
	/// settings tab.
	/// </summary>
	public static IReadOnlyList<ChoiceOption> Tabs =>
	[
		new(false, Strings.TextExpansionTabReplacements),
		new(true, Strings.PageTabSettings)
	];

	public static IReadOnlyList<string> HiddenExamples =>
	[
		Strings.GeneralPageTextExpansionSpaceBoundaryLabel,
		Strings.GeneralPageTextExpansionTabBoundaryLabel,
		Strings.GeneralPageTextExpansionEnterBoundaryLabel,
		Strings.GeneralPageTextExpansionPunctuationBoundaryLabel
	];

	private sealed class TypeNote : IValueConverter
	{
		/// <summary>
		/// Null, any value that is not an ExpansionType, and any enum value not listed give an
		/// empty string rather than throwing, so the note just goes blank.
		/// </summary>
		public object Convert(
			object? value, Type targetType, object? parameter, CultureInfo culture) =>
			value is ExpansionType type
				? type switch
				{
					ExpansionType.Text => Strings.TextExpansionTypeTextNote,
					ExpansionType.TextClipboard => Strings.TextExpansionTypeTextClipboardNote,
					ExpansionType.Rtf => Strings.TextExpansionTypeRtfNote,
					ExpansionType.Html => Strings.TextExpansionTypeHtmlNote,
					ExpansionType.Steps => Strings.TextExpansionTypeStepsNote,
					ExpansionType.Script => Strings.TextExpansionTypeScriptNote,
					ExpansionType.AutoHotkey => Strings.TextExpansionTypeAutoHotkeyNote,
					_ => string.Empty
				}
				: string.Empty;

		/// <summary>
		/// Notes are display-only, so a binding that writes back through this converter throws.
		/// </summary>
		public object ConvertBack(
			object? value, Type targetType, object? parameter, CultureInfo culture) =>
			throw new NotSupportedException();
	}
}
