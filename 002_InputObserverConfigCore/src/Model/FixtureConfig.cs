/*
 * Builds one fully populated ConfigDocument for fixtures and sample data, filled with gestures,
 * profiles, application groups, snippets, exclusion zones, global events and an autocorrect list.
 * Build creates the document with its general settings, then passes it to a fixed series of Add*
 * helpers, each of which appends to one part of it. The order of those calls sets the order of
 * entries in each collection. Action and snippet ids come from StableId, which hashes a name so
 * the same name gives the same id on every build. Step scripts are assembled by Call, FormatArg
 * and BuildStepsBody as numbered TOML step blocks.
 */
using System.Security.Cryptography;
using System.Text;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Regions;
using Input.Observer.Config.Core.TextExpansion;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Model;

/// <summary>A fully populated config document used for round-trip fixtures and editor sample data.</summary>
public static class FixtureConfig
{
    // Gesture ids are well-known by fixture: profiles and triggers reference them.
    public const string GestureSwipeRight = "00000000-0000-4000-8000-000000000101";
    public const string GestureSwipeLeft = "00000000-0000-4000-8000-000000000102";
    public const string GestureSwipeUp = "00000000-0000-4000-8000-000000000103";
    public const string GestureSwipeDown = "00000000-0000-4000-8000-000000000104";
    public const string GestureLShape = "00000000-0000-4000-8000-000000000105";
    public const string GestureCircle = "00000000-0000-4000-8000-000000000106";
    public const string GestureCheck = "00000000-0000-4000-8000-000000000107";
    public const string GestureZigZag = "00000000-0000-4000-8000-000000000108";
    /// <summary>
    /// Profile ids are shared between the profile list and the ProfileIds sets of actions and
    /// groups built below.
    /// </summary>
    public const string ProfileWork = "00000000-0000-4000-8000-000000000201";
    public const string ProfileGaming = "00000000-0000-4000-8000-000000000202";
    /// <summary>
    /// Group ids are fixed constants, while action ids are derived from action names by StableId.
    /// </summary>
    public const string GroupGlobal = "00000000-0000-4000-8000-000000000301";
    public const string GroupChrome = "00000000-0000-4000-8000-000000000302";
    public const string GroupVsCode = "00000000-0000-4000-8000-000000000303";
    public const string GroupNotepad = "00000000-0000-4000-8000-000000000304";
    public const string GroupGames = "00000000-0000-4000-8000-000000000305";
    public const string GroupScratch = "00000000-0000-4000-8000-000000000306";

    /// <summary>
    /// Virtual-key codes passed as the key of hotkey triggers.
    /// </summary>
    const uint VkLeft = 0x25, VkUp = 0x26, VkS = 0x53, VkQ = 0x51, VkT = 0x54, VkN = 0x4E;

    /// <summary>
    /// Autocorrect entries as tab-separated word pairs, one per line and each ending in a newline;
    /// Build loads them as UTF-8 bytes.
    /// </summary>
    public const string AutocorrectSample = "teh\tthe\nadn\tand\nrecieve\treceive\nseperate\tseparate\ndont\tdon't\nwich\twhich\n";

    /// <summary>
    /// Returns a new document on each call, so callers can change it without affecting other
    /// fixtures.
    /// </summary>
    public static ConfigDocument Build()
    {
        // Only the listed general settings get explicit values; the other nested settings objects
        // are created with their defaults.
        var document = new ConfigDocument
        {
            General = new GeneralPageSettings
            {
                Matching = new GestureMatchSettings(),
                General = new GeneralSettings
                {
                    AhkEnabled = true,
                    AhkExecutablePath = @"C:\Program Files\AutoHotkey\v2\AutoHotkey64.exe",
                    MacroRecordingsRetentionCount = 30
                },
                TextExpansion = new TextExpansionSettings(),
                WheelThrottle = new WheelThrottleSettings(),
                EffectiveConfig = new EffectiveConfigInfo { Path = @"C:\Users\Default\AppData\Roaming\Input.Observer\config.toml" }
            }
        };

        // The helpers each append to the shared document, so calling them in a different order
        // changes the order of entries in its collections.
        AddGestures(document);
        AddProfiles(document);
        AddGlobalGroup(document);
        AddChromeGroup(document);
        AddVsCodeGroup(document);
        AddNotepadGroup(document);
        AddGamesGroup(document);
        AddScratchGroup(document);
        AddSnippets(document);
        AddExclusionZones(document);
        AddGlobalEvents(document);

        // The list is filled last, through its own Load method, from the byte form of the sample
        // text.
        document.AutocorrectList.Load(Encoding.UTF8.GetBytes(AutocorrectSample));
        return document;
    }

    /// <summary>
    /// Sets up four global events with scripts and a fifth that only consumes its event.
    /// </summary>
    private static void AddGlobalEvents(ConfigDocument document)
    {
        // The settings below are written onto the object GlobalEvent returns for this kind.
        var middle = document.GlobalEvent(GlobalEventKind.MouseMiddle);
        middle.Enabled = true;
        // Middle click and no-match use the "steps" engine with a one-step body, while wheel and
        // load use the "script" engine with a script body.
        middle.Script.Engine = "steps";
        middle.Script.StepsBody = BuildStepsBody(new[] {
            Call("UIShowDisplayMessage", "Middle click", 600) });

        var wheel = document.GlobalEvent(GlobalEventKind.WheelVertical);
        wheel.Enabled = true;
        wheel.ConsumeEvent = true;
        wheel.Script.Engine = "script";
        wheel.Script.ScriptBody = "UtilityPrint(\"tick\");\n";

        var noMatch = document.GlobalEvent(GlobalEventKind.NoMatch);
        noMatch.Enabled = true;
        noMatch.Script.Engine = "steps";
        noMatch.Script.StepsBody = BuildStepsBody(new[] {
            Call("UIShowDisplayMessage", "No match", 600) });

        var load = document.GlobalEvent(GlobalEventKind.Load);
        load.Enabled = true;
        load.Script.Engine = "script";
        load.Script.ScriptBody = "UtilityPrint(\"engine started\");\n";

        // Right click gets only ConsumeEvent; Enabled and its script are left as they are.
        document.GlobalEvent(GlobalEventKind.MouseRight).ConsumeEvent = true;
    }

    /// <summary>
    /// Adds three document-level zones: a taskbar strip with default anchoring, an inactive
    /// screen-anchored zone for the vertical wheel, and a window-anchored zone with scaled edges.
    /// </summary>
    private static void AddExclusionZones(ConfigDocument document)
    {
        // Taskbar zone for right clicks.
        var taskbar = new ExclusionZoneModel
        {
            Description = "Taskbar",
            Left = 0, Top = 1032, Right = 1920, Bottom = 1080,
        };
        // The taskbar zone applies only to right clicks.
        taskbar.Buttons.Add(MouseButton.Right);
        document.ExclusionZones.Add(taskbar);

        // Inactive screen-anchored zone for the vertical wheel.
        document.ExclusionZones.Add(new ExclusionZoneModel
        {
            Description = "Video scrubber",
            Active = false,
            Anchor = ExclusionZoneAnchor.RelativeToScreen,
            Left = 2200, Top = 1300, Right = 4200, Bottom = 1400,
            VerticalWheel = true
        });

        // Window-anchored zone with a scaled left edge and width, for right and middle clicks.
        var toolbar = new ExclusionZoneModel
        {
            Description = "Remote desktop toolbar",
            Anchor = ExclusionZoneAnchor.RelativeToWindow,
            Left = 660, Top = 0, Right = 1260, Bottom = 40,
            LeftMode = ExclusionZoneEdgePosition.Scale,
            WidthMode = ExclusionZoneEdgeSize.Scale
        };
        // This zone lists two buttons, right and middle.
        toolbar.Buttons.Add(MouseButton.Right);
        toolbar.Buttons.Add(MouseButton.Middle);
        document.ExclusionZones.Add(toolbar);
    }

    /// <summary>
    /// Seven gestures get one point pattern each through Gesture, and the zig-zag gets two patterns
    /// under the same id.
    /// </summary>
    private static void AddGestures(ConfigDocument document)
    {
        // Single-pattern gestures.
        document.Gestures.Add(Gesture(GestureSwipeRight, "Swipe right", Path((0, 0), (40, 2), (80, 0), (120, 3))));
        document.Gestures.Add(Gesture(GestureSwipeLeft, "Swipe left", Path((120, 0), (80, 2), (40, 0), (0, 3))));
        document.Gestures.Add(Gesture(GestureSwipeUp, "Swipe up", Path((0, 120), (2, 80), (0, 40), (3, 0))));
        document.Gestures.Add(Gesture(GestureSwipeDown, "Swipe down", Path((0, 0), (2, 40), (0, 80), (3, 120))));
        document.Gestures.Add(Gesture(GestureLShape, "L shape", Path((0, 0), (0, 60), (0, 120), (60, 120), (120, 120))));
        // The circle path ends on its starting point, giving nine points for a closed loop.
        document.Gestures.Add(Gesture(GestureCircle, "Circle", Path((60, 0), (100, 20), (120, 60), (100, 100), (60, 120), (20, 100), (0, 60), (20, 20), (60, 0))));
        document.Gestures.Add(Gesture(GestureCheck, "Check mark", Path((0, 60), (30, 100), (120, 0))));

        // Zig-zag with two patterns.
        document.Gestures.Add(new GestureDefinitionModel
        {
            Id = GestureZigZag,
            Name = "Zig-zag",
            PointPatterns =
            {
                Path((0, 0), (40, 60), (80, 0), (120, 60)),
                Path((0, 4), (38, 64), (82, 2), (118, 58))
            }
        });
    }

    /// <summary>
    /// Only ids and names are set; actions and groups link to these profiles through their
    /// ProfileIds sets.
    /// </summary>
    private static void AddProfiles(ConfigDocument document)
    {
        document.GestureProfiles.Add(new GestureProfileModel { Id = ProfileWork, Name = "Work" });
        document.GestureProfiles.Add(new GestureProfileModel { Id = ProfileGaming, Name = "Gaming" });
    }

    /// <summary>
    /// Builds the global group, covering gesture, hotkey and expansion triggers, both hotkey modes,
    /// a profile limit and a disabled action.
    /// </summary>
    private static void AddGlobalGroup(ConfigDocument document)
    {
        // IsGlobal marks this as the global group; unlike the Chrome and VS Code groups it gets no
        // qualifiers.
        var global = new ApplicationGroupModel { Id = GroupGlobal, Name = "Global Application", IsGlobal = true };

        global.Actions.Add(Action("Show desktop", "Window Management",
            new[] { Call("KeyboardPressKeyCombo", "@D") },
            GestureTrigger(GestureSwipeDown)));

        global.Actions.Add(Action("Volume up", "Media",
            new[] { Call("KeyboardPressKeyCombo", "VolumeUp"), Call("UtilityWait", 40) },
            HotkeyTrigger(ModifierKey.Ctrl | ModifierKey.Alt, VkUp, HotkeyMode.Registered)));

        global.Actions.Add(Action("Screenshot", "Capture",
            new[] { Call("KeyboardPressKeyCombo", "@+S") },
            HotkeyTrigger(ModifierKey.Ctrl | ModifierKey.Alt, VkS, HotkeyMode.Registered)));

        // Same Ctrl+Alt+S combination as the screenshot action, but in Unregistered mode, so both
        // modes appear on one key.
        global.Actions.Add(Action("Log screenshot", "Capture",
            new[] { Call("UtilityPrint", "Screenshot requested") },
            HotkeyTrigger(ModifierKey.Ctrl | ModifierKey.Alt, VkS, HotkeyMode.Unregistered)));

        // Hotkey that consumes the final key and leaves the modifiers held.
        var quickNote = Action("Quick note", "Text",
            new[] { Call("UIShowDisplayMessage", "Note", 600) },
            HotkeyTrigger(ModifierKey.Ctrl | ModifierKey.Alt, VkN, HotkeyMode.Unregistered));
        // Index 0 is the hotkey trigger, since Action adds triggers in the order they are passed.
        quickNote.Triggers[0].ConsumeFinalKey = true;
        quickNote.Triggers[0].ModifierHandling = ModifierHandling.LeaveHeld;
        global.Actions.Add(quickNote);

        // Text expansion with a script action, limited to the work profile.
        var sign = Action("Sign email", "Text", null, ExpansionTrigger(";sig"));
        // Action was called with null steps, so it left the script alone; the script engine and
        // body are set here instead.
        sign.Script.Engine = "script";
        sign.Script.ScriptBody = "target = WindowGetActive();\n"
                               + "UIShowMessageBox(\"Best regards, Sam\", \"Signature\", \"OK\", \"Information\");\n";
        // Limits this action to the work profile.
        sign.ProfileIds.Add(ProfileWork);
        global.Actions.Add(sign);

        // Replacements of each expansion type.
        global.Actions.Add(ExpansionItem("Date", ";dte",
            new ExpansionSpec(ExpansionType.Text, "2026-09-19")));
        // Each ExpansionItem gets its steps body from ExpansionCompiler.Compile for the given spec
        // rather than from BuildStepsBody.
        global.Actions.Add(ExpansionItem("Address", ";addr",
            new ExpansionSpec(ExpansionType.TextClipboard, "1 Main Street\nSpringfield")));
        global.Actions.Add(ExpansionItem("Letterhead", ";lh",
            new ExpansionSpec(ExpansionType.Rtf, "{\\rtf1\\ansi{\\fonttbl{\\f0 Segoe UI;}}\\f0 \\b Sam Fielding\\b0\\par Input.Observer}")));
        global.Actions.Add(ExpansionItem("Disclaimer", ";disc",
            new ExpansionSpec(ExpansionType.Html, "<p><i>Sent from my desk.</i></p>", false)));

        // Added to the list but with Enabled set to false, so the fixture holds a disabled action
        // with a modified gesture trigger.
        var legacyHint = Action("Old hint", "Legacy",
            new[] { Call("UIShowDisplayMessage", "Hello", 900) },
            GestureTrigger(GestureCircle, modifiers: ModifierKey.Ctrl));
        legacyHint.Enabled = false;
        global.Actions.Add(legacyHint);

        document.ApplicationGroups.Add(global);
    }

    /// <summary>
    /// Builds a group that matches on an exact executable name and maps navigation and tab actions
    /// to gestures and hotkeys.
    /// </summary>
    private static void AddChromeGroup(ConfigDocument document)
    {
        var chrome = new ApplicationGroupModel { Id = GroupChrome, Name = "Chrome" };
        chrome.Qualifiers.Add(new QualifierRule { Kind = QualifierKind.ExecutableName, MatchType = QualifierMatchType.Exact, Value = "chrome.exe" });

        chrome.Actions.Add(Action("Back", "Navigation",
            new[] { Call("KeyboardPressKeyCombo", "%{LEFT}") },
            GestureTrigger(GestureSwipeLeft)));

        chrome.Actions.Add(Action("Forward", "Navigation",
            new[] { Call("KeyboardPressKeyCombo", "%{RIGHT}") },
            GestureTrigger(GestureSwipeRight)));

        chrome.Actions.Add(Action("New tab", "Tabs",
            new[] { Call("KeyboardPressKeyCombo", "Control+T") },
            GestureTrigger(GestureSwipeUp),
            HotkeyTrigger(ModifierKey.Ctrl | ModifierKey.Alt, VkT, HotkeyMode.Registered)));

        // The next action also uses the check-mark gesture, so one gesture has two actions in this
        // group.
        chrome.Actions.Add(Action("Close tab", "Tabs",
            new[] { Call("KeyboardPressKeyCombo", "Control+W") },
            GestureTrigger(GestureCheck)));

        // A second action bound to the same gesture.
        chrome.Actions.Add(Action("Close tab (legacy)", "Tabs",
            new[] { Call("KeyboardPressKeyCombo", "Control+F4") },
            GestureTrigger(GestureCheck)));

        // Trigger with a modifier, a modifier timing and a mouse button.
        var reopen = Action("Reopen closed tab", "Tabs",
            new[]
            {
                Call("KeyboardPressKeyCombo", "Control+Shift+T"),
                Call("UtilityWait", 80),
                Call("UIShowDisplayMessage", "Tab restored", 900)
            },
            GestureTrigger(GestureCircle, modifiers: ModifierKey.Ctrl, timing: ModifierTiming.Before, button: MouseButton.Right));
        // Only this action gets a note, and it is also limited to the work profile.
        reopen.Note = "Restores the most recently closed tab.";
        reopen.ProfileIds.Add(ProfileWork);
        chrome.Actions.Add(reopen);

        // Its Ctrl+Shift+Q hotkey is reused by the Notepad group; the different names give the two
        // actions different ids.
        chrome.Actions.Add(Action("Quit Chrome", "Window Management",
            new[] { Call("KeyboardPressKeyCombo", "Alt+F4") },
            HotkeyTrigger(ModifierKey.Ctrl | ModifierKey.Shift, VkQ, HotkeyMode.Registered)));

        document.ApplicationGroups.Add(chrome);
    }

    /// <summary>
    /// Builds a group with two qualifiers matched in Any mode, a cancel timeout, a work-profile
    /// limit, a 1x2 region grid and its own exclusion zone.
    /// </summary>
    private static void AddVsCodeGroup(ConfigDocument document)
    {
        // With Any mode, a window matches when either the executable name or the title rule
        // matches.
        var vscode = new ApplicationGroupModel
        {
            Id = GroupVsCode,
            Name = "VS Code",
            QualifierMatchMode = QualifierMatchMode.Any,
            CancelTimeoutMs = 800
        };
        vscode.Qualifiers.Add(new QualifierRule { Kind = QualifierKind.ExecutableName, MatchType = QualifierMatchType.Exact, Value = "Code.exe" });
        vscode.Qualifiers.Add(new QualifierRule { Kind = QualifierKind.WindowTitle, MatchType = QualifierMatchType.Contains, Value = "Visual Studio Code" });
        vscode.ProfileIds.Add(ProfileWork);

        // One row by two columns gives cells (1,1) and (1,2); the split action below binds to the
        // second.
        vscode.RegionLayout.Enabled = true;
        vscode.RegionLayout.Rows = 1;
        vscode.RegionLayout.Cols = 2;

        // Region-bound action: only the cell at row 1, column 2.
        var split = Action("Split right", "Editor",
            new[] { Call("KeyboardPressKeyCombo", "Control+\\"), Call("UIShowDisplayMessage", "Split right", 900) },
            GestureTrigger(GestureSwipeRight));
        // Triggers[0] is the swipe-right gesture trigger passed to Action.
        split.Triggers[0].RegionCells.Add(new RegionCell(1, 2));
        vscode.Actions.Add(split);

        // This action has no region cells, unlike the split action above.
        vscode.Actions.Add(Action("Toggle terminal", "Editor",
            new[] { Call("KeyboardPressKeyCombo", "Control+`") },
            GestureTrigger(GestureLShape)));

        // Group-level exclusion zone near the right edge.
        var minimap = new ExclusionZoneModel
        {
            Description = "Minimap",
            Anchor = ExclusionZoneAnchor.RelativeToWindow,
            Left = 1800, Top = 0, Right = 1920, Bottom = 1080,
            LeftMode = ExclusionZoneEdgePosition.Scale,
            HeightMode = ExclusionZoneEdgeSize.FixedEdge
        };
        // Added to the group's own zone list, not to document.ExclusionZones.
        minimap.Buttons.Add(MouseButton.Right);
        vscode.ExclusionZones.Add(minimap);

        document.ApplicationGroups.Add(vscode);
    }

    /// <summary>
    /// The group is disabled but still holds a qualifier and one action.
    /// </summary>
    private static void AddNotepadGroup(ConfigDocument document)
    {
        // Enabled = false keeps this group and its hotkey in the document while turning it off.
        var notepad = new ApplicationGroupModel { Id = GroupNotepad, Name = "Notepad", Enabled = false };
        notepad.Qualifiers.Add(new QualifierRule { Kind = QualifierKind.WindowClassName, MatchType = QualifierMatchType.Exact, Value = "Notepad" });

        notepad.Actions.Add(Action("Quit", "Window Management",
            new[] { Call("KeyboardPressKeyCombo", "Alt+F4") },
            HotkeyTrigger(ModifierKey.Ctrl | ModifierKey.Shift, VkQ, HotkeyMode.Registered)));

        document.ApplicationGroups.Add(notepad);
    }

    /// <summary>
    /// Builds an ignored group with no actions, matched by a wildcard executable pattern and tied
    /// to the gaming profile.
    /// </summary>
    private static void AddGamesGroup(ConfigDocument document)
    {
        // The ProfileIds collection initializer adds to the existing set instead of replacing it.
        var games = new ApplicationGroupModel
        {
            Id = GroupGames,
            Name = "Games",
            IsIgnored = true,
            IgnoreOnlyWhenFullscreen = true,
            AutoDisableWhileFocused = true,
            BubbleUpToGlobal = false,
            ProfileIds = { ProfileGaming }
        };
        // A wildcard rule; "game*.exe" can match many executables.
        games.Qualifiers.Add(new QualifierRule { Kind = QualifierKind.ExecutableName, MatchType = QualifierMatchType.Wildcard, Value = "game*.exe" });
        document.ApplicationGroups.Add(games);
    }

    private static void AddScratchGroup(ConfigDocument document)
    {
        // Empty group.
        document.ApplicationGroups.Add(new ApplicationGroupModel { Id = GroupScratch, Name = "Scratch" });
    }

    /// <summary>
    /// Wraps one point pattern as the only entry in PointPatterns.
    /// </summary>
    private static GestureDefinitionModel Gesture(string id, string name, IReadOnlyList<GesturePoint> pattern) =>
        new() { Id = id, Name = name, PointPatterns = { pattern } };

    /// <summary>
    /// Turns coordinate tuples into a GesturePoint array in the order given, e.g. (0,0),(40,2)
    /// becomes two points with those X and Y values.
    /// </summary>
    private static IReadOnlyList<GesturePoint> Path(params (int X, int Y)[] points) =>
        points.Select(p => new GesturePoint(p.X, p.Y)).ToArray();

    /// <summary>
    /// Adds eight snippets, alternating script and steps forms, some with empty categories, and one
    /// that has both a script body and a steps body.
    /// </summary>
    private static void AddSnippets(ConfigDocument document)
    {
        // Reusable snippets, written as scripts or as steps.
        document.Snippets.Add(ScriptSnippet("tile-two-up", "Window helpers",
            "a = WindowGetActive();\n"
          + "b = WindowGetLastFocus();\n"
          + "WindowMoveTo(a, 0, 0);\n"
          + "WindowMoveTo(b, 960, 0);\n"));

        document.Snippets.Add(ScriptSnippet("center-on-cursor-monitor", "Window helpers",
            "w = WindowGetActive();\n"
          + "WindowMoveTo(w, 320, 180);\n"));

        document.Snippets.Add(StepsSnippet("cycle-topmost", "Window helpers",
            Call("UtilityPrint", "cycled")));

        document.Snippets.Add(ScriptSnippet("url-to-markdown", "Clipboard",
            "UtilityPrint(\"[link](url)\");\n"));

        document.Snippets.Add(StepsSnippet("strip-formatting", "Clipboard",
            Call("UtilityPrint", "plain")));

        document.Snippets.Add(ScriptSnippet("wait-for-window", "",
            "UtilityWait(250);\n"));

        document.Snippets.Add(StepsSnippet("toast-and-log", "",
            Call("UIShowDisplayMessage", "Done", 600)));

        // The body refers to another snippet, "tile-two-up", by name.
        var compose = ScriptSnippet("tile-and-notify", "",
            "SnippetExecuteScript(\"tile-two-up\");\n"
          + "// then tell the user\n");
        // Its engine stays "script", but a steps body is also filled, so the snippet carries both
        // bodies.
        compose.Script.StepsBody = BuildStepsBody(new[] { Call("SnippetExecuteScript", "toast-and-log") });
        document.Snippets.Add(compose);
    }

    /// <summary>
    /// Snippet ids hash "snippet:" plus the name, so a snippet and an action with the same name
    /// still get different ids.
    /// </summary>
    private static SnippetModel ScriptSnippet(string name, string category, string body) => new()
    {
        Id = StableId("snippet:" + name),
        Name = name,
        Category = category,
        Script = { Engine = "script", ScriptBody = body }
    };

    /// <summary>
    /// Same id scheme as ScriptSnippet, with the "steps" engine and a body built from the given
    /// calls.
    /// </summary>
    private static SnippetModel StepsSnippet(string name, string category, params StepCall[] steps)
    {
        var snippet = new SnippetModel
        {
            Id = StableId("snippet:" + name),
            Name = name,
            Category = category
        };
        snippet.Script.Engine = "steps";
        snippet.Script.StepsBody = BuildStepsBody(steps);
        return snippet;
    }

    /// <summary>
    /// The action id is StableId of the bare name, so two actions with the same name get the same
    /// id; null steps leave the script untouched for the caller to set.
    /// </summary>
    private static ActionModel Action(string name, string category, StepCall[]? steps = null, params TriggerModel[] triggers)
    {
        var action = new ActionModel
        {
            Id = StableId(name),
            Name = name,
            Category = category
        };
        // A params array is null only when null is passed explicitly in its place, so this guards
        // that case.
        if (triggers is not null)
        {
            foreach (var trigger in triggers) action.Triggers.Add(trigger);
        }
        // Steps set both the engine and the body; an empty array still gives the "steps" engine
        // with a body of a single newline.
        if (steps is not null)
        {
            action.Script.Engine = "steps";
            action.Script.StepsBody = BuildStepsBody(steps);
        }
        return action;
    }

    /// <summary>
    /// Hashes the UTF-8 name with SHA-256 and builds a Guid from the first 16 of the 32 hash bytes,
    /// formatted as hyphenated hex; the same name always gives the same id.
    /// </summary>
    private static string StableId(string name)
        => new Guid(SHA256.HashData(Encoding.UTF8.GetBytes(name)).AsSpan()[..16]).ToString("D");

    /// <summary>
    /// Defaults give no modifiers, Either timing and no mouse button, so a plain gesture trigger
    /// needs only the gesture id.
    /// </summary>
    private static TriggerModel GestureTrigger(string gestureId,
        ModifierKey modifiers = default,
        ModifierTiming timing = ModifierTiming.Either,
        MouseButton? button = null) => new()
    {
        Kind = TriggerKind.Gesture,
        GestureId = gestureId,
        Modifiers = modifiers,
        Timing = timing,
        Button = button
    };

    /// <summary>
    /// Modifiers, key code and mode are stored as given; this helper does no checking of the
    /// combination.
    /// </summary>
    private static TriggerModel HotkeyTrigger(ModifierKey modifiers, uint virtualKey, HotkeyMode mode) => new()
    {
        Kind = TriggerKind.Hotkey,
        Modifiers = modifiers,
        VirtualKey = virtualKey,
        HotkeyMode = mode
    };

    /// <summary>
    /// An expansion trigger sets only its kind and the typed pattern.
    /// </summary>
    private static TriggerModel ExpansionTrigger(string pattern) => new()
    {
        Kind = TriggerKind.Expansion,
        Pattern = pattern
    };

    /// <summary>
    /// Replacement actions always use the "Replacements" category and one expansion trigger, with
    /// their step body produced by the compiler.
    /// </summary>
    private static ActionModel ExpansionItem(string name, string pattern, ExpansionSpec spec) => new()
    {
        Id = StableId(name),
        Name = name,
        Category = "Replacements",
        Triggers = { ExpansionTrigger(pattern) },
        Script =
        {
            Engine = "steps",
            StepsBody = ExpansionCompiler.Compile(spec)
        }
    };

    /// <summary>
    /// Holds a function name and its arguments already rendered as the inside of a TOML array.
    /// </summary>
    private readonly record struct StepCall(string Fn, string ArgsToml);

    /// <summary>
    /// Joins the formatted arguments with ", ", e.g. Call("UIShowDisplayMessage", "Middle click",
    /// 600) gives ArgsToml "\"Middle click\", 600".
    /// </summary>
    private static StepCall Call(string fn, params object[] args) =>
        new(fn, string.Join(", ", args.Select(FormatArg)));

    /// <summary>
    /// Backslashes are escaped before quotes so the backslashes added for quotes are not doubled;
    /// "Control+\" becomes "Control+\\" in quotes. Bool is handled on its own to produce lowercase
    /// true or false, numbers are formatted with the invariant culture, and any other type throws.
    /// </summary>
    private static string FormatArg(object arg) => arg switch
    {
        string s => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"",
        bool b => b ? "true" : "false",
        IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
        _ => throw new ArgumentException("Unsupported step argument type.", nameof(arg))
    };

    /// <summary>Builds a canonical numbered-step body, e.g. for seeding actions in tests.</summary>
    private static string BuildStepsBody(IEnumerable<StepCall> calls)
    {
        var sb = new StringBuilder();
        // Step ids start at 1 and increase by one per call, in input order.
        int id = 1;
        foreach (var (fn, argsToml) in calls)
        {
            // Each call becomes a [[steps]] table with id, op, fn and args lines, followed by a
            // blank line.
            sb.Append("[[steps]]\n");
            sb.Append(System.Globalization.CultureInfo.InvariantCulture, $"id = {id++}\n");
            sb.Append("op = \"call\"\n");
            sb.Append(System.Globalization.CultureInfo.InvariantCulture, $"fn = \"{fn}\"\n");
            sb.Append(System.Globalization.CultureInfo.InvariantCulture, $"args = [{argsToml}]\n\n");
        }
        // Trailing newlines are trimmed and one added back, so the body ends with exactly one
        // newline; with no calls the result is "\n".
        return sb.ToString().TrimEnd('\n') + "\n";
    }
}
