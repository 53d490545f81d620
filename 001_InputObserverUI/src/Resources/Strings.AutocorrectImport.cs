/*
 * Read-only localized text for the autocorrect list, its import and export, and related warnings.
 * Each property looks up its own key in the Strings resources at the moment it is read, using the
 * current UI culture, so a culture change takes effect on the next read. A key that is missing for
 * every culture yields an empty string instead of null or an exception.
 */
namespace Input.Observer.UI.Resources;
public static partial class Strings {
    /// <summary>
    /// Every getter in this class follows the same pattern: the key equals the property name,
    /// CurrentUICulture is passed explicitly, and a null result becomes string.Empty. Renaming a
    /// property without renaming its resource key therefore shows blank text rather than failing.
    /// </summary>
    public static string AutocorrectTypoColumn {
        get {
            return Strings.ResourceManager.GetString("AutocorrectTypoColumn", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectCorrectionColumn {
        get {
            return Strings.ResourceManager.GetString("AutocorrectCorrectionColumn", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectGridAutomationName {
        get {
            return Strings.ResourceManager.GetString("AutocorrectGridAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    /// <summary>
    /// Names ending in Format hold text that callers fill in. How many placeholders each one has
    /// depends on the resource text, so callers must match it.
    /// </summary>
    public static string AutocorrectShownFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectShownFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectEmptyList {
        get {
            return Strings.ResourceManager.GetString("AutocorrectEmptyList", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectNoMatches {
        get {
            return Strings.ResourceManager.GetString("AutocorrectNoMatches", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectClearAllTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectClearAllTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectClearAllMessage {
        get {
            return Strings.ResourceManager.GetString("AutocorrectClearAllMessage", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectClearAllConfirm {
        get {
            return Strings.ResourceManager.GetString("AutocorrectClearAllConfirm", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectReadOnlyTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectReadOnlyTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectReadOnlyDetail {
        get {
            return Strings.ResourceManager.GetString("AutocorrectReadOnlyDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectInvalidTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectInvalidTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectInvalidDetail {
        get {
            return Strings.ResourceManager.GetString("AutocorrectInvalidDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectEmptyAdvisoryTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectEmptyAdvisoryTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectEmptyAdvisoryDetail {
        get {
            return Strings.ResourceManager.GetString("AutocorrectEmptyAdvisoryDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectTextExpansionAdvisoryTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectTextExpansionAdvisoryTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectTextExpansionAdvisoryDetail {
        get {
            return Strings.ResourceManager.GetString("AutocorrectTextExpansionAdvisoryDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectCjkAdvisoryTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectCjkAdvisoryTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectCjkAdvisoryDetail {
        get {
            return Strings.ResourceManager.GetString("AutocorrectCjkAdvisoryDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    /// <summary>
    /// The AutocorrectProblem entries are per-entry validation messages, such as a bad typo, an
    /// empty or overlong correction, a duplicate, or too many entries.
    /// </summary>
    public static string AutocorrectProblemTypoRule {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemTypoRule", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemTypoDigit {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemTypoDigit", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemTypoTooLongFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemTypoTooLongFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemCorrectionEmpty {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemCorrectionEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemCorrectionTooLongFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemCorrectionTooLongFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemCorrectionControl {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemCorrectionControl", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemSame {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemSame", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemDuplicate {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemDuplicate", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemTooManyFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemTooManyFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectNoteTextExpansion {
        get {
            return Strings.ResourceManager.GetString("AutocorrectNoteTextExpansion", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectNoteCjk {
        get {
            return Strings.ResourceManager.GetString("AutocorrectNoteCjk", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    /// <summary>
    /// Texts for the import flow: the file dialog, format names, result counts, and the
    /// merge-or-replace choice.
    /// </summary>
    public static string AutocorrectImportDialogTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportFileFilter {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportFileFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportFormatTabSeparated {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportFormatTabSeparated", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportFormatAutoHotkey {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportFormatAutoHotkey", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportAddedFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportAddedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportReplacedFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportReplacedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportUnchangedFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportUnchangedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportSkippedFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportSkippedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportSkippedLinesFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportSkippedLinesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportNotHotstringFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportNotHotstringFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportNothing {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportNothing", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportMerge {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportMerge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportMergeNote {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportMergeNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportReplace {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportReplace", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportReplaceNoteFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportReplaceNoteFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportConfirm {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportConfirm", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    /// <summary>
    /// Export texts start here, followed by file-error, save-blocked, size-limit and exit-warning
    /// messages.
    /// </summary>
    public static string AutocorrectExportDialogTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectExportDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectExportFileFilter {
        get {
            return Strings.ResourceManager.GetString("AutocorrectExportFileFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectExportLeftOutFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectExportLeftOutFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectFileErrorTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectFileErrorTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectFileErrorFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectFileErrorFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectSaveBlockedTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectSaveBlockedTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectSaveBlockedMessage {
        get {
            return Strings.ResourceManager.GetString("AutocorrectSaveBlockedMessage", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectProblemTypoTooShort {
        get {
            return Strings.ResourceManager.GetString("AutocorrectProblemTypoTooShort", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectUnreadableTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectUnreadableTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectUnreadableDetail {
        get {
            return Strings.ResourceManager.GetString("AutocorrectUnreadableDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectListTooLargeTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectListTooLargeTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectListTooLargeFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectListTooLargeFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectExitListNotSavedTitle {
        get {
            return Strings.ResourceManager.GetString("AutocorrectExitListNotSavedTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectExitListInvalidMessage {
        get {
            return Strings.ResourceManager.GetString("AutocorrectExitListInvalidMessage", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectExitListTooLargeFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectExitListTooLargeFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportTooLargeFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportTooLargeFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string AutocorrectImportCodePageFormat {
        get {
            return Strings.ResourceManager.GetString("AutocorrectImportCodePageFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    /// <summary>
    /// Two keys here do not start with Autocorrect but are still read from the same resource set.
    /// </summary>
    public static string SecurityAutocorrectFileLabel {
        get {
            return Strings.ResourceManager.GetString("SecurityAutocorrectFileLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    public static string UnsavedChangesSavedWithListFormat {
        get {
            return Strings.ResourceManager.GetString("UnsavedChangesSavedWithListFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }
    
    /// <summary>
    /// Static field initializers run before any static member of the class is first used, so this
    /// field is ready for every getter above even though it is declared last. The base name must
    /// match the embedded resource name, and localized values come from satellite assemblies for
    /// the requested culture.
    /// </summary>
    private static readonly global::System.Resources.ResourceManager ResourceManager = new global::System.Resources.ResourceManager("Input.Observer.UI.Resources.Strings", typeof(Strings).Assembly);
}
