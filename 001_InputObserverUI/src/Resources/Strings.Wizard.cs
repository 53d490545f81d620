namespace Input.Observer.UI.Resources {
    public static partial class Strings {
        public static string WizardKindExpansionTitle {
            get {
                return ResourceManager.GetString("WizardKindExpansionTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardKindExpansionBody {
            get {
                return ResourceManager.GetString("WizardKindExpansionBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardKindIgnoreTitle {
            get {
                return ResourceManager.GetString("WizardKindIgnoreTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardKindIgnoreBody {
            get {
                return ResourceManager.GetString("WizardKindIgnoreBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeHeading {
            get {
                return ResourceManager.GetString("WizardScopeHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeIgnoreHeading {
            get {
                return ResourceManager.GetString("WizardScopeIgnoreHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeAllPrograms {
            get {
                return ResourceManager.GetString("WizardScopeAllPrograms", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeOneProgram {
            get {
                return ResourceManager.GetString("WizardScopeOneProgram", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeProgramsLabel {
            get {
                return ResourceManager.GetString("WizardScopeProgramsLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeRefresh {
            get {
                return ResourceManager.GetString("WizardScopeRefresh", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopePoint {
            get {
                return ResourceManager.GetString("WizardScopePoint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopePointTooltip {
            get {
                return ResourceManager.GetString("WizardScopePointTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeBrowse {
            get {
                return ResourceManager.GetString("WizardScopeBrowse", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeBrowseTitle {
            get {
                return ResourceManager.GetString("WizardScopeBrowseTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeBrowseFilter {
            get {
                return ResourceManager.GetString("WizardScopeBrowseFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeNoPrograms {
            get {
                return ResourceManager.GetString("WizardScopeNoPrograms", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeLoading {
            get {
                return ResourceManager.GetString("WizardScopeLoading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeUseGroupFormat {
            get {
                return ResourceManager.GetString("WizardScopeUseGroupFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeNewGroupFormat {
            get {
                return ResourceManager.GetString("WizardScopeNewGroupFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeNewGroupDetailFormat {
            get {
                return ResourceManager.GetString("WizardScopeNewGroupDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeNewGlobalFormat {
            get {
                return ResourceManager.GetString("WizardScopeNewGlobalFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeNewIgnoreGroupFormat {
            get {
                return ResourceManager.GetString("WizardScopeNewIgnoreGroupFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeBlockedTitleFormat {
            get {
                return ResourceManager.GetString("WizardScopeBlockedTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeBlockedDetail {
            get {
                return ResourceManager.GetString("WizardScopeBlockedDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeGlobalBlockedDetail {
            get {
                return ResourceManager.GetString("WizardScopeGlobalBlockedDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeUseEveryProgram {
            get {
                return ResourceManager.GetString("WizardScopeUseEveryProgram", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeAlreadyIgnoredFormat {
            get {
                return ResourceManager.GetString("WizardScopeAlreadyIgnoredFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeAlreadyIgnoredFullscreenFormat {
            get {
                return ResourceManager.GetString("WizardScopeAlreadyIgnoredFullscreenFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeReplacesTitleFormat {
            get {
                return ResourceManager.GetString("WizardScopeReplacesTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeReplacesDetail {
            get {
                return ResourceManager.GetString("WizardScopeReplacesDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeProfileTitleFormat {
            get {
                return ResourceManager.GetString("WizardScopeProfileTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeProfileDetailFormat {
            get {
                return ResourceManager.GetString("WizardScopeProfileDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeFullscreenFormat {
            get {
                return ResourceManager.GetString("WizardScopeFullscreenFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeTurnOnDisabledFormat {
            get {
                return ResourceManager.GetString("WizardScopeTurnOnDisabledFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeTurnOnDisabledDetail {
            get {
                return ResourceManager.GetString("WizardScopeTurnOnDisabledDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeTurnOnGesturesFormat {
            get {
                return ResourceManager.GetString("WizardScopeTurnOnGesturesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeTurnOnHotkeysFormat {
            get {
                return ResourceManager.GetString("WizardScopeTurnOnHotkeysFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeTurnOnKindDetail {
            get {
                return ResourceManager.GetString("WizardScopeTurnOnKindDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeTurnOnGroupFormat {
            get {
                return ResourceManager.GetString("WizardScopeTurnOnGroupFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardScopeTurnOnGroupDetail {
            get {
                return ResourceManager.GetString("WizardScopeTurnOnGroupDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureHeading {
            get {
                return ResourceManager.GetString("WizardGestureHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureUsedFormat {
            get {
                return ResourceManager.GetString("WizardGestureUsedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureOverridesFormat {
            get {
                return ResourceManager.GetString("WizardGestureOverridesFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureNewTile {
            get {
                return ResourceManager.GetString("WizardGestureNewTile", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureNewHint {
            get {
                return ResourceManager.GetString("WizardGestureNewHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureNameLabel {
            get {
                return ResourceManager.GetString("WizardGestureNameLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureProgressFormat {
            get {
                return ResourceManager.GetString("WizardGestureProgressFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureDrawHint {
            get {
                return ResourceManager.GetString("WizardGestureDrawHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureStartOver {
            get {
                return ResourceManager.GetString("WizardGestureStartOver", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureBackToLibrary {
            get {
                return ResourceManager.GetString("WizardGestureBackToLibrary", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureSimilarTitleFormat {
            get {
                return ResourceManager.GetString("WizardGestureSimilarTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureSimilarDetail {
            get {
                return ResourceManager.GetString("WizardGestureSimilarDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureUseSimilar {
            get {
                return ResourceManager.GetString("WizardGestureUseSimilar", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureInconsistentTitle {
            get {
                return ResourceManager.GetString("WizardGestureInconsistentTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureInconsistentDetail {
            get {
                return ResourceManager.GetString("WizardGestureInconsistentDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureUsedTitleFormat {
            get {
                return ResourceManager.GetString("WizardGestureUsedTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureUsedDetail {
            get {
                return ResourceManager.GetString("WizardGestureUsedDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureSharedDetail {
            get {
                return ResourceManager.GetString("WizardGestureSharedDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureOverridesTitleFormat {
            get {
                return ResourceManager.GetString("WizardGestureOverridesTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGestureOverridesDetail {
            get {
                return ResourceManager.GetString("WizardGestureOverridesDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyHeading {
            get {
                return ResourceManager.GetString("WizardHotkeyHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyHint {
            get {
                return ResourceManager.GetString("WizardHotkeyHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeySameGroupTitleFormat {
            get {
                return ResourceManager.GetString("WizardHotkeySameGroupTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeySameGroupDetail {
            get {
                return ResourceManager.GetString("WizardHotkeySameGroupDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardSameGroupSomeProfilesDetail {
            get {
                return ResourceManager.GetString("WizardSameGroupSomeProfilesDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyStopAllTitle {
            get {
                return ResourceManager.GetString("WizardHotkeyStopAllTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyStopAllDetail {
            get {
                return ResourceManager.GetString("WizardHotkeyStopAllDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyTakenTitle {
            get {
                return ResourceManager.GetString("WizardHotkeyTakenTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyTakenDetail {
            get {
                return ResourceManager.GetString("WizardHotkeyTakenDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyTakenUnsavedDetail {
            get {
                return ResourceManager.GetString("WizardHotkeyTakenUnsavedDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyPassiveTitleFormat {
            get {
                return ResourceManager.GetString("WizardHotkeyPassiveTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyPassiveDetail {
            get {
                return ResourceManager.GetString("WizardHotkeyPassiveDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyOtherGroupTitleFormat {
            get {
                return ResourceManager.GetString("WizardHotkeyOtherGroupTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardOtherGroupDetail {
            get {
                return ResourceManager.GetString("WizardOtherGroupDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyCommonTitle {
            get {
                return ResourceManager.GetString("WizardHotkeyCommonTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyCommonDetail {
            get {
                return ResourceManager.GetString("WizardHotkeyCommonDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyReservedTitle {
            get {
                return ResourceManager.GetString("WizardHotkeyReservedTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyReservedDetail {
            get {
                return ResourceManager.GetString("WizardHotkeyReservedDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyAltGrTitle {
            get {
                return ResourceManager.GetString("WizardHotkeyAltGrTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardHotkeyAltGrDetail {
            get {
                return ResourceManager.GetString("WizardHotkeyAltGrDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionHeading {
            get {
                return ResourceManager.GetString("WizardExpansionHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionHintFormat {
            get {
                return ResourceManager.GetString("WizardExpansionHintFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionEmptyTitle {
            get {
                return ResourceManager.GetString("WizardExpansionEmptyTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionBoundaryTitle {
            get {
                return ResourceManager.GetString("WizardExpansionBoundaryTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionBoundaryDetail {
            get {
                return ResourceManager.GetString("WizardExpansionBoundaryDetail", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionSameGroupTitleFormat {
            get {
                return ResourceManager.GetString("WizardExpansionSameGroupTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionOtherGroupTitleFormat {
            get {
                return ResourceManager.GetString("WizardExpansionOtherGroupTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionWordTitle {
            get {
                return ResourceManager.GetString("WizardExpansionWordTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionWordDetailFormat {
            get {
                return ResourceManager.GetString("WizardExpansionWordDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardExpansionShortTitle {
            get {
                return ResourceManager.GetString("WizardExpansionShortTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesHeading {
            get {
                return ResourceManager.GetString("WizardDoesHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesExpansionHeading {
            get {
                return ResourceManager.GetString("WizardDoesExpansionHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetPressKeysTitle {
            get {
                return ResourceManager.GetString("WizardPresetPressKeysTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetPressKeysBody {
            get {
                return ResourceManager.GetString("WizardPresetPressKeysBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetMaximizeRestoreTitle {
            get {
                return ResourceManager.GetString("WizardPresetMaximizeRestoreTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetMinimizeTitle {
            get {
                return ResourceManager.GetString("WizardPresetMinimizeTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetNextScreenTitle {
            get {
                return ResourceManager.GetString("WizardPresetNextScreenTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetToggleTopmostTitle {
            get {
                return ResourceManager.GetString("WizardPresetToggleTopmostTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetToggleTopmostBody {
            get {
                return ResourceManager.GetString("WizardPresetToggleTopmostBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetCloseWindowTitle {
            get {
                return ResourceManager.GetString("WizardPresetCloseWindowTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetWindowBody {
            get {
                return ResourceManager.GetString("WizardPresetWindowBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetOpenProgramTitle {
            get {
                return ResourceManager.GetString("WizardPresetOpenProgramTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetOpenProgramBody {
            get {
                return ResourceManager.GetString("WizardPresetOpenProgramBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetTypeTextTitle {
            get {
                return ResourceManager.GetString("WizardPresetTypeTextTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetTypeTextBody {
            get {
                return ResourceManager.GetString("WizardPresetTypeTextBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetPasteAsPlainTextTitle {
            get {
                return ResourceManager.GetString("WizardPresetPasteAsPlainTextTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetPasteAsPlainTextBody {
            get {
                return ResourceManager.GetString("WizardPresetPasteAsPlainTextBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetBackTitle {
            get {
                return ResourceManager.GetString("WizardPresetBackTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetBackBody {
            get {
                return ResourceManager.GetString("WizardPresetBackBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetForwardTitle {
            get {
                return ResourceManager.GetString("WizardPresetForwardTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetForwardBody {
            get {
                return ResourceManager.GetString("WizardPresetForwardBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetEmptyTitle {
            get {
                return ResourceManager.GetString("WizardPresetEmptyTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardPresetEmptyBody {
            get {
                return ResourceManager.GetString("WizardPresetEmptyBody", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesKeysLabel {
            get {
                return ResourceManager.GetString("WizardDoesKeysLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesCommandLabel {
            get {
                return ResourceManager.GetString("WizardDoesCommandLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesCommandBrowse {
            get {
                return ResourceManager.GetString("WizardDoesCommandBrowse", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesCommandBrowseTitle {
            get {
                return ResourceManager.GetString("WizardDoesCommandBrowseTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesCommandBrowseFilter {
            get {
                return ResourceManager.GetString("WizardDoesCommandBrowseFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesTextLabel {
            get {
                return ResourceManager.GetString("WizardDoesTextLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardDoesExpansionTextHint {
            get {
                return ResourceManager.GetString("WizardDoesExpansionTextHint", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardInputStartsWithDollar {
            get {
                return ResourceManager.GetString("WizardInputStartsWithDollar", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardInputLooksLikeCall {
            get {
                return ResourceManager.GetString("WizardInputLooksLikeCall", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardFinishHeading {
            get {
                return ResourceManager.GetString("WizardFinishHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardFinishIgnoreHeading {
            get {
                return ResourceManager.GetString("WizardFinishIgnoreHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardFinishNameLabel {
            get {
                return ResourceManager.GetString("WizardFinishNameLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardFinishSaveNote {
            get {
                return ResourceManager.GetString("WizardFinishSaveNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardFinishOtherUnsaved {
            get {
                return ResourceManager.GetString("WizardFinishOtherUnsaved", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardFinishDisconnected {
            get {
                return ResourceManager.GetString("WizardFinishDisconnected", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardChipGesture {
            get {
                return ResourceManager.GetString("WizardChipGesture", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardChipHotkey {
            get {
                return ResourceManager.GetString("WizardChipHotkey", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardChipExpansion {
            get {
                return ResourceManager.GetString("WizardChipExpansion", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardChipIgnore {
            get {
                return ResourceManager.GetString("WizardChipIgnore", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardChipEveryProgram {
            get {
                return ResourceManager.GetString("WizardChipEveryProgram", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardNameFormat {
            get {
                return ResourceManager.GetString("WizardNameFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardNameInProgramFormat {
            get {
                return ResourceManager.GetString("WizardNameInProgramFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardNamePressKeysFormat {
            get {
                return ResourceManager.GetString("WizardNamePressKeysFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardNameOpenFormat {
            get {
                return ResourceManager.GetString("WizardNameOpenFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardNameEmpty {
            get {
                return ResourceManager.GetString("WizardNameEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardIgnoreGroupNameFormat {
            get {
                return ResourceManager.GetString("WizardIgnoreGroupNameFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardGlobalGroupName {
            get {
                return ResourceManager.GetString("WizardGlobalGroupName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string WizardNewGestureName {
            get {
                return ResourceManager.GetString("WizardNewGestureName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string ShellWindowShowWelcomeMenuItem {
            get {
                return ResourceManager.GetString("ShellWindowShowWelcomeMenuItem", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string HelpWindowTitle {
            get {
                return ResourceManager.GetString("HelpWindowTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string HelpWindowOpenInBrowserButton {
            get {
                return ResourceManager.GetString("HelpWindowOpenInBrowserButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string HelpWindowOpenInBrowserTooltip {
            get {
                return ResourceManager.GetString("HelpWindowOpenInBrowserTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string HelpWindowCopyLinkButton {
            get {
                return ResourceManager.GetString("HelpWindowCopyLinkButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        public static string HelpWindowCopyLinkTooltip {
            get {
                return ResourceManager.GetString("HelpWindowCopyLinkTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
