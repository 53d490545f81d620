namespace Input.Observer.UI.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static partial class Strings {
        
        public static string ScriptsPageConsumeInputMaxDescription {
            get {
                return ResourceManager.GetString("ScriptsPageConsumeInputMaxDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptsPagePluginCallTimeoutLabel {
            get {
                return ResourceManager.GetString("ScriptsPagePluginCallTimeoutLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptsPagePluginCallTimeoutDescription {
            get {
                return ResourceManager.GetString("ScriptsPagePluginCallTimeoutDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptsPageMaxPluginCallsInFlightLabel {
            get {
                return ResourceManager.GetString("ScriptsPageMaxPluginCallsInFlightLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptsPageMaxPluginCallsInFlightDescription {
            get {
                return ResourceManager.GetString("ScriptsPageMaxPluginCallsInFlightDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPagePixelUnit {
            get {
                return ResourceManager.GetString("GeneralPagePixelUnit", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPagePercentUnit {
            get {
                return ResourceManager.GetString("GeneralPagePercentUnit", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageLinesUnit {
            get {
                return ResourceManager.GetString("GeneralPageLinesUnit", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageScriptsCardTitle {
            get {
                return ResourceManager.GetString("GeneralPageScriptsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptsPageTitle {
            get {
                return ResourceManager.GetString("ScriptsPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptsPageSubtitle {
            get {
                return ResourceManager.GetString("ScriptsPageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptsPageLimitsCardTitle {
            get {
                return ResourceManager.GetString("ScriptsPageLimitsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptsPageBehaviorCardTitle {
            get {
                return ResourceManager.GetString("ScriptsPageBehaviorCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConsolePageTitle {
            get {
                return ResourceManager.GetString("ConsolePageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConsolePageSubtitle {
            get {
                return ResourceManager.GetString("ConsolePageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConsolePageConsoleCardTitle {
            get {
                return ResourceManager.GetString("ConsolePageConsoleCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConsolePageFontsCardTitle {
            get {
                return ResourceManager.GetString("ConsolePageFontsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionSettingsCardTitle {
            get {
                return ResourceManager.GetString("TextExpansionSettingsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AboutCopyVersionButton {
            get {
                return ResourceManager.GetString("AboutCopyVersionButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AboutCopyVersionTooltip {
            get {
                return ResourceManager.GetString("AboutCopyVersionTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GlobalEventsColumnWhen {
            get {
                return ResourceManager.GetString("GlobalEventsColumnWhen", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ProfilesNoneYetNote {
            get {
                return ResourceManager.GetString("ProfilesNoneYetNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkExecutableNotSet {
            get {
                return ResourceManager.GetString("AhkExecutableNotSet", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PageTabSettings {
            get {
                return ResourceManager.GetString("PageTabSettings", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PageTabsAutomationName {
            get {
                return ResourceManager.GetString("PageTabsAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GesturesTabShapes {
            get {
                return ResourceManager.GetString("GesturesTabShapes", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTabReplacements {
            get {
                return ResourceManager.GetString("TextExpansionTabReplacements", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderTabRecordings {
            get {
                return ResourceManager.GetString("RecorderTabRecordings", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageActivateWindowOnMatchLabel {
            get {
                return ResourceManager.GetString("GeneralPageActivateWindowOnMatchLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageActivateWindowOnMatchDescription {
            get {
                return ResourceManager.GetString("GeneralPageActivateWindowOnMatchDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMinGestureMovementLabel {
            get {
                return ResourceManager.GetString("GeneralPageMinGestureMovementLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMinGestureMovementDescription {
            get {
                return ResourceManager.GetString("GeneralPageMinGestureMovementDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageCombinationOnlyButtonsLabel {
            get {
                return ResourceManager.GetString("GeneralPageCombinationOnlyButtonsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageCombinationOnlyButtonsDescription {
            get {
                return ResourceManager.GetString("GeneralPageCombinationOnlyButtonsDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageCombinationHandBackLabel {
            get {
                return ResourceManager.GetString("GeneralPageCombinationHandBackLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageCombinationHandBackDescription {
            get {
                return ResourceManager.GetString("GeneralPageCombinationHandBackDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageResetCancelTimeoutLabel {
            get {
                return ResourceManager.GetString("GeneralPageResetCancelTimeoutLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageResetCancelTimeoutDescription {
            get {
                return ResourceManager.GetString("GeneralPageResetCancelTimeoutDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageResetCancelTimeoutOffWarning {
            get {
                return ResourceManager.GetString("GeneralPageResetCancelTimeoutOffWarning", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageWheelModifierWindowLabel {
            get {
                return ResourceManager.GetString("GeneralPageWheelModifierWindowLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageWheelModifierWindowDescription {
            get {
                return ResourceManager.GetString("GeneralPageWheelModifierWindowDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTapSequencesLabel {
            get {
                return ResourceManager.GetString("GeneralPageTapSequencesLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTapSequencesDescription {
            get {
                return ResourceManager.GetString("GeneralPageTapSequencesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTapSequencesToolTip {
            get {
                return ResourceManager.GetString("GeneralPageTapSequencesToolTip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTapSequenceWindowAutomationName {
            get {
                return ResourceManager.GetString("GeneralPageTapSequenceWindowAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageCompleteSwallowedKeyUpsLabel {
            get {
                return ResourceManager.GetString("GeneralPageCompleteSwallowedKeyUpsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageCompleteSwallowedKeyUpsDescription {
            get {
                return ResourceManager.GetString("GeneralPageCompleteSwallowedKeyUpsDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageCacheWindowExecutablesLabel {
            get {
                return ResourceManager.GetString("GeneralPageCacheWindowExecutablesLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageCacheWindowExecutablesDescription {
            get {
                return ResourceManager.GetString("GeneralPageCacheWindowExecutablesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStopAllActionsHotkeyLabel {
            get {
                return ResourceManager.GetString("GeneralPageStopAllActionsHotkeyLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageStopAllActionsHotkeyDescription {
            get {
                return ResourceManager.GetString("GeneralPageStopAllActionsHotkeyDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageToastNotificationsLabel {
            get {
                return ResourceManager.GetString("GeneralPageToastNotificationsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageToastNotificationsDescription {
            get {
                return ResourceManager.GetString("GeneralPageToastNotificationsDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMaxConcurrentScriptsLabel {
            get {
                return ResourceManager.GetString("GeneralPageMaxConcurrentScriptsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMaxConcurrentScriptsDescription {
            get {
                return ResourceManager.GetString("GeneralPageMaxConcurrentScriptsDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageLoadUnloadTimeoutLabel {
            get {
                return ResourceManager.GetString("GeneralPageLoadUnloadTimeoutLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageLoadUnloadTimeoutDescription {
            get {
                return ResourceManager.GetString("GeneralPageLoadUnloadTimeoutDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageLoadTimeoutLabel {
            get {
                return ResourceManager.GetString("GeneralPageLoadTimeoutLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageUnloadTimeoutLabel {
            get {
                return ResourceManager.GetString("GeneralPageUnloadTimeoutLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTypeTextDelayLabel {
            get {
                return ResourceManager.GetString("GeneralPageTypeTextDelayLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageTypeTextDelayDescription {
            get {
                return ResourceManager.GetString("GeneralPageTypeTextDelayDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageAppCommandRoutingLabel {
            get {
                return ResourceManager.GetString("GeneralPageAppCommandRoutingLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageAppCommandRoutingDescription {
            get {
                return ResourceManager.GetString("GeneralPageAppCommandRoutingDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageForegroundLockTimeoutLabel {
            get {
                return ResourceManager.GetString("GeneralPageForegroundLockTimeoutLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageForegroundLockTimeoutDescription {
            get {
                return ResourceManager.GetString("GeneralPageForegroundLockTimeoutDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageReplaySpeedLabel {
            get {
                return ResourceManager.GetString("GeneralPageReplaySpeedLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageReplaySpeedDescription {
            get {
                return ResourceManager.GetString("GeneralPageReplaySpeedDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageReplayMoveThinningLabel {
            get {
                return ResourceManager.GetString("GeneralPageReplayMoveThinningLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageReplayMoveThinningDescription {
            get {
                return ResourceManager.GetString("GeneralPageReplayMoveThinningDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageReplayMoveThinningPrefix {
            get {
                return ResourceManager.GetString("GeneralPageReplayMoveThinningPrefix", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageReplayMoveThinningSuffix {
            get {
                return ResourceManager.GetString("GeneralPageReplayMoveThinningSuffix", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageReplayWindowWaitLabel {
            get {
                return ResourceManager.GetString("GeneralPageReplayWindowWaitLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageReplayWindowWaitDescription {
            get {
                return ResourceManager.GetString("GeneralPageReplayWindowWaitDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageEngineUiFontLabel {
            get {
                return ResourceManager.GetString("GeneralPageEngineUiFontLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageEngineUiFontDescription {
            get {
                return ResourceManager.GetString("GeneralPageEngineUiFontDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageEngineEditFontLabel {
            get {
                return ResourceManager.GetString("GeneralPageEngineEditFontLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageEngineEditFontDescription {
            get {
                return ResourceManager.GetString("GeneralPageEngineEditFontDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageConsoleMaxLinesLabel {
            get {
                return ResourceManager.GetString("GeneralPageConsoleMaxLinesLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageConsoleMaxLinesDescription {
            get {
                return ResourceManager.GetString("GeneralPageConsoleMaxLinesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageConsoleTrimLabel {
            get {
                return ResourceManager.GetString("GeneralPageConsoleTrimLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageConsoleTrimDescription {
            get {
                return ResourceManager.GetString("GeneralPageConsoleTrimDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageSystemMessageActionLabel {
            get {
                return ResourceManager.GetString("GeneralPageSystemMessageActionLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageSystemMessageActionDescription {
            get {
                return ResourceManager.GetString("GeneralPageSystemMessageActionDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageUserMessageActionLabel {
            get {
                return ResourceManager.GetString("GeneralPageUserMessageActionLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageUserMessageActionDescription {
            get {
                return ResourceManager.GetString("GeneralPageUserMessageActionDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMessageActionNothingOption {
            get {
                return ResourceManager.GetString("GeneralPageMessageActionNothingOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMessageActionMessageBoxOption {
            get {
                return ResourceManager.GetString("GeneralPageMessageActionMessageBoxOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageMessageActionOpenConsoleOption {
            get {
                return ResourceManager.GetString("GeneralPageMessageActionOpenConsoleOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageSplashDurationLabel {
            get {
                return ResourceManager.GetString("GeneralPageSplashDurationLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GeneralPageSplashDurationDescription {
            get {
                return ResourceManager.GetString("GeneralPageSplashDurationDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageLanguageLabel {
            get {
                return ResourceManager.GetString("AppearancePageLanguageLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageLanguageDescription {
            get {
                return ResourceManager.GetString("AppearancePageLanguageDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageLanguageDefaultOption {
            get {
                return ResourceManager.GetString("AppearancePageLanguageDefaultOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageLanguagePendingNote {
            get {
                return ResourceManager.GetString("AppearancePageLanguagePendingNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageTrailButtonOverridesLabel {
            get {
                return ResourceManager.GetString("AppearancePageTrailButtonOverridesLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageTrailButtonOverridesDescription {
            get {
                return ResourceManager.GetString("AppearancePageTrailButtonOverridesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageTrailButtonOverridesEmpty {
            get {
                return ResourceManager.GetString("AppearancePageTrailButtonOverridesEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageTrailButtonColorToggle {
            get {
                return ResourceManager.GetString("AppearancePageTrailButtonColorToggle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageTrailButtonWidthToggle {
            get {
                return ResourceManager.GetString("AppearancePageTrailButtonWidthToggle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderReplaySettingsCardTitle {
            get {
                return ResourceManager.GetString("RecorderReplaySettingsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageTrailButtonHeader {
            get {
                return ResourceManager.GetString("AppearancePageTrailButtonHeader", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageTrailButtonColorAccessibleFormat {
            get {
                return ResourceManager.GetString("AppearancePageTrailButtonColorAccessibleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppearancePageTrailButtonWidthAccessibleFormat {
            get {
                return ResourceManager.GetString("AppearancePageTrailButtonWidthAccessibleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GesturesUsedByConflictBadge {
            get {
                return ResourceManager.GetString("GesturesUsedByConflictBadge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsFilterAllOption {
            get {
                return ResourceManager.GetString("PluginsFilterAllOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsFilterHealthyOption {
            get {
                return ResourceManager.GetString("PluginsFilterHealthyOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsFilterAttentionOption {
            get {
                return ResourceManager.GetString("PluginsFilterAttentionOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsFilterDisabledOption {
            get {
                return ResourceManager.GetString("PluginsFilterDisabledOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsSearchAutomationName {
            get {
                return ResourceManager.GetString("PluginsSearchAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsStatusFilterAutomationName {
            get {
                return ResourceManager.GetString("PluginsStatusFilterAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsNoMatches {
            get {
                return ResourceManager.GetString("PluginsNoMatches", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarActionName {
            get {
                return ResourceManager.GetString("AhkVarActionName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarAppGroupName {
            get {
                return ResourceManager.GetString("AhkVarAppGroupName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarTriggerKind {
            get {
                return ResourceManager.GetString("AhkVarTriggerKind", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureButton {
            get {
                return ResourceManager.GetString("AhkVarGestureButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureStartX {
            get {
                return ResourceManager.GetString("AhkVarGestureStartX", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureStartY {
            get {
                return ResourceManager.GetString("AhkVarGestureStartY", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureEndX {
            get {
                return ResourceManager.GetString("AhkVarGestureEndX", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureEndY {
            get {
                return ResourceManager.GetString("AhkVarGestureEndY", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureBoundsLeft {
            get {
                return ResourceManager.GetString("AhkVarGestureBoundsLeft", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureBoundsTop {
            get {
                return ResourceManager.GetString("AhkVarGestureBoundsTop", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureBoundsRight {
            get {
                return ResourceManager.GetString("AhkVarGestureBoundsRight", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureBoundsBottom {
            get {
                return ResourceManager.GetString("AhkVarGestureBoundsBottom", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGestureWindow {
            get {
                return ResourceManager.GetString("AhkVarGestureWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarGesturePoints {
            get {
                return ResourceManager.GetString("AhkVarGesturePoints", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarHotkeyVkCode {
            get {
                return ResourceManager.GetString("AhkVarHotkeyVkCode", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarHotkeyModifiers {
            get {
                return ResourceManager.GetString("AhkVarHotkeyModifiers", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarHotkeyWindow {
            get {
                return ResourceManager.GetString("AhkVarHotkeyWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarTextExpansionPattern {
            get {
                return ResourceManager.GetString("AhkVarTextExpansionPattern", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarTextExpansionWindow {
            get {
                return ResourceManager.GetString("AhkVarTextExpansionWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarMouseButton {
            get {
                return ResourceManager.GetString("AhkVarMouseButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarMouseX {
            get {
                return ResourceManager.GetString("AhkVarMouseX", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarMouseY {
            get {
                return ResourceManager.GetString("AhkVarMouseY", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarMouseWindow {
            get {
                return ResourceManager.GetString("AhkVarMouseWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarWheelHorizontal {
            get {
                return ResourceManager.GetString("AhkVarWheelHorizontal", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarWheelDelta {
            get {
                return ResourceManager.GetString("AhkVarWheelDelta", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarWheelX {
            get {
                return ResourceManager.GetString("AhkVarWheelX", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarWheelY {
            get {
                return ResourceManager.GetString("AhkVarWheelY", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarWheelWindow {
            get {
                return ResourceManager.GetString("AhkVarWheelWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarWheelButton {
            get {
                return ResourceManager.GetString("AhkVarWheelButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarPluginEventSource {
            get {
                return ResourceManager.GetString("AhkVarPluginEventSource", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
