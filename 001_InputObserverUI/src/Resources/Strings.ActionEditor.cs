namespace Input.Observer.UI.Resources {
    public static partial class Strings {
        
        public static string ObjectListRowDeleteAutomationName {
            get {
                return ResourceManager.GetString("ObjectListRowDeleteAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorNoSelection {
            get {
                return ResourceManager.GetString("ActionEditorNoSelection", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTriggersHeading {
            get {
                return ResourceManager.GetString("ActionEditorTriggersHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTriggersPrecedenceNote {
            get {
                return ResourceManager.GetString("ActionEditorTriggersPrecedenceNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorMoreDrawButtonsNote {
            get {
                return ResourceManager.GetString("ActionEditorMoreDrawButtonsNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorOpenGeneralPageLink {
            get {
                return ResourceManager.GetString("ActionEditorOpenGeneralPageLink", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorAddGestureTrigger {
            get {
                return ResourceManager.GetString("ActionEditorAddGestureTrigger", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorAddHotkeyTrigger {
            get {
                return ResourceManager.GetString("ActionEditorAddHotkeyTrigger", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorAddExpansionTrigger {
            get {
                return ResourceManager.GetString("ActionEditorAddExpansionTrigger", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorNoTriggers {
            get {
                return ResourceManager.GetString("ActionEditorNoTriggers", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureLabel {
            get {
                return ResourceManager.GetString("ActionEditorGestureLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorButtonLabel {
            get {
                return ResourceManager.GetString("ActionEditorButtonLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorButtonAnyOption {
            get {
                return ResourceManager.GetString("ActionEditorButtonAnyOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModifiersLabel {
            get {
                return ResourceManager.GetString("ActionEditorModifiersLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTimingLabel {
            get {
                return ResourceManager.GetString("ActionEditorTimingLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTimingBeforeOption {
            get {
                return ResourceManager.GetString("ActionEditorTimingBeforeOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTimingAfterOption {
            get {
                return ResourceManager.GetString("ActionEditorTimingAfterOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTimingEitherOption {
            get {
                return ResourceManager.GetString("ActionEditorTimingEitherOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorRegionsLabel {
            get {
                return ResourceManager.GetString("ActionEditorRegionsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorRegionsNote {
            get {
                return ResourceManager.GetString("ActionEditorRegionsNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorHotkeyLabel {
            get {
                return ResourceManager.GetString("ActionEditorHotkeyLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorRegisteredLabel {
            get {
                return ResourceManager.GetString("ActionEditorRegisteredLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorRegisteredDescription {
            get {
                return ResourceManager.GetString("ActionEditorRegisteredDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModeRegisteredOption {
            get {
                return ResourceManager.GetString("ActionEditorModeRegisteredOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModeUnregisteredOption {
            get {
                return ResourceManager.GetString("ActionEditorModeUnregisteredOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorConsumeLabel {
            get {
                return ResourceManager.GetString("ActionEditorConsumeLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorConsumeDescription {
            get {
                return ResourceManager.GetString("ActionEditorConsumeDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModifierHandlingLabel {
            get {
                return ResourceManager.GetString("ActionEditorModifierHandlingLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModifierHandlingDescription {
            get {
                return ResourceManager.GetString("ActionEditorModifierHandlingDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureModifierHandlingDescription {
            get {
                return ResourceManager.GetString("ActionEditorGestureModifierHandlingDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModifierHandlingReleaseOption {
            get {
                return ResourceManager.GetString("ActionEditorModifierHandlingReleaseOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModifierHandlingLeaveOption {
            get {
                return ResourceManager.GetString("ActionEditorModifierHandlingLeaveOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorPatternLabel {
            get {
                return ResourceManager.GetString("ActionEditorPatternLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorPatternDescription {
            get {
                return ResourceManager.GetString("ActionEditorPatternDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorDescNoGesture {
            get {
                return ResourceManager.GetString("ActionEditorDescNoGesture", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorDescNoHotkey {
            get {
                return ResourceManager.GetString("ActionEditorDescNoHotkey", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorDescNoPattern {
            get {
                return ResourceManager.GetString("ActionEditorDescNoPattern", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorDescSeparator {
            get {
                return ResourceManager.GetString("ActionEditorDescSeparator", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTagTimingFormat {
            get {
                return ResourceManager.GetString("ActionEditorTagTimingFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTagRegionCellsFormat {
            get {
                return ResourceManager.GetString("ActionEditorTagRegionCellsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTagSwallowsKey {
            get {
                return ResourceManager.GetString("ActionEditorTagSwallowsKey", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTagModifiersHeld {
            get {
                return ResourceManager.GetString("ActionEditorTagModifiersHeld", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorExecutionModeLabel {
            get {
                return ResourceManager.GetString("ActionEditorExecutionModeLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModeStepsOption {
            get {
                return ResourceManager.GetString("ActionEditorModeStepsOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModeScriptOption {
            get {
                return ResourceManager.GetString("ActionEditorModeScriptOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorModeAhkOption {
            get {
                return ResourceManager.GetString("ActionEditorModeAhkOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorExecutionModeDescription {
            get {
                return ResourceManager.GetString("ActionEditorExecutionModeDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorAhkDisabledNotice {
            get {
                return ResourceManager.GetString("ActionEditorAhkDisabledNotice", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorAhkWaitLabel {
            get {
                return ResourceManager.GetString("ActionEditorAhkWaitLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorAhkWaitDescription {
            get {
                return ResourceManager.GetString("ActionEditorAhkWaitDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorEmptyModeNoticeFormat {
            get {
                return ResourceManager.GetString("ActionEditorEmptyModeNoticeFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorEmptyModeSwitchFormat {
            get {
                return ResourceManager.GetString("ActionEditorEmptyModeSwitchFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorStepsEmpty {
            get {
                return ResourceManager.GetString("ActionEditorStepsEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StepsNotRowsFormat {
            get {
                return ResourceManager.GetString("StepsNotRowsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorStepsRemove {
            get {
                return ResourceManager.GetString("ActionEditorStepsRemove", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorStepsWriteErrorFormat {
            get {
                return ResourceManager.GetString("ActionEditorStepsWriteErrorFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorCodeHeading {
            get {
                return ResourceManager.GetString("ActionEditorCodeHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueGestureTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueGestureTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueGestureWinsDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueGestureWinsDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueGestureLosesDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueGestureLosesDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueHotkeyTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueHotkeyDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeySameScopeTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeySameScopeTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyWinsDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyWinsDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyLosesDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyLosesDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyNoKeyTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyNoKeyTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyNoKeyDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyNoKeyDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyStopAllTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyStopAllTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyStopAllDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyStopAllDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyDrawKeyTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyDrawKeyTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyDrawKeyDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyDrawKeyDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyMacroStopTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyMacroStopTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueHotkeyMacroStopDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueHotkeyMacroStopDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueExpansionTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueExpansionWinsDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionWinsDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueExpansionLosesDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionLosesDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueExpansionNeverTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionNeverTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueExpansionEmptyDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionEmptyDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueExpansionSpaceDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionSpaceDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueExpansionControlDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionControlDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueExpansionPunctuationDetailFormat {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionPunctuationDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueExpansionOffTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionOffTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorIssueExpansionOffDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueExpansionOffDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueNoCellsTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueNoCellsTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueCellOutsideDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueCellOutsideDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueNoExamplesTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueNoExamplesTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueNoExamplesDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueNoExamplesDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueNoCellsDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueNoCellsDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueUnknownGestureTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueUnknownGestureTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueUnknownGestureDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueUnknownGestureDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorProfilesHeading {
            get {
                return ResourceManager.GetString("ActionEditorProfilesHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorProfilesDescription {
            get {
                return ResourceManager.GetString("ActionEditorProfilesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorDeleteImpactTriggersFormat {
            get {
                return ResourceManager.GetString("ActionEditorDeleteImpactTriggersFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorDeleteImpactStepsFormat {
            get {
                return ResourceManager.GetString("ActionEditorDeleteImpactStepsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorTransferButton {
            get {
                return ResourceManager.GetString("ActionEditorTransferButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorMoveToGroupMenu {
            get {
                return ResourceManager.GetString("ActionEditorMoveToGroupMenu", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorCopyToGroupMenu {
            get {
                return ResourceManager.GetString("ActionEditorCopyToGroupMenu", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorClearRegionCellsTitle {
            get {
                return ResourceManager.GetString("ActionEditorClearRegionCellsTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorClearRegionCellsPromptFormat {
            get {
                return ResourceManager.GetString("ActionEditorClearRegionCellsPromptFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorClearRegionCellsConfirm {
            get {
                return ResourceManager.GetString("ActionEditorClearRegionCellsConfirm", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorHiddenExampleTiming {
            get {
                return ResourceManager.GetString("ActionEditorHiddenExampleTiming", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorHiddenExampleRegions {
            get {
                return ResourceManager.GetString("ActionEditorHiddenExampleRegions", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorHiddenExampleMode {
            get {
                return ResourceManager.GetString("ActionEditorHiddenExampleMode", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorHiddenExampleConsume {
            get {
                return ResourceManager.GetString("ActionEditorHiddenExampleConsume", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorHiddenExampleModifiers {
            get {
                return ResourceManager.GetString("ActionEditorHiddenExampleModifiers", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorHiddenExampleProfiles {
            get {
                return ResourceManager.GetString("ActionEditorHiddenExampleProfiles", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorHiddenExampleCode {
            get {
                return ResourceManager.GetString("ActionEditorHiddenExampleCode", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorDisallowedIgnoredKeyReason {
            get {
                return ResourceManager.GetString("ActionEditorDisallowedIgnoredKeyReason", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorDisallowedDrawButtonReason {
            get {
                return ResourceManager.GetString("ActionEditorDisallowedDrawButtonReason", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooseHint {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooseHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooserTitle {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooserTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooserSearchPlaceholder {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooserSearchPlaceholder", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooserSearchAutomationName {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooserSearchAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooserNoMatches {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooserNoMatches", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooserNewTile {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooserNewTile", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooserNewButton {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooserNewButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooserCreateSave {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooserCreateSave", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGestureChooserCancel {
            get {
                return ResourceManager.GetString("ActionEditorGestureChooserCancel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueButtonTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueButtonTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueButtonDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueButtonDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueCombinationOnlyTitle {
            get {
                return ResourceManager.GetString("ActionEditorIssueCombinationOnlyTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorIssueCombinationOnlyDetail {
            get {
                return ResourceManager.GetString("ActionEditorIssueCombinationOnlyDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionPageTitle {
            get {
                return ResourceManager.GetString("TextExpansionPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionPageSubtitleFormat {
            get {
                return ResourceManager.GetString("TextExpansionPageSubtitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionListTitle {
            get {
                return ResourceManager.GetString("TextExpansionListTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionNewItemName {
            get {
                return ResourceManager.GetString("TextExpansionNewItemName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionNoSelection {
            get {
                return ResourceManager.GetString("TextExpansionNoSelection", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionOffNoticeDetail {
            get {
                return ResourceManager.GetString("TextExpansionOffNoticeDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTriggerHeading {
            get {
                return ResourceManager.GetString("TextExpansionTriggerHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionWhatItDoesHeading {
            get {
                return ResourceManager.GetString("TextExpansionWhatItDoesHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTypeText {
            get {
                return ResourceManager.GetString("TextExpansionTypeText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTypeTextClipboard {
            get {
                return ResourceManager.GetString("TextExpansionTypeTextClipboard", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTypeRtf {
            get {
                return ResourceManager.GetString("TextExpansionTypeRtf", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTypeHtml {
            get {
                return ResourceManager.GetString("TextExpansionTypeHtml", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTypeTextNote {
            get {
                return ResourceManager.GetString("TextExpansionTypeTextNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTypeTextClipboardNote {
            get {
                return ResourceManager.GetString("TextExpansionTypeTextClipboardNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTypeRtfNote {
            get {
                return ResourceManager.GetString("TextExpansionTypeRtfNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTypeHtmlNote {
            get {
                return ResourceManager.GetString("TextExpansionTypeHtmlNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TextExpansionTextLabel {
            get {
                return ResourceManager.GetString("TextExpansionTextLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
