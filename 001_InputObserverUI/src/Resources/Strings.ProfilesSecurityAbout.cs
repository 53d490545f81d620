namespace Input.Observer.UI.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static partial class Strings {

        public static string SnippetsParseOkLinesFormat {
            get {
                return ResourceManager.GetString("SnippetsParseOkLinesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SnippetsParseErrorFormat {
            get {
                return ResourceManager.GetString("SnippetsParseErrorFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsEmptyTitle {
            get {
                return ResourceManager.GetString("PluginsEmptyTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsEmptyDetail {
            get {
                return ResourceManager.GetString("PluginsEmptyDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsNoticeTitle {
            get {
                return ResourceManager.GetString("PluginsNoticeTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsRemoveConfirmTitle {
            get {
                return ResourceManager.GetString("PluginsRemoveConfirmTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsRemoveConfirmFormat {
            get {
                return ResourceManager.GetString("PluginsRemoveConfirmFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsRemoveDependentsConfirmFormat {
            get {
                return ResourceManager.GetString("PluginsRemoveDependentsConfirmFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsDisableConfirmTitle {
            get {
                return ResourceManager.GetString("PluginsDisableConfirmTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsDisableConfirmFormat {
            get {
                return ResourceManager.GetString("PluginsDisableConfirmFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsDisableConfirmButton {
            get {
                return ResourceManager.GetString("PluginsDisableConfirmButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsDependentEngineFormat {
            get {
                return ResourceManager.GetString("PluginsDependentEngineFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PluginsDependentBuiltinFormat {
            get {
                return ResourceManager.GetString("PluginsDependentBuiltinFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesPageTitle {
            get {
                return ResourceManager.GetString("ProfilesPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesPageSubtitle {
            get {
                return ResourceManager.GetString("ProfilesPageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesActiveBadge {
            get {
                return ResourceManager.GetString("ProfilesActiveBadge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesGroupsRestricted {
            get {
                return ResourceManager.GetString("ProfilesGroupsRestricted", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesActionsRestricted {
            get {
                return ResourceManager.GetString("ProfilesActionsRestricted", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesHotkeysRestricted {
            get {
                return ResourceManager.GetString("ProfilesHotkeysRestricted", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesMakeActive {
            get {
                return ResourceManager.GetString("ProfilesMakeActive", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDeactivate {
            get {
                return ResourceManager.GetString("ProfilesDeactivate", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesRename {
            get {
                return ResourceManager.GetString("ProfilesRename", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDelete {
            get {
                return ResourceManager.GetString("ProfilesDelete", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesNewTileLabel {
            get {
                return ResourceManager.GetString("ProfilesNewTileLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesNewTileHint {
            get {
                return ResourceManager.GetString("ProfilesNewTileHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesRenameEmpty {
            get {
                return ResourceManager.GetString("ProfilesRenameEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesRenameDuplicate {
            get {
                return ResourceManager.GetString("ProfilesRenameDuplicate", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesEmptyNote {
            get {
                return ResourceManager.GetString("ProfilesEmptyNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDefaultName {
            get {
                return ResourceManager.GetString("ProfilesDefaultName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesSwitchingTitle {
            get {
                return ResourceManager.GetString("ProfilesSwitchingTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesSwitchingBody {
            get {
                return ResourceManager.GetString("ProfilesSwitchingBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesTrayPreviewTitle {
            get {
                return ResourceManager.GetString("ProfilesTrayPreviewTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesNoProfileLabel {
            get {
                return ResourceManager.GetString("ProfilesNoProfileLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesNoneActiveNote {
            get {
                return ResourceManager.GetString("ProfilesNoneActiveNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDeletingTitle {
            get {
                return ResourceManager.GetString("ProfilesDeletingTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDeletingBody {
            get {
                return ResourceManager.GetString("ProfilesDeletingBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesImpactSelectHint {
            get {
                return ResourceManager.GetString("ProfilesImpactSelectHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesImpactNoneFormat {
            get {
                return ResourceManager.GetString("ProfilesImpactNoneFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesImpactFormat {
            get {
                return ResourceManager.GetString("ProfilesImpactFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesImpactOthersFormat {
            get {
                return ResourceManager.GetString("ProfilesImpactOthersFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesImpactActiveNote {
            get {
                return ResourceManager.GetString("ProfilesImpactActiveNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesCapFormat {
            get {
                return ResourceManager.GetString("ProfilesCapFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesCapReached {
            get {
                return ResourceManager.GetString("ProfilesCapReached", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesBannerDeleteImpact {
            get {
                return ResourceManager.GetString("ProfilesBannerDeleteImpact", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesBannerCap {
            get {
                return ResourceManager.GetString("ProfilesBannerCap", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDeleteImpactGroupFormat {
            get {
                return ResourceManager.GetString("ProfilesDeleteImpactGroupFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDeleteImpactActionFormat {
            get {
                return ResourceManager.GetString("ProfilesDeleteImpactActionFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDeleteImpactOthersFormat {
            get {
                return ResourceManager.GetString("ProfilesDeleteImpactOthersFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesDeleteImpactActive {
            get {
                return ResourceManager.GetString("ProfilesDeleteImpactActive", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ProfilesShellNoProfile {
            get {
                return ResourceManager.GetString("ProfilesShellNoProfile", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutPageTitle {
            get {
                return ResourceManager.GetString("AboutPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutPageSubtitle {
            get {
                return ResourceManager.GetString("AboutPageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutProductName {
            get {
                return ResourceManager.GetString("AboutProductName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutVersionCardTitle {
            get {
                return ResourceManager.GetString("AboutVersionCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutVersionLabel {
            get {
                return ResourceManager.GetString("AboutVersionLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutWebsiteLabel {
            get {
                return ResourceManager.GetString("AboutWebsiteLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutWebsiteButton {
            get {
                return ResourceManager.GetString("AboutWebsiteButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutLicenseCardTitle {
            get {
                return ResourceManager.GetString("AboutLicenseCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutLicenseStatusLabel {
            get {
                return ResourceManager.GetString("AboutLicenseStatusLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutLicenseStatusTrialFormat {
            get {
                return ResourceManager.GetString("AboutLicenseStatusTrialFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutLicenseStatusLicensedFormat {
            get {
                return ResourceManager.GetString("AboutLicenseStatusLicensedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutLicenseStatusExpired {
            get {
                return ResourceManager.GetString("AboutLicenseStatusExpired", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutActivateLabel {
            get {
                return ResourceManager.GetString("AboutActivateLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutActivateButton {
            get {
                return ResourceManager.GetString("AboutActivateButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutBuyLicenseButton {
            get {
                return ResourceManager.GetString("AboutBuyLicenseButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutThirdPartyCardTitle {
            get {
                return ResourceManager.GetString("AboutThirdPartyCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutThirdPartyColumnName {
            get {
                return ResourceManager.GetString("AboutThirdPartyColumnName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutThirdPartyColumnLicense {
            get {
                return ResourceManager.GetString("AboutThirdPartyColumnLicense", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutLicenseTermsCardTitle {
            get {
                return ResourceManager.GetString("AboutLicenseTermsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string AboutThirdPartyNoticesButton {
            get {
                return ResourceManager.GetString("AboutThirdPartyNoticesButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ThirdPartyNoticesDialogTitle {
            get {
                return ResourceManager.GetString("ThirdPartyNoticesDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ThirdPartyNoticesDialogClose {
            get {
                return ResourceManager.GetString("ThirdPartyNoticesDialogClose", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationDialogTitle {
            get {
                return ResourceManager.GetString("LicenseActivationDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationEmailLabel {
            get {
                return ResourceManager.GetString("LicenseActivationEmailLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationKeyLabel {
            get {
                return ResourceManager.GetString("LicenseActivationKeyLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationActivateButton {
            get {
                return ResourceManager.GetString("LicenseActivationActivateButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationCancelButton {
            get {
                return ResourceManager.GetString("LicenseActivationCancelButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationInvalidKeyStatus {
            get {
                return ResourceManager.GetString("LicenseActivationInvalidKeyStatus", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationVersionNotAcceptedStatus {
            get {
                return ResourceManager.GetString("LicenseActivationVersionNotAcceptedStatus", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationNeedsPasswordStatus {
            get {
                return ResourceManager.GetString("LicenseActivationNeedsPasswordStatus", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string LicenseActivationFileUnreadableStatus {
            get {
                return ResourceManager.GetString("LicenseActivationFileUnreadableStatus", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderPageTitle {
            get {
                return ResourceManager.GetString("RecorderPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderPageSubtitle {
            get {
                return ResourceManager.GetString("RecorderPageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderStartButton {
            get {
                return ResourceManager.GetString("RecorderStartButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderStopButton {
            get {
                return ResourceManager.GetString("RecorderStopButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderOpenFolderLink {
            get {
                return ResourceManager.GetString("RecorderOpenFolderLink", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderEmptyState {
            get {
                return ResourceManager.GetString("RecorderEmptyState", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderListTitle {
            get {
                return ResourceManager.GetString("RecorderListTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderNameEmpty {
            get {
                return ResourceManager.GetString("RecorderNameEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderCopyButton {
            get {
                return ResourceManager.GetString("RecorderCopyButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderCreateSnippetButton {
            get {
                return ResourceManager.GetString("RecorderCreateSnippetButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderDeleteButton {
            get {
                return ResourceManager.GetString("RecorderDeleteButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderCaptureSettingsCardTitle {
            get {
                return ResourceManager.GetString("RecorderCaptureSettingsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderRecordingSummaryFormat {
            get {
                return ResourceManager.GetString("RecorderRecordingSummaryFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderAtCapTitle {
            get {
                return ResourceManager.GetString("RecorderAtCapTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderAtCapConfirm {
            get {
                return ResourceManager.GetString("RecorderAtCapConfirm", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderStartConfirmationTitle {
            get {
                return ResourceManager.GetString("RecorderStartConfirmationTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string RecorderStartConfirmationMessage {
            get {
                return ResourceManager.GetString("RecorderStartConfirmationMessage", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityPageTitle {
            get {
                return ResourceManager.GetString("SecurityPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityPageSubtitle {
            get {
                return ResourceManager.GetString("SecurityPageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityStatusCardTitle {
            get {
                return ResourceManager.GetString("SecurityStatusCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityConfigFileLabel {
            get {
                return ResourceManager.GetString("SecurityConfigFileLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityLicenseFileLabel {
            get {
                return ResourceManager.GetString("SecurityLicenseFileLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityConsoleFileLabel {
            get {
                return ResourceManager.GetString("SecurityConsoleFileLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityFileStatusNotCreated {
            get {
                return ResourceManager.GetString("SecurityFileStatusNotCreated", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityFileStatusProtected {
            get {
                return ResourceManager.GetString("SecurityFileStatusProtected", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityFileStatusNotProtected {
            get {
                return ResourceManager.GetString("SecurityFileStatusNotProtected", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityPasswordCacheLabel {
            get {
                return ResourceManager.GetString("SecurityPasswordCacheLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityPasswordCacheDescription {
            get {
                return ResourceManager.GetString("SecurityPasswordCacheDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityPasswordCacheUnit {
            get {
                return ResourceManager.GetString("SecurityPasswordCacheUnit", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string StartWithWindowsFailedMessage {
            get {
                return ResourceManager.GetString("StartWithWindowsFailedMessage", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecuritySetPasswordCacheSecondsFailedText {
            get {
                return ResourceManager.GetString("SecuritySetPasswordCacheSecondsFailedText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecuritySetPasswordCacheSecondsTimedOutText {
            get {
                return ResourceManager.GetString("SecuritySetPasswordCacheSecondsTimedOutText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecuritySetPasswordCacheSecondsEncryptedText {
            get {
                return ResourceManager.GetString("SecuritySetPasswordCacheSecondsEncryptedText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityActionsCardTitle {
            get {
                return ResourceManager.GetString("SecurityActionsCardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecuritySetPasswordButton {
            get {
                return ResourceManager.GetString("SecuritySetPasswordButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityChangeOrRemovePasswordButton {
            get {
                return ResourceManager.GetString("SecurityChangeOrRemovePasswordButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityPasswordStateSet {
            get {
                return ResourceManager.GetString("SecurityPasswordStateSet", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityPasswordStateNotSet {
            get {
                return ResourceManager.GetString("SecurityPasswordStateNotSet", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityDisparityBannerTitle {
            get {
                return ResourceManager.GetString("SecurityDisparityBannerTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityDisparityBannerDetail {
            get {
                return ResourceManager.GetString("SecurityDisparityBannerDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityEncryptAllButton {
            get {
                return ResourceManager.GetString("SecurityEncryptAllButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityDecryptAllButton {
            get {
                return ResourceManager.GetString("SecurityDecryptAllButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityNoticeTitle {
            get {
                return ResourceManager.GetString("SecurityNoticeTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityConnectErrorFormat {
            get {
                return ResourceManager.GetString("SecurityConnectErrorFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecuritySetPasswordFailedText {
            get {
                return ResourceManager.GetString("SecuritySetPasswordFailedText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecuritySetPasswordTimedOutText {
            get {
                return ResourceManager.GetString("SecuritySetPasswordTimedOutText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityWrongPasswordChangeText {
            get {
                return ResourceManager.GetString("SecurityWrongPasswordChangeText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityWrongPasswordRemoveText {
            get {
                return ResourceManager.GetString("SecurityWrongPasswordRemoveText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityActionFailedText {
            get {
                return ResourceManager.GetString("SecurityActionFailedText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityReconcileWrongPasswordText {
            get {
                return ResourceManager.GetString("SecurityReconcileWrongPasswordText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string SecurityReconcileFailedText {
            get {
                return ResourceManager.GetString("SecurityReconcileFailedText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogSetTitle {
            get {
                return ResourceManager.GetString("PasswordDialogSetTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogChangeTitle {
            get {
                return ResourceManager.GetString("PasswordDialogChangeTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogEnterTitle {
            get {
                return ResourceManager.GetString("PasswordDialogEnterTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogCurrentLabel {
            get {
                return ResourceManager.GetString("PasswordDialogCurrentLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogNewLabel {
            get {
                return ResourceManager.GetString("PasswordDialogNewLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogConfirmLabel {
            get {
                return ResourceManager.GetString("PasswordDialogConfirmLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogEnterLabel {
            get {
                return ResourceManager.GetString("PasswordDialogEnterLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogRemoveHint {
            get {
                return ResourceManager.GetString("PasswordDialogRemoveHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogOkButton {
            get {
                return ResourceManager.GetString("PasswordDialogOkButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogCancelButton {
            get {
                return ResourceManager.GetString("PasswordDialogCancelButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogMismatchStatus {
            get {
                return ResourceManager.GetString("PasswordDialogMismatchStatus", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string PasswordDialogBlankStatus {
            get {
                return ResourceManager.GetString("PasswordDialogBlankStatus", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string GeneralPageMillisecondUnit {
            get {
                return ResourceManager.GetString("GeneralPageMillisecondUnit", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string GeneralPageSecondUnit {
            get {
                return ResourceManager.GetString("GeneralPageSecondUnit", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string GeneralPageMaxCaptureDurationLabel {
            get {
                return ResourceManager.GetString("GeneralPageMaxCaptureDurationLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string GeneralPageMaxCaptureDurationDescription {
            get {
                return ResourceManager.GetString("GeneralPageMaxCaptureDurationDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }

        public static string ScriptsPageConsumeInputMaxLabel {
            get {
                return ResourceManager.GetString("ScriptsPageConsumeInputMaxLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
