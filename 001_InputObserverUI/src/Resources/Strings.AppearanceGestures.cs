/*
 * Exposes UI text as read-only static string properties. Each one asks the class's shared
 * ResourceManager for one named entry in the current UI culture. Every getter follows the same
 * path: it passes a fixed key equal to the property's own name, passes
 * CultureInfo.CurrentUICulture, and turns a null result into string.Empty. The getters keep no
 * state of their own and cache nothing, so each read is a fresh lookup. Callers can read them in
 * any order, and no property depends on another having been read first.
 */
using System.Resources;

namespace Input.Observer.UI.Resources;

public static partial class Strings
{
    /// <summary>
    /// Strings is declared partial, so this property belongs to the same type as the
    /// ResourceManager it reads. The getter's name and its place among the partial declarations
    /// have no effect on the lookup. Only the literal key passed to GetString decides which
    /// resource entry comes back.
    /// </summary>
    public static string SnippetsDeleteBlockedDetailFormat
    {
        // The culture is read at call time, not captured, so after CurrentUICulture changes on
        // this thread the next read returns text for the new culture. A missing key makes
        // GetString return null, and the ?? turns that into string.Empty, so callers never receive
        // null from any property here.
        get { return ResourceManager.GetString("SnippetsDeleteBlockedDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// ResourceManager.GetString falls back through parent cultures to the neutral resources. Under
    /// a fr-CA UI culture, for example, it tries fr-CA, then fr, then the neutral set. A key
    /// translated only in the neutral set still yields that text rather than the empty fallback.
    /// </summary>
    public static string SnippetsDeleteImpact
    {
        get { return ResourceManager.GetString("SnippetsDeleteImpact", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// An empty result cannot be told apart from an entry whose stored value is itself empty. Code
    /// that must detect a missing entry has to call ResourceManager.GetString directly and test for
    /// null, because the ?? fallback here hides that case.
    /// </summary>
    public static string SnippetsConvertToScriptPrompt
    {
        get { return ResourceManager.GetString("SnippetsConvertToScriptPrompt", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// In every getter the key literal equals the property name. A new property only returns text
    /// once an entry exists under exactly that key; until then it returns an empty string and
    /// raises no error.
    /// </summary>
    public static string GesturesPageTitle
    {
        get { return ResourceManager.GetString("GesturesPageTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// If this value is used as a format string and its entry is missing, string.Format("", args)
    /// yields an empty string without error. If the entry exists, surplus arguments are ignored. A
    /// placeholder such as {2} given only two arguments throws FormatException when formatted.
    /// </summary>
    public static string GesturesPageSubtitleFormat
    {
        get { return ResourceManager.GetString("GesturesPageSubtitleFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// GesturesFilterAll, GesturesFilterBound and GesturesFilterUnused are three independent
    /// lookups. These getters impose no order or grouping among them, and any one can be read
    /// alone.
    /// </summary>
    public static string GesturesFilterAll
    {
        get { return ResourceManager.GetString("GesturesFilterAll", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesFilterBound
    {
        get { return ResourceManager.GetString("GesturesFilterBound", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesFilterUnused
    {
        get { return ResourceManager.GetString("GesturesFilterUnused", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Accessibility names fetched through AutomationName properties follow the same rules as
    /// visible labels. They switch with the UI culture, fall back through parent cultures, and come
    /// back empty when the key is absent.
    /// </summary>
    public static string GesturesFilterAutomationName
    {
        get { return ResourceManager.GetString("GesturesFilterAutomationName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Reading a placeholder and its automation name performs two separate lookups. If
    /// CurrentUICulture changes between the two reads, the pair can come back in different
    /// languages.
    /// </summary>
    public static string GesturesSearchPlaceholder
    {
        get { return ResourceManager.GetString("GesturesSearchPlaceholder", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesSearchAutomationName
    {
        get { return ResourceManager.GetString("GesturesSearchAutomationName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesListAutomationName
    {
        get { return ResourceManager.GetString("GesturesListAutomationName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Strings are immutable, so whatever a caller does with the returned text never changes later
    /// reads. Each read goes back to the resource entry.
    /// </summary>
    public static string GesturesNewGestureName
    {
        get { return ResourceManager.GetString("GesturesNewGestureName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesNoMatches
    {
        get { return ResourceManager.GetString("GesturesNoMatches", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesNoSelection
    {
        get { return ResourceManager.GetString("GesturesNoSelection", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// GesturesVariantsOne and GesturesVariantsFormat are fetched separately, and neither getter
    /// looks at any count. Choosing between a single-item text and a formatted one is not done by
    /// these properties.
    /// </summary>
    public static string GesturesVariantsOne
    {
        get { return ResourceManager.GetString("GesturesVariantsOne", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// If the stored entry holds a {0} placeholder, string.Format(GesturesVariantsFormat, 3) puts 3
    /// in its place. If the entry is missing, the result is "", the number never appears, and no
    /// exception is raised.
    /// </summary>
    public static string GesturesVariantsFormat
    {
        get { return ResourceManager.GetString("GesturesVariantsFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesNoVariants
    {
        get { return ResourceManager.GetString("GesturesNoVariants", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesUnused
    {
        get { return ResourceManager.GetString("GesturesUnused", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Like the variants pair, GesturesUsedByOne and GesturesUsedByFormat are looked up
    /// independently. The getter with the Format suffix does no formatting itself; it only returns
    /// the stored text.
    /// </summary>
    public static string GesturesUsedByOne
    {
        get { return ResourceManager.GetString("GesturesUsedByOne", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesUsedByFormat
    {
        get { return ResourceManager.GetString("GesturesUsedByFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// The lookup uses CurrentUICulture, not CurrentCulture. A thread whose formatting culture
    /// differs from its UI culture still gets text in the UI language, while any number or date
    /// formatting applied to this text follows whatever culture the formatting call uses.
    /// </summary>
    public static string GesturesNameEmpty
    {
        get { return ResourceManager.GetString("GesturesNameEmpty", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesDuplicateButton
    {
        get { return ResourceManager.GetString("GesturesDuplicateButton", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesDeleteButton
    {
        get { return ResourceManager.GetString("GesturesDeleteButton", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// The Title and Detail entries for a blocked deletion are read independently, and culture
    /// fallback runs per key. If a culture provides only one of them, the title and detail can come
    /// from different cultures.
    /// </summary>
    public static string GesturesDeleteBlockedTitleFormat
    {
        get { return ResourceManager.GetString("GesturesDeleteBlockedTitleFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Each getter is a single expression whose only branch is the null fallback. Its cost is one
    /// resource lookup per read, so reading the same property repeatedly, for example inside a
    /// loop, repeats that lookup every time.
    /// </summary>
    public static string GesturesDeleteBlockedDetailFormat
    {
        get { return ResourceManager.GetString("GesturesDeleteBlockedDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesDrawHeading
    {
        get { return ResourceManager.GetString("GesturesDrawHeading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesDrawHint
    {
        get { return ResourceManager.GetString("GesturesDrawHint", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Like the other automation names, this text is resolved afresh on each read. An element that
    /// copies it once keeps the old language after a culture change until it reads the property
    /// again.
    /// </summary>
    public static string GesturesDrawAutomationName
    {
        get { return ResourceManager.GetString("GesturesDrawAutomationName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesScoreAutomationName
    {
        get { return ResourceManager.GetString("GesturesScoreAutomationName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesSaveVariant
    {
        get { return ResourceManager.GetString("GesturesSaveVariant", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesClear
    {
        get { return ResourceManager.GetString("GesturesClear", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// GesturesVerdictLowFormat, GesturesVerdictMatchFormat and GesturesVerdictKeepFormat each
    /// return their own entry. Which one applies is not decided here, and all three resolve to
    /// empty under the same missing-key rule.
    /// </summary>
    public static string GesturesVerdictLowFormat
    {
        get { return ResourceManager.GetString("GesturesVerdictLowFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesVerdictMatchFormat
    {
        get { return ResourceManager.GetString("GesturesVerdictMatchFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesVerdictKeepFormat
    {
        get { return ResourceManager.GetString("GesturesVerdictKeepFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// GesturesVerdictNoExamples has no Format suffix but is read the same way. No getter checks
    /// whether its entry contains placeholders, so a suffix alone does not guarantee how the text
    /// behaves when formatted.
    /// </summary>
    public static string GesturesVerdictNoExamples
    {
        get { return ResourceManager.GetString("GesturesVerdictNoExamples", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesExamplesHeading
    {
        get { return ResourceManager.GetString("GesturesExamplesHeading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesNoExamples
    {
        get { return ResourceManager.GetString("GesturesNoExamples", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesRemoveExample
    {
        get { return ResourceManager.GetString("GesturesRemoveExample", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesNeighboursHeading
    {
        get { return ResourceManager.GetString("GesturesNeighboursHeading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesNeighboursNote
    {
        get { return ResourceManager.GetString("GesturesNeighboursNote", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesNoNeighbours
    {
        get { return ResourceManager.GetString("GesturesNoNeighbours", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// These keys begin with "GestureLead" rather than "Gestures", and the lookup matches the
    /// literal exactly. Resource names are case-sensitive unless the ResourceManager's IgnoreCase
    /// is set, so the entries must use this exact spelling and casing.
    /// </summary>
    public static string GestureLeadClearFormat
    {
        get { return ResourceManager.GetString("GestureLeadClearFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GestureLeadCloseFormat
    {
        get { return ResourceManager.GetString("GestureLeadCloseFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// GestureLeadClearFormat, GestureLeadCloseFormat and GestureLeadBeatenFormat are three
    /// separate keys. None of these getters compares values or chooses among them; each returns its
    /// stored text or an empty string.
    /// </summary>
    public static string GestureLeadBeatenFormat
    {
        get { return ResourceManager.GetString("GestureLeadBeatenFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesOpenActionTooltip
    {
        get { return ResourceManager.GetString("GesturesOpenActionTooltip", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesUsedByHeading
    {
        get { return ResourceManager.GetString("GesturesUsedByHeading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesNotUsed
    {
        get { return ResourceManager.GetString("GesturesNotUsed", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// If the entry holds a {0} placeholder, string.Format(GesturesUsedInGroupFormat, name)
    /// substitutes the given value. Braces meant to appear as literal text in the entry must be
    /// doubled, or formatting throws FormatException.
    /// </summary>
    public static string GesturesUsedInGroupFormat
    {
        get { return ResourceManager.GetString("GesturesUsedInGroupFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string GesturesHiddenExampleNeighbours
    {
        get { return ResourceManager.GetString("GesturesHiddenExampleNeighbours", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// From here most keys start with "AppearancePage". That prefix is part of each key string, so
    /// these entries are found only under the full name and never by the shorter suffix.
    /// </summary>
    public static string AppearancePageTitle
    {
        get { return ResourceManager.GetString("AppearancePageTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageSubtitle
    {
        get { return ResourceManager.GetString("AppearancePageSubtitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageThemeCardTitle
    {
        get { return ResourceManager.GetString("AppearancePageThemeCardTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageThemeLabel
    {
        get { return ResourceManager.GetString("AppearancePageThemeLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageThemeDescription
    {
        get { return ResourceManager.GetString("AppearancePageThemeDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailCardTitle
    {
        get { return ResourceManager.GetString("AppearancePageTrailCardTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailColorLabel
    {
        get { return ResourceManager.GetString("AppearancePageTrailColorLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailColorDescription
    {
        get { return ResourceManager.GetString("AppearancePageTrailColorDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// GetString returns an entry exactly as stored. These getters do no trimming, escaping or
    /// line-break handling, so any leading or trailing whitespace in the entry reaches the caller
    /// unchanged.
    /// </summary>
    public static string AppearancePageTrailColorKeyWarning
    {
        get { return ResourceManager.GetString("AppearancePageTrailColorKeyWarning", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// The MouseButtonsSwapped keys have no AppearancePage prefix. Where a property sits in this
    /// file has no bearing on its lookup; only the key literal matters.
    /// </summary>
    public static string MouseButtonsSwappedTitle
    {
        get { return ResourceManager.GetString("MouseButtonsSwappedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string MouseButtonsSwappedConfigDetail
    {
        get { return ResourceManager.GetString("MouseButtonsSwappedConfigDetail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string MouseButtonsSwappedConfigNote
    {
        get { return ResourceManager.GetString("MouseButtonsSwappedConfigNote", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// MouseButtonsSwappedConfigNote and MouseButtonsSwappedScriptNote are separate entries beside
    /// the shared title and detail. Each can be present or missing on its own in a given culture.
    /// </summary>
    public static string MouseButtonsSwappedScriptNote
    {
        get { return ResourceManager.GetString("MouseButtonsSwappedScriptNote", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Each notice has a Title and a Detail property, and the Plugin and Off notices use distinct
    /// keys. A culture can translate one notice fully and leave the other to fall back to the
    /// neutral text.
    /// </summary>
    public static string AppearancePageTrailPluginNoticeTitle
    {
        get { return ResourceManager.GetString("AppearancePageTrailPluginNoticeTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailPluginNoticeDetail
    {
        get { return ResourceManager.GetString("AppearancePageTrailPluginNoticeDetail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailOffNoticeTitle
    {
        get { return ResourceManager.GetString("AppearancePageTrailOffNoticeTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailOffNoticeDetail
    {
        get { return ResourceManager.GetString("AppearancePageTrailOffNoticeDetail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintPluginNoticeTitle
    {
        get { return ResourceManager.GetString("AppearancePageHintPluginNoticeTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintPluginNoticeDetail
    {
        get { return ResourceManager.GetString("AppearancePageHintPluginNoticeDetail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOffNoticeTitle
    {
        get { return ResourceManager.GetString("AppearancePageHintOffNoticeTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOffNoticeDetail
    {
        get { return ResourceManager.GetString("AppearancePageHintOffNoticeDetail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearancePageHintOffscreenWarning is an ordinary lookup. The getter checks no screen or
    /// window position; it only returns the stored warning text or an empty string.
    /// </summary>
    public static string AppearancePageHintOffscreenWarning
    {
        get { return ResourceManager.GetString("AppearancePageHintOffscreenWarning", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailWidthLabel
    {
        get { return ResourceManager.GetString("AppearancePageTrailWidthLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailWidthDescription
    {
        get { return ResourceManager.GetString("AppearancePageTrailWidthDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailOpacityLabel
    {
        get { return ResourceManager.GetString("AppearancePageTrailOpacityLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailOpacityDescription
    {
        get { return ResourceManager.GetString("AppearancePageTrailOpacityDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Most appearance settings here come as a Label and Description pair. Each half is a separate
    /// lookup, so a missing description gives an empty string while the label still shows.
    /// </summary>
    public static string AppearancePageTrailMinDrawDistanceLabel
    {
        get { return ResourceManager.GetString("AppearancePageTrailMinDrawDistanceLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailMinDrawDistanceDescription
    {
        get { return ResourceManager.GetString("AppearancePageTrailMinDrawDistanceDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailMaxVisibleLengthLabel
    {
        get { return ResourceManager.GetString("AppearancePageTrailMaxVisibleLengthLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailMaxVisibleLengthDescription
    {
        get { return ResourceManager.GetString("AppearancePageTrailMaxVisibleLengthDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailLowerSurfaceLabel
    {
        get { return ResourceManager.GetString("AppearancePageTrailLowerSurfaceLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailLowerSurfaceDescription
    {
        get { return ResourceManager.GetString("AppearancePageTrailLowerSurfaceDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearancePageHintCardTitle is read under the same per-call culture as the hint labels below
    /// it. A culture change between building the card title and its rows can mix languages on one
    /// card.
    /// </summary>
    public static string AppearancePageHintCardTitle
    {
        get { return ResourceManager.GetString("AppearancePageHintCardTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintPositionLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintPositionLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintPositionDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintPositionDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintMonitorLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintMonitorLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintMonitorDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintMonitorDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOffsetXLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintOffsetXLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOffsetXDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintOffsetXDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOffsetYLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintOffsetYLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOffsetYDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintOffsetYDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintCursorPaddingLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintCursorPaddingLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintCursorPaddingDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintCursorPaddingDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOpacityLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintOpacityLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOpacityDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintOpacityDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintBackgroundLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintBackgroundLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintBackgroundDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintBackgroundDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// These getters return text only. Any limits or units tied to the minimum evaluation time and
    /// distance settings are not known to or enforced by these properties.
    /// </summary>
    public static string AppearancePageHintMinEvaluationTimeLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintMinEvaluationTimeLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintMinEvaluationTimeDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintMinEvaluationTimeDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintMinEvaluationDistanceLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintMinEvaluationDistanceLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintMinEvaluationDistanceDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintMinEvaluationDistanceDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearancePageHintMinPointsLabel and its description follow the same Label/Description
    /// pattern. Neither getter formats a number into the text.
    /// </summary>
    public static string AppearancePageHintMinPointsLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintMinPointsLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintMinPointsDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintMinPointsDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintShowDelayLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintShowDelayLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintShowDelayDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintShowDelayDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintKeepAfterReleaseLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintKeepAfterReleaseLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintKeepAfterReleaseDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintKeepAfterReleaseDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearancePageHintTextCardTitle and the Group, Action and Note text properties below each
    /// resolve their own key. No getter derives one text from another.
    /// </summary>
    public static string AppearancePageHintTextCardTitle
    {
        get { return ResourceManager.GetString("AppearancePageHintTextCardTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintGroupTextLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintGroupTextLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintGroupTextDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintGroupTextDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintActionTextLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintActionTextLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintActionTextDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintActionTextDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintNoteTextLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintNoteTextLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintNoteTextDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintNoteTextDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// The unit text is returned as stored. Any space between a number and this unit comes from the
    /// entry itself or from the code that combines them, because the getter adds none.
    /// </summary>
    public static string AppearancePageFontSizeUnit
    {
        get { return ResourceManager.GetString("AppearancePageFontSizeUnit", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageBoldLabel
    {
        get { return ResourceManager.GetString("AppearancePageBoldLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageItalicLabel
    {
        get { return ResourceManager.GetString("AppearancePageItalicLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageMessagesCardTitle
    {
        get { return ResourceManager.GetString("AppearancePageMessagesCardTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// Although AppearancePageSectionsAutomationName is used for accessibility, it is read like any
    /// label and becomes an empty string if its key is missing.
    /// </summary>
    public static string AppearancePageSectionsAutomationName
    {
        get { return ResourceManager.GetString("AppearancePageSectionsAutomationName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// The AppearanceSummary Format entries return raw format text. If AppearanceSummaryThemeFormat
    /// holds a {0} placeholder, string.Format with one theme name fills it; an empty fallback
    /// formats to an empty summary without error.
    /// </summary>
    public static string AppearanceSummaryThemeFormat
    {
        get { return ResourceManager.GetString("AppearanceSummaryThemeFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearanceSummaryTrailFormat
    {
        get { return ResourceManager.GetString("AppearanceSummaryTrailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearanceSummaryHintFormat
    {
        get { return ResourceManager.GetString("AppearanceSummaryHintFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearanceSummaryHintOff is a plain text entry next to AppearanceSummaryHintFormat. Both are
    /// fetched independently, and neither getter knows whether a hint is actually off.
    /// </summary>
    public static string AppearanceSummaryHintOff
    {
        get { return ResourceManager.GetString("AppearanceSummaryHintOff", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearanceSummaryHintTextFormat
    {
        get { return ResourceManager.GetString("AppearanceSummaryHintTextFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearanceSummaryMixedFonts returns fixed text. Nothing here inspects fonts, so whether this
    /// text applies is decided wherever the property is read.
    /// </summary>
    public static string AppearanceSummaryMixedFonts
    {
        get { return ResourceManager.GetString("AppearanceSummaryMixedFonts", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailOwnerLabel
    {
        get { return ResourceManager.GetString("AppearancePageTrailOwnerLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageTrailOwnerDescription
    {
        get { return ResourceManager.GetString("AppearancePageTrailOwnerDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOwnerLabel
    {
        get { return ResourceManager.GetString("AppearancePageHintOwnerLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageHintOwnerDescription
    {
        get { return ResourceManager.GetString("AppearancePageHintOwnerDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageMessageOwnerLabel
    {
        get { return ResourceManager.GetString("AppearancePageMessageOwnerLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageMessageOwnerDescription
    {
        get { return ResourceManager.GetString("AppearancePageMessageOwnerDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearancePageOwnerDisabledOption is one shared key, not one per owner label. All callers
    /// that read it get the same text for the current culture.
    /// </summary>
    public static string AppearancePageOwnerDisabledOption
    {
        get { return ResourceManager.GetString("AppearancePageOwnerDisabledOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageModeClassicLine
    {
        get { return ResourceManager.GetString("AppearancePageModeClassicLine", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// The gallery keys (ArchivedTab, Archive, Restore, Locked, Free, InUse) are independent
    /// lookups. A culture missing some of them shows neutral-culture text or empty strings for
    /// those alone.
    /// </summary>
    public static string AppearancePageGalleryArchivedTab
    {
        get { return ResourceManager.GetString("AppearancePageGalleryArchivedTab", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageGalleryArchive
    {
        get { return ResourceManager.GetString("AppearancePageGalleryArchive", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageGalleryRestore
    {
        get { return ResourceManager.GetString("AppearancePageGalleryRestore", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageGalleryLocked
    {
        get { return ResourceManager.GetString("AppearancePageGalleryLocked", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageGalleryFree
    {
        get { return ResourceManager.GetString("AppearancePageGalleryFree", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageGalleryInUse
    {
        get { return ResourceManager.GetString("AppearancePageGalleryInUse", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearancePageGalleryButtonBadgeTooltip behaves like every other getter here. The tooltip
    /// text changes with CurrentUICulture on the next read and is never null.
    /// </summary>
    public static string AppearancePageGalleryButtonBadgeTooltip
    {
        get { return ResourceManager.GetString("AppearancePageGalleryButtonBadgeTooltip", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageGalleryShuffleChoose
    {
        get { return ResourceManager.GetString("AppearancePageGalleryShuffleChoose", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    public static string AppearancePageGalleryShuffleDone
    {
        get { return ResourceManager.GetString("AppearancePageGalleryShuffleDone", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// AppearancePageGalleryInShuffle and AppearancePageGalleryInShuffleAccessibleFormat are
    /// separate entries. Changing the visible text does not change the accessible one, and each
    /// must be provided per culture on its own.
    /// </summary>
    public static string AppearancePageGalleryInShuffle
    {
        get { return ResourceManager.GetString("AppearancePageGalleryInShuffle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }

    /// <summary>
    /// If the entry holds a {0} placeholder, string.Format fills it with the given argument. If the
    /// entry is missing, the accessible text becomes "" even when AppearancePageGalleryInShuffle
    /// still resolves, because the two keys fall back independently.
    /// </summary>
    public static string AppearancePageGalleryInShuffleAccessibleFormat
    {
        get { return ResourceManager.GetString("AppearancePageGalleryInShuffleAccessibleFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty; }
    }
}
