/*
 * Exposes localized UI text for the gallery, appearance, global events, steps and plugins pages as
 * read-only static properties on the partial Strings class. Each property passes its own name, via
 * nameof, as the resource key to the class's ResourceManager together with
 * CultureInfo.CurrentUICulture, and replaces a null result with string.Empty. Nothing is cached in
 * these getters, so every read calls GetString again against whatever UI culture is current at
 * that moment. The properties share no state besides the ResourceManager and do not call one
 * another, so they can be read in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Input.Observer.UI.Resources
{
    /// <summary>
    /// Strongly typed string accessor over the compiled resource table embedded into the
    /// assembly. Every getter looks its row up for the current UI culture and falls back
    /// to an empty string when the row is missing.
    /// </summary>
    public static partial class Strings
    {
        // Gallery — shuffle picking, draw-button use and style purchases.
        public static string AppearancePageGalleryShufflePickingNote => ResourceManager.GetString(nameof(AppearancePageGalleryShufflePickingNote), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Keys come from nameof at compile time, so renaming this property also renames the key it
        /// asks for. The resource row must be renamed to match, or the getter quietly returns an
        /// empty string instead of failing at build or run time.
        /// </summary>
        public static string AppearancePageGalleryShufflePickingTitle => ResourceManager.GetString(nameof(AppearancePageGalleryShufflePickingTitle), CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Culture is read on every access rather than captured once, so after CurrentUICulture
        /// changes on the calling thread the next read returns the new language. Text that was
        /// already copied into a control is not updated by this getter.
        /// </summary>
        public static string AppearancePageGalleryShuffleEvery => ResourceManager.GetString(nameof(AppearancePageGalleryShuffleEvery), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The tooltip row is independent of AppearancePageGalleryShuffleEvery. A translation that
        /// has one row but lacks the other yields a label with an empty tooltip, not an exception.
        /// </summary>
        public static string AppearancePageGalleryShuffleEveryTooltip => ResourceManager.GetString(nameof(AppearancePageGalleryShuffleEveryTooltip), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageGalleryShufflePicksEvery => ResourceManager.GetString(nameof(AppearancePageGalleryShufflePicksEvery), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// If a caller passes this text to string.Format and the row is missing, the empty fallback
        /// formats to an empty string without a FormatException. An empty template has no
        /// placeholders to check against the arguments.
        /// </summary>
        public static string AppearancePageGalleryShufflePicksFormat => ResourceManager.GetString(nameof(AppearancePageGalleryShufflePicksFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageGalleryButtonsNote => ResourceManager.GetString(nameof(AppearancePageGalleryButtonsNote), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// For a culture such as de-DE, ResourceManager tries de-DE, then the neutral de, then the
        /// default resources before it gives up and returns null. Only that final null is replaced
        /// by string.Empty here.
        /// </summary>
        public static string AppearancePageGalleryUseForButtonFormat => ResourceManager.GetString(nameof(AppearancePageGalleryUseForButtonFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageGalleryNoDrawButtons => ResourceManager.GetString(nameof(AppearancePageGalleryNoDrawButtons), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageGalleryAddPurchase => ResourceManager.GetString(nameof(AppearancePageGalleryAddPurchase), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageGalleryAddPurchaseTooltip => ResourceManager.GetString(nameof(AppearancePageGalleryAddPurchaseTooltip), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The null-coalescing guard covers only a missing row. Exceptions thrown by the lookup
        /// itself pass through this getter unhandled, such as MissingManifestResourceException when
        /// no usable resources can be found at all.
        /// </summary>
        public static string AppearancePageGalleryAddPurchaseFilter => ResourceManager.GetString(nameof(AppearancePageGalleryAddPurchaseFilter), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// A missing row and a row whose value is empty both come back as string.Empty. Callers
        /// cannot tell the two cases apart from this property.
        /// </summary>
        public static string StylePurchaseSavedFormat => ResourceManager.GetString(nameof(StylePurchaseSavedFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string StylePurchaseAlreadyAdded => ResourceManager.GetString(nameof(StylePurchaseAlreadyAdded), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string StylePurchaseNotAPurchase => ResourceManager.GetString(nameof(StylePurchaseNotAPurchase), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string StylePurchaseSaveFailed => ResourceManager.GetString(nameof(StylePurchaseSaveFailed), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// GetString throws InvalidOperationException, rather than returning null, when a row with
        /// this name holds a non-string object. In that case the empty fallback does not apply and
        /// the exception reaches the caller.
        /// </summary>
        public static string StylePurchaseOtherLicenseFormat => ResourceManager.GetString(nameof(StylePurchaseOtherLicenseFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string StylePurchaseNoLicenseFormat => ResourceManager.GetString(nameof(StylePurchaseNoLicenseFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string StylePurchaseUnreadableFormat => ResourceManager.GetString(nameof(StylePurchaseUnreadableFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Every getter in this file returns a non-null string, so callers may concatenate it or
        /// take its length without a null check.
        /// </summary>
        public static string AppearancePageGalleryMoreAccessibleFormat => ResourceManager.GetString(nameof(AppearancePageGalleryMoreAccessibleFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageGalleryAutomationName => ResourceManager.GetString(nameof(AppearancePageGalleryAutomationName), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The Outdated and NoStyles renderer rows have separate keys. Adding, removing or
        /// rewording one leaves the other untouched.
        /// </summary>
        public static string AppearancePageGalleryOutdatedRendererFormat => ResourceManager.GetString(nameof(AppearancePageGalleryOutdatedRendererFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageGalleryNoStylesRendererFormat => ResourceManager.GetString(nameof(AppearancePageGalleryNoStylesRendererFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The TrailColor and TrailWidth rows follow the same one-name-one-key rule. A typo in the
        /// resource file's key for either row shows up only as empty text at run time, because
        /// nameof checks the property name but nothing here checks the resource key.
        /// </summary>
        public static string AppearancePageTrailColorIgnoredFormat => ResourceManager.GetString(nameof(AppearancePageTrailColorIgnoredFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageTrailWidthIgnoredFormat => ResourceManager.GetString(nameof(AppearancePageTrailWidthIgnoredFormat), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Appearance page — mode names + action buttons.
        public static string AppearancePageModeNone => ResourceManager.GetString(nameof(AppearancePageModeNone), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Mode names are plain lookups, and no mapping to any setting or value is made in this
        /// file. Changing what a mode means is done where the text is used, not in this getter.
        /// </summary>
        public static string AppearancePageModeMatchStyle => ResourceManager.GetString(nameof(AppearancePageModeMatchStyle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageModeClassic => ResourceManager.GetString(nameof(AppearancePageModeClassic), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageCustomizeButton => ResourceManager.GetString(nameof(AppearancePageCustomizeButton), CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// The getter has no backing field. It returns whatever instance GetString hands back, or
        /// the shared string.Empty instance when the row is absent.
        /// </summary>
        public static string AppearancePageHintPendingNote => ResourceManager.GetString(nameof(AppearancePageHintPendingNote), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageRestartButton => ResourceManager.GetString(nameof(AppearancePageRestartButton), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Renderer gap lines.
        public static string AppearancePageRendererGapTitleFormat => ResourceManager.GetString(nameof(AppearancePageRendererGapTitleFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// NoneTitle is a separate key from AppearancePageRendererGapTitleFormat. Choosing between
        /// the fixed title and the template is left to the caller.
        /// </summary>
        public static string AppearancePageRendererGapNoneTitle => ResourceManager.GetString(nameof(AppearancePageRendererGapNoneTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageRendererGapNoRenderer => ResourceManager.GetString(nameof(AppearancePageRendererGapNoRenderer), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageRendererGapStarting => ResourceManager.GetString(nameof(AppearancePageRendererGapStarting), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageRendererGapSwitchedOff => ResourceManager.GetString(nameof(AppearancePageRendererGapSwitchedOff), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// These gap lines differ only in their keys. Each shares the same culture lookup and empty
        /// fallback, so adding another gap line takes one more property with its own name and a
        /// matching resource row.
        /// </summary>
        public static string AppearancePageRendererGapNotRunning => ResourceManager.GetString(nameof(AppearancePageRendererGapNotRunning), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageRendererGapNotDrawing => ResourceManager.GetString(nameof(AppearancePageRendererGapNotDrawing), CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Unit strings are returned exactly as stored, with no padding added. Any space between a
        /// number and its unit has to come from the resource text or from the caller.
        /// </summary>
        public static string AppearancePagePixelUnit => ResourceManager.GetString(nameof(AppearancePagePixelUnit), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePercentUnit => ResourceManager.GetString(nameof(AppearancePagePercentUnit), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// AppearancePageMillisecondUnit and GlobalEventsMillisecondUnit are distinct keys. The two
        /// pages can therefore show different text even though both names mention milliseconds.
        /// </summary>
        public static string AppearancePageMillisecondUnit => ResourceManager.GetString(nameof(AppearancePageMillisecondUnit), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Monitor and position dropdown options.
        public static string AppearancePageMonitorPrimaryOption => ResourceManager.GetString(nameof(AppearancePageMonitorPrimaryOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Option text is looked up on each read. A list of options filled once keeps the text of
        /// whichever culture was current when it was filled.
        /// </summary>
        public static string AppearancePageMonitorGestureStartOption => ResourceManager.GetString(nameof(AppearancePageMonitorGestureStartOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionFollowCursorOption => ResourceManager.GetString(nameof(AppearancePagePositionFollowCursorOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionTopLeftOption => ResourceManager.GetString(nameof(AppearancePagePositionTopLeftOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionTopCenterOption => ResourceManager.GetString(nameof(AppearancePagePositionTopCenterOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionTopRightOption => ResourceManager.GetString(nameof(AppearancePagePositionTopRightOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionMiddleLeftOption => ResourceManager.GetString(nameof(AppearancePagePositionMiddleLeftOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionMiddleCenterOption => ResourceManager.GetString(nameof(AppearancePagePositionMiddleCenterOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionMiddleRightOption => ResourceManager.GetString(nameof(AppearancePagePositionMiddleRightOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionBottomLeftOption => ResourceManager.GetString(nameof(AppearancePagePositionBottomLeftOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionBottomCenterOption => ResourceManager.GetString(nameof(AppearancePagePositionBottomCenterOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePagePositionBottomRightOption => ResourceManager.GetString(nameof(AppearancePagePositionBottomRightOption), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The nine fixed-position options plus FollowCursor and Custom make eleven separate
        /// position keys. Nothing here orders them, so any dropdown order is set wherever the
        /// options are listed.
        /// </summary>
        public static string AppearancePagePositionCustomOption => ResourceManager.GetString(nameof(AppearancePagePositionCustomOption), CultureInfo.CurrentUICulture) ?? string.Empty;

        // General page — Startup card.
        public static string GeneralPageStartupCardTitle => ResourceManager.GetString(nameof(GeneralPageStartupCardTitle), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Colour-field picker tooltip.
        public static string ColorFieldPickerTooltip => ResourceManager.GetString(nameof(ColorFieldPickerTooltip), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Global events page.
        public static string GlobalEventsPageTitle => ResourceManager.GetString(nameof(GlobalEventsPageTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// These page and card titles take no arguments. Any changing part of a heading has to be
        /// added by the caller.
        /// </summary>
        public static string GlobalEventsPageSubtitle => ResourceManager.GetString(nameof(GlobalEventsPageSubtitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsMouseCardTitle => ResourceManager.GetString(nameof(GlobalEventsMouseCardTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsOutcomesCardTitle => ResourceManager.GetString(nameof(GlobalEventsOutcomesCardTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsSystemCardTitle => ResourceManager.GetString(nameof(GlobalEventsSystemCardTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleMouseLeft => ResourceManager.GetString(nameof(GlobalEventsTitleMouseLeft), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleMouseMiddle => ResourceManager.GetString(nameof(GlobalEventsTitleMouseMiddle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleMouseRight => ResourceManager.GetString(nameof(GlobalEventsTitleMouseRight), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleMouseX1 => ResourceManager.GetString(nameof(GlobalEventsTitleMouseX1), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleMouseX2 => ResourceManager.GetString(nameof(GlobalEventsTitleMouseX2), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleWheelVertical => ResourceManager.GetString(nameof(GlobalEventsTitleWheelVertical), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleWheelHorizontal => ResourceManager.GetString(nameof(GlobalEventsTitleWheelHorizontal), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Load and Unload are separate rows resolved independently, so one can be translated while
        /// the other still falls back.
        /// </summary>
        public static string GlobalEventsTitleLoad => ResourceManager.GetString(nameof(GlobalEventsTitleLoad), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleUnload => ResourceManager.GetString(nameof(GlobalEventsTitleUnload), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleHardwareChanged => ResourceManager.GetString(nameof(GlobalEventsTitleHardwareChanged), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleForegroundChanged => ResourceManager.GetString(nameof(GlobalEventsTitleForegroundChanged), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsTitleRelease => ResourceManager.GetString(nameof(GlobalEventsTitleRelease), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The event titles differ only in key. If a culture lacks one of them, only that title
        /// comes back empty while the rest still resolve.
        /// </summary>
        public static string GlobalEventsTitleNoMatch => ResourceManager.GetString(nameof(GlobalEventsTitleNoMatch), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Trigger behaviors.
        public static string GlobalEventsBehaviorDownUp => ResourceManager.GetString(nameof(GlobalEventsBehaviorDownUp), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Each behaviour label is a fixed string with no placeholders. Wording that depends on a
        /// specific event has to be chosen by the caller picking the right property.
        /// </summary>
        public static string GlobalEventsBehaviorDownOnly => ResourceManager.GetString(nameof(GlobalEventsBehaviorDownOnly), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsBehaviorPerTick => ResourceManager.GetString(nameof(GlobalEventsBehaviorPerTick), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsBehaviorOnLoad => ResourceManager.GetString(nameof(GlobalEventsBehaviorOnLoad), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Consume throttle note.
        public static string GlobalEventsConsumeThrottleTitle => ResourceManager.GetString(nameof(GlobalEventsConsumeThrottleTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Title and Detail rows are paired only by naming. Each is fetched separately, so a caller
        /// showing both makes two lookups, and either one may come back empty if a translation
        /// lacks it.
        /// </summary>
        public static string GlobalEventsConsumeThrottleDetail => ResourceManager.GetString(nameof(GlobalEventsConsumeThrottleDetail), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Enabled-without-script tooltip.
        public static string GlobalEventsEnabledWithoutScriptTooltip => ResourceManager.GetString(nameof(GlobalEventsEnabledWithoutScriptTooltip), CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// This property uses the same lookup and fallback as the grouped properties above. Its
        /// position in the file has no effect on the key it reads.
        /// </summary>
        public static string GlobalEventsBehaviorPromptsOnOverrun => ResourceManager.GetString(nameof(GlobalEventsBehaviorPromptsOnOverrun), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsBehaviorRealArrivals => ResourceManager.GetString(nameof(GlobalEventsBehaviorRealArrivals), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsBehaviorSkippedWhileDisabled => ResourceManager.GetString(nameof(GlobalEventsBehaviorSkippedWhileDisabled), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsBehaviorAnyDrawButton => ResourceManager.GetString(nameof(GlobalEventsBehaviorAnyDrawButton), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsBehaviorAfterCapture => ResourceManager.GetString(nameof(GlobalEventsBehaviorAfterCapture), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsSummaryNone => ResourceManager.GetString(nameof(GlobalEventsSummaryNone), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// StepsFormat and StepsOne are distinct keys, and this class does not choose between them
        /// by count. That choice, and any number formatting, happens where the properties are used.
        /// </summary>
        public static string GlobalEventsSummaryStepsFormat => ResourceManager.GetString(nameof(GlobalEventsSummaryStepsFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsSummaryScriptFormat => ResourceManager.GetString(nameof(GlobalEventsSummaryScriptFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsSummaryAhkFormat => ResourceManager.GetString(nameof(GlobalEventsSummaryAhkFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Ahk appears in the key exactly as written, so the resource row must use the same
        /// spelling. Matching is case-sensitive unless the ResourceManager is set to ignore case.
        /// </summary>
        public static string GlobalEventsSummaryStepsOne => ResourceManager.GetString(nameof(GlobalEventsSummaryStepsOne), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsSummaryScriptOne => ResourceManager.GetString(nameof(GlobalEventsSummaryScriptOne), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsSummaryAhkOne => ResourceManager.GetString(nameof(GlobalEventsSummaryAhkOne), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Draw-button script card.
        public static string GlobalEventsDrawButtonNote => ResourceManager.GetString(nameof(GlobalEventsDrawButtonNote), CultureInfo.CurrentUICulture) ?? string.Empty;

        // List card + consume column.
        public static string GlobalEventsListTitle => ResourceManager.GetString(nameof(GlobalEventsListTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Enabled and Consume labels are short fixed strings. When neither the culture nor its
        /// parent chain holds a row, the label is empty rather than shown in some other language.
        /// </summary>
        public static string GlobalEventsEnabledLabel => ResourceManager.GetString(nameof(GlobalEventsEnabledLabel), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsConsumeLabel => ResourceManager.GetString(nameof(GlobalEventsConsumeLabel), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsConsumeDescription => ResourceManager.GetString(nameof(GlobalEventsConsumeDescription), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsConsumeBlocked => ResourceManager.GetString(nameof(GlobalEventsConsumeBlocked), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsConsumeIgnoredTitle => ResourceManager.GetString(nameof(GlobalEventsConsumeIgnoredTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsConsumeIgnoredDetail => ResourceManager.GetString(nameof(GlobalEventsConsumeIgnoredDetail), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// NoScript and Ignored are separate Title/Detail pairs. Showing one pair never reads the
        /// other, so each pair needs its own translated rows.
        /// </summary>
        public static string GlobalEventsConsumeNoScriptTitle => ResourceManager.GetString(nameof(GlobalEventsConsumeNoScriptTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsConsumeNoScriptDetail => ResourceManager.GetString(nameof(GlobalEventsConsumeNoScriptDetail), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Throttle control.
        public static string GlobalEventsThrottleLabel => ResourceManager.GetString(nameof(GlobalEventsThrottleLabel), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GlobalEventsThrottleDescription => ResourceManager.GetString(nameof(GlobalEventsThrottleDescription), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The unit text comes back exactly as stored and is not tied to any number. Placing it
        /// next to the throttle value is the caller's job.
        /// </summary>
        public static string GlobalEventsMillisecondUnit => ResourceManager.GetString(nameof(GlobalEventsMillisecondUnit), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Engine label.
        public static string GlobalEventsEngineLabel => ResourceManager.GetString(nameof(GlobalEventsEngineLabel), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Banners.
        public static string GlobalEventsBannerSystemEvents => ResourceManager.GetString(nameof(GlobalEventsBannerSystemEvents), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Banner rows are plain lookups with no arguments. Hiding or showing a banner is decided
        /// where the text is used; this getter only supplies the string.
        /// </summary>
        public static string GlobalEventsBannerWheelThrottle => ResourceManager.GetString(nameof(GlobalEventsBannerWheelThrottle), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Convert-to-script prompt body.
        public static string GlobalEventsConvertToScriptPrompt => ResourceManager.GetString(nameof(GlobalEventsConvertToScriptPrompt), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Steps code box + snippet parsing.
        public static string StepsCodeShow => ResourceManager.GetString(nameof(StepsCodeShow), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// StepsCodeShow and StepsCodeHide are two keys, so toggling the text means reading the
        /// other property. Neither getter keeps any show or hide state.
        /// </summary>
        public static string StepsCodeHide => ResourceManager.GetString(nameof(StepsCodeHide), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string StepsCodeNote => ResourceManager.GetString(nameof(StepsCodeNote), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string SnippetsParseButton => ResourceManager.GetString(nameof(SnippetsParseButton), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The result is a fixed string. Anything about which line was parsed has to be added by
        /// the caller.
        /// </summary>
        public static string SnippetsParseOkOneLine => ResourceManager.GetString(nameof(SnippetsParseOkOneLine), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string SnippetsCopyCallHintTip => ResourceManager.GetString(nameof(SnippetsCopyCallHintTip), CultureInfo.CurrentUICulture) ?? string.Empty;

        // Plugins page.
        public static string PluginsPageTitle => ResourceManager.GetString(nameof(PluginsPageTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// As with the other Format rows, a missing subtitle template yields an empty string. That
        /// empty string formats to empty output instead of showing the raw key.
        /// </summary>
        public static string PluginsPageSubtitleFormat => ResourceManager.GetString(nameof(PluginsPageSubtitleFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsStatusNotInUse => ResourceManager.GetString(nameof(PluginsStatusNotInUse), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsRendererBadge => ResourceManager.GetString(nameof(PluginsRendererBadge), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsUseAsRendererButton => ResourceManager.GetString(nameof(PluginsUseAsRendererButton), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsRendererChangedTitle => ResourceManager.GetString(nameof(PluginsRendererChangedTitle), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// This template has its own key and does not share text with PluginsRendererChangedTitle.
        /// Each row is looked up in a separate call.
        /// </summary>
        public static string PluginsAddedRendererFormat => ResourceManager.GetString(nameof(PluginsAddedRendererFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsChangeRefused => ResourceManager.GetString(nameof(PluginsChangeRefused), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Although its name starts with AppearancePage, this key sits among the plugin rows.
        /// Grouping in the file does not affect lookup, which depends only on the property name.
        /// </summary>
        public static string AppearancePageModeRendererNone => ResourceManager.GetString(nameof(AppearancePageModeRendererNone), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string AppearancePageOwnerChangeLink => ResourceManager.GetString(nameof(AppearancePageOwnerChangeLink), CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// The intro text is fetched fresh on each read, so reading it after a culture switch
        /// returns the newly selected language when that culture's resources have the row.
        /// </summary>
        public static string PluginsIntro => ResourceManager.GetString(nameof(PluginsIntro), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsColumnActions => ResourceManager.GetString(nameof(PluginsColumnActions), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsColumnCapabilities => ResourceManager.GetString(nameof(PluginsColumnCapabilities), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// There is one key per capability name: eight named capabilities, plus an
        /// unknown-capability template and a none label. No conversion from a capability value to
        /// its label happens in this file.
        /// </summary>
        public static string PluginsCapabilityDrawing => ResourceManager.GetString(nameof(PluginsCapabilityDrawing), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsCapabilityHint => ResourceManager.GetString(nameof(PluginsCapabilityHint), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsCapabilityDisplayMessage => ResourceManager.GetString(nameof(PluginsCapabilityDisplayMessage), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsCapabilityCommands => ResourceManager.GetString(nameof(PluginsCapabilityCommands), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsCapabilityBuiltins => ResourceManager.GetString(nameof(PluginsCapabilityBuiltins), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsCapabilityScriptEngine => ResourceManager.GetString(nameof(PluginsCapabilityScriptEngine), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsCapabilitySettings => ResourceManager.GetString(nameof(PluginsCapabilitySettings), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsCapabilityStyles => ResourceManager.GetString(nameof(PluginsCapabilityStyles), CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string PluginsSettingsTooltip => ResourceManager.GetString(nameof(PluginsSettingsTooltip), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The error text is a fixed string. Any exception detail shown alongside it must come from
        /// the caller.
        /// </summary>
        public static string PluginsOpenSettingsError => ResourceManager.GetString(nameof(PluginsOpenSettingsError), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// This template is the fallback wording for capabilities without their own row. If the
        /// template itself is missing, formatting it produces an empty string.
        /// </summary>
        public static string PluginsCapabilityUnknownFormat => ResourceManager.GetString(nameof(PluginsCapabilityUnknownFormat), CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// PluginsCapabilitiesNone is separate from the unknown-capability template. An empty
        /// capability list and an unrecognized capability therefore read different rows.
        /// </summary>
        public static string PluginsCapabilitiesNone => ResourceManager.GetString(nameof(PluginsCapabilitiesNone), CultureInfo.CurrentUICulture) ?? string.Empty;
    }
}
