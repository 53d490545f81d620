namespace Input.Observer.UI.Resources {
    public static partial class Strings {
        public static string TextExpansionRtfLabel {
            get {
                return ResourceManager.GetString("TextExpansionRtfLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionHtmlLabel {
            get {
                return ResourceManager.GetString("TextExpansionHtmlLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionPreviewLabel {
            get {
                return ResourceManager.GetString("TextExpansionPreviewLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionPasteFromClipboard {
            get {
                return ResourceManager.GetString("TextExpansionPasteFromClipboard", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionClipboardEmptyRtf {
            get {
                return ResourceManager.GetString("TextExpansionClipboardEmptyRtf", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionClipboardEmptyHtml {
            get {
                return ResourceManager.GetString("TextExpansionClipboardEmptyHtml", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionRestoreClipboardLabel {
            get {
                return ResourceManager.GetString("TextExpansionRestoreClipboardLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionDelayLabel {
            get {
                return ResourceManager.GetString("TextExpansionDelayLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionDelayNote {
            get {
                return ResourceManager.GetString("TextExpansionDelayNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionDeleteImpact {
            get {
                return ResourceManager.GetString("TextExpansionDeleteImpact", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string TextExpansionHtmlPreviewUnavailable {
            get {
                return ResourceManager.GetString("TextExpansionHtmlPreviewUnavailable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string QualifierTableIdentifyAutomationName {
            get {
                return ResourceManager.GetString("QualifierTableIdentifyAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string QualifierTableIdentifyHint {
            get {
                return ResourceManager.GetString("QualifierTableIdentifyHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsPageTitle {
            get {
                return ResourceManager.GetString("AppGroupsPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsListTitle {
            get {
                return ResourceManager.GetString("AppGroupsListTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsNewGroupName {
            get {
                return ResourceManager.GetString("AppGroupsNewGroupName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsGlobalBadge {
            get {
                return ResourceManager.GetString("AppGroupsGlobalBadge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsGlobalSubtitle {
            get {
                return ResourceManager.GetString("AppGroupsGlobalSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsNoRulesSubtitle {
            get {
                return ResourceManager.GetString("AppGroupsNoRulesSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMoreRulesFormat {
            get {
                return ResourceManager.GetString("AppGroupsMoreRulesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCollisionTitle {
            get {
                return ResourceManager.GetString("AppGroupsIssueCollisionTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCollisionDetailFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueCollisionDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCollisionGlobalDetailFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueCollisionGlobalDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCollisionResolve {
            get {
                return ResourceManager.GetString("AppGroupsIssueCollisionResolve", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCollisionRowFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueCollisionRowFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCollisionGlobalRowFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueCollisionGlobalRowFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCollisionNoteFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueCollisionNoteFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCollisionResolveAll {
            get {
                return ResourceManager.GetString("AppGroupsIssueCollisionResolveAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IssueListShowAllFormat {
            get {
                return ResourceManager.GetString("IssueListShowAllFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IssueListHiddenTitle {
            get {
                return ResourceManager.GetString("IssueListHiddenTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IssueListHideProblems {
            get {
                return ResourceManager.GetString("IssueListHideProblems", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IssueListShowProblems {
            get {
                return ResourceManager.GetString("IssueListShowProblems", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IssueListShowFewer {
            get {
                return ResourceManager.GetString("IssueListShowFewer", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBlockerActionNameFormat {
            get {
                return ResourceManager.GetString("AppGroupsBlockerActionNameFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string GesturesCaughtElsewhereHeading {
            get {
                return ResourceManager.GetString("GesturesCaughtElsewhereHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string GesturesCaughtElsewhereNote {
            get {
                return ResourceManager.GetString("GesturesCaughtElsewhereNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string GesturesCaughtElsewhereFormat {
            get {
                return ResourceManager.GetString("GesturesCaughtElsewhereFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsNoSelection {
            get {
                return ResourceManager.GetString("AppGroupsNoSelection", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMoveUp {
            get {
                return ResourceManager.GetString("AppGroupsMoveUp", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMoveDown {
            get {
                return ResourceManager.GetString("AppGroupsMoveDown", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsOrderNote {
            get {
                return ResourceManager.GetString("AppGroupsOrderNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsNameLabel {
            get {
                return ResourceManager.GetString("AppGroupsNameLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsEnabledLabel {
            get {
                return ResourceManager.GetString("AppGroupsEnabledLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsEnabledDescription {
            get {
                return ResourceManager.GetString("AppGroupsEnabledDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsGlobalNote {
            get {
                return ResourceManager.GetString("AppGroupsGlobalNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBehaviorHeading {
            get {
                return ResourceManager.GetString("AppGroupsBehaviorHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsGesturesLabel {
            get {
                return ResourceManager.GetString("AppGroupsGesturesLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsHotkeysLabel {
            get {
                return ResourceManager.GetString("AppGroupsHotkeysLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMouseButtonsDrawLabel {
            get {
                return ResourceManager.GetString("AppGroupsMouseButtonsDrawLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMouseButtonsDrawDescription {
            get {
                return ResourceManager.GetString("AppGroupsMouseButtonsDrawDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIgnoreDescription {
            get {
                return ResourceManager.GetString("AppGroupsIgnoreDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIgnoreFullscreenLabel {
            get {
                return ResourceManager.GetString("AppGroupsIgnoreFullscreenLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsFallbackLabel {
            get {
                return ResourceManager.GetString("AppGroupsFallbackLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsFallbackDescription {
            get {
                return ResourceManager.GetString("AppGroupsFallbackDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsAutoDisableLabel {
            get {
                return ResourceManager.GetString("AppGroupsAutoDisableLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsAutoDisableDescription {
            get {
                return ResourceManager.GetString("AppGroupsAutoDisableDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMatchModeLabel {
            get {
                return ResourceManager.GetString("AppGroupsMatchModeLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMatchModeAllOption {
            get {
                return ResourceManager.GetString("AppGroupsMatchModeAllOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMatchModeAnyOption {
            get {
                return ResourceManager.GetString("AppGroupsMatchModeAnyOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsMatchModeExplainer {
            get {
                return ResourceManager.GetString("AppGroupsMatchModeExplainer", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsHeading {
            get {
                return ResourceManager.GetString("AppGroupsRegionsHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsDescription {
            get {
                return ResourceManager.GetString("AppGroupsRegionsDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsDescriptionGlobal {
            get {
                return ResourceManager.GetString("AppGroupsRegionsDescriptionGlobal", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsOffOption {
            get {
                return ResourceManager.GetString("AppGroupsRegionsOffOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsHalvesOption {
            get {
                return ResourceManager.GetString("AppGroupsRegionsHalvesOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsQuadrantsOption {
            get {
                return ResourceManager.GetString("AppGroupsRegionsQuadrantsOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsCustomOption {
            get {
                return ResourceManager.GetString("AppGroupsRegionsCustomOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsRowsLabel {
            get {
                return ResourceManager.GetString("AppGroupsRegionsRowsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsColsLabel {
            get {
                return ResourceManager.GetString("AppGroupsRegionsColsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsRegionsPreviewNote {
            get {
                return ResourceManager.GetString("AppGroupsRegionsPreviewNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeAfterHeading {
            get {
                return ResourceManager.GetString("AppGroupsBeforeAfterHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeAfterDescription {
            get {
                return ResourceManager.GetString("AppGroupsBeforeAfterDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeLabel {
            get {
                return ResourceManager.GetString("AppGroupsBeforeLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsAfterLabel {
            get {
                return ResourceManager.GetString("AppGroupsAfterLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeAfterInheritOption {
            get {
                return ResourceManager.GetString("AppGroupsBeforeAfterInheritOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeAfterOwnOption {
            get {
                return ResourceManager.GetString("AppGroupsBeforeAfterOwnOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeAfterNoneOption {
            get {
                return ResourceManager.GetString("AppGroupsBeforeAfterNoneOption", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeAfterEngineLabel {
            get {
                return ResourceManager.GetString("AppGroupsBeforeAfterEngineLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeAfterNoneNote {
            get {
                return ResourceManager.GetString("AppGroupsBeforeAfterNoneNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsProfilesHeading {
            get {
                return ResourceManager.GetString("AppGroupsProfilesHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsProfilesDescription {
            get {
                return ResourceManager.GetString("AppGroupsProfilesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsCancelTimeoutHeading {
            get {
                return ResourceManager.GetString("AppGroupsCancelTimeoutHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsCancelTimeoutLabel {
            get {
                return ResourceManager.GetString("AppGroupsCancelTimeoutLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsCancelTimeoutDescription {
            get {
                return ResourceManager.GetString("AppGroupsCancelTimeoutDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueGestureTitle {
            get {
                return ResourceManager.GetString("AppGroupsIssueGestureTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueGestureDetailFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueGestureDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueEmptyRuleTitle {
            get {
                return ResourceManager.GetString("AppGroupsIssueEmptyRuleTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueEmptyRuleDetail {
            get {
                return ResourceManager.GetString("AppGroupsIssueEmptyRuleDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueShadowedTitle {
            get {
                return ResourceManager.GetString("AppGroupsIssueShadowedTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueShadowedDetailFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueShadowedDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueNoFallbackTitle {
            get {
                return ResourceManager.GetString("AppGroupsIssueNoFallbackTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueNoFallbackDetail {
            get {
                return ResourceManager.GetString("AppGroupsIssueNoFallbackDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueNoRulesTitle {
            get {
                return ResourceManager.GetString("AppGroupsIssueNoRulesTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueNoRulesDetail {
            get {
                return ResourceManager.GetString("AppGroupsIssueNoRulesDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueNoCellsTitle {
            get {
                return ResourceManager.GetString("AppGroupsIssueNoCellsTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueNoCellsDetailFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueNoCellsDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCellOutsideTitle {
            get {
                return ResourceManager.GetString("AppGroupsIssueCellOutsideTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsIssueCellOutsideDetailFormat {
            get {
                return ResourceManager.GetString("AppGroupsIssueCellOutsideDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsDeleteImpactActionsFormat {
            get {
                return ResourceManager.GetString("AppGroupsDeleteImpactActionsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsGlobalCannotDelete {
            get {
                return ResourceManager.GetString("AppGroupsGlobalCannotDelete", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsConvertToIgnoredButton {
            get {
                return ResourceManager.GetString("AppGroupsConvertToIgnoredButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsConvertToIgnoredTitleFormat {
            get {
                return ResourceManager.GetString("AppGroupsConvertToIgnoredTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsConvertToIgnoredConfirm {
            get {
                return ResourceManager.GetString("AppGroupsConvertToIgnoredConfirm", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsConvertImpactActionsFormat {
            get {
                return ResourceManager.GetString("AppGroupsConvertImpactActionsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsHiddenExampleRegions {
            get {
                return ResourceManager.GetString("AppGroupsHiddenExampleRegions", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsHiddenExampleBeforeAfter {
            get {
                return ResourceManager.GetString("AppGroupsHiddenExampleBeforeAfter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsHiddenExampleProfiles {
            get {
                return ResourceManager.GetString("AppGroupsHiddenExampleProfiles", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsHiddenExampleCancelTimeout {
            get {
                return ResourceManager.GetString("AppGroupsHiddenExampleCancelTimeout", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsHiddenExampleAutoDisable {
            get {
                return ResourceManager.GetString("AppGroupsHiddenExampleAutoDisable", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string AppGroupsBeforeAfterGlobalNoneNote {
            get {
                return ResourceManager.GetString("AppGroupsBeforeAfterGlobalNoneNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IgnoreGroupsPageTitle {
            get {
                return ResourceManager.GetString("IgnoreGroupsPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IgnoreGroupsListTitle {
            get {
                return ResourceManager.GetString("IgnoreGroupsListTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IgnoreGroupsNewGroupName {
            get {
                return ResourceManager.GetString("IgnoreGroupsNewGroupName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IgnoreGroupsNoSelection {
            get {
                return ResourceManager.GetString("IgnoreGroupsNoSelection", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IgnoreGroupsOrderNote {
            get {
                return ResourceManager.GetString("IgnoreGroupsOrderNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IgnoreGroupsEnabledDescription {
            get {
                return ResourceManager.GetString("IgnoreGroupsEnabledDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string IgnoreGroupsConvertToOrdinaryButton {
            get {
                return ResourceManager.GetString("IgnoreGroupsConvertToOrdinaryButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsPageTitle {
            get {
                return ResourceManager.GetString("SnippetsPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsPageSubtitleFormat {
            get {
                return ResourceManager.GetString("SnippetsPageSubtitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsListTitle {
            get {
                return ResourceManager.GetString("SnippetsListTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsNewSnippetName {
            get {
                return ResourceManager.GetString("SnippetsNewSnippetName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsUncategorised {
            get {
                return ResourceManager.GetString("SnippetsUncategorised", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsUsedByFormat {
            get {
                return ResourceManager.GetString("SnippetsUsedByFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsNoSelection {
            get {
                return ResourceManager.GetString("SnippetsNoSelection", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsNameEmpty {
            get {
                return ResourceManager.GetString("SnippetsNameEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsNameInvalid {
            get {
                return ResourceManager.GetString("SnippetsNameInvalid", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsNameTakenFormat {
            get {
                return ResourceManager.GetString("SnippetsNameTakenFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCategoryNote {
            get {
                return ResourceManager.GetString("SnippetsCategoryNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsScriptHeading {
            get {
                return ResourceManager.GetString("SnippetsScriptHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsEngineLabel {
            get {
                return ResourceManager.GetString("SnippetsEngineLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCallHintFormat {
            get {
                return ResourceManager.GetString("SnippetsCallHintFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCalledByHeading {
            get {
                return ResourceManager.GetString("SnippetsCalledByHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsNotCalled {
            get {
                return ResourceManager.GetString("SnippetsNotCalled", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCallerGroupBeforeFormat {
            get {
                return ResourceManager.GetString("SnippetsCallerGroupBeforeFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCallerGroupAfterFormat {
            get {
                return ResourceManager.GetString("SnippetsCallerGroupAfterFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCallerGlobalBefore {
            get {
                return ResourceManager.GetString("SnippetsCallerGlobalBefore", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCallerGlobalAfter {
            get {
                return ResourceManager.GetString("SnippetsCallerGlobalAfter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCallerSnippetBadge {
            get {
                return ResourceManager.GetString("SnippetsCallerSnippetBadge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCallerGlobalEventBadge {
            get {
                return ResourceManager.GetString("SnippetsCallerGlobalEventBadge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsCallSiteNote {
            get {
                return ResourceManager.GetString("SnippetsCallSiteNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsRenameNote {
            get {
                return ResourceManager.GetString("SnippetsRenameNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string SnippetsDeleteBlockedTitleFormat {
            get {
                return ResourceManager.GetString("SnippetsDeleteBlockedTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
