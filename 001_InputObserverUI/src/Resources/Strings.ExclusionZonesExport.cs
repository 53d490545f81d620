#pragma warning disable 1591

namespace Input.Observer.UI.Resources {
    
    
    public static partial class Strings {
        
        public static string AhkVarPluginEventName {
            get {
                return ResourceManager.GetString("AhkVarPluginEventName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarPluginEventWindow {
            get {
                return ResourceManager.GetString("AhkVarPluginEventWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AhkVarPluginEventValues {
            get {
                return ResourceManager.GetString("AhkVarPluginEventValues", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExpandableSectionExpand {
            get {
                return ResourceManager.GetString("ExpandableSectionExpand", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExpandableSectionCollapse {
            get {
                return ResourceManager.GetString("ExpandableSectionCollapse", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFind {
            get {
                return ResourceManager.GetString("ScriptEditorFind", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorReplace {
            get {
                return ResourceManager.GetString("ScriptEditorReplace", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorInsertHotkey {
            get {
                return ResourceManager.GetString("ScriptEditorInsertHotkey", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorCallTipParameterFormat {
            get {
                return ResourceManager.GetString("ScriptEditorCallTipParameterFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorCallTipReturnsFormat {
            get {
                return ResourceManager.GetString("ScriptEditorCallTipReturnsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorShowCallTips {
            get {
                return ResourceManager.GetString("ScriptEditorShowCallTips", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorShowCallTipsTip {
            get {
                return ResourceManager.GetString("ScriptEditorShowCallTipsTip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindPlaceholder {
            get {
                return ResourceManager.GetString("ScriptEditorFindPlaceholder", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorReplacePlaceholder {
            get {
                return ResourceManager.GetString("ScriptEditorReplacePlaceholder", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindMatchCase {
            get {
                return ResourceManager.GetString("ScriptEditorFindMatchCase", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindWholeWord {
            get {
                return ResourceManager.GetString("ScriptEditorFindWholeWord", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindPrevious {
            get {
                return ResourceManager.GetString("ScriptEditorFindPrevious", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindNext {
            get {
                return ResourceManager.GetString("ScriptEditorFindNext", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindClose {
            get {
                return ResourceManager.GetString("ScriptEditorFindClose", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorReplaceOne {
            get {
                return ResourceManager.GetString("ScriptEditorReplaceOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorReplaceAll {
            get {
                return ResourceManager.GetString("ScriptEditorReplaceAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindNoMatches {
            get {
                return ResourceManager.GetString("ScriptEditorFindNoMatches", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindPositionFormat {
            get {
                return ResourceManager.GetString("ScriptEditorFindPositionFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorFindReplacedFormat {
            get {
                return ResourceManager.GetString("ScriptEditorFindReplacedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorVariablesHeaderFormat {
            get {
                return ResourceManager.GetString("ScriptEditorVariablesHeaderFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ScriptEditorVariableInsertTip {
            get {
                return ResourceManager.GetString("ScriptEditorVariableInsertTip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string InsertHotkeyDialogTitle {
            get {
                return ResourceManager.GetString("InsertHotkeyDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string InsertHotkeyDialogDetail {
            get {
                return ResourceManager.GetString("InsertHotkeyDialogDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string InsertHotkeyDialogCancel {
            get {
                return ResourceManager.GetString("InsertHotkeyDialogCancel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string InsertHotkeyDialogInsert {
            get {
                return ResourceManager.GetString("InsertHotkeyDialogInsert", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GesturesTrainButton {
            get {
                return ResourceManager.GetString("GesturesTrainButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string GesturesTrainTooltip {
            get {
                return ResourceManager.GetString("GesturesTrainTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingWindowTitle {
            get {
                return ResourceManager.GetString("TrainingWindowTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingActiveBanner {
            get {
                return ResourceManager.GetString("TrainingActiveBanner", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingDrawHintWindow {
            get {
                return ResourceManager.GetString("TrainingDrawHintWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingDrawHintScreen {
            get {
                return ResourceManager.GetString("TrainingDrawHintScreen", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingDrawAutomationName {
            get {
                return ResourceManager.GetString("TrainingDrawAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingMatchesHeading {
            get {
                return ResourceManager.GetString("TrainingMatchesHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingWaiting {
            get {
                return ResourceManager.GetString("TrainingWaiting", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingMatchBadge {
            get {
                return ResourceManager.GetString("TrainingMatchBadge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingSuggestVariantFormat {
            get {
                return ResourceManager.GetString("TrainingSuggestVariantFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingSuggestNewFormat {
            get {
                return ResourceManager.GetString("TrainingSuggestNewFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingSuggestEmptyLibrary {
            get {
                return ResourceManager.GetString("TrainingSuggestEmptyLibrary", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingSaveVariantFormat {
            get {
                return ResourceManager.GetString("TrainingSaveVariantFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingNewNameLabel {
            get {
                return ResourceManager.GetString("TrainingNewNameLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingSaveNew {
            get {
                return ResourceManager.GetString("TrainingSaveNew", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingDiscard {
            get {
                return ResourceManager.GetString("TrainingDiscard", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string TrainingClose {
            get {
                return ResourceManager.GetString("TrainingClose", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesPageTitle {
            get {
                return ResourceManager.GetString("ExclusionZonesPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesPageSubtitle {
            get {
                return ResourceManager.GetString("ExclusionZonesPageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesCardTitle {
            get {
                return ResourceManager.GetString("ExclusionZonesCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIntro {
            get {
                return ResourceManager.GetString("ExclusionZonesIntro", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesGroupsNoteFormat {
            get {
                return ResourceManager.GetString("ExclusionZonesGroupsNoteFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesNewZone {
            get {
                return ResourceManager.GetString("ExclusionZonesNewZone", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesDuplicate {
            get {
                return ResourceManager.GetString("ExclusionZonesDuplicate", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesDelete {
            get {
                return ResourceManager.GetString("ExclusionZonesDelete", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesRefreshPicture {
            get {
                return ResourceManager.GetString("ExclusionZonesRefreshPicture", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesRefreshPictureTooltip {
            get {
                return ResourceManager.GetString("ExclusionZonesRefreshPictureTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesShowOnScreen {
            get {
                return ResourceManager.GetString("ExclusionZonesShowOnScreen", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesHideOnScreen {
            get {
                return ResourceManager.GetString("ExclusionZonesHideOnScreen", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesShowOnScreenTooltip {
            get {
                return ResourceManager.GetString("ExclusionZonesShowOnScreenTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesOverlayDone {
            get {
                return ResourceManager.GetString("ExclusionZonesOverlayDone", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesPreviewName {
            get {
                return ResourceManager.GetString("ExclusionZonesPreviewName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesPreviewHint {
            get {
                return ResourceManager.GetString("ExclusionZonesPreviewHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesListHeading {
            get {
                return ResourceManager.GetString("ExclusionZonesListHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesEmpty {
            get {
                return ResourceManager.GetString("ExclusionZonesEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesNewZoneNameFormat {
            get {
                return ResourceManager.GetString("ExclusionZonesNewZoneNameFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesRowFormat {
            get {
                return ResourceManager.GetString("ExclusionZonesRowFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesZoneHeading {
            get {
                return ResourceManager.GetString("ExclusionZonesZoneHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesNameLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesNameLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesActiveLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesActiveLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesPositionHeading {
            get {
                return ResourceManager.GetString("ExclusionZonesPositionHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesLeftLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesLeftLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesTopLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesTopLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesWidthLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesWidthLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesHeightLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesHeightLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesPixelsNote {
            get {
                return ResourceManager.GetString("ExclusionZonesPixelsNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesMonitorNoteFormat {
            get {
                return ResourceManager.GetString("ExclusionZonesMonitorNoteFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesInputHeading {
            get {
                return ResourceManager.GetString("ExclusionZonesInputHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesButtonsLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesButtonsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesButtonsNote {
            get {
                return ResourceManager.GetString("ExclusionZonesButtonsNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesVerticalWheelLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesVerticalWheelLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesHorizontalWheelLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesHorizontalWheelLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesWheelNote {
            get {
                return ResourceManager.GetString("ExclusionZonesWheelNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesAnchorHeading {
            get {
                return ResourceManager.GetString("ExclusionZonesAnchorHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesAnchorFixed {
            get {
                return ResourceManager.GetString("ExclusionZonesAnchorFixed", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesAnchorScreen {
            get {
                return ResourceManager.GetString("ExclusionZonesAnchorScreen", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesAnchorWindow {
            get {
                return ResourceManager.GetString("ExclusionZonesAnchorWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesAnchorFixedDescription {
            get {
                return ResourceManager.GetString("ExclusionZonesAnchorFixedDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesAnchorScreenDescription {
            get {
                return ResourceManager.GetString("ExclusionZonesAnchorScreenDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesAnchorWindowDescription {
            get {
                return ResourceManager.GetString("ExclusionZonesAnchorWindowDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesLeftEdgeLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesLeftEdgeLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesTopEdgeLabel {
            get {
                return ResourceManager.GetString("ExclusionZonesTopEdgeLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesEdgeScale {
            get {
                return ResourceManager.GetString("ExclusionZonesEdgeScale", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesEdgeFixedDistance {
            get {
                return ResourceManager.GetString("ExclusionZonesEdgeFixedDistance", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesEdgeFixedSize {
            get {
                return ResourceManager.GetString("ExclusionZonesEdgeFixedSize", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesEdgeFixedMargin {
            get {
                return ResourceManager.GetString("ExclusionZonesEdgeFixedMargin", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesEdgeModesNote {
            get {
                return ResourceManager.GetString("ExclusionZonesEdgeModesNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesHiddenExampleAnchor {
            get {
                return ResourceManager.GetString("ExclusionZonesHiddenExampleAnchor", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIssueExcludesNothingTitle {
            get {
                return ResourceManager.GetString("ExclusionZonesIssueExcludesNothingTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIssueExcludesNothingDetail {
            get {
                return ResourceManager.GetString("ExclusionZonesIssueExcludesNothingDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIssueNoDrawButtonTitle {
            get {
                return ResourceManager.GetString("ExclusionZonesIssueNoDrawButtonTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIssueNoDrawButtonDetail {
            get {
                return ResourceManager.GetString("ExclusionZonesIssueNoDrawButtonDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIssueNotOnMonitorTitle {
            get {
                return ResourceManager.GetString("ExclusionZonesIssueNotOnMonitorTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIssueNotOnMonitorDetail {
            get {
                return ResourceManager.GetString("ExclusionZonesIssueNotOnMonitorDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIssueNoAreaTitle {
            get {
                return ResourceManager.GetString("ExclusionZonesIssueNoAreaTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExclusionZonesIssueNoAreaDetail {
            get {
                return ResourceManager.GetString("ExclusionZonesIssueNoAreaDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsExclusionZonesHeading {
            get {
                return ResourceManager.GetString("AppGroupsExclusionZonesHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsTabGeneral {
            get {
                return ResourceManager.GetString("AppGroupsTabGeneral", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsTabWindows {
            get {
                return ResourceManager.GetString("AppGroupsTabWindows", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsTabProfilesAndTimeout {
            get {
                return ResourceManager.GetString("AppGroupsTabProfilesAndTimeout", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsTabsAutomationName {
            get {
                return ResourceManager.GetString("AppGroupsTabsAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsExclusionZonesDescription {
            get {
                return ResourceManager.GetString("AppGroupsExclusionZonesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsExclusionZonesGlobalNote {
            get {
                return ResourceManager.GetString("AppGroupsExclusionZonesGlobalNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsConvertImpactExclusionZonesFormat {
            get {
                return ResourceManager.GetString("AppGroupsConvertImpactExclusionZonesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AppGroupsHiddenExampleExclusionZones {
            get {
                return ResourceManager.GetString("AppGroupsHiddenExampleExclusionZones", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowImportButton {
            get {
                return ResourceManager.GetString("ShellWindowImportButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ShellWindowExportButton {
            get {
                return ResourceManager.GetString("ShellWindowExportButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportExportFileFilter {
            get {
                return ResourceManager.GetString("ImportExportFileFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogTitle {
            get {
                return ResourceManager.GetString("ExportDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogChooseLabel {
            get {
                return ResourceManager.GetString("ExportDialogChooseLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogSelectAll {
            get {
                return ResourceManager.GetString("ExportDialogSelectAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogSelectNone {
            get {
                return ResourceManager.GetString("ExportDialogSelectNone", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogFilterPlaceholder {
            get {
                return ResourceManager.GetString("ExportDialogFilterPlaceholder", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogFilterAutomationName {
            get {
                return ResourceManager.GetString("ExportDialogFilterAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogNoMatches {
            get {
                return ResourceManager.GetString("ExportDialogNoMatches", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportNodeNeededByFormat {
            get {
                return ResourceManager.GetString("ExportNodeNeededByFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportNodeGroupSettings {
            get {
                return ResourceManager.GetString("ExportNodeGroupSettings", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportCategoryAppGroups {
            get {
                return ResourceManager.GetString("ExportCategoryAppGroups", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportCategoryGestures {
            get {
                return ResourceManager.GetString("ExportCategoryGestures", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportCategoryProfiles {
            get {
                return ResourceManager.GetString("ExportCategoryProfiles", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportCategorySnippets {
            get {
                return ResourceManager.GetString("ExportCategorySnippets", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportCategoryExclusionZones {
            get {
                return ResourceManager.GetString("ExportCategoryExclusionZones", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportCategoryGlobalEvents {
            get {
                return ResourceManager.GetString("ExportCategoryGlobalEvents", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportCategoryAppearance {
            get {
                return ResourceManager.GetString("ExportCategoryAppearance", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportCategorySettings {
            get {
                return ResourceManager.GetString("ExportCategorySettings", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogBundledNote {
            get {
                return ResourceManager.GetString("ExportDialogBundledNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogNeverExportedNote {
            get {
                return ResourceManager.GetString("ExportDialogNeverExportedNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogEncryptedWarning {
            get {
                return ResourceManager.GetString("ExportDialogEncryptedWarning", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogCancel {
            get {
                return ResourceManager.GetString("ExportDialogCancel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDialogExportButton {
            get {
                return ResourceManager.GetString("ExportDialogExportButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportDefaultFileName {
            get {
                return ResourceManager.GetString("ExportDefaultFileName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportWriteErrorFormat {
            get {
                return ResourceManager.GetString("ExportWriteErrorFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ExportMissingSnippetsFormat {
            get {
                return ResourceManager.GetString("ExportMissingSnippetsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string ImportOpenFileDialogTitle {
            get {
                return ResourceManager.GetString("ImportOpenFileDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}

#pragma warning restore 1591
