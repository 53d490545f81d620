/*
 * Serves localized interface text as static read-only properties. Each one asks the class's
 * ResourceManager for one fixed key under the current UI culture and turns a null result into
 * string.Empty. Nothing is cached in these getters: every read repeats the lookup and reads
 * CultureInfo.CurrentUICulture again, so changing that culture affects the next read with no other
 * work. Because a missing entry comes back as an empty string rather than null, callers never need
 * a null check, but a missing or misnamed entry shows as blank text instead of raising an error.
 * Properties whose names end in Format are handed back unformatted, and any argument substitution
 * is left to the caller.
 */
namespace Input.Observer.UI.Resources
{
    public static partial class Strings
    {
        // ── KeyNames ────────────────────────────────────────────────────

        public static string KeyNameScrollLock => ResourceManager.GetString("KeyNameScrollLock", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Each key literal in this class spells out its own property name. Renaming a property
        /// without renaming the matching resource entry leaves the getter returning an empty
        /// string, and nothing at compile time or run time flags it.
        /// </summary>
        public static string KeyNamePause => ResourceManager.GetString("KeyNamePause", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The culture is read at the moment of access, so a caller that keeps the returned string
        /// keeps the text of whichever UI culture was current when it read the property.
        /// </summary>
        public static string KeyNameInsert => ResourceManager.GetString("KeyNameInsert", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// When the lookup yields null, for instance because no entry under this key can be found,
        /// the coalescing operator substitutes string.Empty, so this getter never returns null.
        /// </summary>
        public static string KeyNameMenu => ResourceManager.GetString("KeyNameMenu", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Returned as a raw template with its placeholders intact. If the entry is absent the
        /// template is empty, and String.Format on an empty template returns an empty string and
        /// ignores its arguments, so a missing entry makes the formatted result blank rather than
        /// throwing.
        /// </summary>
        public static string KeyNameFunctionKeyFormat => ResourceManager.GetString("KeyNameFunctionKeyFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        // ── GeneralPage ────────────────────────────────────────────────
        // Labels and descriptions for each row of the Settings > General page.

        public static string GeneralPageCancelTimeoutLabel => ResourceManager.GetString("GeneralPageCancelTimeoutLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Label and description are separate keys, so each can be present or missing independently
        /// of the other.
        /// </summary>
        public static string GeneralPageCancelTimeoutDescription => ResourceManager.GetString("GeneralPageCancelTimeoutDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// A distinct key from the label above, so the disabled-state wording can be localized
        /// without touching the label; it goes through the same uncached lookup.
        /// </summary>
        public static string GeneralPageCancelTimeoutDisabledLabel => ResourceManager.GetString("GeneralPageCancelTimeoutDisabledLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string GeneralPageIgnoreModifierKeysLabel => ResourceManager.GetString("GeneralPageIgnoreModifierKeysLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Like every description getter here, this one returns the text exactly as the lookup
        /// gives it, without trimming or wrapping; any layout is up to the view that shows it.
        /// </summary>
        public static string GeneralPageIgnoreModifierKeysDescription => ResourceManager.GetString("GeneralPageIgnoreModifierKeysDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string GeneralPageFallBackToGlobalLabel => ResourceManager.GetString("GeneralPageFallBackToGlobalLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Each access costs a resource lookup keyed by culture. Code that reads this in a tight
        /// loop repeats that work, since no value is held in a field.
        /// </summary>
        public static string GeneralPageFallBackToGlobalDescription => ResourceManager.GetString("GeneralPageFallBackToGlobalDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string GeneralPageTextExpansionEnabledLabel => ResourceManager.GetString("GeneralPageTextExpansionEnabledLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The getter takes no parameters, so the only input besides the fixed key is the thread's
        /// current UI culture. Two threads with different UI cultures can read different text from
        /// the same property.
        /// </summary>
        public static string GeneralPageTextExpansionEnabledDescription => ResourceManager.GetString("GeneralPageTextExpansionEnabledDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string GeneralPageTextExpansionSpaceBoundaryLabel => ResourceManager.GetString("GeneralPageTextExpansionSpaceBoundaryLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Returns the entry for the current UI culture. When only some cultures carry this key,
        /// readers under the others get whatever the lookup falls back to, or empty text if it
        /// finds nothing.
        /// </summary>
        public static string GeneralPageTextExpansionSpaceBoundaryDescription => ResourceManager.GetString("GeneralPageTextExpansionSpaceBoundaryDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string GeneralPageTextExpansionTabBoundaryLabel => ResourceManager.GetString("GeneralPageTextExpansionTabBoundaryLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageTextExpansionTabBoundaryDescription => ResourceManager.GetString("GeneralPageTextExpansionTabBoundaryDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Space, Tab and Enter boundary rows each have their own label and description keys, six
        /// lookups in all when a page reads every one.
        /// </summary>
        public static string GeneralPageTextExpansionEnterBoundaryLabel => ResourceManager.GetString("GeneralPageTextExpansionEnterBoundaryLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageTextExpansionEnterBoundaryDescription => ResourceManager.GetString("GeneralPageTextExpansionEnterBoundaryDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Pairs with GeneralPageBeforeAfterTimeoutDescription below; both entries must exist in
        /// the resources for the row to show full text.
        /// </summary>
        public static string GeneralPageBeforeAfterTimeoutLabel => ResourceManager.GetString("GeneralPageBeforeAfterTimeoutLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageBeforeAfterTimeoutDescription => ResourceManager.GetString("GeneralPageBeforeAfterTimeoutDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Heading and description for the wheel throttle; the vertical and horizontal captions
        /// that follow are separate keys, so each axis can be labelled on its own.
        /// </summary>
        public static string GeneralPageWheelThrottleLabel => ResourceManager.GetString("GeneralPageWheelThrottleLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageWheelThrottleDescription => ResourceManager.GetString("GeneralPageWheelThrottleDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageWheelThrottleVerticalLabel => ResourceManager.GetString("GeneralPageWheelThrottleVerticalLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageWheelThrottleHorizontalLabel => ResourceManager.GetString("GeneralPageWheelThrottleHorizontalLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// The literal must match the resource entry exactly, including case unless the manager is
        /// set to ignore case, since the lookup is by name and a mismatch gives empty text.
        /// </summary>
        public static string GeneralPageAhkEnabledLabel => ResourceManager.GetString("GeneralPageAhkEnabledLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageAhkEnabledDescription => ResourceManager.GetString("GeneralPageAhkEnabledDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// As with the other label getters, empty text here does not signal an error; a caller
        /// cannot tell a missing entry from one stored as an empty string.
        /// </summary>
        public static string GeneralPageAhkExecutablePathLabel => ResourceManager.GetString("GeneralPageAhkExecutablePathLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageAhkExecutablePathDescription => ResourceManager.GetString("GeneralPageAhkExecutablePathDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>Caption on the "…" button that opens the file picker for the AHK executable path.</summary>
        public static string GeneralPageBrowseButton => ResourceManager.GetString("GeneralPageBrowseButton", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>File-picker filter for AutoHotkey.exe.</summary>
        public static string GeneralPageAhkExecutableDialogFilter => ResourceManager.GetString("GeneralPageAhkExecutableDialogFilter", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Supplies wording only; no numeric value or range is read or checked here.
        /// </summary>
        public static string GeneralPageMaxPluginCommandQueueSizeLabel => ResourceManager.GetString("GeneralPageMaxPluginCommandQueueSizeLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageMaxPluginCommandQueueSizeDescription => ResourceManager.GetString("GeneralPageMaxPluginCommandQueueSizeDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Label and description for the config-file row; the reveal button caption and the
        /// encrypted, plain and redirected texts after it are each looked up under their own key.
        /// </summary>
        public static string GeneralPageEffectiveConfigFileLabel => ResourceManager.GetString("GeneralPageEffectiveConfigFileLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageEffectiveConfigFileDescription => ResourceManager.GetString("GeneralPageEffectiveConfigFileDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageRevealButton => ResourceManager.GetString("GeneralPageRevealButton", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Encrypted and plain captions are two independent keys; choosing between them is done by
        /// the caller, not here.
        /// </summary>
        public static string GeneralPageConfigEncryptedLabel => ResourceManager.GetString("GeneralPageConfigEncryptedLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageConfigPlainLabel => ResourceManager.GetString("GeneralPageConfigPlainLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Template handed back unformatted. If the entry is absent, a caller formatting it gets an
        /// empty string, so the redirect text silently disappears.
        /// </summary>
        public static string GeneralPageConfigRedirectedFormat => ResourceManager.GetString("GeneralPageConfigRedirectedFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        public static string GeneralPageRecordingsRetentionLabel => ResourceManager.GetString("GeneralPageRecordingsRetentionLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageRecordingsRetentionDescription => ResourceManager.GetString("GeneralPageRecordingsRetentionDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Unit caption kept as its own key, separate from the label, so a caller can place it next
        /// to a number; it is returned without any number inserted.
        /// </summary>
        public static string GeneralPageRecordingsRetentionUnit => ResourceManager.GetString("GeneralPageRecordingsRetentionUnit", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// The start-confirmation and stop-toast settings each have a label and a description key;
        /// all four are looked up independently on each read.
        /// </summary>
        public static string GeneralPageMacroRecordingStartConfirmationLabel => ResourceManager.GetString("GeneralPageMacroRecordingStartConfirmationLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageMacroRecordingStartConfirmationDescription => ResourceManager.GetString("GeneralPageMacroRecordingStartConfirmationDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageMacroRecordingStopToastLabel => ResourceManager.GetString("GeneralPageMacroRecordingStopToastLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageMacroRecordingStopToastDescription => ResourceManager.GetString("GeneralPageMacroRecordingStopToastDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Wording only; this getter neither reads nor changes any startup setting, it just returns
        /// text for the current UI culture.
        /// </summary>
        public static string GeneralPageStartWithWindowsLabel => ResourceManager.GetString("GeneralPageStartWithWindowsLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string GeneralPageStartWithWindowsDescription => ResourceManager.GetString("GeneralPageStartWithWindowsDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        // ── TriggerCard.xaml — trigger-type badge chips on the home page's trigger rows ──

        /// <summary>Type badge shown on a trigger row whose <c>Type</c> is <c>Gesture</c>.</summary>
        public static string TriggerCardGestureBadge => ResourceManager.GetString("TriggerCardGestureBadge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Type badge shown on a trigger row whose <c>Type</c> is <c>Hotkey</c>.</summary>
        public static string TriggerCardHotkeyBadge => ResourceManager.GetString("TriggerCardHotkeyBadge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Type badge shown on a trigger row whose <c>Type</c> is <c>Expansion</c>.</summary>
        public static string TriggerCardExpansionBadge => ResourceManager.GetString("TriggerCardExpansionBadge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Type badge shown on a trigger row whose <c>Type</c> is <c>Wheel</c>.</summary>
        public static string TriggerCardWheelBadge => ResourceManager.GetString("TriggerCardWheelBadge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Caption on the ghost button in the "Do this when:" list that creates a new wheel scroll trigger.</summary>
        public static string ActionEditorAddWheelTrigger => ResourceManager.GetString("ActionEditorAddWheelTrigger", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The four direction options are separate keys; a caller that lists them together makes
        /// four lookups, one per property read.
        /// </summary>
        public static string ActionEditorWheelUpOption => ResourceManager.GetString("ActionEditorWheelUpOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelDownOption => ResourceManager.GetString("ActionEditorWheelDownOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelLeftOption => ResourceManager.GetString("ActionEditorWheelLeftOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelRightOption => ResourceManager.GetString("ActionEditorWheelRightOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Heading and description keys for the direction picker, resolved on each read like the
        /// options above them.
        /// </summary>
        public static string ActionEditorWheelDirectionLabel => ResourceManager.GetString("ActionEditorWheelDirectionLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelDirectionDescription => ResourceManager.GetString("ActionEditorWheelDirectionDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelModifierHandlingDescription => ResourceManager.GetString("ActionEditorWheelModifierHandlingDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Shape label, choose hint, any-stroke text and clear link are four separate entries; a
        /// missing one leaves only that piece blank.
        /// </summary>
        public static string ActionEditorWheelShapeLabel => ResourceManager.GetString("ActionEditorWheelShapeLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelShapeChooseHint => ResourceManager.GetString("ActionEditorWheelShapeChooseHint", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelShapeAnyStroke => ResourceManager.GetString("ActionEditorWheelShapeAnyStroke", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Link caption for clearing the shape; any click handling is wired outside this getter.
        /// </summary>
        public static string ActionEditorWheelShapeClearLink => ResourceManager.GetString("ActionEditorWheelShapeClearLink", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelShapeDescription => ResourceManager.GetString("ActionEditorWheelShapeDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Raw template that a caller fills in. An empty template from a missing entry makes the
        /// formatted summary empty instead of failing.
        /// </summary>
        public static string ActionEditorWheelShapeSummaryFormat => ResourceManager.GetString("ActionEditorWheelShapeSummaryFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorWheelModifierOnceNote => ResourceManager.GetString("ActionEditorWheelModifierOnceNote", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Link caption only; any action the link takes is attached by the caller, not by this
        /// getter.
        /// </summary>
        public static string ActionEditorConvertToWheelTriggerLink => ResourceManager.GetString("ActionEditorConvertToWheelTriggerLink", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Title shared by the two shadowed-wheel detail templates below; this class does not
        /// choose between Up and Down, each is its own property.
        /// </summary>
        public static string ActionEditorIssueWheelShadowedTitle => ResourceManager.GetString("ActionEditorIssueWheelShadowedTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Up and Down templates are looked up separately and returned unformatted; arguments are
        /// supplied by the caller.
        /// </summary>
        public static string ActionEditorIssueWheelShadowedUpDetailFormat => ResourceManager.GetString("ActionEditorIssueWheelShadowedUpDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueWheelShadowedDownDetailFormat => ResourceManager.GetString("ActionEditorIssueWheelShadowedDownDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Title paired with the Wins and Loses detail templates; both are raw formats, and which
        /// one is read is up to the caller.
        /// </summary>
        public static string ActionEditorIssueWheelTitle => ResourceManager.GetString("ActionEditorIssueWheelTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueWheelWinsDetailFormat => ResourceManager.GetString("ActionEditorIssueWheelWinsDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Loses template sits beside Wins; both are formats returned without arguments applied.
        /// </summary>
        public static string ActionEditorIssueWheelLosesDetailFormat => ResourceManager.GetString("ActionEditorIssueWheelLosesDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        // ── TriggerCard.xaml — trigger-type badge chips on the home page's trigger rows ──

        /// <summary>Type badge shown on a trigger row whose <c>Type</c> is <c>Chord</c>.</summary>
        public static string TriggerCardChordBadge => ResourceManager.GetString("TriggerCardChordBadge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Type badge shown on a trigger row whose <c>Type</c> is <c>Sequence</c>.</summary>
        public static string TriggerCardSequenceBadge => ResourceManager.GetString("TriggerCardSequenceBadge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Type badge shown on a trigger row whose <c>Type</c> is <c>PluginEvent</c>.</summary>
        public static string TriggerCardPluginEventBadge => ResourceManager.GetString("TriggerCardPluginEventBadge", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Caption on the ghost button in the "Do this when:" list that creates a new plugin-event trigger.</summary>
        public static string ActionEditorAddPluginEventTrigger => ResourceManager.GetString("ActionEditorAddPluginEventTrigger", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Description key for plugin events; read anew on each access, with no caching between
        /// reads.
        /// </summary>
        public static string ActionEditorPluginEventDescription => ResourceManager.GetString("ActionEditorPluginEventDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorPluginEventPluginLabel => ResourceManager.GetString("ActionEditorPluginEventPluginLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorPluginEventEventLabel => ResourceManager.GetString("ActionEditorPluginEventEventLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Template returned as the lookup gives it. The caller inserts the unknown note's
        /// argument, and an absent entry makes that note format to an empty string.
        /// </summary>
        public static string ActionEditorPluginEventUnknownNoteFormat => ResourceManager.GetString("ActionEditorPluginEventUnknownNoteFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorPluginEventValuesLabel => ResourceManager.GetString("ActionEditorPluginEventValuesLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorPluginEventValuesDescription => ResourceManager.GetString("ActionEditorPluginEventValuesDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorPluginEventNotConnectedNote => ResourceManager.GetString("ActionEditorPluginEventNotConnectedNote", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Summary template handed back unformatted; ActionEditorDescNoPluginEvent below is a plain
        /// key with no Format suffix.
        /// </summary>
        public static string ActionEditorPluginEventSummaryFormat => ResourceManager.GetString("ActionEditorPluginEventSummaryFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorDescNoPluginEvent => ResourceManager.GetString("ActionEditorDescNoPluginEvent", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Title plus Wins and Loses templates follow the same three-key shape as the wheel issue
        /// strings above.
        /// </summary>
        public static string ActionEditorIssuePluginEventTitle => ResourceManager.GetString("ActionEditorIssuePluginEventTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssuePluginEventWinsDetailFormat => ResourceManager.GetString("ActionEditorIssuePluginEventWinsDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Loses counterpart to the Wins template above; formatted by the caller.
        /// </summary>
        public static string ActionEditorIssuePluginEventLosesDetailFormat => ResourceManager.GetString("ActionEditorIssuePluginEventLosesDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Caption on the ghost button in the "Do this when:" list that creates a new chord trigger.</summary>
        public static string ActionEditorAddChordTrigger => ResourceManager.GetString("ActionEditorAddChordTrigger", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Description and button label for chords come from two independent lookups.
        /// </summary>
        public static string ActionEditorChordDescription => ResourceManager.GetString("ActionEditorChordDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Label for the chord's button picker, one plain lookup with no formatting.
        /// </summary>
        public static string ActionEditorChordButtonLabel => ResourceManager.GetString("ActionEditorChordButtonLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>Heading of the chord trigger's firing-order picker.</summary>
        public static string ActionEditorChordOrderLabel => ResourceManager.GetString("ActionEditorChordOrderLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// After, Before and Either options are three keys; their order here does not set any order
        /// in a list, which the caller builds.
        /// </summary>
        public static string ActionEditorChordOrderAfterOption => ResourceManager.GetString("ActionEditorChordOrderAfterOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorChordOrderBeforeOption => ResourceManager.GetString("ActionEditorChordOrderBeforeOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorChordOrderEitherOption => ResourceManager.GetString("ActionEditorChordOrderEitherOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorChordOrderDescription => ResourceManager.GetString("ActionEditorChordOrderDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Caption key for the any-draw-button choice; returned as text only.
        /// </summary>
        public static string ActionEditorChordAnyDrawButton => ResourceManager.GetString("ActionEditorChordAnyDrawButton", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Three summary templates, one per ordering option above; each is returned raw, and the
        /// caller selects and formats the one that applies.
        /// </summary>
        public static string ActionEditorChordSummaryAfterFormat => ResourceManager.GetString("ActionEditorChordSummaryAfterFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorChordSummaryBeforeFormat => ResourceManager.GetString("ActionEditorChordSummaryBeforeFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorChordSummaryEitherFormat => ResourceManager.GetString("ActionEditorChordSummaryEitherFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Caption on the chord editor's input-kind combo box (gesture button vs. hotkey key).</summary>
        public static string ActionEditorChordInputLabel => ResourceManager.GetString("ActionEditorChordInputLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>Combo-box option in that picker for gesture-button components.</summary>
        public static string ActionEditorChordInputButtonOption => ResourceManager.GetString("ActionEditorChordInputButtonOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>Combo-box option in that picker for hotkey key components.</summary>
        public static string ActionEditorChordInputKeyOption => ResourceManager.GetString("ActionEditorChordInputKeyOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Key-chord description, key label and key description are separate entries, resolved
        /// against the current UI culture each time.
        /// </summary>
        public static string ActionEditorKeyChordDescription => ResourceManager.GetString("ActionEditorKeyChordDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorKeyChordKeyLabel => ResourceManager.GetString("ActionEditorKeyChordKeyLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorKeyChordKeyDescription => ResourceManager.GetString("ActionEditorKeyChordKeyDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Two templates, one for a chord with a key and one without; the caller chooses which to
        /// format, and either formats to empty if its entry is absent.
        /// </summary>
        public static string ActionEditorKeyChordSummaryFormat => ResourceManager.GetString("ActionEditorKeyChordSummaryFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorKeyChordNoKeySummaryFormat => ResourceManager.GetString("ActionEditorKeyChordNoKeySummaryFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>Caption on the ghost button in the "Do this when:" list that creates a new sequence trigger.</summary>
        public static string ActionEditorAddSequenceTrigger => ResourceManager.GetString("ActionEditorAddSequenceTrigger", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorSequenceDescription => ResourceManager.GetString("ActionEditorSequenceDescription", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>Heading of the sequence trigger's first-tap button picker.</summary>
        public static string ActionEditorSequenceFirstLabel => ResourceManager.GetString("ActionEditorSequenceFirstLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>Heading of the sequence trigger's second-tap button picker.</summary>
        public static string ActionEditorSequenceSecondLabel => ResourceManager.GetString("ActionEditorSequenceSecondLabel", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>Format string for the sequence trigger's collapsed drawer summary.</summary>
        public static string ActionEditorSequenceSummaryFormat => ResourceManager.GetString("ActionEditorSequenceSummaryFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Double-tap and single-tap templates are returned unformatted alongside the general
        /// sequence summary; choosing among the three is left to the caller.
        /// </summary>
        public static string ActionEditorSequenceDoubleTapSummaryFormat => ResourceManager.GetString("ActionEditorSequenceDoubleTapSummaryFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorSequenceSingleTapSummaryFormat => ResourceManager.GetString("ActionEditorSequenceSingleTapSummaryFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Text for the none option in the second-tap picker; a missing entry gives that option a
        /// blank caption.
        /// </summary>
        public static string ActionEditorSequenceSecondNoneOption => ResourceManager.GetString("ActionEditorSequenceSecondNoneOption", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// Chord, key-chord and sequence issues each use a title key plus Wins and Loses detail
        /// templates.
        /// </summary>
        public static string ActionEditorIssueChordTitle => ResourceManager.GetString("ActionEditorIssueChordTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueChordWinsDetailFormat => ResourceManager.GetString("ActionEditorIssueChordWinsDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueChordLosesDetailFormat => ResourceManager.GetString("ActionEditorIssueChordLosesDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Title and detail come from two keys, so a translation can update one without the other.
        /// </summary>
        public static string ActionEditorIssueChordHeldDrawButtonTitle => ResourceManager.GetString("ActionEditorIssueChordHeldDrawButtonTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueChordHeldDrawButtonDetail => ResourceManager.GetString("ActionEditorIssueChordHeldDrawButtonDetail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueKeyChordTitle => ResourceManager.GetString("ActionEditorIssueKeyChordTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueKeyChordWinsDetailFormat => ResourceManager.GetString("ActionEditorIssueKeyChordWinsDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Key-chord Wins and Loses templates are separate from the gesture-chord pair above, so
        /// each can be worded on its own.
        /// </summary>
        public static string ActionEditorIssueKeyChordLosesDetailFormat => ResourceManager.GetString("ActionEditorIssueKeyChordLosesDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueSequenceTitle => ResourceManager.GetString("ActionEditorIssueSequenceTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueSequenceWinsDetailFormat => ResourceManager.GetString("ActionEditorIssueSequenceWinsDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueSequenceLosesDetailFormat => ResourceManager.GetString("ActionEditorIssueSequenceLosesDetailFormat", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// The sequence button issue uses a title and a plain detail, like the held-draw-button
        /// pair above.
        /// </summary>
        public static string ActionEditorIssueSequenceButtonTitle => ResourceManager.GetString("ActionEditorIssueSequenceButtonTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueSequenceButtonDetail => ResourceManager.GetString("ActionEditorIssueSequenceButtonDetail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        /// <summary>
        /// Title and detail for sequences being off; both are resolved each time the property is
        /// read.
        /// </summary>
        public static string ActionEditorIssueSequencesOffTitle => ResourceManager.GetString("ActionEditorIssueSequencesOffTitle", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        public static string ActionEditorIssueSequencesOffDetail => ResourceManager.GetString("ActionEditorIssueSequencesOffDetail", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;

        /// <summary>
        /// If a caller assigns this to an automation name, a missing entry leaves that name empty
        /// rather than null.
        /// </summary>
        public static string TriggerCardDragHandleAutomationName => ResourceManager.GetString("TriggerCardDragHandleAutomationName", System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
    }
}
