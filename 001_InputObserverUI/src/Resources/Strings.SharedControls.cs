namespace Input.Observer.UI.Resources {
    public static partial class Strings {
        
        public static string TriggerCardDuplicateAutomationName {
            get {
                return ResourceManager.GetString("TriggerCardDuplicateAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TriggerCardDeleteAutomationName {
            get {
                return ResourceManager.GetString("TriggerCardDeleteAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StepRowDragHandleAutomationName {
            get {
                return ResourceManager.GetString("StepRowDragHandleAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StepListAutomationName {
            get {
                return ResourceManager.GetString("StepListAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StepListReorderHint {
            get {
                return ResourceManager.GetString("StepListReorderHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StepListAddStep {
            get {
                return ResourceManager.GetString("StepListAddStep", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecipePickerLabel {
            get {
                return ResourceManager.GetString("RecipePickerLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecipePickerAllBuiltinsFormat {
            get {
                return ResourceManager.GetString("RecipePickerAllBuiltinsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecipePickerControlFlow {
            get {
                return ResourceManager.GetString("RecipePickerControlFlow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormRequired {
            get {
                return ResourceManager.GetString("ParameterFormRequired", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormNotBoolean {
            get {
                return ResourceManager.GetString("ParameterFormNotBoolean", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormNotInteger {
            get {
                return ResourceManager.GetString("ParameterFormNotInteger", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormUnknownConstant {
            get {
                return ResourceManager.GetString("ParameterFormUnknownConstant", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormNotNumber {
            get {
                return ResourceManager.GetString("ParameterFormNotNumber", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormNestedCall {
            get {
                return ResourceManager.GetString("ParameterFormNestedCall", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormMoveIntoVariable {
            get {
                return ResourceManager.GetString("ParameterFormMoveIntoVariable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueMenu {
            get {
                return ResourceManager.GetString("ParameterFormValueMenu", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueClear {
            get {
                return ResourceManager.GetString("ParameterFormValueClear", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueMenuTrigger {
            get {
                return ResourceManager.GetString("ParameterFormValueMenuTrigger", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueMenuDesktop {
            get {
                return ResourceManager.GetString("ParameterFormValueMenuDesktop", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueMenuVariables {
            get {
                return ResourceManager.GetString("ParameterFormValueMenuVariables", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueMenuEmpty {
            get {
                return ResourceManager.GetString("ParameterFormValueMenuEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StepSummaryOn {
            get {
                return ResourceManager.GetString("StepSummaryOn", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StepSummaryOff {
            get {
                return ResourceManager.GetString("StepSummaryOff", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormResultVariable {
            get {
                return ResourceManager.GetString("ParameterFormResultVariable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormResultVariableHint {
            get {
                return ResourceManager.GetString("ParameterFormResultVariableHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormVariable {
            get {
                return ResourceManager.GetString("ParameterFormVariable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValue {
            get {
                return ResourceManager.GetString("ParameterFormValue", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueKind {
            get {
                return ResourceManager.GetString("ParameterFormValueKind", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueKindText {
            get {
                return ResourceManager.GetString("ParameterFormValueKindText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueKindInteger {
            get {
                return ResourceManager.GetString("ParameterFormValueKindInteger", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueKindReal {
            get {
                return ResourceManager.GetString("ParameterFormValueKindReal", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueKindBool {
            get {
                return ResourceManager.GetString("ParameterFormValueKindBool", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormValueLooksLikeCall {
            get {
                return ResourceManager.GetString("ParameterFormValueLooksLikeCall", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormVariableNotIdentifier {
            get {
                return ResourceManager.GetString("ParameterFormVariableNotIdentifier", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ParameterFormVariableReserved {
            get {
                return ResourceManager.GetString("ParameterFormVariableReserved", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string StepRowSetVariableName {
            get {
                return ResourceManager.GetString("StepRowSetVariableName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecipePickerSetVariable {
            get {
                return ResourceManager.GetString("RecipePickerSetVariable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListRowDisabledSuffix {
            get {
                return ResourceManager.GetString("ObjectListRowDisabledSuffix", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListRowIssueTooltip {
            get {
                return ResourceManager.GetString("ObjectListRowIssueTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListRowMoreTriggersFormat {
            get {
                return ResourceManager.GetString("ObjectListRowMoreTriggersFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListRowMoreTriggersTooltip {
            get {
                return ResourceManager.GetString("ObjectListRowMoreTriggersTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListPaneFilterPlaceholder {
            get {
                return ResourceManager.GetString("ObjectListPaneFilterPlaceholder", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListPaneFilterAutomationName {
            get {
                return ResourceManager.GetString("ObjectListPaneFilterAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string FilterClearButton {
            get {
                return ResourceManager.GetString("FilterClearButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListPaneNoMatches {
            get {
                return ResourceManager.GetString("ObjectListPaneNoMatches", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListFilteredCountFormat {
            get {
                return ResourceManager.GetString("ObjectListFilteredCountFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListPaneNew {
            get {
                return ResourceManager.GetString("ObjectListPaneNew", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListPaneDuplicateAutomationName {
            get {
                return ResourceManager.GetString("ObjectListPaneDuplicateAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListPaneExpandAll {
            get {
                return ResourceManager.GetString("ObjectListPaneExpandAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ObjectListPaneCollapseAll {
            get {
                return ResourceManager.GetString("ObjectListPaneCollapseAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RowMenuEnable {
            get {
                return ResourceManager.GetString("RowMenuEnable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RowMenuDisable {
            get {
                return ResourceManager.GetString("RowMenuDisable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RowMenuDuplicate {
            get {
                return ResourceManager.GetString("RowMenuDuplicate", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RowMenuDelete {
            get {
                return ResourceManager.GetString("RowMenuDelete", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderMenuCopyScript {
            get {
                return ResourceManager.GetString("RecorderMenuCopyScript", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionListNoCategoryHeader {
            get {
                return ResourceManager.GetString("ActionListNoCategoryHeader", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfirmDeleteTitleFormat {
            get {
                return ResourceManager.GetString("ConfirmDeleteTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfirmDeleteImpactHeading {
            get {
                return ResourceManager.GetString("ConfirmDeleteImpactHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfirmDeleteNoImpact {
            get {
                return ResourceManager.GetString("ConfirmDeleteNoImpact", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfirmDeleteCancel {
            get {
                return ResourceManager.GetString("ConfirmDeleteCancel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConfirmDeleteConfirm {
            get {
                return ResourceManager.GetString("ConfirmDeleteConfirm", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string MessageDialogOk {
            get {
                return ResourceManager.GetString("MessageDialogOk", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string MessageDialogCancel {
            get {
                return ResourceManager.GetString("MessageDialogCancel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConvertToScriptConfirm {
            get {
                return ResourceManager.GetString("ConvertToScriptConfirm", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ConvertToScriptRecordingNote {
            get {
                return ResourceManager.GetString("ConvertToScriptRecordingNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string PluginsRemoveConfirmButton {
            get {
                return ResourceManager.GetString("PluginsRemoveConfirmButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogTitleFormat {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogMessageFormat {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogMessageFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogKeepEditing {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogKeepEditing", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogDiscard {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogDiscard", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogSaveToFile {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogSaveToFile", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesSaveFileDialogTitle {
            get {
                return ResourceManager.GetString("UnsavedChangesSaveFileDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesSaveFileDialogFilter {
            get {
                return ResourceManager.GetString("UnsavedChangesSaveFileDialogFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesExportErrorFormat {
            get {
                return ResourceManager.GetString("UnsavedChangesExportErrorFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableTitle {
            get {
                return ResourceManager.GetString("QualifierTableTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableAddRule {
            get {
                return ResourceManager.GetString("QualifierTableAddRule", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableKindHeader {
            get {
                return ResourceManager.GetString("QualifierTableKindHeader", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableMatchTypeHeader {
            get {
                return ResourceManager.GetString("QualifierTableMatchTypeHeader", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableValueHeader {
            get {
                return ResourceManager.GetString("QualifierTableValueHeader", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableCaseHeader {
            get {
                return ResourceManager.GetString("QualifierTableCaseHeader", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableCaseTooltip {
            get {
                return ResourceManager.GetString("QualifierTableCaseTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableMatchesHeader {
            get {
                return ResourceManager.GetString("QualifierTableMatchesHeader", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierTableRemoveAutomationName {
            get {
                return ResourceManager.GetString("QualifierTableRemoveAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierKindExecutableName {
            get {
                return ResourceManager.GetString("QualifierKindExecutableName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierKindExecutablePath {
            get {
                return ResourceManager.GetString("QualifierKindExecutablePath", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierKindWindowTitle {
            get {
                return ResourceManager.GetString("QualifierKindWindowTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierKindWindowClassName {
            get {
                return ResourceManager.GetString("QualifierKindWindowClassName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchExact {
            get {
                return ResourceManager.GetString("QualifierMatchExact", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchContains {
            get {
                return ResourceManager.GetString("QualifierMatchContains", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchStartsWith {
            get {
                return ResourceManager.GetString("QualifierMatchStartsWith", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchEndsWith {
            get {
                return ResourceManager.GetString("QualifierMatchEndsWith", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchWildcard {
            get {
                return ResourceManager.GetString("QualifierMatchWildcard", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchRegex {
            get {
                return ResourceManager.GetString("QualifierMatchRegex", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchesOpenFormat {
            get {
                return ResourceManager.GetString("QualifierMatchesOpenFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchesNoneOpen {
            get {
                return ResourceManager.GetString("QualifierMatchesNoneOpen", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchesInvalidPattern {
            get {
                return ResourceManager.GetString("QualifierMatchesInvalidPattern", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string QualifierMatchesInvalidPatternTooltip {
            get {
                return ResourceManager.GetString("QualifierMatchesInvalidPatternTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorUndo {
            get {
                return ResourceManager.GetString("ScriptEditorUndo", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorRedo {
            get {
                return ResourceManager.GetString("ScriptEditorRedo", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorCut {
            get {
                return ResourceManager.GetString("ScriptEditorCut", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorCopy {
            get {
                return ResourceManager.GetString("ScriptEditorCopy", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorPaste {
            get {
                return ResourceManager.GetString("ScriptEditorPaste", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorDelete {
            get {
                return ResourceManager.GetString("ScriptEditorDelete", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorSelectAll {
            get {
                return ResourceManager.GetString("ScriptEditorSelectAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorComment {
            get {
                return ResourceManager.GetString("ScriptEditorComment", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorUncomment {
            get {
                return ResourceManager.GetString("ScriptEditorUncomment", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorPageTitle {
            get {
                return ResourceManager.GetString("ActionEditorPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountActionsOne {
            get {
                return ResourceManager.GetString("CountActionsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountActionsFormat {
            get {
                return ResourceManager.GetString("CountActionsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountAppGroupsOne {
            get {
                return ResourceManager.GetString("CountAppGroupsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountAppGroupsFormat {
            get {
                return ResourceManager.GetString("CountAppGroupsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountIgnoreGroupsOne {
            get {
                return ResourceManager.GetString("CountIgnoreGroupsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountIgnoreGroupsFormat {
            get {
                return ResourceManager.GetString("CountIgnoreGroupsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountGroupsOne {
            get {
                return ResourceManager.GetString("CountGroupsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountGroupsFormat {
            get {
                return ResourceManager.GetString("CountGroupsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountReplacementsOne {
            get {
                return ResourceManager.GetString("CountReplacementsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountReplacementsFormat {
            get {
                return ResourceManager.GetString("CountReplacementsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountSnippetsOne {
            get {
                return ResourceManager.GetString("CountSnippetsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountSnippetsFormat {
            get {
                return ResourceManager.GetString("CountSnippetsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountCategoriesOne {
            get {
                return ResourceManager.GetString("CountCategoriesOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountCategoriesFormat {
            get {
                return ResourceManager.GetString("CountCategoriesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountShapesOne {
            get {
                return ResourceManager.GetString("CountShapesOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountShapesFormat {
            get {
                return ResourceManager.GetString("CountShapesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountProfilesOne {
            get {
                return ResourceManager.GetString("CountProfilesOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CountProfilesFormat {
            get {
                return ResourceManager.GetString("CountProfilesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsDeleteImpactActionsOne {
            get {
                return ResourceManager.GetString("AppGroupsDeleteImpactActionsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsConvertImpactActionsOne {
            get {
                return ResourceManager.GetString("AppGroupsConvertImpactActionsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsConvertImpactExclusionZonesOne {
            get {
                return ResourceManager.GetString("AppGroupsConvertImpactExclusionZonesOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ProfilesImpactOthersOne {
            get {
                return ResourceManager.GetString("ProfilesImpactOthersOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ProfilesDeleteImpactOthersOne {
            get {
                return ResourceManager.GetString("ProfilesDeleteImpactOthersOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AboutLicenseStatusTrialOne {
            get {
                return ResourceManager.GetString("AboutLicenseStatusTrialOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string RecorderRecordingSummaryOneFormat {
            get {
                return ResourceManager.GetString("RecorderRecordingSummaryOneFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogMessageOne {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogMessageOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string UnsavedChangesDialogMessageConnectedOne {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogMessageConnectedOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string EngineExitMessageOne {
            get {
                return ResourceManager.GetString("EngineExitMessageOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorPageSubtitleFormat {
            get {
                return ResourceManager.GetString("ActionEditorPageSubtitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorGroupLabel {
            get {
                return ResourceManager.GetString("ActionEditorGroupLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GroupFilterAll {
            get {
                return ResourceManager.GetString("GroupFilterAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GroupFilterSelectGroupPrompt {
            get {
                return ResourceManager.GetString("GroupFilterSelectGroupPrompt", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GroupFilterSelectGroupTitle {
            get {
                return ResourceManager.GetString("GroupFilterSelectGroupTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorListTitle {
            get {
                return ResourceManager.GetString("ActionEditorListTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorNewActionName {
            get {
                return ResourceManager.GetString("ActionEditorNewActionName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorCopyNameFormat {
            get {
                return ResourceManager.GetString("ActionEditorCopyNameFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorNameLabel {
            get {
                return ResourceManager.GetString("ActionEditorNameLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorEnabledLabel {
            get {
                return ResourceManager.GetString("ActionEditorEnabledLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorNoteLabel {
            get {
                return ResourceManager.GetString("ActionEditorNoteLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorNoteDescription {
            get {
                return ResourceManager.GetString("ActionEditorNoteDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorCategoryLabel {
            get {
                return ResourceManager.GetString("ActionEditorCategoryLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorConvertToScriptTitle {
            get {
                return ResourceManager.GetString("ActionEditorConvertToScriptTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ActionEditorConvertToScriptPrompt {
            get {
                return ResourceManager.GetString("ActionEditorConvertToScriptPrompt", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
