namespace Input.Observer.UI.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static partial class Strings {

        /// <summary>
        /// Looks up a string by name and returns the localized value for the current UI culture,
        /// or null when the name is unknown.
        /// </summary>
        public static string Lookup(string name) {
            return ResourceManager.GetString(name, global::System.Globalization.CultureInfo.CurrentUICulture);
        }

        public static string MainWindowTitle {
            get {
                return ResourceManager.GetString("MainWindowTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsAddButton {
            get {
                return ResourceManager.GetString("PluginsAddButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsCopyNameTooltip {
            get {
                return ResourceManager.GetString("PluginsCopyNameTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsOpenFolderTooltip {
            get {
                return ResourceManager.GetString("PluginsOpenFolderTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsRemoveButton {
            get {
                return ResourceManager.GetString("PluginsRemoveButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsEnableButton {
            get {
                return ResourceManager.GetString("PluginsEnableButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsDisableButton {
            get {
                return ResourceManager.GetString("PluginsDisableButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsRetryButton {
            get {
                return ResourceManager.GetString("PluginsRetryButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsPreviewButton {
            get {
                return ResourceManager.GetString("PluginsPreviewButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsStopPreviewButton {
            get {
                return ResourceManager.GetString("PluginsStopPreviewButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsPreviewActiveFormat {
            get {
                return ResourceManager.GetString("PluginsPreviewActiveFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsPreviewActiveDetail {
            get {
                return ResourceManager.GetString("PluginsPreviewActiveDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsPreviewErrorUnknownPlugin {
            get {
                return ResourceManager.GetString("PluginsPreviewErrorUnknownPlugin", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsPreviewErrorNotConnected {
            get {
                return ResourceManager.GetString("PluginsPreviewErrorNotConnected", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsPreviewErrorNothingToPreview {
            get {
                return ResourceManager.GetString("PluginsPreviewErrorNothingToPreview", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsPreviewErrorBusy {
            get {
                return ResourceManager.GetString("PluginsPreviewErrorBusy", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsPreviewErrorTimedOut {
            get {
                return ResourceManager.GetString("PluginsPreviewErrorTimedOut", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsRefreshButton {
            get {
                return ResourceManager.GetString("PluginsRefreshButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsColumnName {
            get {
                return ResourceManager.GetString("PluginsColumnName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsColumnPath {
            get {
                return ResourceManager.GetString("PluginsColumnPath", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsColumnStatus {
            get {
                return ResourceManager.GetString("PluginsColumnStatus", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsStatusHealthy {
            get {
                return ResourceManager.GetString("PluginsStatusHealthy", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsStatusNotResponding {
            get {
                return ResourceManager.GetString("PluginsStatusNotResponding", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsStatusStarting {
            get {
                return ResourceManager.GetString("PluginsStatusStarting", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsStatusStopped {
            get {
                return ResourceManager.GetString("PluginsStatusStopped", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsStatusDisabled {
            get {
                return ResourceManager.GetString("PluginsStatusDisabled", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsStatusAutoDisabled {
            get {
                return ResourceManager.GetString("PluginsStatusAutoDisabled", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsAddDialogFilter {
            get {
                return ResourceManager.GetString("PluginsAddDialogFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsAddFailedTitle {
            get {
                return ResourceManager.GetString("PluginsAddFailedTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorExeNotFound {
            get {
                return ResourceManager.GetString("PluginsErrorExeNotFound", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorGetChannelNameFailed {
            get {
                return ResourceManager.GetString("PluginsErrorGetChannelNameFailed", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorGetChannelNameTimedOut {
            get {
                return ResourceManager.GetString("PluginsErrorGetChannelNameTimedOut", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorGetChannelNameMalformed {
            get {
                return ResourceManager.GetString("PluginsErrorGetChannelNameMalformed", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorChannelNameCollisionFormat {
            get {
                return ResourceManager.GetString("PluginsErrorChannelNameCollisionFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorProtocolTooOld {
            get {
                return ResourceManager.GetString("PluginsErrorProtocolTooOld", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorHandshakeOrPingTimedOut {
            get {
                return ResourceManager.GetString("PluginsErrorHandshakeOrPingTimedOut", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorBuiltinCatalogInvalid {
            get {
                return ResourceManager.GetString("PluginsErrorBuiltinCatalogInvalid", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorBuiltinPrefixCollisionFormat {
            get {
                return ResourceManager.GetString("PluginsErrorBuiltinPrefixCollisionFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsErrorEngineKeyCollisionFormat {
            get {
                return ResourceManager.GetString("PluginsErrorEngineKeyCollisionFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsConnectErrorFormat {
            get {
                return ResourceManager.GetString("PluginsConnectErrorFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModeSwitchSimpleLabel {
            get {
                return ResourceManager.GetString("ModeSwitchSimpleLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModeSwitchAdvancedLabel {
            get {
                return ResourceManager.GetString("ModeSwitchAdvancedLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ThemeToggleSystemLabel {
            get {
                return ResourceManager.GetString("ThemeToggleSystemLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ThemeToggleLightLabel {
            get {
                return ResourceManager.GetString("ThemeToggleLightLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ThemeToggleDarkLabel {
            get {
                return ResourceManager.GetString("ThemeToggleDarkLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowMinimizeButton {
            get {
                return ResourceManager.GetString("ShellWindowMinimizeButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowMaximizeButton {
            get {
                return ResourceManager.GetString("ShellWindowMaximizeButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowRestoreButton {
            get {
                return ResourceManager.GetString("ShellWindowRestoreButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowCloseButton {
            get {
                return ResourceManager.GetString("ShellWindowCloseButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowSaveButton {
            get {
                return ResourceManager.GetString("ShellWindowSaveButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowConfigStateSaved {
            get {
                return ResourceManager.GetString("ShellWindowConfigStateSaved", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowConfigStateUnsaved {
            get {
                return ResourceManager.GetString("ShellWindowConfigStateUnsaved", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StatusStripUnsavedCountFormat {
            get {
                return ResourceManager.GetString("StatusStripUnsavedCountFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerCtrlLabel {
            get {
                return ResourceManager.GetString("ModifierPickerCtrlLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerShiftLabel {
            get {
                return ResourceManager.GetString("ModifierPickerShiftLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerAltLabel {
            get {
                return ResourceManager.GetString("ModifierPickerAltLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerWinLabel {
            get {
                return ResourceManager.GetString("ModifierPickerWinLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseLeftLabel {
            get {
                return ResourceManager.GetString("ModifierPickerMouseLeftLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseMiddleLabel {
            get {
                return ResourceManager.GetString("ModifierPickerMouseMiddleLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseRightLabel {
            get {
                return ResourceManager.GetString("ModifierPickerMouseRightLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseX1Label {
            get {
                return ResourceManager.GetString("ModifierPickerMouseX1Label", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseX2Label {
            get {
                return ResourceManager.GetString("ModifierPickerMouseX2Label", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseLeftShort {
            get {
                return ResourceManager.GetString("ModifierPickerMouseLeftShort", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseMiddleShort {
            get {
                return ResourceManager.GetString("ModifierPickerMouseMiddleShort", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseRightShort {
            get {
                return ResourceManager.GetString("ModifierPickerMouseRightShort", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseX1Short {
            get {
                return ResourceManager.GetString("ModifierPickerMouseX1Short", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerMouseX2Short {
            get {
                return ResourceManager.GetString("ModifierPickerMouseX2Short", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerTimingLabel {
            get {
                return ResourceManager.GetString("ModifierPickerTimingLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerTimingBeforeLabel {
            get {
                return ResourceManager.GetString("ModifierPickerTimingBeforeLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerTimingAfterLabel {
            get {
                return ResourceManager.GetString("ModifierPickerTimingAfterLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ModifierPickerTimingEitherLabel {
            get {
                return ResourceManager.GetString("ModifierPickerTimingEitherLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RegionCellGridCellNameFormat {
            get {
                return ResourceManager.GetString("RegionCellGridCellNameFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RegionCellGridBasisWindowLabel {
            get {
                return ResourceManager.GetString("RegionCellGridBasisWindowLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RegionCellGridBasisMonitorLabel {
            get {
                return ResourceManager.GetString("RegionCellGridBasisMonitorLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyComboCapturePlaceholder {
            get {
                return ResourceManager.GetString("KeyComboCapturePlaceholder", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyComboCaptureArmedHint {
            get {
                return ResourceManager.GetString("KeyComboCaptureArmedHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyComboCaptureUnsupportedKeyFormat {
            get {
                return ResourceManager.GetString("KeyComboCaptureUnsupportedKeyFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyComboCaptureNeedsCommandModifier {
            get {
                return ResourceManager.GetString("KeyComboCaptureNeedsCommandModifier", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyComboCaptureAutomationName {
            get {
                return ResourceManager.GetString("KeyComboCaptureAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameSleep {
            get {
                return ResourceManager.GetString("KeyNameSleep", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameBrowserBack {
            get {
                return ResourceManager.GetString("KeyNameBrowserBack", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameBrowserForward {
            get {
                return ResourceManager.GetString("KeyNameBrowserForward", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameBrowserRefresh {
            get {
                return ResourceManager.GetString("KeyNameBrowserRefresh", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameBrowserStop {
            get {
                return ResourceManager.GetString("KeyNameBrowserStop", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameBrowserSearch {
            get {
                return ResourceManager.GetString("KeyNameBrowserSearch", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameBrowserFavorites {
            get {
                return ResourceManager.GetString("KeyNameBrowserFavorites", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameBrowserHome {
            get {
                return ResourceManager.GetString("KeyNameBrowserHome", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameVolumeMute {
            get {
                return ResourceManager.GetString("KeyNameVolumeMute", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameVolumeDown {
            get {
                return ResourceManager.GetString("KeyNameVolumeDown", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameVolumeUp {
            get {
                return ResourceManager.GetString("KeyNameVolumeUp", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameMediaNextTrack {
            get {
                return ResourceManager.GetString("KeyNameMediaNextTrack", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameMediaPreviousTrack {
            get {
                return ResourceManager.GetString("KeyNameMediaPreviousTrack", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameMediaStop {
            get {
                return ResourceManager.GetString("KeyNameMediaStop", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameMediaPlayPause {
            get {
                return ResourceManager.GetString("KeyNameMediaPlayPause", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameLaunchMail {
            get {
                return ResourceManager.GetString("KeyNameLaunchMail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameLaunchMediaSelect {
            get {
                return ResourceManager.GetString("KeyNameLaunchMediaSelect", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameLaunchApp1 {
            get {
                return ResourceManager.GetString("KeyNameLaunchApp1", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameLaunchApp2 {
            get {
                return ResourceManager.GetString("KeyNameLaunchApp2", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string HiddenSettingsBannerCountSingular {
            get {
                return ResourceManager.GetString("HiddenSettingsBannerCountSingular", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string HiddenSettingsBannerCountPluralFormat {
            get {
                return ResourceManager.GetString("HiddenSettingsBannerCountPluralFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string HiddenSettingsBannerNonDefaultSingular {
            get {
                return ResourceManager.GetString("HiddenSettingsBannerNonDefaultSingular", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string HiddenSettingsBannerNonDefaultSome {
            get {
                return ResourceManager.GetString("HiddenSettingsBannerNonDefaultSome", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string HiddenSettingsBannerExamplesSuffixFormat {
            get {
                return ResourceManager.GetString("HiddenSettingsBannerExamplesSuffixFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string HiddenSettingsBannerSentencesFormat {
            get {
                return ResourceManager.GetString("HiddenSettingsBannerSentencesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string HiddenSettingsBannerShowAdvancedButton {
            get {
                return ResourceManager.GetString("HiddenSettingsBannerShowAdvancedButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTitle {
            get {
                return ResourceManager.GetString("GeneralPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageSubtitle {
            get {
                return ResourceManager.GetString("GeneralPageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMatchingCardTitle {
            get {
                return ResourceManager.GetString("GeneralPageMatchingCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStartingCardTitle {
            get {
                return ResourceManager.GetString("GeneralPageStartingCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageEndingCardTitle {
            get {
                return ResourceManager.GetString("GeneralPageEndingCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMatchedCardTitle {
            get {
                return ResourceManager.GetString("GeneralPageMatchedCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTuningCardTitle {
            get {
                return ResourceManager.GetString("GeneralPageTuningCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageConfigCardTitle {
            get {
                return ResourceManager.GetString("GeneralPageConfigCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMatchThresholdLabel {
            get {
                return ResourceManager.GetString("GeneralPageMatchThresholdLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMatchThresholdDescription {
            get {
                return ResourceManager.GetString("GeneralPageMatchThresholdDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMatchThresholdLowLabel {
            get {
                return ResourceManager.GetString("GeneralPageMatchThresholdLowLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMatchThresholdHighLabel {
            get {
                return ResourceManager.GetString("GeneralPageMatchThresholdHighLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStrokeSmoothingQualityLabel {
            get {
                return ResourceManager.GetString("GeneralPageStrokeSmoothingQualityLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStrokeSmoothingQualityDescription {
            get {
                return ResourceManager.GetString("GeneralPageStrokeSmoothingQualityDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStrokeSmoothingQualityFastOption {
            get {
                return ResourceManager.GetString("GeneralPageStrokeSmoothingQualityFastOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStrokeSmoothingQualityBalancedOption {
            get {
                return ResourceManager.GetString("GeneralPageStrokeSmoothingQualityBalancedOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStrokeSmoothingQualityPreciseOption {
            get {
                return ResourceManager.GetString("GeneralPageStrokeSmoothingQualityPreciseOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStrokeSmoothingQualityCustomOption {
            get {
                return ResourceManager.GetString("GeneralPageStrokeSmoothingQualityCustomOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageResamplePrecisionLabel {
            get {
                return ResourceManager.GetString("GeneralPageResamplePrecisionLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageResamplePrecisionDescription {
            get {
                return ResourceManager.GetString("GeneralPageResamplePrecisionDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageVariantScoringLabel {
            get {
                return ResourceManager.GetString("GeneralPageVariantScoringLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageVariantScoringDescription {
            get {
                return ResourceManager.GetString("GeneralPageVariantScoringDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageVariantScoringBestOption {
            get {
                return ResourceManager.GetString("GeneralPageVariantScoringBestOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageVariantScoringAverageOption {
            get {
                return ResourceManager.GetString("GeneralPageVariantScoringAverageOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTrainingSuggestThresholdLabel {
            get {
                return ResourceManager.GetString("GeneralPageTrainingSuggestThresholdLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTrainingSuggestThresholdDescription {
            get {
                return ResourceManager.GetString("GeneralPageTrainingSuggestThresholdDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawButtonsLabel {
            get {
                return ResourceManager.GetString("GeneralPageDrawButtonsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawButtonsDescription {
            get {
                return ResourceManager.GetString("GeneralPageDrawButtonsDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawButtonLeftOption {
            get {
                return ResourceManager.GetString("GeneralPageDrawButtonLeftOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawButtonRightOption {
            get {
                return ResourceManager.GetString("GeneralPageDrawButtonRightOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawButtonMiddleOption {
            get {
                return ResourceManager.GetString("GeneralPageDrawButtonMiddleOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawButtonSideButton1Option {
            get {
                return ResourceManager.GetString("GeneralPageDrawButtonSideButton1Option", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawButtonSideButton2Option {
            get {
                return ResourceManager.GetString("GeneralPageDrawButtonSideButton2Option", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawKeyLabel {
            get {
                return ResourceManager.GetString("GeneralPageDrawKeyLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawKeyDescription {
            get {
                return ResourceManager.GetString("GeneralPageDrawKeyDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageDrawKeyNoneOption {
            get {
                return ResourceManager.GetString("GeneralPageDrawKeyNoneOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string DrawSourceKeyOption {
            get {
                return ResourceManager.GetString("DrawSourceKeyOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string KeyNameCapsLock {
            get {
                return ResourceManager.GetString("KeyNameCapsLock", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
