namespace Input.Observer.UI.Resources {
    /// <summary>A strongly-typed resource class, for looking up localized strings, etc.</summary>
    public static partial class Strings {
        public static string StrokesPlusReportActionNeedsPorting {
            get {
                return ResourceManager.GetString("StrokesPlusReportActionNeedsPorting", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportGroupDisabledNoCriteria {
            get {
                return ResourceManager.GetString("StrokesPlusReportGroupDisabledNoCriteria", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportUnknownGesture {
            get {
                return ResourceManager.GetString("StrokesPlusReportUnknownGesture", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportButtonOnlyAction {
            get {
                return ResourceManager.GetString("StrokesPlusReportButtonOnlyAction", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportHotkeyWithoutKey {
            get {
                return ResourceManager.GetString("StrokesPlusReportHotkeyWithoutKey", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportExpansionWithoutToken {
            get {
                return ResourceManager.GetString("StrokesPlusReportExpansionWithoutToken", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportUnsupportedCriterion {
            get {
                return ResourceManager.GetString("StrokesPlusReportUnsupportedCriterion", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportApproximateCriterion {
            get {
                return ResourceManager.GetString("StrokesPlusReportApproximateCriterion", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportUnsupportedEvent {
            get {
                return ResourceManager.GetString("StrokesPlusReportUnsupportedEvent", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportUnsupportedSetting {
            get {
                return ResourceManager.GetString("StrokesPlusReportUnsupportedSetting", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportDroppedFeature {
            get {
                return ResourceManager.GetString("StrokesPlusReportDroppedFeature", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportEmptyGesture {
            get {
                return ResourceManager.GetString("StrokesPlusReportEmptyGesture", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportInactiveGesture {
            get {
                return ResourceManager.GetString("StrokesPlusReportInactiveGesture", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGallerySoundOnTooltip {
            get {
                return ResourceManager.GetString("AppearancePageGallerySoundOnTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGallerySoundOffTooltip {
            get {
                return ResourceManager.GetString("AppearancePageGallerySoundOffTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGallerySoundAccessibleFormat {
            get {
                return ResourceManager.GetString("AppearancePageGallerySoundAccessibleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryBuy {
            get {
                return ResourceManager.GetString("AppearancePageGalleryBuy", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryBuyTooltip {
            get {
                return ResourceManager.GetString("AppearancePageGalleryBuyTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryBuyAccessibleFormat {
            get {
                return ResourceManager.GetString("AppearancePageGalleryBuyAccessibleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsLiveNote {
            get {
                return ResourceManager.GetString("HostedSettingsLiveNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsSectionsAccessibleName {
            get {
                return ResourceManager.GetString("HostedSettingsSectionsAccessibleName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsLoading {
            get {
                return ResourceManager.GetString("HostedSettingsLoading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsResetSectionButton {
            get {
                return ResourceManager.GetString("HostedSettingsResetSectionButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsCloseButton {
            get {
                return ResourceManager.GetString("HostedSettingsCloseButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsBrowseButton {
            get {
                return ResourceManager.GetString("HostedSettingsBrowseButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsFileFilter {
            get {
                return ResourceManager.GetString("HostedSettingsFileFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsCapabilityHostedSettings {
            get {
                return ResourceManager.GetString("PluginsCapabilityHostedSettings", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsCapabilityEvents {
            get {
                return ResourceManager.GetString("PluginsCapabilityEvents", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsCapabilityActionObserver {
            get {
                return ResourceManager.GetString("PluginsCapabilityActionObserver", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsCapabilityLicensed {
            get {
                return ResourceManager.GetString("PluginsCapabilityLicensed", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseStatePurchased {
            get {
                return ResourceManager.GetString("PluginsPurchaseStatePurchased", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseStateNotPurchased {
            get {
                return ResourceManager.GetString("PluginsPurchaseStateNotPurchased", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsBuyButton {
            get {
                return ResourceManager.GetString("PluginsBuyButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsBuyTooltip {
            get {
                return ResourceManager.GetString("PluginsBuyTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsAddPurchaseButton {
            get {
                return ResourceManager.GetString("PluginsAddPurchaseButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsAddPurchaseTooltip {
            get {
                return ResourceManager.GetString("PluginsAddPurchaseTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsAddPurchaseFilter {
            get {
                return ResourceManager.GetString("PluginsAddPurchaseFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseTitle {
            get {
                return ResourceManager.GetString("PluginsPurchaseTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseSavedFormat {
            get {
                return ResourceManager.GetString("PluginsPurchaseSavedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseSaved {
            get {
                return ResourceManager.GetString("PluginsPurchaseSaved", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseNotAPurchase {
            get {
                return ResourceManager.GetString("PluginsPurchaseNotAPurchase", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseOtherLicense {
            get {
                return ResourceManager.GetString("PluginsPurchaseOtherLicense", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseNoLicense {
            get {
                return ResourceManager.GetString("PluginsPurchaseNoLicense", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsPurchaseNeedsNewerEngine {
            get {
                return ResourceManager.GetString("PluginsPurchaseNeedsNewerEngine", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsSettingsUnavailable {
            get {
                return ResourceManager.GetString("PluginsSettingsUnavailable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsSettingsTimedOut {
            get {
                return ResourceManager.GetString("PluginsSettingsTimedOut", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsSettingsSaveFailed {
            get {
                return ResourceManager.GetString("PluginsSettingsSaveFailed", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsSettingsRefused {
            get {
                return ResourceManager.GetString("PluginsSettingsRefused", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsChangedTooltip {
            get {
                return ResourceManager.GetString("HostedSettingsChangedTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageTrailTabInUse {
            get {
                return ResourceManager.GetString("AppearancePageTrailTabInUse", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageTrailTabGallery {
            get {
                return ResourceManager.GetString("AppearancePageTrailTabGallery", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageTrailTabOptions {
            get {
                return ResourceManager.GetString("AppearancePageTrailTabOptions", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageTrailTabsAutomationName {
            get {
                return ResourceManager.GetString("AppearancePageTrailTabsAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageInUseNote {
            get {
                return ResourceManager.GetString("AppearancePageInUseNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryOpenTooltip {
            get {
                return ResourceManager.GetString("AppearancePageGalleryOpenTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryUse {
            get {
                return ResourceManager.GetString("AppearancePageGalleryUse", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryUseAccessibleFormat {
            get {
                return ResourceManager.GetString("AppearancePageGalleryUseAccessibleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGallerySearchPlaceholder {
            get {
                return ResourceManager.GetString("AppearancePageGallerySearchPlaceholder", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGallerySearchAutomationName {
            get {
                return ResourceManager.GetString("AppearancePageGallerySearchAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryCategoriesAutomationName {
            get {
                return ResourceManager.GetString("AppearancePageGalleryCategoriesAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryAllCategory {
            get {
                return ResourceManager.GetString("AppearancePageGalleryAllCategory", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryNoMatchesFormat {
            get {
                return ResourceManager.GetString("AppearancePageGalleryNoMatchesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsUseStyleButton {
            get {
                return ResourceManager.GetString("HostedSettingsUseStyleButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsLockedNote {
            get {
                return ResourceManager.GetString("HostedSettingsLockedNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsLightBackdrop {
            get {
                return ResourceManager.GetString("HostedSettingsLightBackdrop", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsPauseButton {
            get {
                return ResourceManager.GetString("HostedSettingsPauseButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsPlayButton {
            get {
                return ResourceManager.GetString("HostedSettingsPlayButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsLivePreviewHeading {
            get {
                return ResourceManager.GetString("HostedSettingsLivePreviewHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AppearancePageGalleryAutoTodayFormat {
            get {
                return ResourceManager.GetString("AppearancePageGalleryAutoTodayFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string HostedSettingsPreviewNote {
            get {
                return ResourceManager.GetString("HostedSettingsPreviewNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string GeneralPageTextExpansionPunctuationBoundaryLabel {
            get {
                return ResourceManager.GetString("GeneralPageTextExpansionPunctuationBoundaryLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string GeneralPageTextExpansionPunctuationBoundaryDescription {
            get {
                return ResourceManager.GetString("GeneralPageTextExpansionPunctuationBoundaryDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionTypeEndingKeyLabel {
            get {
                return ResourceManager.GetString("TextExpansionTypeEndingKeyLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionTypeEndingKeyDescription {
            get {
                return ResourceManager.GetString("TextExpansionTypeEndingKeyDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionTypeEndingKeyMarkerNote {
            get {
                return ResourceManager.GetString("TextExpansionTypeEndingKeyMarkerNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionTypeEndingKeyMarkerWarning {
            get {
                return ResourceManager.GetString("TextExpansionTypeEndingKeyMarkerWarning", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionFollowCaseLabel {
            get {
                return ResourceManager.GetString("TextExpansionFollowCaseLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionFollowCaseDescription {
            get {
                return ResourceManager.GetString("TextExpansionFollowCaseDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionFollowCaseTextOnlyNote {
            get {
                return ResourceManager.GetString("TextExpansionFollowCaseTextOnlyNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionInsertCursorButton {
            get {
                return ResourceManager.GetString("TextExpansionInsertCursorButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionCursorMarkerNote {
            get {
                return ResourceManager.GetString("TextExpansionCursorMarkerNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionExtraCursorMarkersWarning {
            get {
                return ResourceManager.GetString("TextExpansionExtraCursorMarkersWarning", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionCursorMarkerTooFarFormat {
            get {
                return ResourceManager.GetString("TextExpansionCursorMarkerTooFarFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionCursorRightToLeftLabel {
            get {
                return ResourceManager.GetString("TextExpansionCursorRightToLeftLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionCursorRightToLeftDescription {
            get {
                return ResourceManager.GetString("TextExpansionCursorRightToLeftDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionTypeStepsNote {
            get {
                return ResourceManager.GetString("TextExpansionTypeStepsNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionTypeScriptNote {
            get {
                return ResourceManager.GetString("TextExpansionTypeScriptNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TextExpansionTypeAutoHotkeyNote {
            get {
                return ResourceManager.GetString("TextExpansionTypeAutoHotkeyNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionNotesLabel {
            get {
                return ResourceManager.GetString("ActionNotesLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionNotesDescription {
            get {
                return ResourceManager.GetString("ActionNotesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueExpansionFormTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionFormTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueExpansionFormWinsDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionFormWinsDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueExpansionFormLosesDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionFormLosesDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusNoteExpansionNeedsPunctuationOff {
            get {
                return ResourceManager.GetString("StrokesPlusNoteExpansionNeedsPunctuationOff", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StrokesPlusReportExpansionNeedsPunctuationOff {
            get {
                return ResourceManager.GetString("StrokesPlusReportExpansionNeedsPunctuationOff", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectPageTitle {
            get {
                return ResourceManager.GetString("AutocorrectPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectCountOne {
            get {
                return ResourceManager.GetString("AutocorrectCountOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectCountFormat {
            get {
                return ResourceManager.GetString("AutocorrectCountFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectTabCorrections {
            get {
                return ResourceManager.GetString("AutocorrectTabCorrections", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectEnabledLabel {
            get {
                return ResourceManager.GetString("AutocorrectEnabledLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectEnabledDescription {
            get {
                return ResourceManager.GetString("AutocorrectEnabledDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectOptionsCardTitle {
            get {
                return ResourceManager.GetString("AutocorrectOptionsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectFollowCaseLabel {
            get {
                return ResourceManager.GetString("AutocorrectFollowCaseLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectFollowCaseDescription {
            get {
                return ResourceManager.GetString("AutocorrectFollowCaseDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectUndoLabel {
            get {
                return ResourceManager.GetString("AutocorrectUndoLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectUndoDescription {
            get {
                return ResourceManager.GetString("AutocorrectUndoDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectUndoKeepsEndingLabel {
            get {
                return ResourceManager.GetString("AutocorrectUndoKeepsEndingLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectUndoKeepsEndingDescription {
            get {
                return ResourceManager.GetString("AutocorrectUndoKeepsEndingDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectCorrectAtEnterLabel {
            get {
                return ResourceManager.GetString("AutocorrectCorrectAtEnterLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectCorrectAtEnterDescription {
            get {
                return ResourceManager.GetString("AutocorrectCorrectAtEnterDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectCorrectAtTabLabel {
            get {
                return ResourceManager.GetString("AutocorrectCorrectAtTabLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectCorrectAtTabDescription {
            get {
                return ResourceManager.GetString("AutocorrectCorrectAtTabDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectCorrectAfterCaretMoveLabel {
            get {
                return ResourceManager.GetString("AutocorrectCorrectAfterCaretMoveLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectCorrectAfterCaretMoveDescription {
            get {
                return ResourceManager.GetString("AutocorrectCorrectAfterCaretMoveDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TypingResetOnFocusInsideWindowLabel {
            get {
                return ResourceManager.GetString("TypingResetOnFocusInsideWindowLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string TypingResetOnFocusInsideWindowDescription {
            get {
                return ResourceManager.GetString("TypingResetOnFocusInsideWindowDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectUseClipboardLabel {
            get {
                return ResourceManager.GetString("AutocorrectUseClipboardLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectUseClipboardDescription {
            get {
                return ResourceManager.GetString("AutocorrectUseClipboardDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectRestoreClipboardLabel {
            get {
                return ResourceManager.GetString("AutocorrectRestoreClipboardLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectRestoreClipboardDescription {
            get {
                return ResourceManager.GetString("AutocorrectRestoreClipboardDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectRestoreDelayLabel {
            get {
                return ResourceManager.GetString("AutocorrectRestoreDelayLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectRestoreDelayDescription {
            get {
                return ResourceManager.GetString("AutocorrectRestoreDelayDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppsCardTitle {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppsDescription {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppsDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppLabel {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppAddButton {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppAddButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppIdentifyHint {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppIdentifyHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppIdentifyAutomationName {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppIdentifyAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppRemoveAutomationFormat {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppRemoveAutomationFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppNotAFileName {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppNotAFileName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExcludedAppAlreadyListed {
            get {
                return ResourceManager.GetString("AutocorrectExcludedAppAlreadyListed", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectRestoreDefaultsButton {
            get {
                return ResourceManager.GetString("AutocorrectRestoreDefaultsButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectSearchPlaceholder {
            get {
                return ResourceManager.GetString("AutocorrectSearchPlaceholder", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectSearchAutomationName {
            get {
                return ResourceManager.GetString("AutocorrectSearchAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectAddRowButton {
            get {
                return ResourceManager.GetString("AutocorrectAddRowButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectDeleteButton {
            get {
                return ResourceManager.GetString("AutocorrectDeleteButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectImportButton {
            get {
                return ResourceManager.GetString("AutocorrectImportButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectExportButton {
            get {
                return ResourceManager.GetString("AutocorrectExportButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AutocorrectClearAllButton {
            get {
                return ResourceManager.GetString("AutocorrectClearAllButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
