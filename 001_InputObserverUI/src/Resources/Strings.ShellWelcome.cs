using System.Globalization;

namespace Input.Observer.UI.Resources {
    /// <summary>
    ///   Provides access to localized strings.
    /// </summary>
    public static partial class Strings {
        
        public static string CompileErrorStepsGotoMissingTarget {
            get {
                return ResourceManager.GetString("CompileErrorStepsGotoMissingTarget", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsUnknownOp {
            get {
                return ResourceManager.GetString("CompileErrorStepsUnknownOp", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsUnknownTarget {
            get {
                return ResourceManager.GetString("CompileErrorStepsUnknownTarget", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsUnsupportedArgType {
            get {
                return ResourceManager.GetString("CompileErrorStepsUnsupportedArgType", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorInvalidProgram {
            get {
                return ResourceManager.GetString("CompileErrorInvalidProgram", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsUnknownConstant {
            get {
                return ResourceManager.GetString("CompileErrorStepsUnknownConstant", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorNestingTooDeep {
            get {
                return ResourceManager.GetString("CompileErrorNestingTooDeep", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorUnclosedComment {
            get {
                return ResourceManager.GetString("CompileErrorUnclosedComment", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorUnknownCode {
            get {
                return ResourceManager.GetString("CompileErrorUnknownCode", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string CompileCheckTooLarge {
            get {
                return ResourceManager.GetString("CompileCheckTooLarge", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string CompileCheckNoAnswer {
            get {
                return ResourceManager.GetString("CompileCheckNoAnswer", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowMoreButton {
            get {
                return ResourceManager.GetString("ShellWindowMoreButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowSaveTooltip {
            get {
                return ResourceManager.GetString("ShellWindowSaveTooltip", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowApplyButton {
            get {
                return ResourceManager.GetString("ShellWindowApplyButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowApplyTooltip {
            get {
                return ResourceManager.GetString("ShellWindowApplyTooltip", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowDiscardButton {
            get {
                return ResourceManager.GetString("ShellWindowDiscardButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowDiscardTooltip {
            get {
                return ResourceManager.GetString("ShellWindowDiscardTooltip", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowAppliedSummary {
            get {
                return ResourceManager.GetString("ShellWindowAppliedSummary", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowUnsavedOne {
            get {
                return ResourceManager.GetString("ShellWindowUnsavedOne", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowUnsavedFormat {
            get {
                return ResourceManager.GetString("ShellWindowUnsavedFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowEngineWarningsOne {
            get {
                return ResourceManager.GetString("ShellWindowEngineWarningsOne", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowEngineWarningsFormat {
            get {
                return ResourceManager.GetString("ShellWindowEngineWarningsFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowEngineWarningsShow {
            get {
                return ResourceManager.GetString("ShellWindowEngineWarningsShow", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowDiscardConfirmTitle {
            get {
                return ResourceManager.GetString("ShellWindowDiscardConfirmTitle", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowDiscardConfirmMessage {
            get {
                return ResourceManager.GetString("ShellWindowDiscardConfirmMessage", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowDiscardAppliedConfirmMessage {
            get {
                return ResourceManager.GetString("ShellWindowDiscardAppliedConfirmMessage", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowDiscardConfirmButton {
            get {
                return ResourceManager.GetString("ShellWindowDiscardConfirmButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowDiscardFailedTitle {
            get {
                return ResourceManager.GetString("ShellWindowDiscardFailedTitle", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowRevertDisconnectedMessage {
            get {
                return ResourceManager.GetString("ShellWindowRevertDisconnectedMessage", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowRevertFailedFormat {
            get {
                return ResourceManager.GetString("ShellWindowRevertFailedFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowRevertNotLoadedMessage {
            get {
                return ResourceManager.GetString("ShellWindowRevertNotLoadedMessage", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowRevertRefusedMessage {
            get {
                return ResourceManager.GetString("ShellWindowRevertRefusedMessage", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowRevertWriteFailedMessage {
            get {
                return ResourceManager.GetString("ShellWindowRevertWriteFailedMessage", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowRevertNotAppliedMessage {
            get {
                return ResourceManager.GetString("ShellWindowRevertNotAppliedMessage", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string UnsavedChangesDialogAppliedNote {
            get {
                return ResourceManager.GetString("UnsavedChangesDialogAppliedNote", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsAllowCallbacksButton {
            get {
                return ResourceManager.GetString("PluginsAllowCallbacksButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsBlockCallbacksButton {
            get {
                return ResourceManager.GetString("PluginsBlockCallbacksButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsCallbacksBlockedTip {
            get {
                return ResourceManager.GetString("PluginsCallbacksBlockedTip", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsCallbacksAllowedTip {
            get {
                return ResourceManager.GetString("PluginsCallbacksAllowedTip", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsAllowCallbacksConfirmTitle {
            get {
                return ResourceManager.GetString("PluginsAllowCallbacksConfirmTitle", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsAllowCallbacksConfirmFormat {
            get {
                return ResourceManager.GetString("PluginsAllowCallbacksConfirmFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsAllowCallbacksConfirmButton {
            get {
                return ResourceManager.GetString("PluginsAllowCallbacksConfirmButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorModePluginUnregisteredFormat {
            get {
                return ResourceManager.GetString("ActionEditorModePluginUnregisteredFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorPluginEngineUnregisteredFormat {
            get {
                return ResourceManager.GetString("ActionEditorPluginEngineUnregisteredFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ActionEditorPluginEngineNote {
            get {
                return ResourceManager.GetString("ActionEditorPluginEngineNote", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceActionFormat {
            get {
                return ResourceManager.GetString("PluginReferenceActionFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceGroupBeforeFormat {
            get {
                return ResourceManager.GetString("PluginReferenceGroupBeforeFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceGroupAfterFormat {
            get {
                return ResourceManager.GetString("PluginReferenceGroupAfterFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceGlobalBefore {
            get {
                return ResourceManager.GetString("PluginReferenceGlobalBefore", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceGlobalAfter {
            get {
                return ResourceManager.GetString("PluginReferenceGlobalAfter", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceGlobalEventFormat {
            get {
                return ResourceManager.GetString("PluginReferenceGlobalEventFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceSnippetFormat {
            get {
                return ResourceManager.GetString("PluginReferenceSnippetFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceEngineFormat {
            get {
                return ResourceManager.GetString("PluginReferenceEngineFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceBuiltinFormat {
            get {
                return ResourceManager.GetString("PluginReferenceBuiltinFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginReferenceMoreFormat {
            get {
                return ResourceManager.GetString("PluginReferenceMoreFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SavePluginNotesTitle {
            get {
                return ResourceManager.GetString("SavePluginNotesTitle", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SavePluginNotesFormat {
            get {
                return ResourceManager.GetString("SavePluginNotesFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string CompileErrorStepsConditionForm {
            get {
                return ResourceManager.GetString("CompileErrorStepsConditionForm", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsCompareOperator {
            get {
                return ResourceManager.GetString("CompileErrorStepsCompareOperator", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsRepeatForm {
            get {
                return ResourceManager.GetString("CompileErrorStepsRepeatForm", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsBlockNoOpener {
            get {
                return ResourceManager.GetString("CompileErrorStepsBlockNoOpener", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsBlockUnclosed {
            get {
                return ResourceManager.GetString("CompileErrorStepsBlockUnclosed", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string CompileErrorStepsElseDuplicate {
            get {
                return ResourceManager.GetString("CompileErrorStepsElseDuplicate", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string BuiltinBrowserSearchPlaceholder {
            get {
                return ResourceManager.GetString("BuiltinBrowserSearchPlaceholder", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string BuiltinBrowserListAutomationName {
            get {
                return ResourceManager.GetString("BuiltinBrowserListAutomationName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string BuiltinBrowserOtherArea {
            get {
                return ResourceManager.GetString("BuiltinBrowserOtherArea", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string BuiltinBrowserCountFormat {
            get {
                return ResourceManager.GetString("BuiltinBrowserCountFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string BuiltinBrowserAddStep {
            get {
                return ResourceManager.GetString("BuiltinBrowserAddStep", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string BuiltinBrowserUseBuiltin {
            get {
                return ResourceManager.GetString("BuiltinBrowserUseBuiltin", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecipePickerControlIf {
            get {
                return ResourceManager.GetString("RecipePickerControlIf", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecipePickerControlIfElse {
            get {
                return ResourceManager.GetString("RecipePickerControlIfElse", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecipePickerControlRepeatTimes {
            get {
                return ResourceManager.GetString("RecipePickerControlRepeatTimes", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecipePickerControlRepeatWhile {
            get {
                return ResourceManager.GetString("RecipePickerControlRepeatWhile", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecipePickerControlRepeatUntil {
            get {
                return ResourceManager.GetString("RecipePickerControlRepeatUntil", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecipePickerControlExitRepeat {
            get {
                return ResourceManager.GetString("RecipePickerControlExitRepeat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecipePickerControlStop {
            get {
                return ResourceManager.GetString("RecipePickerControlStop", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowIfName {
            get {
                return ResourceManager.GetString("StepRowIfName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowElseName {
            get {
                return ResourceManager.GetString("StepRowElseName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowEndIfName {
            get {
                return ResourceManager.GetString("StepRowEndIfName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowRepeatTimesName {
            get {
                return ResourceManager.GetString("StepRowRepeatTimesName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowRepeatWhileName {
            get {
                return ResourceManager.GetString("StepRowRepeatWhileName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowRepeatUntilName {
            get {
                return ResourceManager.GetString("StepRowRepeatUntilName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowEndRepeatName {
            get {
                return ResourceManager.GetString("StepRowEndRepeatName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowExitRepeatName {
            get {
                return ResourceManager.GetString("StepRowExitRepeatName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowStopName {
            get {
                return ResourceManager.GetString("StepRowStopName", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StepRowExitRepeatOutsideWarning {
            get {
                return ResourceManager.GetString("StepRowExitRepeatOutsideWarning", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormConditionKind {
            get {
                return ResourceManager.GetString("ParameterFormConditionKind", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormConditionCompare {
            get {
                return ResourceManager.GetString("ParameterFormConditionCompare", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormConditionCall {
            get {
                return ResourceManager.GetString("ParameterFormConditionCall", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormConditionValue {
            get {
                return ResourceManager.GetString("ParameterFormConditionValue", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormConditionNegate {
            get {
                return ResourceManager.GetString("ParameterFormConditionNegate", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormConditionValueField {
            get {
                return ResourceManager.GetString("ParameterFormConditionValueField", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormConditionBuiltin {
            get {
                return ResourceManager.GetString("ParameterFormConditionBuiltin", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormChooseBuiltin {
            get {
                return ResourceManager.GetString("ParameterFormChooseBuiltin", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormChooseBuiltinRequired {
            get {
                return ResourceManager.GetString("ParameterFormChooseBuiltinRequired", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareLeft {
            get {
                return ResourceManager.GetString("ParameterFormCompareLeft", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareOperator {
            get {
                return ResourceManager.GetString("ParameterFormCompareOperator", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareRight {
            get {
                return ResourceManager.GetString("ParameterFormCompareRight", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareEqual {
            get {
                return ResourceManager.GetString("ParameterFormCompareEqual", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareNotEqual {
            get {
                return ResourceManager.GetString("ParameterFormCompareNotEqual", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareLess {
            get {
                return ResourceManager.GetString("ParameterFormCompareLess", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareLessOrEqual {
            get {
                return ResourceManager.GetString("ParameterFormCompareLessOrEqual", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareGreater {
            get {
                return ResourceManager.GetString("ParameterFormCompareGreater", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormCompareGreaterOrEqual {
            get {
                return ResourceManager.GetString("ParameterFormCompareGreaterOrEqual", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormRepeatKind {
            get {
                return ResourceManager.GetString("ParameterFormRepeatKind", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormRepeatTimes {
            get {
                return ResourceManager.GetString("ParameterFormRepeatTimes", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormRepeatWhile {
            get {
                return ResourceManager.GetString("ParameterFormRepeatWhile", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormRepeatUntil {
            get {
                return ResourceManager.GetString("ParameterFormRepeatUntil", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ParameterFormRepeatCount {
            get {
                return ResourceManager.GetString("ParameterFormRepeatCount", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeDialogTitle {
            get {
                return ResourceManager.GetString("WelcomeDialogTitle", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeDialogIntro {
            get {
                return ResourceManager.GetString("WelcomeDialogIntro", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeGestureHeading {
            get {
                return ResourceManager.GetString("WelcomeGestureHeading", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeGestureBody {
            get {
                return ResourceManager.GetString("WelcomeGestureBody", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeTrayHeading {
            get {
                return ResourceManager.GetString("WelcomeTrayHeading", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeTrayBody {
            get {
                return ResourceManager.GetString("WelcomeTrayBody", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStopAllHeading {
            get {
                return ResourceManager.GetString("WelcomeStopAllHeading", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStopAllBodyFormat {
            get {
                return ResourceManager.GetString("WelcomeStopAllBodyFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStopAllDisabledBody {
            get {
                return ResourceManager.GetString("WelcomeStopAllDisabledBody", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeSafeModeHeading {
            get {
                return ResourceManager.GetString("WelcomeSafeModeHeading", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeSafeModeBody {
            get {
                return ResourceManager.GetString("WelcomeSafeModeBody", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeCloseButton {
            get {
                return ResourceManager.GetString("WelcomeCloseButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeNextButton {
            get {
                return ResourceManager.GetString("WelcomeNextButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeBackButton {
            get {
                return ResourceManager.GetString("WelcomeBackButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStarterHeading {
            get {
                return ResourceManager.GetString("WelcomeStarterHeading", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStarterIntro {
            get {
                return ResourceManager.GetString("WelcomeStarterIntro", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStarterKeep {
            get {
                return ResourceManager.GetString("WelcomeStarterKeep", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStarterAppsLabel {
            get {
                return ResourceManager.GetString("WelcomeStarterAppsLabel", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStarterScratch {
            get {
                return ResourceManager.GetString("WelcomeStarterScratch", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WelcomeStarterScratchBody {
            get {
                return ResourceManager.GetString("WelcomeStarterScratchBody", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutWelcomeLabel {
            get {
                return ResourceManager.GetString("AboutWelcomeLabel", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutWelcomeButton {
            get {
                return ResourceManager.GetString("AboutWelcomeButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowNewButton {
            get {
                return ResourceManager.GetString("ShellWindowNewButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ShellWindowNewButtonTooltip {
            get {
                return ResourceManager.GetString("ShellWindowNewButtonTooltip", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string NavRailCollapseButton {
            get {
                return ResourceManager.GetString("NavRailCollapseButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string NavRailExpandButton {
            get {
                return ResourceManager.GetString("NavRailExpandButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string NavRailItemCountTooltipFormat {
            get {
                return ResourceManager.GetString("NavRailItemCountTooltipFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardDialogTitle {
            get {
                return ResourceManager.GetString("WizardDialogTitle", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardStepFormat {
            get {
                return ResourceManager.GetString("WizardStepFormat", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardBackButton {
            get {
                return ResourceManager.GetString("WizardBackButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardNextButton {
            get {
                return ResourceManager.GetString("WizardNextButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardCancelButton {
            get {
                return ResourceManager.GetString("WizardCancelButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardCreateAndSaveButton {
            get {
                return ResourceManager.GetString("WizardCreateAndSaveButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardCreateButton {
            get {
                return ResourceManager.GetString("WizardCreateButton", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardKindHeading {
            get {
                return ResourceManager.GetString("WizardKindHeading", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardKindGestureTitle {
            get {
                return ResourceManager.GetString("WizardKindGestureTitle", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardKindGestureBody {
            get {
                return ResourceManager.GetString("WizardKindGestureBody", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardKindHotkeyTitle {
            get {
                return ResourceManager.GetString("WizardKindHotkeyTitle", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string WizardKindHotkeyBody {
            get {
                return ResourceManager.GetString("WizardKindHotkeyBody", CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
