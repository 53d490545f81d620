/*
 * Converts between the in-memory configuration document and the Tomlyn table tree of config.toml.
 * Read walks the root table section by section and fills seeded default models. Through an
 * optional ConfigTomlSource it also records the root and the table each addressable model came
 * from. Write starts from a clone of that recorded root, overwrites each modelled section and
 * rebuilds each array from the document, cloning the remembered table for every element so its
 * unmodelled keys carry over. Preservation therefore needs the same source object to pass through
 * Read before Write; without one, Write builds every table from scratch.
 */
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Regions;
using Input.Observer.Config.Core.TextExpansion;
using Input.Observer.Config.Core.Triggers;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.Persistence;

/// <summary>
/// Maps the documents to and from the <c>config.toml</c> table tree.
///
/// Reading is lenient - an absent table leaves the seeded default, an absent key leaves the field's
/// current value, and an unrecognised token leaves it as well. Objects whose identifier or pattern is
/// missing are skipped, since they cannot be addressed afterwards.
///
/// Writing is non-destructive: every element is written over a copy of the table it was read from, so
/// keys this codec does not model survive a save.
/// </summary>
public static class ConfigTomlCodec
{
    /// <summary>
    /// Every stamped table gets this version written into it by Stamp; none of the Read methods
    /// shown here consult it.
    /// </summary>
    public const string SchemaVersionKey = "schema_version";
    public const string SchemaVersion = "1.0";

    /// <summary>
    /// Top-level key names. Each one names either a single table read into one settings object or
    /// an array of tables read into a document collection. Read and Write use the same constant for
    /// each, so the two directions stay symmetric.
    /// </summary>
    public const string GeneralKey = "general";
    public const string HintWindowKey = "hint_window";
    public const string GestureTrailKey = "gesture_trail";
    public const string DisplayMessageKey = "display_message";
    public const string GestureMatchingKey = "gesture_matching";
    public const string TextExpansionKey = "text_expansion";
    public const string AutocorrectKey = "autocorrect";
    public const string GesturesKey = "gestures";
    public const string GestureProfilesKey = "gesture_profiles";
    public const string ApplicationGroupsKey = "application_groups";
    public const string ExclusionZonesKey = "exclusion_zones";
    public const string GlobalEventsKey = "global_events";
    public const string GlobalBeforeActionKey = "global_before_action";
    public const string GlobalAfterActionKey = "global_after_action";
    public const string SnippetsKey = "snippets";
    public const string PluginsKey = "plugins";

    // ----------------------------------------------------------------------- document <-> text

    /// <summary>Reads a document out of <c>config.toml</c> text. A blank document yields the seeded defaults.</summary>
    public static ConfigDocument Read(string text, ConfigTomlSource? source = null, Core.General.EffectiveConfigInfo? effectiveConfig = null) =>
        Read(TomlNodes.Parse(text), source, effectiveConfig);

    /// <summary>
    /// OBLIGATIONS: never fails. An unrecognised value falls back to its default and an absent table leaves
    /// the seeded defaults. When a <paramref name="source"/> is supplied its root is replaced, so that a
    /// later <see cref="Write(ConfigDocument, ConfigTomlSource?)"/> preserves the keys this codec does not model.
    /// </summary>
    public static ConfigDocument Read(
        TomlTable root,
        ConfigTomlSource? source = null,
        Core.General.EffectiveConfigInfo? effectiveConfig = null)
    {
        // The root is recorded before any element is read, so the source holds the whole tree,
        // including keys no reader touches; Write later clones it.
        if (source is not null)
        {
            source.Root = root;
        }

        // These three are built before the document because they go into the GeneralPageSettings
        // initializer rather than being filled into seeded instances.
        var matching = new GestureMatchSettings();
        var settings = new GeneralSettings();
        var textExpansion = new TextExpansionSettings();
        ReadGestureMatching(TomlNodes.GetTable(root, GestureMatchingKey), matching);
        ReadGeneral(TomlNodes.GetTable(root, GeneralKey), settings);
        ReadTextExpansion(TomlNodes.GetTable(root, TextExpansionKey), textExpansion);

        // EffectiveConfig falls back to an entry with an empty path when the caller passes none.
        // WheelThrottle always starts fresh because no key is read for it here.
        var document = new ConfigDocument
        {
            General = new GeneralPageSettings
            {
                Matching = matching,
                General = settings,
                TextExpansion = textExpansion,
                WheelThrottle = new WheelThrottleSettings(),
                EffectiveConfig = effectiveConfig ?? new Core.General.EffectiveConfigInfo { Path = string.Empty },
            },
        };
        // The remaining single tables fill the instances the document already holds, so an absent
        // table leaves those seeded values in place.
        ReadHintWindow(TomlNodes.GetTable(root, HintWindowKey), document.HintWindow);
        ReadGestureTrail(TomlNodes.GetTable(root, GestureTrailKey), document.GestureTrail);
        ReadDisplayMessage(TomlNodes.GetTable(root, DisplayMessageKey), document.DisplayMessage);
        ReadAutocorrect(TomlNodes.GetTable(root, AutocorrectKey), document.Autocorrect);

        // Array sections are read in file order. The element readers return null for a table
        // without an id, and such tables are dropped rather than kept as entries that could never
        // be addressed.
        foreach (var table in TomlNodes.TablesIn(root, GesturesKey))
        {
            var gesture = ReadGesture(table, source);
            if (gesture is not null)
            {
                document.Gestures.Add(gesture);
            }
        }
        foreach (var table in TomlNodes.TablesIn(root, GestureProfilesKey))
        {
            var profile = ReadProfile(table, source);
            if (profile is not null)
            {
                document.GestureProfiles.Add(profile);
            }
        }
        foreach (var table in TomlNodes.TablesIn(root, ApplicationGroupsKey))
        {
            var group = ReadGroup(table, source);
            if (group is not null)
            {
                document.ApplicationGroups.Add(group);
            }
        }
        // Exclusion zones carry no identifier, so every table becomes a zone, with defaults
        // filling any missing key.
        foreach (var table in TomlNodes.TablesIn(root, ExclusionZonesKey))
        {
            document.ExclusionZones.Add(ReadExclusionZone(table, source));
        }

        // HashSet.Add returns false on a repeat, which is what limits each kind to one table. For
        // example, kinds [a, b, a] read a and b and ignore the third table. An empty or unknown
        // kind parses to null and is skipped before the set is touched.
        var seenKinds = new HashSet<GlobalEventKind>();
        foreach (var table in TomlNodes.TablesIn(root, GlobalEventsKey))
        {
            if (ParseGlobalEventKind(TomlNodes.GetString(table, "kind", string.Empty)) is { } kind && seenKinds.Add(kind))
            {
                // A duplicate kind collapses into the first.
                ReadGlobalEvent(table, document.GlobalEvent(kind), source);
            }
        }
        // The global before/after hooks sit at the root as plain script tables. An absent one
        // resets its hook to no hook rather than keeping a default.
        ReadGlobalBinding(TomlNodes.GetTable(root, GlobalBeforeActionKey), document.GlobalBefore, source);
        ReadGlobalBinding(TomlNodes.GetTable(root, GlobalAfterActionKey), document.GlobalAfter, source);

        // Snippets, like gestures, profiles and groups, drop any table without an id.
        foreach (var table in TomlNodes.TablesIn(root, SnippetsKey))
        {
            var snippet = ReadSnippet(table, source);
            if (snippet is not null)
            {
                document.Snippets.Add(snippet);
            }
        }

        // Every model in the returned document is new; when a source was given, it has seen a
        // Remember call for each addressable one.
        return document;
    }

    /// <summary>OBLIGATIONS: byte-for-byte deterministic - the same document and source always yield the same text.</summary>
    public static string WriteText(ConfigDocument document, ConfigTomlSource? source = null) =>
        TomlNodes.Serialize(Write(document, source));

    /// <summary>
    /// OBLIGATIONS: the result starts from a copy of the read source's root, so a TOML key this codec does
    /// not model survives a save - through scalar settings, and through each modelled element written over
    /// the table it was read from. Every top-level element that is written is stamped with the schema version.
    /// </summary>
    public static TomlTable Write(ConfigDocument document, ConfigTomlSource? source = null)
    {
        // Without a source, or with one that Read never gave a root, writing begins from an empty
        // table and nothing unmodelled survives.
        var root = source?.Root is null ? new TomlTable() : TomlNodes.Clone(source.Root);

        // Each single-table section is written over the matching table inside the cloned root and
        // then stamped, so keys this codec does not know in those tables remain.
        root[GeneralKey] = Stamp(WriteGeneral(document.General.General, TomlNodes.GetTable(root, GeneralKey)));
        root[HintWindowKey] = Stamp(WriteHintWindow(document.HintWindow, TomlNodes.GetTable(root, HintWindowKey)));
        root[GestureTrailKey] = Stamp(WriteGestureTrail(document.GestureTrail, TomlNodes.GetTable(root, GestureTrailKey)));
        root[DisplayMessageKey] = Stamp(WriteDisplayMessage(document.DisplayMessage, TomlNodes.GetTable(root, DisplayMessageKey)));
        root[GestureMatchingKey] = Stamp(WriteGestureMatching(document.General.Matching, TomlNodes.GetTable(root, GestureMatchingKey)));
        root[TextExpansionKey] = Stamp(WriteTextExpansion(document.General.TextExpansion, TomlNodes.GetTable(root, TextExpansionKey)));
        root[AutocorrectKey] = Stamp(WriteAutocorrect(document.Autocorrect, TomlNodes.GetTable(root, AutocorrectKey)));
        // Array sections are rebuilt wholly from the document. Order follows the document
        // collections, an element removed from the document disappears from the file, and each
        // element starts from the table remembered for it during Read.
        root[GesturesKey] = TomlNodes.ToTableArray(document.Gestures.Select(g => Stamp(WriteGesture(g, source))));
        root[GestureProfilesKey] = TomlNodes.ToTableArray(document.GestureProfiles.Select(p => Stamp(WriteProfile(p, source))));
        root[ApplicationGroupsKey] = TomlNodes.ToTableArray(document.ApplicationGroups.Select(g => Stamp(WriteGroup(g, source))));
        root[ExclusionZonesKey] = TomlNodes.ToTableArray(document.ExclusionZones.Select(z => Stamp(WriteExclusionZone(z, source))));
        root[GlobalEventsKey] = TomlNodes.ToTableArray(document.GlobalEvents.Select(e => Stamp(WriteGlobalEvent(e, source))));
        // Global hooks are written or removed in place rather than assigned, because a hook that
        // is not explicit must leave no key at all.
        WriteGlobalBinding(root, GlobalBeforeActionKey, document.GlobalBefore, source);
        WriteGlobalBinding(root, GlobalAfterActionKey, document.GlobalAfter, source);
        root[SnippetsKey] = TomlNodes.ToTableArray(document.Snippets.Select(s => Stamp(WriteSnippet(s, source))));

        return root;
    }

    /// <summary>OBLIGATIONS: stamps the element with the schema version this build writes, and returns it.</summary>
    public static TomlTable Stamp(TomlTable table)
    {
        // Any version the table already carried is overwritten, so a saved element always carries
        // the version this build writes.
        table[SchemaVersionKey] = SchemaVersion;
        return table;
    }

    // ----------------------------------------------------------------------- general tables

    /// <summary>
    /// OBLIGATIONS: reads the general settings, leaving the current value of any setting the table does not
    /// carry. <c>combination_hand_back_px</c> is accepted only inside 0..200 pixels and
    /// <c>tap_sequence_window_ms</c> only inside 100..1000 ms; a <c>false</c> <c>cancel_timeout_ms</c>
    /// clears the timeout.
    /// </summary>
    public static void ReadGeneral(TomlTable? t, GeneralSettings s)
    {
        // A missing table returns before anything is touched, keeping every current value.
        if (t is null)
        {
            return;
        }
        s.CultureOverride = TomlNodes.GetString(t, "culture_override", s.CultureOverride);

        // Only an actual array replaces the ignored modifiers; any other value, or no value, keeps
        // the current set.
        if (TomlNodes.Get(t, "ignore_modifier_keys") is TomlArray)
        {
            s.IgnoreModifierKeys = TomlValueFormats.ModifiersFromToml(TomlNodes.Get(t, "ignore_modifier_keys"));
        }

        s.AllowSetForegroundLockTimeout = TomlNodes.GetBool(t, "allow_set_foreground_lock_timeout", s.AllowSetForegroundLockTimeout);
        s.SplashDisplayDurationMs = TomlNodes.GetUInt(t, "splash_display_duration_ms", s.SplashDisplayDurationMs);
        // Enumerated tokens are read with an empty-string fallback. A missing key and an
        // unrecognised token then both parse to null, and the ?? keeps the current value.
        s.Theme = TomlValueFormats.Themes.Parse(TomlNodes.GetString(t, "theme", string.Empty)) ?? s.Theme;
        s.SystemMessageAction = TomlValueFormats.ConsoleMessageActions.Parse(TomlNodes.GetString(t, "system_message_action", string.Empty)) ?? s.SystemMessageAction;
        s.UserMessageAction = TomlValueFormats.ConsoleMessageActions.Parse(TomlNodes.GetString(t, "user_message_action", string.Empty)) ?? s.UserMessageAction;

        // Button lists are refilled through ReplaceAll, with the current list also handed to
        // ButtonsFromToml. The DrawButtons property itself is never reassigned.
        ConfigDocumentContent.ReplaceAll(s.DrawButtons, TomlValueFormats.ButtonsFromToml(TomlNodes.Get(t, "draw_buttons"), s.DrawButtons, false));
        s.DrawKey = Input.Observer.Config.Core.General.DrawKeys.Parse(TomlNodes.GetString(t, "draw_key", string.Empty)) ?? s.DrawKey;
        // Plain integer settings are taken as given when present, with no range check.
        s.MinGestureMovementPx = TomlNodes.GetInt(t, "min_gesture_movement_px", s.MinGestureMovementPx);
        ConfigDocumentContent.ReplaceAll(s.CombinationOnlyButtons, TomlValueFormats.ButtonsFromToml(TomlNodes.Get(t, "combination_only_buttons"), s.CombinationOnlyButtons, false));
        // A hand-back outside 0..200 pixels keeps the current value.
        s.CombinationHandBackPx = TomlNodes.GetLong(t, "combination_hand_back_px") is { } handBack and >= 0 and <= 200
            ? (int)handBack
            : s.CombinationHandBackPx;

        // An unsigned 32-bit integer sets the timeout and `false` clears it; anything else keeps the current value.
        switch (TomlNodes.Get(t, "cancel_timeout_ms"))
        {
            // For example, 30000 sets 30000 ms, while -1 or 5000000000 are longs that fail the
            // guard and fall through.
            case long cancelTimeout when cancelTimeout is >= 0 and <= uint.MaxValue:
                s.CancelTimeoutMs = (uint)cancelTimeout;
                break;
            // The constant pattern false matches only a boxed bool false, so the string "false"
            // does not clear the timeout.
            case false:
                s.CancelTimeoutMs = null;
                break;
        }
        s.ResetCancelTimeoutOnInput = TomlNodes.GetBool(t, "reset_cancel_timeout_on_input", s.ResetCancelTimeoutOnInput);
        s.MaxCaptureDurationMs = TomlNodes.GetUInt(t, "max_capture_duration_ms", s.MaxCaptureDurationMs);
        s.WheelModifierWindowMs = TomlNodes.GetUInt(t, "wheel_modifier_window_ms", s.WheelModifierWindowMs);
        s.TapSequencesEnabled = TomlNodes.GetBool(t, "tap_sequences_enabled", s.TapSequencesEnabled);
        // The tap window accepts only 100..1000 ms: 500 becomes 500, while 50, 1500 or a missing
        // key keep the current value. An out-of-range value is ignored outright rather than
        // clamped.
        s.TapSequenceWindowMs = TomlNodes.GetLong(t, "tap_sequence_window_ms") is { } window and >= 100 and <= 1000
            ? (uint)window
            : s.TapSequenceWindowMs;
        s.CompleteSwallowedKeyUpsAfterCapture = TomlNodes.GetBool(t, "complete_swallowed_key_ups_after_capture", s.CompleteSwallowedKeyUpsAfterCapture);
        s.DisableGlobalActionBubbling = TomlNodes.GetBool(t, "disable_global_action_bubbling", s.DisableGlobalActionBubbling);
        s.CacheWindowExecutables = TomlNodes.GetBool(t, "cache_window_executables", s.CacheWindowExecutables);
        s.LoadScriptTimeoutMs = TomlNodes.GetUInt(t, "load_script_timeout_ms", s.LoadScriptTimeoutMs);
        s.UnloadScriptTimeoutMs = TomlNodes.GetUInt(t, "unload_script_timeout_ms", s.UnloadScriptTimeoutMs);
        s.BeforeAfterActionTimeoutMs = TomlNodes.GetUInt(t, "before_after_action_timeout_ms", s.BeforeAfterActionTimeoutMs);

        // The concurrent-execution cap is at least one, and the consume duration lies between one second and a day.
        s.MaxConcurrentScriptExecutions = Math.Max(1, TomlNodes.GetUInt(t, "max_concurrent_script_executions", s.MaxConcurrentScriptExecutions));
        // These bounds apply even when the key is absent, and then they act on the current value.
        // A current cap of 0 still becomes 1, and 100000 seconds in the file becomes 86400.
        s.ConsumePhysicalInputMaxSeconds = Math.Clamp(TomlNodes.GetUInt(t, "consume_physical_input_max_seconds", s.ConsumePhysicalInputMaxSeconds), 1, 86_400);

        s.EngineUiFontFamily = TomlNodes.GetString(t, "engine_ui_font_family", s.EngineUiFontFamily);
        s.EngineUiFontSizePt = TomlNodes.GetUInt(t, "engine_ui_font_size_pt", s.EngineUiFontSizePt);
        s.EngineEditFontFamily = TomlNodes.GetString(t, "engine_edit_font_family", s.EngineEditFontFamily);
        s.EngineEditFontSizePt = TomlNodes.GetUInt(t, "engine_edit_font_size_pt", s.EngineEditFontSizePt);

        s.DiagnosticConsoleMaxLines = TomlNodes.GetUInt(t, "diagnostic_console_max_lines", s.DiagnosticConsoleMaxLines);
        s.DiagnosticConsoleTrimWorkingSetOnClose = TomlNodes.GetBool(t, "diagnostic_console_trim_working_set_on_close", s.DiagnosticConsoleTrimWorkingSetOnClose);

        s.ActivateWindowBelowMouseOnMatch = TomlNodes.GetBool(t, "activate_window_below_mouse_on_match", s.ActivateWindowBelowMouseOnMatch);
        s.SendKeysForAppCommands = TomlNodes.GetBool(t, "send_keys_for_app_commands", s.SendKeysForAppCommands);
        s.TypeTextInterCharDelayMs = TomlNodes.GetUInt(t, "type_text_inter_char_delay_ms", s.TypeTextInterCharDelayMs);
        s.MacroReplaySpeedPercent = TomlNodes.GetUInt(t, "macro_replay_speed_percent", s.MacroReplaySpeedPercent);
        s.MacroReplayMoveStepInterval = TomlNodes.GetUInt(t, "macro_replay_move_step_interval", s.MacroReplayMoveStepInterval);
        s.MacroReplayWindowWaitMs = TomlNodes.GetUInt(t, "macro_replay_window_wait_ms", s.MacroReplayWindowWaitMs);
        s.MacroRecordingsRetentionCount = TomlNodes.GetUInt(t, "macro_recordings_retention_count", s.MacroRecordingsRetentionCount);
        s.MacroRecordingStartConfirmationEnabled = TomlNodes.GetBool(t, "macro_recording_start_confirmation_enabled", s.MacroRecordingStartConfirmationEnabled);
        s.MacroRecordingStartConfirmationDelayMs = TomlNodes.GetUInt(t, "macro_recording_start_confirmation_delay_ms", s.MacroRecordingStartConfirmationDelayMs);
        s.MacroRecordingStopToastEnabled = TomlNodes.GetBool(t, "macro_recording_stop_toast_enabled", s.MacroRecordingStopToastEnabled);
        s.AhkEnabled = TomlNodes.GetBool(t, "ahk_enabled", s.AhkEnabled);
        s.AhkExecutablePath = TomlNodes.GetString(t, "ahk_executable_path", s.AhkExecutablePath);
        s.ToastNotificationsEnabled = TomlNodes.GetBool(t, "toast_notifications_enabled", s.ToastNotificationsEnabled);

        // A negative queue size or call timeout becomes 0, and fewer than one call in flight
        // becomes 1. As above, the bound also applies to the current value when the key is
        // missing.
        s.MaxPluginCommandQueueSize = Math.Max(0, TomlNodes.GetInt(t, "max_plugin_command_queue_size", s.MaxPluginCommandQueueSize));
        s.PluginCallTimeoutMs = Math.Max(0, TomlNodes.GetInt(t, "plugin_call_timeout_ms", s.PluginCallTimeoutMs));
        s.MaxPluginCallsInFlight = Math.Max(1, TomlNodes.GetInt(t, "max_plugin_calls_in_flight", s.MaxPluginCallsInFlight));

        // Every case returns, so this switch must remain the last step of the method; a field read
        // placed after it would never run.
        switch (TomlNodes.Get(t, "stop_all_actions_hotkey"))
        {
            case bool enabled when enabled:
                return; // `true` asks for the hotkey but names nothing to bind: the seeded default stands.
            // Only false disables the hotkey. The stored key and modifiers are left as they were.
            case bool:
                s.StopAllActionsHotkeyEnabled = false;
                return;
            // A table is accepted only when its key name resolves to a virtual key. The hotkey is
            // then enabled and the modifiers are read from the same table; a table whose key does
            // not resolve falls to default.
            case TomlTable hotkey when TomlValueFormats.NameToVk(TomlNodes.GetString(hotkey, "key", string.Empty)) is { } virtualKey:
                s.StopAllActionsHotkeyEnabled = true;
                s.StopAllActionsHotkeyVirtualKey = virtualKey;
                s.StopAllActionsHotkeyModifiers = TomlValueFormats.ModifiersFromToml(TomlNodes.Get(hotkey, "modifiers"));
                return;
            default:
                return; // An unrecognised table loses to the seeded default rather than masking it.
        }
    }

    /// <summary>OBLIGATIONS: writes every setting over a copy of <paramref name="source"/>'s table. A disabled stop-all-actions hotkey is written as <c>false</c>.</summary>
    public static TomlTable WriteGeneral(GeneralSettings s, TomlTable? source = null)
    {
        // Writing starts from TomlNodes.Clone of the source, so the caller's table is not written
        // into, and any key this method does not set stays as it was.
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);

        t["culture_override"] = s.CultureOverride;
        t["ignore_modifier_keys"] = TomlValueFormats.ModifiersToToml(s.IgnoreModifierKeys);
        t["allow_set_foreground_lock_timeout"] = s.AllowSetForegroundLockTimeout;
        // Unsigned and int settings are cast to long, the integer type Tomlyn gives TOML integers;
        // the readers match on long too, as the `case long` in ReadGeneral shows.
        t["splash_display_duration_ms"] = (long)s.SplashDisplayDurationMs;
        t["theme"] = TomlValueFormats.Themes.ToToken(s.Theme);
        t["system_message_action"] = TomlValueFormats.ConsoleMessageActions.ToToken(s.SystemMessageAction);
        t["user_message_action"] = TomlValueFormats.ConsoleMessageActions.ToToken(s.UserMessageAction);
        t["draw_buttons"] = TomlValueFormats.ButtonsToToml(s.DrawButtons);
        t["draw_key"] = Input.Observer.Config.Core.General.DrawKeys.ToToken(s.DrawKey);
        t["min_gesture_movement_px"] = (long)s.MinGestureMovementPx;
        t["combination_only_buttons"] = TomlValueFormats.ButtonsToToml(s.CombinationOnlyButtons);
        t["combination_hand_back_px"] = (long)s.CombinationHandBackPx;
        // A cleared timeout is written as `false`, which reads back as cleared.
        t["cancel_timeout_ms"] = s.CancelTimeoutMs is { } cancelTimeout ? (long)cancelTimeout : false;
        t["reset_cancel_timeout_on_input"] = s.ResetCancelTimeoutOnInput;
        t["max_capture_duration_ms"] = (long)s.MaxCaptureDurationMs;
        t["wheel_modifier_window_ms"] = (long)s.WheelModifierWindowMs;
        t["tap_sequences_enabled"] = s.TapSequencesEnabled;
        t["tap_sequence_window_ms"] = (long)s.TapSequenceWindowMs;
        t["complete_swallowed_key_ups_after_capture"] = s.CompleteSwallowedKeyUpsAfterCapture;
        t["disable_global_action_bubbling"] = s.DisableGlobalActionBubbling;
        t["cache_window_executables"] = s.CacheWindowExecutables;
        t["load_script_timeout_ms"] = (long)s.LoadScriptTimeoutMs;
        t["unload_script_timeout_ms"] = (long)s.UnloadScriptTimeoutMs;
        t["before_after_action_timeout_ms"] = (long)s.BeforeAfterActionTimeoutMs;
        t["macro_replay_speed_percent"] = (long)s.MacroReplaySpeedPercent;
        t["macro_replay_move_step_interval"] = (long)s.MacroReplayMoveStepInterval;
        t["macro_replay_window_wait_ms"] = (long)s.MacroReplayWindowWaitMs;
        t["macro_recordings_retention_count"] = (long)s.MacroRecordingsRetentionCount;
        t["macro_recording_start_confirmation_enabled"] = s.MacroRecordingStartConfirmationEnabled;
        t["macro_recording_start_confirmation_delay_ms"] = (long)s.MacroRecordingStartConfirmationDelayMs;
        t["macro_recording_stop_toast_enabled"] = s.MacroRecordingStopToastEnabled;
        t["max_concurrent_script_executions"] = (long)s.MaxConcurrentScriptExecutions;
        t["consume_physical_input_max_seconds"] = (long)s.ConsumePhysicalInputMaxSeconds;
        t["engine_ui_font_family"] = s.EngineUiFontFamily;
        t["engine_ui_font_size_pt"] = (long)s.EngineUiFontSizePt;
        t["engine_edit_font_family"] = s.EngineEditFontFamily;
        t["engine_edit_font_size_pt"] = (long)s.EngineEditFontSizePt;
        t["diagnostic_console_max_lines"] = (long)s.DiagnosticConsoleMaxLines;
        t["diagnostic_console_trim_working_set_on_close"] = s.DiagnosticConsoleTrimWorkingSetOnClose;
        t["activate_window_below_mouse_on_match"] = s.ActivateWindowBelowMouseOnMatch;
        t["send_keys_for_app_commands"] = s.SendKeysForAppCommands;
        t["type_text_inter_char_delay_ms"] = (long)s.TypeTextInterCharDelayMs;
        t["ahk_enabled"] = s.AhkEnabled;
        t["ahk_executable_path"] = s.AhkExecutablePath;
        t["toast_notifications_enabled"] = s.ToastNotificationsEnabled;
        t["max_plugin_command_queue_size"] = (long)s.MaxPluginCommandQueueSize;
        t["plugin_call_timeout_ms"] = (long)s.PluginCallTimeoutMs;
        t["max_plugin_calls_in_flight"] = (long)s.MaxPluginCallsInFlight;

        // An enabled hotkey is written as a freshly built table, so extra keys inside the previous
        // hotkey table are not carried over. A disabled one becomes false, which ReadGeneral reads
        // back as disabled.
        t["stop_all_actions_hotkey"] = s.StopAllActionsHotkeyEnabled
            ? new TomlTable
            {
                ["modifiers"] = TomlValueFormats.ModifiersToToml(s.StopAllActionsHotkeyModifiers),
                ["key"] = TomlValueFormats.VkToName(s.StopAllActionsHotkeyVirtualKey),
            }
            : false;
        return t;
    }

    // ----------------------------------------------------------------------- gesture matching

    public static void ReadGestureMatching(TomlTable? t, GestureMatchSettings s)
    {
        if (t is null)
        {
            return;
        }
        // There are no range checks here: any number present replaces the precision or threshold,
        // and an unknown variant_scoring token keeps the current mode.
        s.Precision = TomlNodes.GetUInt(t, "precision", s.Precision);
        s.MatchThreshold = TomlNodes.GetDouble(t, "match_threshold", s.MatchThreshold);
        s.TrainingSuggestThreshold = TomlNodes.GetDouble(t, "training_suggest_threshold", s.TrainingSuggestThreshold);
        s.VariantScoring = TomlValueFormats.VariantScoringModes.Parse(TomlNodes.GetString(t, "variant_scoring", string.Empty)) ?? s.VariantScoring;
    }

    public static TomlTable WriteGestureMatching(GestureMatchSettings s, TomlTable? source = null)
    {
        // Written over a clone of the existing table, so unmodelled keys in gesture_matching
        // survive a save.
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);
        t["precision"] = (long)s.Precision;
        t["match_threshold"] = s.MatchThreshold;
        t["training_suggest_threshold"] = s.TrainingSuggestThreshold;
        t["variant_scoring"] = TomlValueFormats.VariantScoringModes.ToToken(s.VariantScoring);
        return t;
    }

    // ----------------------------------------------------------------------- text expansion

    /// <summary>OBLIGATIONS: every setting an absent key leaves at its current value.</summary>
    public static void ReadTextExpansion(TomlTable? t, TextExpansionSettings s)
    {
        if (t is null)
        {
            return;
        }
        // Each boolean falls back to the current value, so a partial table changes only the keys
        // it names.
        s.Enabled = TomlNodes.GetBool(t, "enabled", s.Enabled);
        s.SpaceBoundaryEnabled = TomlNodes.GetBool(t, "space_boundary_enabled", s.SpaceBoundaryEnabled);
        s.TabBoundaryEnabled = TomlNodes.GetBool(t, "tab_boundary_enabled", s.TabBoundaryEnabled);
        s.EnterBoundaryEnabled = TomlNodes.GetBool(t, "enter_boundary_enabled", s.EnterBoundaryEnabled);
        s.PunctuationBoundaryEnabled = TomlNodes.GetBool(t, "punctuation_boundary_enabled", s.PunctuationBoundaryEnabled);
        s.ResetOnFocusInsideWindow = TomlNodes.GetBool(t, "reset_on_focus_inside_window", s.ResetOnFocusInsideWindow);
    }

    /// <summary>OBLIGATIONS: every setting an absent key leaves at its current value; <c>clipboard_restore_delay_ms</c> is clamped to 0..5000 ms.</summary>
    public static void ReadAutocorrect(TomlTable? t, AutocorrectSettingsModel s)
    {
        if (t is null)
        {
            return;
        }
        // Flags read like the text-expansion ones: a missing key keeps the current value.
        s.Enabled = TomlNodes.GetBool(t, "enabled", s.Enabled);
        s.FollowCase = TomlNodes.GetBool(t, "follow_case", s.FollowCase);
        s.UndoWithBackspace = TomlNodes.GetBool(t, "undo_with_backspace", s.UndoWithBackspace);
        s.UndoKeepsEnding = TomlNodes.GetBool(t, "undo_keeps_ending", s.UndoKeepsEnding);
        s.CorrectAtEnter = TomlNodes.GetBool(t, "correct_at_enter", s.CorrectAtEnter);
        s.CorrectAtTab = TomlNodes.GetBool(t, "correct_at_tab", s.CorrectAtTab);
        s.CorrectAfterCaretMove = TomlNodes.GetBool(t, "correct_after_caret_move", s.CorrectAfterCaretMove);
        s.UseClipboard = TomlNodes.GetBool(t, "use_clipboard", s.UseClipboard);
        s.RestoreClipboard = TomlNodes.GetBool(t, "restore_clipboard", s.RestoreClipboard);
        // The clamp only bounds a number that is there: an absent key leaves the current value rather
        // than forcing it into the range.
        if (TomlNodes.GetLong(t, "clipboard_restore_delay_ms") is { } delay)
        {
            // The long is clamped before the uint cast, so a negative value becomes 0 rather than
            // wrapping: -10 gives 0 and 9000 gives 5000.
            s.ClipboardRestoreDelayMs = (uint)Math.Clamp(delay, 0, 5_000);
        }

        // An absent list keeps the default list, where a list that is present - however short - is
        // exactly what is modelled, and what a save writes back.
        if (TomlNodes.Get(t, "excluded_apps") is TomlArray)
        {
            // Empty strings are filtered out, so ["", "notepad.exe"] reads as just notepad.exe,
            // and an array holding only empty strings leaves the list empty.
            ConfigDocumentContent.ReplaceAll(s.ExcludedApps, TomlNodes.Strings(t, "excluded_apps").Where(app => app.Length > 0));
        }
    }

    /// <summary>
    /// Mirrors ReadTextExpansion key for key. Every boolean is always written, so a saved file
    /// states each setting explicitly.
    /// </summary>
    public static TomlTable WriteTextExpansion(TextExpansionSettings s, TomlTable? source = null)
    {
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);
        t["enabled"] = s.Enabled;
        t["space_boundary_enabled"] = s.SpaceBoundaryEnabled;
        t["tab_boundary_enabled"] = s.TabBoundaryEnabled;
        t["enter_boundary_enabled"] = s.EnterBoundaryEnabled;
        t["punctuation_boundary_enabled"] = s.PunctuationBoundaryEnabled;
        t["reset_on_focus_inside_window"] = s.ResetOnFocusInsideWindow;
        return t;
    }

    /// <summary>OBLIGATIONS: writes every setting over a copy of <paramref name="source"/>'s table; an excluded-apps list equal to the default is left out.</summary>
    public static TomlTable WriteAutocorrect(AutocorrectSettingsModel s, TomlTable? source = null)
    {
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);
        t["enabled"] = s.Enabled;
        t["follow_case"] = s.FollowCase;
        t["undo_with_backspace"] = s.UndoWithBackspace;
        t["undo_keeps_ending"] = s.UndoKeepsEnding;
        t["correct_at_enter"] = s.CorrectAtEnter;
        t["correct_at_tab"] = s.CorrectAtTab;
        t["correct_after_caret_move"] = s.CorrectAfterCaretMove;
        t["use_clipboard"] = s.UseClipboard;
        t["restore_clipboard"] = s.RestoreClipboard;
        t["clipboard_restore_delay_ms"] = (long)s.ClipboardRestoreDelayMs;
        // The default list stays out of configuration, so a document that never held a per-app
        // override still reads an absent key back as the default list.
        if (s.ExcludedApps.SequenceEqual(AutocorrectSettingsModel.DefaultExcludedApps, StringComparer.Ordinal))
        {
            t.Remove("excluded_apps");
        }
        else
        {
            t["excluded_apps"] = TomlNodes.ToArray(s.ExcludedApps);
        }
        return t;
    }

    // ----------------------------------------------------------------------- hint window

    /// <summary>
    /// OBLIGATIONS: every key an absent value leaves at its current setting - the per-label font face,
    /// size, weight booleans and ARGB colour included - and <c>keep_after_release_ms</c> is capped at two seconds.
    /// </summary>
    public static void ReadHintWindow(TomlTable? t, HintWindowSettings s)
    {
        if (t is null)
        {
            return;
        }
        // Offsets, padding and opacity are taken as given; of the numeric settings, only the
        // release delay is bounded.
        s.Enabled = TomlNodes.GetBool(t, "enabled", s.Enabled);
        s.Position = TomlValueFormats.HintWindowPositions.Parse(TomlNodes.GetString(t, "position", string.Empty)) ?? s.Position;
        s.Monitor = TomlValueFormats.HintWindowMonitors.Parse(TomlNodes.GetString(t, "monitor", string.Empty)) ?? s.Monitor;
        s.CustomOffsetX = TomlNodes.GetInt(t, "custom_offset_x", s.CustomOffsetX);
        s.CustomOffsetY = TomlNodes.GetInt(t, "custom_offset_y", s.CustomOffsetY);
        s.FollowCursorPaddingPx = TomlNodes.GetInt(t, "follow_cursor_padding_px", s.FollowCursorPaddingPx);
        s.Opacity = TomlNodes.GetDouble(t, "opacity", s.Opacity);
        s.BackgroundColorArgb = TomlValueFormats.ColorFromHex(TomlNodes.GetString(t, "background_color_argb", string.Empty)) ?? s.BackgroundColorArgb;
        // Each label reads its own nested table, and a missing label table leaves that label's
        // style untouched.
        ReadHintLabel(TomlNodes.GetTable(t, "group_label"), s.GroupLabel);
        ReadHintLabel(TomlNodes.GetTable(t, "action_label"), s.ActionLabel);
        ReadHintLabel(TomlNodes.GetTable(t, "note_label"), s.NoteLabel);
        s.MinEvaluationTimeMs = TomlNodes.GetUInt(t, "min_evaluation_time_ms", s.MinEvaluationTimeMs);
        s.MinEvaluationDistancePx = TomlNodes.GetInt(t, "min_evaluation_distance_px", s.MinEvaluationDistancePx);
        s.MinPointsBeforeShow = TomlNodes.GetUInt(t, "min_points_before_show", s.MinPointsBeforeShow);
        s.ShowDelayMs = TomlNodes.GetUInt(t, "show_delay_ms", s.ShowDelayMs);
        // The cap also applies to the current value: 5000 in the file, or a seeded value above two
        // seconds, becomes 2000.
        s.KeepAfterReleaseMs = Math.Min(TomlNodes.GetUInt(t, "keep_after_release_ms", s.KeepAfterReleaseMs), 2_000u);
    }

    private static void ReadHintLabel(TomlTable? t, HintLabelStyle s)
    {
        if (t is null)
        {
            return;
        }
        // Colours go through ColorFromHex, so an unparsable string keeps the current colour, as
        // with the window background.
        s.FontFamily = TomlNodes.GetString(t, "font_family", s.FontFamily);
        s.FontSizePt = TomlNodes.GetUInt(t, "font_size_pt", s.FontSizePt);
        s.FontBold = TomlNodes.GetBool(t, "font_bold", s.FontBold);
        s.FontItalic = TomlNodes.GetBool(t, "font_italic", s.FontItalic);
        s.TextColorArgb = TomlValueFormats.ColorFromHex(TomlNodes.GetString(t, "text_color_argb", string.Empty)) ?? s.TextColorArgb;
    }

    /// <summary>OBLIGATIONS: writes every setting, the three label tables included, over a copy of <paramref name="source"/>'s table.</summary>
    public static TomlTable WriteHintWindow(HintWindowSettings s, TomlTable? source = null)
    {
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);
        t["enabled"] = s.Enabled;
        t["position"] = TomlValueFormats.HintWindowPositions.ToToken(s.Position);
        t["monitor"] = TomlValueFormats.HintWindowMonitors.ToToken(s.Monitor);
        t["custom_offset_x"] = (long)s.CustomOffsetX;
        t["custom_offset_y"] = (long)s.CustomOffsetY;
        t["follow_cursor_padding_px"] = (long)s.FollowCursorPaddingPx;
        t["opacity"] = s.Opacity;
        t["background_color_argb"] = TomlValueFormats.ColorToHex(s.BackgroundColorArgb);
        // Each label is written onto its nested table taken from the already cloned t, so unknown
        // keys inside a label table are kept too.
        t["group_label"] = WriteHintLabel(s.GroupLabel, TomlNodes.GetTable(t, "group_label"));
        t["action_label"] = WriteHintLabel(s.ActionLabel, TomlNodes.GetTable(t, "action_label"));
        t["note_label"] = WriteHintLabel(s.NoteLabel, TomlNodes.GetTable(t, "note_label"));
        t["min_evaluation_time_ms"] = (long)s.MinEvaluationTimeMs;
        t["min_evaluation_distance_px"] = (long)s.MinEvaluationDistancePx;
        t["min_points_before_show"] = (long)s.MinPointsBeforeShow;
        t["show_delay_ms"] = (long)s.ShowDelayMs;
        t["keep_after_release_ms"] = (long)s.KeepAfterReleaseMs;
        return t;
    }

    private static TomlTable WriteHintLabel(HintLabelStyle s, TomlTable? source)
    {
        // This writer does not clone. It writes onto the table it is given, which WriteHintWindow
        // takes from its own clone.
        var t = source ?? new TomlTable();
        t["font_family"] = s.FontFamily;
        t["font_size_pt"] = (long)s.FontSizePt;
        t["font_bold"] = s.FontBold;
        t["font_italic"] = s.FontItalic;
        t["text_color_argb"] = TomlValueFormats.ColorToHex(s.TextColorArgb);
        return t;
    }

    // ----------------------------------------------------------------------- gesture trail

    /// <summary>OBLIGATIONS: a present <c>colors_by_button</c> or <c>widths_by_button</c> array replaces the matching per-button table, so an empty array clears it; an absent key leaves it as seeded.</summary>
    public static void ReadGestureTrail(TomlTable? t, GestureTrailSettings s)
    {
        if (t is null)
        {
            return;
        }
        // Both owners use the same PresentationOwners token set as the display-message owner.
        s.DrawOwner = TomlValueFormats.PresentationOwners.Parse(TomlNodes.GetString(t, "draw_owner", string.Empty)) ?? s.DrawOwner;
        s.HintOwner = TomlValueFormats.PresentationOwners.Parse(TomlNodes.GetString(t, "hint_owner", string.Empty)) ?? s.HintOwner;
        s.LowerSurfaceWhenIdle = TomlNodes.GetBool(t, "lower_surface_when_idle", s.LowerSurfaceWhenIdle);
        s.MinDrawDistancePx = TomlNodes.GetInt(t, "min_draw_distance_px", s.MinDrawDistancePx);
        s.LineWidthPx = TomlNodes.GetInt(t, "line_width_px", s.LineWidthPx);
        s.MaxVisibleLengthPx = TomlNodes.GetInt(t, "max_visible_length_px", s.MaxVisibleLengthPx);
        s.DefaultColorArgb = TomlValueFormats.ColorFromHex(TomlNodes.GetString(t, "default_color_argb", string.Empty)) ?? s.DefaultColorArgb;
        s.Opacity = TomlNodes.GetDouble(t, "opacity", s.Opacity);

        // A readable-but-empty array clears the override tables: a later save writes it back as the same
        // empty array rather than restoring entries the document no longer settles. An absent key leaves
        // the tables as seeded.
        if (TomlNodes.Get(t, "colors_by_button") is not null)
        {
            s.ColorsByButton.Clear();
            foreach (var table in TomlNodes.TablesIn(t, "colors_by_button"))
            {
                // An entry is kept only when both its button and its colour parse. A bad entry is
                // dropped here and so disappears on the next save.
                if (TomlValueFormats.MouseButtons.Parse(TomlNodes.GetString(table, "button", string.Empty)) is { } button
                    && TomlValueFormats.ColorFromHex(TomlNodes.GetString(table, "color_argb", string.Empty)) is { } color)
                {
                    s.ColorsByButton.Add(new TrailButtonColor { Button = button, ColorArgb = color });
                }
            }
        }
        if (TomlNodes.Get(t, "widths_by_button") is not null)
        {
            s.WidthsByButton.Clear();
            foreach (var table in TomlNodes.TablesIn(t, "widths_by_button"))
            {
                if (TomlValueFormats.MouseButtons.Parse(TomlNodes.GetString(table, "button", string.Empty)) is { } button
                    && TomlNodes.GetLong(table, "width_px") is { } width)
                {
                    s.WidthsByButton.Add(new TrailButtonWidth { Button = button, WidthPx = (int)width });
                }
            }
        }
    }

    /// <summary>OBLIGATIONS: writes every setting - the per-button colour and width tables included, wholly - over a copy of <paramref name="source"/>'s table.</summary>
    public static TomlTable WriteGestureTrail(GestureTrailSettings s, TomlTable? source = null)
    {
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);
        t["draw_owner"] = TomlValueFormats.PresentationOwners.ToToken(s.DrawOwner);
        t["hint_owner"] = TomlValueFormats.PresentationOwners.ToToken(s.HintOwner);
        t["lower_surface_when_idle"] = s.LowerSurfaceWhenIdle;
        t["min_draw_distance_px"] = (long)s.MinDrawDistancePx;
        t["line_width_px"] = (long)s.LineWidthPx;
        t["max_visible_length_px"] = (long)s.MaxVisibleLengthPx;
        t["default_color_argb"] = TomlValueFormats.ColorToHex(s.DefaultColorArgb);
        t["opacity"] = s.Opacity;
        // The per-button arrays are rebuilt from the model even when empty. ReadGestureTrail reads
        // such an empty array back as a cleared table.
        t["colors_by_button"] = TomlNodes.ToTableArray(s.ColorsByButton.Select(c => new TomlTable
        {
            ["button"] = TomlValueFormats.MouseButtons.ToToken(c.Button),
            ["color_argb"] = TomlValueFormats.ColorToHex(c.ColorArgb),
        }));
        t["widths_by_button"] = TomlNodes.ToTableArray(s.WidthsByButton.Select(w => new TomlTable
        {
            ["button"] = TomlValueFormats.MouseButtons.ToToken(w.Button),
            ["width_px"] = (long)w.WidthPx,
        }));
        return t;
    }

    // ----------------------------------------------------------------------- display message

    public static void ReadDisplayMessage(TomlTable? t, DisplayMessageSettings s)
    {
        // Only the owner is modelled; other keys in display_message reach the file again through
        // WriteDisplayMessage's clone.
        if (t is not null)
        {
            s.Owner = TomlValueFormats.PresentationOwners.Parse(TomlNodes.GetString(t, "owner", string.Empty)) ?? s.Owner;
        }
    }

    public static TomlTable WriteDisplayMessage(DisplayMessageSettings s, TomlTable? source = null)
    {
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);
        t["owner"] = TomlValueFormats.PresentationOwners.ToToken(s.Owner);
        return t;
    }

    // ----------------------------------------------------------------------- gestures

    /// <summary>OBLIGATIONS: yields null for a table without an identifier, since such a pattern can never be referenced.</summary>
    public static GestureDefinitionModel? ReadGesture(TomlTable t, ConfigTomlSource? source = null)
    {
        // The id must be a non-empty string; the name falls back to the id when missing.
        var id = TomlNodes.GetString(t, "id", string.Empty);
        if (id.Length is 0)
        {
            return null;
        }
        var gesture = new GestureDefinitionModel
        {
            Id = id,
            Name = TomlNodes.GetString(t, "name", id),
        };
        foreach (var pattern in TomlNodes.TablesIn(t, "point_patterns"))
        {
            // Each point is an inner array whose first two items are integers; extra items are
            // ignored and other entries skipped. For example, [[1, 2], [3.5, 4], [5]] yields only
            // (1, 2).
            var points = TomlNodes.Get(pattern, "points") is TomlArray array
                ? array.OfType<TomlArray>()
                    .Where(p => p.Count >= 2 && p[0] is long && p[1] is long)
                    .Select(p => new GesturePoint((int)(long)p[0]!, (int)(long)p[1]!))
                    .ToList()
                : [];
            // A pattern with no valid points is not added, so a later save drops it.
            if (points.Count > 0)
            {
                gesture.PointPatterns.Add(points);
            }
        }
        // Remembering the table lets WriteGesture start from it, keeping unknown keys on the
        // gesture.
        source?.Remember(gesture, t);
        return gesture;
    }

    public static TomlTable WriteGesture(GestureDefinitionModel g, ConfigTomlSource? source = null)
    {
        // CloneSource returns a clone of the remembered table, or an empty table for a gesture
        // created after Read.
        var t = CloneSource(g, source);
        t["id"] = g.Id;
        t["name"] = g.Name;
        // Patterns are rebuilt as tables holding a points array of [x, y] integer pairs, the shape
        // ReadGesture accepts.
        t["point_patterns"] = TomlNodes.ToTableArray(g.PointPatterns.Select(pattern =>
        {
            var points = new TomlArray();
            foreach (var p in pattern)
            {
                points.Add(new TomlArray { (long)p.X, (long)p.Y });
            }
            return new TomlTable { ["points"] = points };
        }));
        return t;
    }

    // ----------------------------------------------------------------------- gesture profiles

    public static GestureProfileModel? ReadProfile(TomlTable t, ConfigTomlSource? source = null)
    {
        var id = TomlNodes.GetString(t, "id", string.Empty);
        if (id.Length is 0)
        {
            return null;
        }
        // The model carries only id and name; anything else in the profile's table reaches the
        // file again through Remember and CloneSource.
        var profile = new GestureProfileModel { Id = id, Name = TomlNodes.GetString(t, "name", id) };
        source?.Remember(profile, t);
        return profile;
    }

    public static TomlTable WriteProfile(GestureProfileModel p, ConfigTomlSource? source = null)
    {
        var t = CloneSource(p, source);
        t["id"] = p.Id;
        t["name"] = p.Name;
        return t;
    }

    // ----------------------------------------------------------------------- snippets

    /// <summary>OBLIGATIONS: yields null for a table without an identifier, and reads an absent category as empty.</summary>
    public static SnippetModel? ReadSnippet(TomlTable t, ConfigTomlSource? source = null)
    {
        var id = TomlNodes.GetString(t, "id", string.Empty);
        if (id.Length is 0)
        {
            return null;
        }
        var snippet = new SnippetModel
        {
            Id = id,
            Name = TomlNodes.GetString(t, "name", id),
            Category = TomlNodes.GetString(t, "category", string.Empty),
        };
        // The script comes from a nested script table; a missing one leaves the snippet's default
        // script.
        ReadScript(TomlNodes.GetTable(t, "script"), snippet.Script);
        source?.Remember(snippet, t);
        return snippet;
    }

    public static TomlTable WriteSnippet(SnippetModel s, ConfigTomlSource? source = null)
    {
        var t = CloneSource(s, source);
        t["id"] = s.Id;
        t["name"] = s.Name;
        t["category"] = s.Category;
        // The script is written over the nested table taken from the cloned element, so the
        // snippet's own unknown script keys survive.
        t["script"] = WriteScript(s.Script, TomlNodes.GetTable(t, "script"));
        return t;
    }

    // ----------------------------------------------------------------------- scripts

    /// <summary>
    /// OBLIGATIONS: a legacy single <c>body</c> key fills the selected engine's body when the element does
    /// not carry that engine's own body key.
    /// </summary>
    public static void ReadScript(TomlTable? t, ActionScriptModel script)
    {
        if (t is null)
        {
            return;
        }
        // The engine is read first because it decides where the legacy body below goes.
        script.Engine = TomlNodes.GetString(t, "engine", script.Engine);
        script.StepsBody = TomlNodes.GetString(t, "steps_body", script.StepsBody);
        script.ScriptBody = TomlNodes.GetString(t, "script_body", script.ScriptBody);
        script.AhkBody = TomlNodes.GetString(t, "ahk_body", script.AhkBody);
        script.AhkWait = TomlNodes.GetBool(t, "ahk_wait", script.AhkWait);

        // Every plug-in engine's `<name>_body` key.
        var pluginBodies = new Dictionary<string, string>(StringComparer.Ordinal);

        // Every string-valued key ending in _body, other than the three built-in ones, becomes a
        // plug-in body, and a non-string value is ignored. The new dictionary replaces the
        // script's previous set rather than merging with it.
        foreach (var (key, value) in t)
        {
            if (PluginEngineKeyOf(key) is { } engineName && value is string body)
            {
                pluginBodies[engineName] = body;
            }
        }
        script.PluginBodies = pluginBodies;

        // A missing or out-of-range timeout sets null here instead of keeping the current value.
        // For example, 2500 gives 2500, while -1 or a missing key gives null.
        script.PluginTimeoutMs = TomlNodes.GetLong(t, "plugin_timeout_ms") is { } timeout and >= 0 and <= int.MaxValue
            ? (int)timeout
            : null;

        // For example, engine "script", body "x" and no script_body put "x" into ScriptBody; if
        // script_body is also present, the body is ignored. A plug-in engine never takes the
        // legacy body.
        if (TomlNodes.Get(t, "body") is string plainBody)
        {
            if (script.Engine is "steps" && !t.ContainsKey("steps_body"))
            {
                script.StepsBody = plainBody;
            }
            else if (script.Engine is "script" && !t.ContainsKey("script_body"))
            {
                script.ScriptBody = plainBody;
            }
            else if (script.Engine is "ahk" && !t.ContainsKey("ahk_body"))
            {
                script.AhkBody = plainBody;
            }
        }
    }

    public static TomlTable WriteScript(ActionScriptModel script, TomlTable? source = null)
    {
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);

        // A legacy single body is migrated into the language-specific keys on the next save.
        t.Remove("body");
        // All three built-in bodies are always written, whichever engine is selected, so the
        // bodies of unselected engines stay in the file.
        t["engine"] = script.Engine;
        t["steps_body"] = script.StepsBody;
        t["script_body"] = script.ScriptBody;
        t["ahk_body"] = script.AhkBody;

        // A plug-in body key whose engine the script no longer carries is dropped.
        foreach (var key in t.Keys.Where(key => PluginEngineKeyOf(key) is { } engineName && !script.PluginBodies.ContainsKey(engineName)).ToList())
        {
            t.Remove(key);
        }
        foreach (var (engineName, body) in script.PluginBodies)
        {
            t[engineName + "_body"] = body;
        }

        // A null timeout removes the key, and ReadScript reads that back as null.
        if (script.PluginTimeoutMs is { } timeout)
        {
            t["plugin_timeout_ms"] = (long)timeout;
        }
        else
        {
            t.Remove("plugin_timeout_ms");
        }

        // The flag is written only for a script that has chosen to return at once.
        if (script.AhkWait)
        {
            // With the key removed, ReadScript falls back to the AhkWait value the model already
            // has.
            t.Remove("ahk_wait");
        }
        else
        {
            t["ahk_wait"] = false;
        }

        return t;
    }

    /// <summary>
    /// OBLIGATIONS: for a plug-in engine's <c>&lt;name&gt;_body</c> key returns the engine name; null for
    /// every other key, the built-in body keys included.
    /// </summary>
    private static string? PluginEngineKeyOf(string key)
    {
        // For example, "lua_body" gives "lua"; "_body" and "body" are too short and give null;
        // "steps_body" gives null because steps is built in.
        if (key.Length <= "_body".Length || !key.EndsWith("_body", StringComparison.Ordinal))
        {
            return null;
        }
        var engineName = key[..^"_body".Length];
        return engineName is "steps" or "script" or "ahk" ? null : engineName;
    }

    /// <summary>OBLIGATIONS: leaves the binding untouched when the table is absent.</summary>
    private static void ReadBinding(TomlTable? t, BeforeAfterBindingModel binding)
    {
        if (t is null)
        {
            return;
        }
        binding.Mode = TomlValueFormats.BeforeAfterModes.Parse(TomlNodes.GetString(t, "mode", string.Empty)) ?? binding.Mode;
        // Group bindings keep their script in a nested script table, unlike the global hooks.
        ReadScript(TomlNodes.GetTable(t, "script"), binding.Script);
    }

    private static TomlTable WriteBinding(BeforeAfterBindingModel binding, TomlTable? source)
    {
        var t = source is null ? new TomlTable() : TomlNodes.Clone(source);
        t["mode"] = TomlValueFormats.BeforeAfterModes.ToToken(binding.Mode);
        t["script"] = WriteScript(binding.Script, TomlNodes.GetTable(t, "script"));
        return t;
    }

    /// <summary>OBLIGATIONS: an absent table reads as no hook; a present table is an explicit script.</summary>
    public static void ReadGlobalBinding(TomlTable? t, BeforeAfterBindingModel binding, ConfigTomlSource? source = null)
    {
        if (t is null)
        {
            // Absence matters here: it resets the mode to None rather than leaving whatever the
            // binding held.
            binding.Mode = BeforeAfterMode.None;
            return;
        }
        binding.Mode = BeforeAfterMode.Explicit;
        // The whole table is the script, so keys such as engine and steps_body sit directly in
        // global_before_action.
        ReadScript(t, binding.Script);
        source?.Remember(binding, t);
    }

    /// <summary>OBLIGATIONS: yields null - the key is to be cleared - unless the hook is an explicit script.</summary>
    public static TomlTable? WriteGlobalBinding(BeforeAfterBindingModel binding, ConfigTomlSource? source = null) =>
        binding.Mode is BeforeAfterMode.Explicit
            ? WriteScript(binding.Script, source?.SourceOf(binding))
            : null;

    private static void WriteGlobalBinding(TomlTable root, string key, BeforeAfterBindingModel binding, ConfigTomlSource? source)
    {
        // The public overload yields null for a hook that is not explicit; that removes the key
        // from the root instead of writing an empty table.
        if (WriteGlobalBinding(binding, source) is { } written)
        {
            root[key] = Stamp(written);
        }
        else
        {
            root.Remove(key);
        }
    }

    /// <summary>
    /// Casting to a nullable kind makes FirstOrDefault return null when no id matches, instead of
    /// the enum's default member. The search is a linear scan of GlobalEventKinds.All.
    /// </summary>
    public static GlobalEventKind? ParseGlobalEventKind(string token) =>
        GlobalEventKinds.All.Select(k => (GlobalEventKind?)k).FirstOrDefault(k => GlobalEventKinds.IdOf(k!.Value) == token);

    /// <summary>OBLIGATIONS: reads the declared consumption behaviour and wheel throttle alongside the script.</summary>
    public static void ReadGlobalEvent(TomlTable t, GlobalEventModel e, ConfigTomlSource? source = null)
    {
        // Fields are read onto the event the document already holds for this kind, so missing keys
        // keep its defaults.
        e.Enabled = TomlNodes.GetBool(t, "enabled", e.Enabled);
        e.ConsumeEvent = TomlNodes.GetBool(t, "consume_event", e.ConsumeEvent);
        e.WheelThrottleMs = TomlNodes.GetUInt(t, "wheel_throttle_ms", e.WheelThrottleMs);
        ReadScript(TomlNodes.GetTable(t, "script"), e.Script);
        source?.Remember(e, t);
    }

    public static TomlTable WriteGlobalEvent(GlobalEventModel e, ConfigTomlSource? source = null)
    {
        var t = CloneSource(e, source);
        // The kind id is written from the model, so it is exactly what ParseGlobalEventKind
        // matches on the next read.
        t["kind"] = GlobalEventKinds.IdOf(e.Kind);
        t["enabled"] = e.Enabled;
        t["consume_event"] = e.ConsumeEvent;
        t["wheel_throttle_ms"] = (long)e.WheelThrottleMs;
        t["script"] = WriteScript(e.Script, TomlNodes.GetTable(t, "script"));
        return t;
    }

    public static ExclusionZoneModel ReadExclusionZone(TomlTable t, ConfigTomlSource? source = null)
    {
        // Every key falls back to the new zone's defaults, and a zone is never rejected.
        var zone = new ExclusionZoneModel();
        zone.Description = TomlNodes.GetString(t, "description", zone.Description);
        zone.Active = TomlNodes.GetBool(t, "active", zone.Active);
        zone.Left = TomlNodes.GetInt(t, "left", zone.Left);
        zone.Top = TomlNodes.GetInt(t, "top", zone.Top);
        zone.Right = TomlNodes.GetInt(t, "right", zone.Right);
        zone.Bottom = TomlNodes.GetInt(t, "bottom", zone.Bottom);
        zone.Anchor = TomlValueFormats.ExclusionZoneAnchors.Parse(TomlNodes.GetString(t, "anchor", string.Empty)) ?? zone.Anchor;
        zone.LeftMode = TomlValueFormats.ExclusionZoneEdgePositions.Parse(TomlNodes.GetString(t, "left_mode", string.Empty)) ?? zone.LeftMode;
        zone.TopMode = TomlValueFormats.ExclusionZoneEdgePositions.Parse(TomlNodes.GetString(t, "top_mode", string.Empty)) ?? zone.TopMode;
        zone.WidthMode = TomlValueFormats.ExclusionZoneEdgeSizes.Parse(TomlNodes.GetString(t, "width_mode", string.Empty)) ?? zone.WidthMode;
        zone.HeightMode = TomlValueFormats.ExclusionZoneEdgeSizes.Parse(TomlNodes.GetString(t, "height_mode", string.Empty)) ?? zone.HeightMode;
        zone.VerticalWheel = TomlNodes.GetBool(t, "vertical_wheel", zone.VerticalWheel);
        zone.HorizontalWheel = TomlNodes.GetBool(t, "horizontal_wheel", zone.HorizontalWheel);
        // The zone's current buttons are passed to ButtonsFromToml alongside the stored value, and
        // ReplaceAll refills the existing list.
        ConfigDocumentContent.ReplaceAll(zone.Buttons, TomlValueFormats.ButtonsFromToml(TomlNodes.Get(t, "buttons"), zone.Buttons, true));
        source?.Remember(zone, t);
        return zone;
    }

    public static TomlTable WriteExclusionZone(ExclusionZoneModel z, ConfigTomlSource? source = null)
    {
        // Each zone is written over its remembered table, so unknown keys on a zone survive a
        // save.
        var t = CloneSource(z, source);
        t["description"] = z.Description;
        t["active"] = z.Active;
        t["left"] = (long)z.Left;
        t["top"] = (long)z.Top;
        t["right"] = (long)z.Right;
        t["bottom"] = (long)z.Bottom;
        t["anchor"] = TomlValueFormats.ExclusionZoneAnchors.ToToken(z.Anchor);
        t["left_mode"] = TomlValueFormats.ExclusionZoneEdgePositions.ToToken(z.LeftMode);
        t["top_mode"] = TomlValueFormats.ExclusionZoneEdgePositions.ToToken(z.TopMode);
        t["width_mode"] = TomlValueFormats.ExclusionZoneEdgeSizes.ToToken(z.WidthMode);
        t["height_mode"] = TomlValueFormats.ExclusionZoneEdgeSizes.ToToken(z.HeightMode);
        t["vertical_wheel"] = z.VerticalWheel;
        t["horizontal_wheel"] = z.HorizontalWheel;
        t["buttons"] = TomlValueFormats.ButtonsToToml(z.Buttons);
        return t;
    }

    // ----------------------------------------------------------------------- application groups

    /// <summary>OBLIGATIONS: yields null for a table without an identifier. A <c>cancel_timeout_ms</c> that is absent or outside the unsigned 32-bit range reads as no timeout.</summary>
    public static ApplicationGroupModel? ReadGroup(TomlTable t, ConfigTomlSource? source = null)
    {
        // A group needs a non-empty id like the other addressable elements, and its name falls
        // back to the id.
        var id = TomlNodes.GetString(t, "id", string.Empty);
        if (id.Length is 0)
        {
            return null;
        }
        var group = new ApplicationGroupModel
        {
            Id = id,
            Name = TomlNodes.GetString(t, "name", id),
        };

        group.Enabled = TomlNodes.GetBool(t, "enabled", group.Enabled);
        group.QualifierMatchMode = TomlValueFormats.QualifierMatchModes.Parse(TomlNodes.GetString(t, "qualifier_match_mode", string.Empty)) ?? group.QualifierMatchMode;
        group.IsGlobal = TomlNodes.GetBool(t, "is_global", group.IsGlobal);
        group.BubbleUpToGlobal = TomlNodes.GetBool(t, "bubble_up_to_global", group.BubbleUpToGlobal);
        group.IsIgnored = TomlNodes.GetBool(t, "is_ignored", group.IsIgnored);
        group.IgnoreOnlyWhenFullscreen = TomlNodes.GetBool(t, "ignore_only_when_fullscreen", group.IgnoreOnlyWhenFullscreen);
        group.GesturesEnabled = TomlNodes.GetBool(t, "gestures_enabled", group.GesturesEnabled);
        group.HotkeysEnabled = TomlNodes.GetBool(t, "hotkeys_enabled", group.HotkeysEnabled);
        group.MouseButtonsDraw = TomlNodes.GetBool(t, "mouse_buttons_draw", group.MouseButtonsDraw);
        // Unlike ReadGeneral, absence here gives null rather than the current value. An in-range
        // number such as 800 sets 800 ms, and -1 gives null.
        group.CancelTimeoutMs = TomlNodes.GetLong(t, "cancel_timeout_ms") is { } groupTimeout and >= 0 and <= uint.MaxValue
            ? (uint)groupTimeout
            : null;
        // profile_ids replaces the group's list with the strings read.
        ConfigDocumentContent.ReplaceAll(group.ProfileIds, TomlNodes.Strings(t, "profile_ids"));
        group.AutoDisableWhileFocused = TomlNodes.GetBool(t, "auto_disable_while_focused", group.AutoDisableWhileFocused);
        // Region keys are read only when the nested table exists, and each missing key keeps its
        // current value.
        if (TomlNodes.GetTable(t, "region_layout") is { } region)
        {
            group.RegionLayout.Enabled = TomlNodes.GetBool(region, "enabled", group.RegionLayout.Enabled);
            group.RegionLayout.Rows = TomlNodes.GetRegionIndex(region, "rows", group.RegionLayout.Rows);
            group.RegionLayout.Cols = TomlNodes.GetRegionIndex(region, "cols", group.RegionLayout.Cols);
        }

        // A missing before or after table leaves that binding as constructed.
        ReadBinding(TomlNodes.GetTable(t, "before"), group.Before);
        ReadBinding(TomlNodes.GetTable(t, "after"), group.After);

        // Qualifiers that ReadQualifier rejects are left out of the model here, but WriteGroup
        // carries them back into the file.
        foreach (var table in TomlNodes.TablesIn(t, "qualifiers"))
        {
            if (ReadQualifier(table) is { } qualifier)
            {
                group.Qualifiers.Add(qualifier);
            }
        }
        foreach (var table in TomlNodes.TablesIn(t, "actions"))
        {
            if (ReadAction(table, source) is { } action)
            {
                group.Actions.Add(action);
            }
        }
        // Group-level zones use the same key name and the same reader as the root section.
        foreach (var table in TomlNodes.TablesIn(t, ExclusionZonesKey))
        {
            group.ExclusionZones.Add(ReadExclusionZone(table, source));
        }

        source?.Remember(group, t);
        return group;
    }

    /// <summary>
    /// The group is written over its remembered table, and each nested table is rebuilt from that
    /// clone.
    /// </summary>
    public static TomlTable WriteGroup(ApplicationGroupModel g, ConfigTomlSource? source = null)
    {
        var t = CloneSource(g, source);

        t["id"] = g.Id;
        t["name"] = g.Name;
        t["enabled"] = g.Enabled;
        t["qualifier_match_mode"] = TomlValueFormats.QualifierMatchModes.ToToken(g.QualifierMatchMode);
        t["is_global"] = g.IsGlobal;
        t["bubble_up_to_global"] = g.BubbleUpToGlobal;
        t["is_ignored"] = g.IsIgnored;
        t["ignore_only_when_fullscreen"] = g.IgnoreOnlyWhenFullscreen;
        t["gestures_enabled"] = g.GesturesEnabled;
        t["hotkeys_enabled"] = g.HotkeysEnabled;
        t["mouse_buttons_draw"] = g.MouseButtonsDraw;
        t["profile_ids"] = TomlNodes.ToArray(g.ProfileIds);
        t["auto_disable_while_focused"] = g.AutoDisableWhileFocused;
        // A null timeout removes the key, and ReadGroup reads that back as null.
        SetOrRemove(t, "cancel_timeout_ms", g.CancelTimeoutMs);

        // The region table is cloned from the existing one, so unknown region keys survive while
        // enabled, rows and cols are overwritten.
        var regionLayout = TomlNodes.GetTable(t, "region_layout") is { } existingRegion ? TomlNodes.Clone(existingRegion) : new TomlTable();
        regionLayout["enabled"] = g.RegionLayout.Enabled;
        regionLayout["rows"] = (long)g.RegionLayout.Rows;
        regionLayout["cols"] = (long)g.RegionLayout.Cols;
        t["region_layout"] = regionLayout;

        t["before"] = WriteBinding(g.Before, TomlNodes.GetTable(t, "before"));
        t["after"] = WriteBinding(g.After, TomlNodes.GetTable(t, "after"));

        // Unreadable qualifiers are collected from the cloned table before qualifiers is
        // overwritten and then appended after the modelled ones. Collecting them after the
        // assignment would find only the new tables.
        var unmodeled = TomlNodes.TablesIn(t, "qualifiers").Where(q => ReadQualifier(q) is null).ToList();
        // Readable qualifiers are rebuilt from scratch with the four modelled keys, so extra keys
        // inside a readable qualifier are not kept.
        t["qualifiers"] = TomlNodes.ToTableArray(g.Qualifiers.Select(q => new TomlTable
        {
            ["kind"] = TomlValueFormats.QualifierKinds.ToToken(q.Kind),
            ["match_type"] = TomlValueFormats.QualifierMatchTypes.ToToken(q.MatchType),
            ["value"] = q.Value,
            ["case_sensitive"] = q.CaseSensitive,
        }).Concat(unmodeled));

        // Actions are stamped like top-level elements; the group's own zones are not.
        t["actions"] = TomlNodes.ToTableArray(g.Actions.Select(a => Stamp(WriteAction(a, source))));
        t[ExclusionZonesKey] = TomlNodes.ToTableArray(g.ExclusionZones.Select(z => WriteExclusionZone(z, source)));
        return t;
    }

    // ----------------------------------------------------------------------- conditions

    /// <summary>OBLIGATIONS: yields null for an unrecognised kind or match type.</summary>
    public static QualifierRule? ReadQualifier(TomlTable q)
    {
        // Both the kind and the match type must parse; value falls back to empty and
        // case_sensitive to false.
        if (TomlValueFormats.QualifierKinds.Parse(TomlNodes.GetString(q, "kind", string.Empty)) is not { } kind
            || TomlValueFormats.QualifierMatchTypes.Parse(TomlNodes.GetString(q, "match_type", string.Empty)) is not { } matchType)
        {
            return null;
        }
        return new QualifierRule
        {
            Kind = kind,
            MatchType = matchType,
            Value = TomlNodes.GetString(q, "value", string.Empty),
            CaseSensitive = TomlNodes.GetBool(q, "case_sensitive", false),
        };
    }

    // ----------------------------------------------------------------------- actions

    public static ActionModel? ReadAction(TomlTable t, ConfigTomlSource? source = null)
    {
        // Actions also need a non-empty id; category, enabled, note and comments keep the model
        // defaults when missing.
        var id = TomlNodes.GetString(t, "id", string.Empty);
        if (id.Length is 0)
        {
            return null;
        }
        var action = new ActionModel
        {
            Id = id,
            Name = TomlNodes.GetString(t, "name", id),
        };
        action.Category = TomlNodes.GetString(t, "category", action.Category);
        action.Enabled = TomlNodes.GetBool(t, "enabled", action.Enabled);
        action.Note = TomlNodes.GetString(t, "note", action.Note);
        action.Comments = TomlNodes.GetString(t, "comments", action.Comments);

        foreach (var table in TomlNodes.TablesIn(t, "triggers"))
        {
            if (ReadTrigger(table) is { } trigger)
            {
                action.Triggers.Add(trigger);
            }
        }

        ReadScript(TomlNodes.GetTable(t, "script"), action.Script);
        ConfigDocumentContent.ReplaceAll(action.ProfileIds, TomlNodes.Strings(t, "profile_ids"));
        // This runs after note and comments have both been read, so it works on the values from
        // the table.
        TextExpansionItems.MoveNoteToComments(action);
        source?.Remember(action, t);
        return action;
    }

    public static TomlTable WriteAction(ActionModel a, ConfigTomlSource? source = null)
    {
        var t = CloneSource(a, source);
        // A trigger element this codec cannot read is carried across unchanged, after the modelled triggers.
        var unmodeled = TomlNodes.TablesIn(t, "triggers").Where(trigger => ReadTrigger(trigger) is null).ToList();

        // The unreadable triggers were gathered before triggers is overwritten below; moving that
        // step after the assignment would lose them.
        t["id"] = a.Id;
        t["name"] = a.Name;
        t["category"] = a.Category;
        t["enabled"] = a.Enabled;
        t["note"] = a.Note;
        // Empty comments remove the key rather than writing an empty string; a missing key reads
        // back as the action's current comments.
        if (a.Comments.Length > 0)
        {
            t["comments"] = a.Comments;
        }
        else
        {
            t.Remove("comments");
        }
        // Readable triggers are rebuilt by WriteTrigger from fresh tables, so only whole
        // unreadable triggers keep their original content.
        t["triggers"] = TomlNodes.ToTableArray(a.Triggers.Select(WriteTrigger).Concat(unmodeled));
        t["script"] = WriteScript(a.Script, TomlNodes.GetTable(t, "script"));
        t["profile_ids"] = TomlNodes.ToArray(a.ProfileIds);
        return t;
    }

    /// <summary>
    /// A missing or unknown modifier_handling reads as LeaveHeld.
    /// </summary>
    private static ModifierHandling ReadModifierHandling(TomlTable t) =>
        TomlValueFormats.ModifierHandlings.Parse(TomlNodes.GetString(t, "modifier_handling", string.Empty)) ?? ModifierHandling.LeaveHeld;

    /// <summary>OBLIGATIONS: returns null - the trigger is skipped - for an unrecognised type or a type whose required field is missing or invalid.</summary>
    public static TriggerModel? ReadTrigger(TomlTable t)
    {
        // An unknown type is rejected before any field is read.
        if (TomlValueFormats.TriggerKinds.Parse(TomlNodes.GetString(t, "type", string.Empty)) is not { } kind)
        {
            return null;
        }

        // Only the fields belonging to the chosen kind are set; the rest keep TriggerModel's
        // defaults.
        var trigger = new TriggerModel { Kind = kind };
        switch (kind)
        {
            case TriggerKind.Hotkey:
                // The key must name a virtual key. Mode falls back to the HotkeyMode default and
                // consume_final_key to false, and the modifiers are not masked.
                if (TomlValueFormats.NameToVk(TomlNodes.GetString(t, "key", string.Empty)) is not { } vk)
                {
                    return null;
                }
                trigger.VirtualKey = vk;
                trigger.Modifiers = TomlValueFormats.ModifiersFromToml(TomlNodes.Get(t, "modifiers"));
                trigger.HotkeyMode = TomlValueFormats.HotkeyModes.Parse(TomlNodes.GetString(t, "mode", string.Empty)) ?? default;
                trigger.ConsumeFinalKey = TomlNodes.GetBool(t, "consume_final_key", false);
                trigger.ModifierHandling = ReadModifierHandling(t);
                break;
            case TriggerKind.Gesture:
                // The gesture id is required, and a region cell missing its row or col takes 1 for
                // it.
                trigger.GestureId = TomlNodes.GetString(t, "gesture", string.Empty);
                if (trigger.GestureId.Length is 0)
                {
                    return null;
                }
                trigger.Modifiers = TomlValueFormats.ModifiersFromToml(TomlNodes.Get(t, "modifiers"));
                trigger.Timing = TomlValueFormats.ModifierTimings.Parse(TomlNodes.GetString(t, "timing", string.Empty)) ?? default;
                trigger.Button = ReadDrawButton(t);
                foreach (var cell in TomlNodes.TablesIn(t, "region_cells"))
                {
                    trigger.RegionCells.Add(new RegionCell(TomlNodes.GetRegionIndex(cell, "row", 1), TomlNodes.GetRegionIndex(cell, "col", 1)));
                }
                trigger.ModifierHandling = ReadModifierHandling(t);
                break;
            case TriggerKind.Expansion:
                trigger.Pattern = TomlNodes.GetString(t, "pattern", string.Empty);
                if (trigger.Pattern.Length is 0)
                {
                    return null;
                }
                // type_ending_key defaults to true and follow_case to false when absent.
                trigger.TypeEndingKey = TomlNodes.GetBool(t, "type_ending_key", true);
                trigger.FollowCase = TomlNodes.GetBool(t, "follow_case", false);
                break;
            case TriggerKind.Wheel:
                // The direction is required. The gesture is optional and stays an empty string
                // when missing, which WriteTrigger then leaves out.
                if (TomlValueFormats.WheelDirections.Parse(TomlNodes.GetString(t, "direction", string.Empty)) is not { } direction)
                {
                    return null;
                }
                trigger.WheelDirection = direction;
                trigger.GestureId = TomlNodes.GetString(t, "gesture", string.Empty);
                trigger.Button = ReadDrawButton(t);
                ReadKeyboardModifiers(t, trigger);
                break;
            case TriggerKind.Chord:
                // A key chord names its key by `chord_key`; otherwise `chord_button` names a second mouse
                // button that must differ from the held one.
                if (t.ContainsKey("chord_key"))
                {
                    // A key chord is rejected when chord_button is also present, when the name
                    // does not resolve, when the code lies outside 1..255, or when it is a
                    // modifier key. For example, a non-modifier chord_key alone is accepted, but
                    // adding chord_button returns null.
                    if (!t.ContainsKey("chord_button")
                        && TomlValueFormats.NameToVk(TomlNodes.GetString(t, "chord_key", string.Empty)) is uint chordVk
                        && chordVk is > 0 and <= 255
                        && !TriggerModel.IsModifierVirtualKey(chordVk))
                    {
                        trigger.IsKeyChord = true;
                        trigger.ChordKey = chordVk;
                    }
                    else
                    {
                        return null;
                    }
                    trigger.Button = ReadDrawButton(t);
                    // A key chord always uses the After timing.
                    trigger.Timing = ModifierTiming.After;
                }
                else
                {
                    trigger.Button = ReadDrawButton(t);
                    // The second button must parse and differ from the held one. With no held
                    // button, any parsed button passes, since null never equals it; timing
                    // defaults to After.
                    if (TomlValueFormats.MouseButtons.Parse(TomlNodes.GetString(t, "chord_button", string.Empty)) is not { } chordButton
                        || chordButton == trigger.Button)
                    {
                        return null;
                    }
                    trigger.ChordButton = chordButton;
                    trigger.Timing = TomlValueFormats.ModifierTimings.Parse(TomlNodes.GetString(t, "timing", string.Empty)) ?? ModifierTiming.After;
                }
                ReadKeyboardModifiers(t, trigger);
                break;
            case TriggerKind.MouseSequence:
                // Presses may be stored as an array of tables or as a plain array; either way only
                // table entries with a parseable button count.
                var presses = TomlNodes.Get(t, "presses") is TomlTableArray tableArray
                    ? tableArray.Cast<object>().ToList()
                    : TomlNodes.Get(t, "presses") is TomlArray array2 ? array2.Cast<object>().ToList() : [];
                // One or two presses are allowed, so zero or three return null. A bad second press
                // rejects the whole trigger rather than shortening it.
                if (presses.Count is < 1 or > 2)
                {
                    return null;
                }
                if (presses[0] is not TomlTable first || TomlValueFormats.MouseButtons.Parse(TomlNodes.GetString(first, "button", string.Empty)) is not { } firstButton)
                {
                    return null;
                }
                MouseButton? secondButton = null;
                if (presses.Count is 2)
                {
                    if (presses[1] is not TomlTable second || TomlValueFormats.MouseButtons.Parse(TomlNodes.GetString(second, "button", string.Empty)) is not { } bound)
                    {
                        return null;
                    }
                    secondButton = bound;
                }
                trigger.SequenceFirstButton = firstButton;
                trigger.SequenceSecondButton = secondButton;
                ReadKeyboardModifiers(t, trigger);
                break;
            case TriggerKind.PluginEvent:
                trigger.PluginEventSource = TomlNodes.GetString(t, "source", string.Empty);
                trigger.PluginEventName = TomlNodes.GetString(t, "event", string.Empty);
                // Both names must pass the PluginNaming checks, otherwise the trigger is dropped.
                if (!PluginNaming.IsValidPrefix(trigger.PluginEventSource) || !PluginNaming.IsValidEventKey(trigger.PluginEventName))
                {
                    return null;
                }
                break;
        }
        return trigger;
    }

    /// <summary>
    /// The held button is parsed with the capture-source tokens, and WriteTrigger writes it back
    /// with the same set.
    /// </summary>
    private static MouseButton? ReadDrawButton(TomlTable t) =>
        TomlValueFormats.CaptureSources.Parse(TomlNodes.GetString(t, "button", string.Empty));

    private static void ReadKeyboardModifiers(TomlTable t, TriggerModel trigger)
    {
        // Only Ctrl, Shift, Alt and Win survive the mask; any other flag from ModifiersFromToml is
        // dropped for wheel, chord and sequence triggers.
        const ModifierKey allowed = ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win;
        trigger.Modifiers = TomlValueFormats.ModifiersFromToml(TomlNodes.Get(t, "modifiers")) & allowed;
        trigger.ModifierHandling = ReadModifierHandling(t);
    }

    private static void WriteKeyboardModifiers(TomlTable t, TriggerModel trigger)
    {
        // The same mask on write keeps the saved modifiers in step with what ReadKeyboardModifiers
        // accepts.
        const ModifierKey allowed = ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win;
        t["modifiers"] = TomlValueFormats.ModifiersToToml(trigger.Modifiers & allowed);
        t["modifier_handling"] = TomlValueFormats.ModifierHandlings.ToToken(trigger.ModifierHandling);
    }

    public static TomlTable WriteTrigger(TriggerModel trigger)
    {
        // Each trigger starts from a new table holding its type token; unlike elements, triggers
        // have no remembered source table.
        var t = new TomlTable { ["type"] = TomlValueFormats.TriggerKinds.ToToken(trigger.Kind) };
        switch (trigger.Kind)
        {
            // Hotkey modifiers are written unmasked, matching ReadTrigger, which reads them
            // unmasked.
            case TriggerKind.Hotkey:
                t["modifiers"] = TomlValueFormats.ModifiersToToml(trigger.Modifiers);
                t["key"] = TomlValueFormats.VkToName(trigger.VirtualKey);
                t["mode"] = TomlValueFormats.HotkeyModes.ToToken(trigger.HotkeyMode);
                t["consume_final_key"] = trigger.ConsumeFinalKey;
                t["modifier_handling"] = TomlValueFormats.ModifierHandlings.ToToken(trigger.ModifierHandling);
                break;
            case TriggerKind.Gesture:
                t["gesture"] = trigger.GestureId;
                t["modifiers"] = TomlValueFormats.ModifiersToToml(trigger.Modifiers);
                t["timing"] = TomlValueFormats.ModifierTimings.ToToken(trigger.Timing);
                // An absent button and an empty region list are left out rather than written
                // empty.
                if (trigger.Button is { } gestureButton)
                {
                    t["button"] = TomlValueFormats.CaptureSources.ToToken(gestureButton);
                }
                if (trigger.RegionCells.Count > 0)
                {
                    t["region_cells"] = TomlNodes.ToTableArray(trigger.RegionCells.Select(c => new TomlTable { ["row"] = (long)c.Row, ["col"] = (long)c.Col }));
                }
                t["modifier_handling"] = TomlValueFormats.ModifierHandlings.ToToken(trigger.ModifierHandling);
                break;
            case TriggerKind.Expansion:
                t["pattern"] = trigger.Pattern;
                t["type_ending_key"] = trigger.TypeEndingKey;
                t["follow_case"] = trigger.FollowCase;
                break;
            case TriggerKind.Wheel:
                t["direction"] = TomlValueFormats.WheelDirections.ToToken(trigger.WheelDirection);
                if (trigger.GestureId.Length > 0)
                {
                    t["gesture"] = trigger.GestureId;
                }
                if (trigger.Button is { } wheelButton)
                {
                    t["button"] = TomlValueFormats.CaptureSources.ToToken(wheelButton);
                }
                WriteKeyboardModifiers(t, trigger);
                break;
            case TriggerKind.Chord:
                if (trigger.Button is { } chordHeld)
                {
                    t["button"] = TomlValueFormats.CaptureSources.ToToken(chordHeld);
                }
                // A key chord writes chord_key and no timing, since ReadTrigger forces After for
                // it; a button chord writes chord_button and its timing.
                if (trigger.IsKeyChord)
                {
                    t["chord_key"] = TomlValueFormats.VkToName(trigger.ChordKey);
                }
                else
                {
                    t["chord_button"] = TomlValueFormats.MouseButtons.ToToken(trigger.ChordButton);
                    t["timing"] = TomlValueFormats.ModifierTimings.ToToken(trigger.Timing);
                }
                WriteKeyboardModifiers(t, trigger);
                break;
            case TriggerKind.MouseSequence:
                WriteKeyboardModifiers(t, trigger);
                // The first press is always written and the second only when set, matching the
                // one-or-two rule ReadTrigger enforces.
                var presses = new List<TomlTable>
                {
                    new() { ["button"] = TomlValueFormats.MouseButtons.ToToken(trigger.SequenceFirstButton) },
                };
                if (trigger.SequenceSecondButton is { } second)
                {
                    presses.Add(new TomlTable { ["button"] = TomlValueFormats.MouseButtons.ToToken(second) });
                }
                t["presses"] = TomlNodes.ToTableArray(presses);
                break;
            case TriggerKind.PluginEvent:
                t["source"] = trigger.PluginEventSource;
                t["event"] = trigger.PluginEventName;
                break;
        }
        return t;
    }

    /// <summary>
    /// Shared by the element writers: it returns a clone of the table remembered for this model, or
    /// an empty table for a model Read did not remember.
    /// </summary>
    private static TomlTable CloneSource(object model, ConfigTomlSource? source)
    {
        var existing = source?.SourceOf(model);
        return existing is null ? new TomlTable() : TomlNodes.Clone(existing);
    }

    /// <summary>
    /// Used for optional integers: a value is written as a long, and null removes the key so
    /// readers take their absent path.
    /// </summary>
    private static void SetOrRemove(TomlTable t, string key, uint? value)
    {
        if (value is { } v)
        {
            t[key] = (long)v;
        }
        else
        {
            t.Remove(key);
        }
    }
}
