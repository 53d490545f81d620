namespace Input.Observer.UI.Resources {
    public static partial class Strings {
        
        public static string ImportFileTooLargeFormat {
            get {
                return ResourceManager.GetString("ImportFileTooLargeFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportReadErrorFormat {
            get {
                return ResourceManager.GetString("ImportReadErrorFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportProblemEncrypted {
            get {
                return ResourceManager.GetString("ImportProblemEncrypted", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportProblemNotTomlFormat {
            get {
                return ResourceManager.GetString("ImportProblemNotTomlFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportProblemNewerSchemaFormat {
            get {
                return ResourceManager.GetString("ImportProblemNewerSchemaFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportProblemNothingToImport {
            get {
                return ResourceManager.GetString("ImportProblemNothingToImport", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewTitle {
            get {
                return ResourceManager.GetString("ImportPreviewTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewBlockedHeading {
            get {
                return ResourceManager.GetString("ImportPreviewBlockedHeading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewScriptsWarning {
            get {
                return ResourceManager.GetString("ImportPreviewScriptsWarning", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewIgnoredKeysFormat {
            get {
                return ResourceManager.GetString("ImportPreviewIgnoredKeysFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewNewerMinorFormat {
            get {
                return ResourceManager.GetString("ImportPreviewNewerMinorFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewMissingSnippetsFormat {
            get {
                return ResourceManager.GetString("ImportPreviewMissingSnippetsFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewWholeConfigLabel {
            get {
                return ResourceManager.GetString("ImportPreviewWholeConfigLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewMerge {
            get {
                return ResourceManager.GetString("ImportPreviewMerge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewReplace {
            get {
                return ResourceManager.GetString("ImportPreviewReplace", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewReplaceNote {
            get {
                return ResourceManager.GetString("ImportPreviewReplaceNote", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewContainerFormat {
            get {
                return ResourceManager.GetString("ImportPreviewContainerFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewItemsLabel {
            get {
                return ResourceManager.GetString("ImportPreviewItemsLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewOverwriteAll {
            get {
                return ResourceManager.GetString("ImportPreviewOverwriteAll", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewKeepAll {
            get {
                return ResourceManager.GetString("ImportPreviewKeepAll", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewScriptTag {
            get {
                return ResourceManager.GetString("ImportPreviewScriptTag", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewAhkTag {
            get {
                return ResourceManager.GetString("ImportPreviewAhkTag", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewCancel {
            get {
                return ResourceManager.GetString("ImportPreviewCancel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPreviewImportButton {
            get {
                return ResourceManager.GetString("ImportPreviewImportButton", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntityGesture {
            get {
                return ResourceManager.GetString("ImportEntityGesture", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntityProfile {
            get {
                return ResourceManager.GetString("ImportEntityProfile", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntitySnippet {
            get {
                return ResourceManager.GetString("ImportEntitySnippet", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntityAppGroup {
            get {
                return ResourceManager.GetString("ImportEntityAppGroup", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntityAction {
            get {
                return ResourceManager.GetString("ImportEntityAction", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntityExclusionZone {
            get {
                return ResourceManager.GetString("ImportEntityExclusionZone", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntityGlobalEvent {
            get {
                return ResourceManager.GetString("ImportEntityGlobalEvent", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntityGlobalBefore {
            get {
                return ResourceManager.GetString("ImportEntityGlobalBefore", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntityGlobalAfter {
            get {
                return ResourceManager.GetString("ImportEntityGlobalAfter", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportEntitySettings {
            get {
                return ResourceManager.GetString("ImportEntitySettings", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportSectionGeneral {
            get {
                return ResourceManager.GetString("ImportSectionGeneral", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportSectionGestureMatching {
            get {
                return ResourceManager.GetString("ImportSectionGestureMatching", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportSectionTextExpansion {
            get {
                return ResourceManager.GetString("ImportSectionTextExpansion", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportSectionHintWindow {
            get {
                return ResourceManager.GetString("ImportSectionHintWindow", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportSectionGestureTrail {
            get {
                return ResourceManager.GetString("ImportSectionGestureTrail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportSectionDisplayMessage {
            get {
                return ResourceManager.GetString("ImportSectionDisplayMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportUnnamedExclusionZone {
            get {
                return ResourceManager.GetString("ImportUnnamedExclusionZone", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMatchNew {
            get {
                return ResourceManager.GetString("ImportMatchNew", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMatchSameId {
            get {
                return ResourceManager.GetString("ImportMatchSameId", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMatchSameIdRenamedFormat {
            get {
                return ResourceManager.GetString("ImportMatchSameIdRenamedFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMatchSameNameOtherId {
            get {
                return ResourceManager.GetString("ImportMatchSameNameOtherId", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMatchNameTakenFormat {
            get {
                return ResourceManager.GetString("ImportMatchNameTakenFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMatchExistingGroupFormat {
            get {
                return ResourceManager.GetString("ImportMatchExistingGroupFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMatchExistingSlot {
            get {
                return ResourceManager.GetString("ImportMatchExistingSlot", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportDecisionAdd {
            get {
                return ResourceManager.GetString("ImportDecisionAdd", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportDecisionAddAlongside {
            get {
                return ResourceManager.GetString("ImportDecisionAddAlongside", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportDecisionOverwrite {
            get {
                return ResourceManager.GetString("ImportDecisionOverwrite", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportDecisionKeep {
            get {
                return ResourceManager.GetString("ImportDecisionKeep", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportDecisionImportAsCopy {
            get {
                return ResourceManager.GetString("ImportDecisionImportAsCopy", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportUnresolvedGestureFormat {
            get {
                return ResourceManager.GetString("ImportUnresolvedGestureFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportUnresolvedProfileFormat {
            get {
                return ResourceManager.GetString("ImportUnresolvedProfileFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportPlanProblemMultipleGlobalGroups {
            get {
                return ResourceManager.GetString("ImportPlanProblemMultipleGlobalGroups", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportProfileCapFormat {
            get {
                return ResourceManager.GetString("ImportProfileCapFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMergeProblemMultipleGlobalGroups {
            get {
                return ResourceManager.GetString("ImportMergeProblemMultipleGlobalGroups", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMergeProblemDanglingGesture {
            get {
                return ResourceManager.GetString("ImportMergeProblemDanglingGesture", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMergeProblemDanglingProfile {
            get {
                return ResourceManager.GetString("ImportMergeProblemDanglingProfile", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportMergeProblemDuplicateSnippetName {
            get {
                return ResourceManager.GetString("ImportMergeProblemDuplicateSnippetName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportRefusedByChecksHeading {
            get {
                return ResourceManager.GetString("ImportRefusedByChecksHeading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportRefusedByEngineHeading {
            get {
                return ResourceManager.GetString("ImportRefusedByEngineHeading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportRefusalsTruncated {
            get {
                return ResourceManager.GetString("ImportRefusalsTruncated", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportValidatorUnavailableHeading {
            get {
                return ResourceManager.GetString("ImportValidatorUnavailableHeading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportImportedWithNotesFormat {
            get {
                return ResourceManager.GetString("ImportImportedWithNotesFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfigPasswordPromptOpen {
            get {
                return ResourceManager.GetString("ConfigPasswordPromptOpen", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfigPasswordPromptSave {
            get {
                return ResourceManager.GetString("ConfigPasswordPromptSave", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfigPasswordPromptWrong {
            get {
                return ResourceManager.GetString("ConfigPasswordPromptWrong", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogSave {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogSave", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogMessageConnectedFormat {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogMessageConnectedFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SplashTagline {
            get {
                return ResourceManager.GetString("SplashTagline", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SplashStatusConnecting {
            get {
                return ResourceManager.GetString("SplashStatusConnecting", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SplashStatusLoading {
            get {
                return ResourceManager.GetString("SplashStatusLoading", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SplashVersionFormat {
            get {
                return ResourceManager.GetString("SplashVersionFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupUnreachableTitle {
            get {
                return ResourceManager.GetString("StartupUnreachableTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupUnreachableMessage {
            get {
                return ResourceManager.GetString("StartupUnreachableMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupEngineNotRunningTitle {
            get {
                return ResourceManager.GetString("StartupEngineNotRunningTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupEngineNotRunningMessage {
            get {
                return ResourceManager.GetString("StartupEngineNotRunningMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupRetryButton {
            get {
                return ResourceManager.GetString("StartupRetryButton", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupExitButton {
            get {
                return ResourceManager.GetString("StartupExitButton", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupWindowsTooOldTitle {
            get {
                return ResourceManager.GetString("StartupWindowsTooOldTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupWindowsTooOldFormat {
            get {
                return ResourceManager.GetString("StartupWindowsTooOldFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupOpenFailedTitle {
            get {
                return ResourceManager.GetString("StartupOpenFailedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupOpenFailedConfigMissing {
            get {
                return ResourceManager.GetString("StartupOpenFailedConfigMissing", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupOpenFailedUnreadable {
            get {
                return ResourceManager.GetString("StartupOpenFailedUnreadable", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupOpenFailedTooLarge {
            get {
                return ResourceManager.GetString("StartupOpenFailedTooLarge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupOpenFailedBackupFormat {
            get {
                return ResourceManager.GetString("StartupOpenFailedBackupFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StartupOpenFailedOtherFormat {
            get {
                return ResourceManager.GetString("StartupOpenFailedOtherFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SaveFailedTitle {
            get {
                return ResourceManager.GetString("SaveFailedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SaveInvalidFormat {
            get {
                return ResourceManager.GetString("SaveInvalidFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SaveDisconnectedMessage {
            get {
                return ResourceManager.GetString("SaveDisconnectedMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SaveFailedNotLoadedMessage {
            get {
                return ResourceManager.GetString("SaveFailedNotLoadedMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SaveFailedRefusedMessage {
            get {
                return ResourceManager.GetString("SaveFailedRefusedMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SaveFailedWriteMessage {
            get {
                return ResourceManager.GetString("SaveFailedWriteMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SavedNotAppliedTitle {
            get {
                return ResourceManager.GetString("SavedNotAppliedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string SavedNotAppliedMessage {
            get {
                return ResourceManager.GetString("SavedNotAppliedMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfigConflictDialogTitle {
            get {
                return ResourceManager.GetString("ConfigConflictDialogTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfigConflictDialogMessage {
            get {
                return ResourceManager.GetString("ConfigConflictDialogMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfigConflictDialogReload {
            get {
                return ResourceManager.GetString("ConfigConflictDialogReload", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfigConflictDialogOverwrite {
            get {
                return ResourceManager.GetString("ConfigConflictDialogOverwrite", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfigConflictDialogKeepEditing {
            get {
                return ResourceManager.GetString("ConfigConflictDialogKeepEditing", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ReloadFailedMessage {
            get {
                return ResourceManager.GetString("ReloadFailedMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowEngineConnected {
            get {
                return ResourceManager.GetString("ShellWindowEngineConnected", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string NavSectionAutomation {
            get {
                return ResourceManager.GetString("NavSectionAutomation", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string NavSectionEngine {
            get {
                return ResourceManager.GetString("NavSectionEngine", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string NavSectionSetup {
            get {
                return ResourceManager.GetString("NavSectionSetup", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowEngineDisconnected {
            get {
                return ResourceManager.GetString("ShellWindowEngineDisconnected", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string EngineExitTitle {
            get {
                return ResourceManager.GetString("EngineExitTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string EngineExitMessageFormat {
            get {
                return ResourceManager.GetString("EngineExitMessageFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string EngineExitSave {
            get {
                return ResourceManager.GetString("EngineExitSave", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string EngineExitDiscard {
            get {
                return ResourceManager.GetString("EngineExitDiscard", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ProfilesMakeActiveNeedsSave {
            get {
                return ResourceManager.GetString("ProfilesMakeActiveNeedsSave", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ProfilesTrayManage {
            get {
                return ResourceManager.GetString("ProfilesTrayManage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderStartFailedTitle {
            get {
                return ResourceManager.GetString("RecorderStartFailedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderStartAlreadyActive {
            get {
                return ResourceManager.GetString("RecorderStartAlreadyActive", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderEngineNoAnswer {
            get {
                return ResourceManager.GetString("RecorderEngineNoAnswer", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderStopFailedTitle {
            get {
                return ResourceManager.GetString("RecorderStopFailedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderStopNothingRecorded {
            get {
                return ResourceManager.GetString("RecorderStopNothingRecorded", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderStopWriteFailed {
            get {
                return ResourceManager.GetString("RecorderStopWriteFailed", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderRecordingElsewhereHint {
            get {
                return ResourceManager.GetString("RecorderRecordingElsewhereHint", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingStartFailedTitle {
            get {
                return ResourceManager.GetString("TrainingStartFailedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingStartFailedMessage {
            get {
                return ResourceManager.GetString("TrainingStartFailedMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingStopFailedTitle {
            get {
                return ResourceManager.GetString("TrainingStopFailedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingStopFailedMessage {
            get {
                return ResourceManager.GetString("TrainingStopFailedMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string LicensePasswordPromptMessage {
            get {
                return ResourceManager.GetString("LicensePasswordPromptMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string LicensePasswordRefusedMessage {
            get {
                return ResourceManager.GetString("LicensePasswordRefusedMessage", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string LicenseActivationSaveFailedStatus {
            get {
                return ResourceManager.GetString("LicenseActivationSaveFailedStatus", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorAtLineFormat {
            get {
                return ResourceManager.GetString("CompileErrorAtLineFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorExpectedToken {
            get {
                return ResourceManager.GetString("CompileErrorExpectedToken", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorExpectedAssignment {
            get {
                return ResourceManager.GetString("CompileErrorExpectedAssignment", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorUndefinedVariable {
            get {
                return ResourceManager.GetString("CompileErrorUndefinedVariable", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorExpectedExpression {
            get {
                return ResourceManager.GetString("CompileErrorExpectedExpression", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorUnknownFunction {
            get {
                return ResourceManager.GetString("CompileErrorUnknownFunction", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorWrongArgumentCountExact {
            get {
                return ResourceManager.GetString("CompileErrorWrongArgumentCountExact", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorWrongArgumentCountRange {
            get {
                return ResourceManager.GetString("CompileErrorWrongArgumentCountRange", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorUnexpectedCharacter {
            get {
                return ResourceManager.GetString("CompileErrorUnexpectedCharacter", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorPluginUnavailable {
            get {
                return ResourceManager.GetString("CompileErrorPluginUnavailable", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorNumberOutOfRange {
            get {
                return ResourceManager.GetString("CompileErrorNumberOutOfRange", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsTomlSyntax {
            get {
                return ResourceManager.GetString("CompileErrorStepsTomlSyntax", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsNoSteps {
            get {
                return ResourceManager.GetString("CompileErrorStepsNoSteps", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsNotATable {
            get {
                return ResourceManager.GetString("CompileErrorStepsNotATable", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsMissingIdOrOp {
            get {
                return ResourceManager.GetString("CompileErrorStepsMissingIdOrOp", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsDuplicateId {
            get {
                return ResourceManager.GetString("CompileErrorStepsDuplicateId", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsCallMissingFn {
            get {
                return ResourceManager.GetString("CompileErrorStepsCallMissingFn", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsSetMissingLocal {
            get {
                return ResourceManager.GetString("CompileErrorStepsSetMissingLocal", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsSetCallMissingFn {
            get {
                return ResourceManager.GetString("CompileErrorStepsSetCallMissingFn", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsSetNeedsValueOrCall {
            get {
                return ResourceManager.GetString("CompileErrorStepsSetNeedsValueOrCall", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsIfIncomplete {
            get {
                return ResourceManager.GetString("CompileErrorStepsIfIncomplete", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
