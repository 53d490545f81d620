namespace Input.Observer.UI.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static partial class Strings {
        public static string HelpWindowLinkCopied => ResourceManager.GetString("HelpWindowLinkCopied", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string HelpNavTitle => ResourceManager.GetString("HelpNavTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string PageHelpButtonTooltip => ResourceManager.GetString("PageHelpButtonTooltip", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string HelpNotFoundTitle => ResourceManager.GetString("HelpNotFoundTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string HelpNotFoundMessage => ResourceManager.GetString("HelpNotFoundMessage", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StepsRecipePressKeys => ResourceManager.GetString("StepsRecipePressKeys", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StepsRecipeTypeText => ResourceManager.GetString("StepsRecipeTypeText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StepsRecipeClick => ResourceManager.GetString("StepsRecipeClick", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StepsRecipeWindow => ResourceManager.GetString("StepsRecipeWindow", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StepsRecipeNotify => ResourceManager.GetString("StepsRecipeNotify", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StepsRecipeWait => ResourceManager.GetString("StepsRecipeWait", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ConfigIssuesDialogTitle => ResourceManager.GetString("ConfigIssuesDialogTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ConfigIssuesWarningsIntro => ResourceManager.GetString("ConfigIssuesWarningsIntro", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ConfigIssuesOpenIntro => ResourceManager.GetString("ConfigIssuesOpenIntro", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ConfigIssuesSavedIntro => ResourceManager.GetString("ConfigIssuesSavedIntro", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ConfigIssuesSavedNotReloadedIntro => ResourceManager.GetString("ConfigIssuesSavedNotReloadedIntro", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ConfigIssuesChangedHeading => ResourceManager.GetString("ConfigIssuesChangedHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ConfigIssuesWarningsHeading => ResourceManager.GetString("ConfigIssuesWarningsHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ConfigIssuesTruncated => ResourceManager.GetString("ConfigIssuesTruncated", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxPageTitle => ResourceManager.GetString("SandboxPageTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxPageSubtitle => ResourceManager.GetString("SandboxPageSubtitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxLayoutLabel => ResourceManager.GetString("SandboxLayoutLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxNewLayoutButton => ResourceManager.GetString("SandboxNewLayoutButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxDeleteLayoutButton => ResourceManager.GetString("SandboxDeleteLayoutButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxMainScreenLabel => ResourceManager.GetString("SandboxMainScreenLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxSecondScreenLabel => ResourceManager.GetString("SandboxSecondScreenLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWidthLabel => ResourceManager.GetString("SandboxWidthLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxHeightLabel => ResourceManager.GetString("SandboxHeightLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxPixelsUnit => ResourceManager.GetString("SandboxPixelsUnit", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAddWindowButton => ResourceManager.GetString("SandboxAddWindowButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxDuplicateWindowButton => ResourceManager.GetString("SandboxDuplicateWindowButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRemoveWindowButton => ResourceManager.GetString("SandboxRemoveWindowButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxBringForwardButton => ResourceManager.GetString("SandboxBringForwardButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxSendBackwardButton => ResourceManager.GetString("SandboxSendBackwardButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowTitleLabel => ResourceManager.GetString("SandboxWindowTitleLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowClassLabel => ResourceManager.GetString("SandboxWindowClassLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowExeLabel => ResourceManager.GetString("SandboxWindowExeLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowXLabel => ResourceManager.GetString("SandboxWindowXLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowYLabel => ResourceManager.GetString("SandboxWindowYLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowStateLabel => ResourceManager.GetString("SandboxWindowStateLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowStateNormal => ResourceManager.GetString("SandboxWindowStateNormal", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowStateMinimized => ResourceManager.GetString("SandboxWindowStateMinimized", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowStateMaximized => ResourceManager.GetString("SandboxWindowStateMaximized", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        
        public static string SandboxWindowTopmostLabel => ResourceManager.GetString("SandboxWindowTopmostLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxBodyTab => ResourceManager.GetString("SandboxBodyTab", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRunButton => ResourceManager.GetString("SandboxRunButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRunning => ResourceManager.GetString("SandboxRunning", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxPlayButton => ResourceManager.GetString("SandboxPlayButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxPauseButton => ResourceManager.GetString("SandboxPauseButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxStepButton => ResourceManager.GetString("SandboxStepButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxReplayButton => ResourceManager.GetString("SandboxReplayButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxBackToLayoutButton => ResourceManager.GetString("SandboxBackToLayoutButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxSpeedLabel => ResourceManager.GetString("SandboxSpeedLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxSpeedFormat => ResourceManager.GetString("SandboxSpeedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxProgressFormat => ResourceManager.GetString("SandboxProgressFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxOutputHeading => ResourceManager.GetString("SandboxOutputHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxFidelityNote => ResourceManager.GetString("SandboxFidelityNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxClipboardHeading => ResourceManager.GetString("SandboxClipboardHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxClipboardStartLabel => ResourceManager.GetString("SandboxClipboardStartLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxClipboardDescription => ResourceManager.GetString("SandboxClipboardDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxReplayClipboardLabel => ResourceManager.GetString("SandboxReplayClipboardLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxClipboardEmpty => ResourceManager.GetString("SandboxClipboardEmpty", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxClipboardRtfFormat => ResourceManager.GetString("SandboxClipboardRtfFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxClipboardHtmlFormat => ResourceManager.GetString("SandboxClipboardHtmlFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxMessageBoxesHeading => ResourceManager.GetString("SandboxMessageBoxesHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxMessageBoxesDescription => ResourceManager.GetString("SandboxMessageBoxesDescription", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAnswerRowFormat => ResourceManager.GetString("SandboxAnswerRowFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAddAnswerButton => ResourceManager.GetString("SandboxAddAnswerButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRemoveAnswerButton => ResourceManager.GetString("SandboxRemoveAnswerButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAnswerOk => ResourceManager.GetString("SandboxAnswerOk", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAnswerCancel => ResourceManager.GetString("SandboxAnswerCancel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAnswerYes => ResourceManager.GetString("SandboxAnswerYes", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAnswerNo => ResourceManager.GetString("SandboxAnswerNo", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAnswerRetry => ResourceManager.GetString("SandboxAnswerRetry", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAnswerAbort => ResourceManager.GetString("SandboxAnswerAbort", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAnswerIgnore => ResourceManager.GetString("SandboxAnswerIgnore", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxBeforeRunTab => ResourceManager.GetString("SandboxBeforeRunTab", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxLayoutMenuButton => ResourceManager.GetString("SandboxLayoutMenuButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRenameLayoutMenuItem => ResourceManager.GetString("SandboxRenameLayoutMenuItem", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxWindowSettingsButton => ResourceManager.GetString("SandboxWindowSettingsButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxMakeTriggerButton => ResourceManager.GetString("SandboxMakeTriggerButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxScreenSettingsButton => ResourceManager.GetString("SandboxScreenSettingsButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxScreenChipFormat => ResourceManager.GetString("SandboxScreenChipFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxAddScreenButton => ResourceManager.GetString("SandboxAddScreenButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRemoveScreenButton => ResourceManager.GetString("SandboxRemoveScreenButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxClipboardSummaryFormat => ResourceManager.GetString("SandboxClipboardSummaryFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxMessageBoxSummaryFormat => ResourceManager.GetString("SandboxMessageBoxSummaryFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxMessageBoxSummaryDefault => ResourceManager.GetString("SandboxMessageBoxSummaryDefault", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ListSeparator => ResourceManager.GetString("ListSeparator", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxStandInHelpText => ResourceManager.GetString("SandboxStandInHelpText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRuntimeErrorLineFormat => ResourceManager.GetString("SandboxRuntimeErrorLineFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRunningLineFormat => ResourceManager.GetString("SandboxRunningLineFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxConvertToScriptPrompt => ResourceManager.GetString("SandboxConvertToScriptPrompt", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxScreenNameFormat => ResourceManager.GetString("SandboxScreenNameFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxScreenNameLabel => ResourceManager.GetString("SandboxScreenNameLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxScreenScaleLabel => ResourceManager.GetString("SandboxScreenScaleLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxScaleFormat => ResourceManager.GetString("SandboxScaleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxDevicePathLabel => ResourceManager.GetString("SandboxDevicePathLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxScreenNameNote => ResourceManager.GetString("SandboxScreenNameNote", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxScreenChipAdvancedFormat => ResourceManager.GetString("SandboxScreenChipAdvancedFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxCopyStepsButton => ResourceManager.GetString("SandboxCopyStepsButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxCopyScriptButton => ResourceManager.GetString("SandboxCopyScriptButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxSaveAsSnippetButton => ResourceManager.GetString("SandboxSaveAsSnippetButton", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxSnippetName => ResourceManager.GetString("SandboxSnippetName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxDefaultLayoutName => ResourceManager.GetString("SandboxDefaultLayoutName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxNewLayoutNameFormat => ResourceManager.GetString("SandboxNewLayoutNameFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxNewWindowTitleFormat => ResourceManager.GetString("SandboxNewWindowTitleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxStarterEditorTitle => ResourceManager.GetString("SandboxStarterEditorTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxStarterFolderTitle => ResourceManager.GetString("SandboxStarterFolderTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxStarterBrowserTitle => ResourceManager.GetString("SandboxStarterBrowserTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxStarterTypedText => ResourceManager.GetString("SandboxStarterTypedText", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxEngineNoAnswer => ResourceManager.GetString("SandboxEngineNoAnswer", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxTooLargeFormat => ResourceManager.GetString("SandboxTooLargeFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRunOk => ResourceManager.GetString("SandboxRunOk", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRunLimitFormat => ResourceManager.GetString("SandboxRunLimitFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRuntimeErrorFormat => ResourceManager.GetString("SandboxRuntimeErrorFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxRuntimeErrorNoStepFormat => ResourceManager.GetString("SandboxRuntimeErrorNoStepFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxTruncated => ResourceManager.GetString("SandboxTruncated", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxTriggerBadge => ResourceManager.GetString("SandboxTriggerBadge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxTopmostBadge => ResourceManager.GetString("SandboxTopmostBadge", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SandboxDesktopAutomationName => ResourceManager.GetString("SandboxDesktopAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SettingsFilterAutomationName => ResourceManager.GetString("SettingsFilterAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SettingsFilterModeAutomationName => ResourceManager.GetString("SettingsFilterModeAutomationName", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SettingsFilterAll => ResourceManager.GetString("SettingsFilterAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SettingsFilterChanged => ResourceManager.GetString("SettingsFilterChanged", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SettingsFilterAdvancedOnly => ResourceManager.GetString("SettingsFilterAdvancedOnly", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SettingsFilterNoMatch => ResourceManager.GetString("SettingsFilterNoMatch", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SettingsRowDescriptionToggleFormat => ResourceManager.GetString("SettingsRowDescriptionToggleFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string SettingsRowChangedMarker => ResourceManager.GetString("SettingsRowChangedMarker", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string CountChangedSettingsOne => ResourceManager.GetString("CountChangedSettingsOne", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string CountChangedSettingsFormat => ResourceManager.GetString("CountChangedSettingsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string ShellWindowImportStrokesPlusMenuItem => ResourceManager.GetString("ShellWindowImportStrokesPlusMenuItem", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusImportTitle => ResourceManager.GetString("StrokesPlusImportTitle", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusFileFilter => ResourceManager.GetString("StrokesPlusFileFilter", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusLegacyBinaryFormat => ResourceManager.GetString("StrokesPlusLegacyBinaryFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusFileTooLargeFormat => ResourceManager.GetString("StrokesPlusFileTooLargeFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusNotSettingsFormat => ResourceManager.GetString("StrokesPlusNotSettingsFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusPasswordPrompt => ResourceManager.GetString("StrokesPlusPasswordPrompt", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusWrongPassword => ResourceManager.GetString("StrokesPlusWrongPassword", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusNoteNeedsPorting => ResourceManager.GetString("StrokesPlusNoteNeedsPorting", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusNoteUnknownGestureFormat => ResourceManager.GetString("StrokesPlusNoteUnknownGestureFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusNoteButtonOnlyAction => ResourceManager.GetString("StrokesPlusNoteButtonOnlyAction", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusNoteHotkeyWithoutKey => ResourceManager.GetString("StrokesPlusNoteHotkeyWithoutKey", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusNoteExpansionWithoutToken => ResourceManager.GetString("StrokesPlusNoteExpansionWithoutToken", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusReportHeading => ResourceManager.GetString("StrokesPlusReportHeading", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusReportIntro => ResourceManager.GetString("StrokesPlusReportIntro", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusReportShowAll => ResourceManager.GetString("StrokesPlusReportShowAll", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusReportSummaryLineFormat => ResourceManager.GetString("StrokesPlusReportSummaryLineFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusReportItemInGroupFormat => ResourceManager.GetString("StrokesPlusReportItemInGroupFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string StrokesPlusReportItemDetailFormat => ResourceManager.GetString("StrokesPlusReportItemDetailFormat", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
    }
}
