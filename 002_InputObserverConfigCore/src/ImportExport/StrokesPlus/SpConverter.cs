/*
 * Converts a decoded StrokesPlus settings object into a ConfigDocument, then into a TOML table
 * that the shared import path reads back. Convert makes a single-use converter whose fields carry
 * state from step to step. These are the gesture name-to-id map that action conversion consults,
 * per-name counters that keep generated ids deterministic and distinct, and lists of the TOML keys
 * each settings section actually set. Run fixes the order: gestures first, then the global group
 * with its hotkeys, application groups, ignored applications, exclusion zones, global events,
 * settings and unsupported features. Last comes BuildRoot, which prunes the written TOML to the
 * keys and sections that conversion touched. Problems found along the way are gathered as report
 * entries and returned with the ImportFile.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Regions;
using Input.Observer.Config.Core.TextExpansion;
using Input.Observer.Config.Core.Triggers;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>
/// Renders a decoded <c>.sp</c> document as a native TOML config. What the field list does not cover is reported,
/// an action without a trigger it can carry gets a <see cref="SpNoteKind.ButtonOnlyAction"/> note, and an action the
/// translator cannot reproduce is disabled with a note. The result is ordinary TOML, so the shared import path reads it back.
/// </summary>
public sealed class SpConverter
{
    /// <summary>Presets the gesture matching section of an import plan to be kept.</summary>
    public static void PresetDecisions(ImportPlan plan)
    {
        // Only section items whose key is exactly GestureMatching are changed; every other item
        // keeps the decision it already had.
        foreach (var x in plan.Items.Where(i => i.Kind == ImportEntityKind.Section && i.Key == "GestureMatching"))
        {
            x.Decision = ImportDecision.Keep;
        }
    }

    /// <summary>
    /// ButtonColor compares a pen color's RGB part against this value's RGB part, ignoring alpha,
    /// and flips the lowest bit of a match so a trail color never equals this value.
    /// </summary>
    private const uint TrailColorKeyArgb = 0xFFFF00FF;

    /// <summary>
    /// Produces the step or script bodies for actions; the result's Complete flag decides whether
    /// an action is kept enabled.
    /// </summary>
    private readonly ISpBodyTranslator _translator;
    /// <summary>
    /// Supplies the localized note text that Disable and AddNote append to an action's comments.
    /// </summary>
    private readonly ISpImportText _text;
    /// <summary>
    /// Entries accumulate across the whole conversion, and Run hands this same list to the result.
    /// </summary>
    private readonly List<SpReportEntry> _report = [];

    /// <summary>
    /// The decoded source document; it is only read, never modified.
    /// </summary>
    private readonly SpSettings _sp;
    /// <summary>
    /// Filled by ConvertGestures and read by ConvertGestureAction, so gestures must be converted
    /// before any action. Ordinal comparison keeps names that differ only in case apart.
    /// </summary>
    private readonly Dictionary<string, string> _gestureIds = new(StringComparer.Ordinal);
    /// <summary>
    /// Counts how often each kind-plus-name basis has been used by Id, so repeated names still get
    /// distinct ids.
    /// </summary>
    private readonly Dictionary<string, int> _idUses = new(StringComparer.Ordinal);
    /// <summary>
    /// Key names of the general section that ConvertSettings set; BuildRoot keeps only these
    /// columns of that section.
    /// </summary>
    private readonly List<string> _generalKeys = [];
    /// <summary>
    /// Key names of the hint window section that ConvertHint set; BuildRoot prunes every other
    /// column.
    /// </summary>
    private readonly List<string> _hintKeys = [];
    /// <summary>
    /// Key names of the gesture trail section that ConvertTrail set; if it stays empty, BuildRoot
    /// drops the whole section.
    /// </summary>
    private readonly List<string> _trailKeys = [];

    /// <summary>
    /// Private because an instance holds per-run state; Convert creates one for each document.
    /// </summary>
    private SpConverter(SpSettings sp, ISpBodyTranslator translator, ISpImportText text)
    {
        _sp = sp;
        _translator = translator;
        _text = text;
    }

    /// <summary>Builds the synthetic TOML root and its provenance from a decoded <c>.sp</c> document.</summary>
    public static SpImportResult Convert(SpSettings sp, ISpBodyTranslator translator, ISpImportText text)
    {
        // A fresh instance per call keeps id counters, gesture ids and report entries from leaking
        // between imports.
        return new SpConverter(sp, translator, text).Run();
    }

    /// <summary>
    /// Runs the conversion steps in a fixed order, then wraps the pruned root, its parsed content
    /// and the report into the result.
    /// </summary>
    private SpImportResult Run()
    {
        // Starts from the document the codec reads from empty text; later steps overwrite parts of
        // it, and BuildRoot removes what they did not set.
        ConfigDocument doc = ConfigTomlCodec.Read(string.Empty, null, null);

        // Must come before any action conversion, because an action whose gesture name is not yet
        // in _gestureIds is disabled as unknown.
        ConvertGestures(doc);

        // The global group's before and after bindings go to the document-level bindings rather
        // than to the group, see ConvertApplication.
        ApplicationGroupModel global = ConvertApplication(_sp.GlobalApplication, true, doc);
        // Hotkeys are attached only to the global group, and this happens before the group is
        // added to the document.
        ConvertHotkeys(global);
        doc.ApplicationGroups.Add(global);
        // A null list is treated as empty here and in every other loop over source collections.
        foreach (SpApplication application in _sp.Applications ?? [])
        {
            doc.ApplicationGroups.Add(ConvertApplication(application, false, doc));
        }

        // Ignored applications become groups of their own, added after all regular application
        // groups.
        foreach (SpIgnoredApplication ignored in _sp.IgnoredApplications ?? [])
        {
            doc.ApplicationGroups.Add(ConvertIgnored(ignored));
        }

        foreach (SpExclusionZone zone in _sp.MouseHookExclusionZones ?? [])
        {
            doc.ExclusionZones.Add(ConvertZone(zone));
        }

        // The returned set holds every event kind that had a body, including those converted as
        // disabled; BuildRoot keeps only global event rows of these kinds.
        HashSet<GlobalEventKind> kinds = ConvertEvents(doc);

        // The global before and after flags are set only when ConvertBinding made the matching
        // binding Explicit; otherwise BuildRoot removes those tables.
        ImportSections sections = doc.GlobalBefore.Mode == BeforeAfterMode.Explicit ? ImportSections.GlobalBefore : ImportSections.None;
        if (doc.GlobalAfter.Mode == BeforeAfterMode.Explicit)
        {
            sections |= ImportSections.GlobalAfter;
        }

        // ConvertSettings fills the key lists that BuildRoot prunes by, so it must run before
        // BuildRoot.
        ConvertSettings(doc);
        // Adds report entries only; it changes nothing in the document.
        ReportUnsupported();

        // BuildRoot adds one flag for each settings section it keeps, on top of the before and
        // after flags set above.
        TomlTable root = BuildRoot(doc, kinds, ref sections);
        // The codec reads a clone of the pruned root, so Content reflects exactly the keys kept in
        // Root.
        var content = ConfigTomlCodec.Read(TomlNodes.Clone(root), null, null);
        var file = new ImportFile
        {
            Root = root,
            Content = content,
            Sections = sections,
            GlobalEventKinds = kinds,
            ContainerGroupIds = new HashSet<string>(StringComparer.Ordinal),
            IsWholeConfig = false,
            IgnoredKeys = [],
            NewerMinorVersions = [],
        };
        // The report list is passed by reference, not copied.
        return new SpImportResult(file, _report);
    }

    /// <summary>Turns a StrokesPlus point pattern into native gesture patterns. Empty patterns are skipped.</summary>
    private void ConvertGestures(ConfigDocument doc)
    {
        // Only the first gesture entered under a name is kept; later gestures with that name are
        // skipped, unless the earlier one was dropped as empty.
        foreach (SpGesture gesture in _sp.Gestures ?? [])
        {
            string name = gesture.Name ?? string.Empty;
            // Unnamed gestures are skipped silently, with no report entry.
            if (name.Length == 0 || _gestureIds.ContainsKey(name))
            {
                continue;
            }

            // Id is called before the empty check, so a gesture dropped as empty still uses up a
            // counter. A later gesture with the same name then gets the id for use 2.
            var model = new GestureDefinitionModel
            {
                Id = Id("gesture", name),
                Name = name,
            };
            foreach (SpPointPattern pattern in gesture.PointPatterns ?? [])
            {
                // Each source point becomes a native point with the same X and Y.
                IReadOnlyList<GesturePoint> points = [.. (pattern.Points ?? []).Select(p => new GesturePoint(p.X, p.Y))];
                // Patterns with fewer than two points are dropped. For example, a gesture whose
                // only pattern has one point ends up with no patterns and is reported as empty.
                if (points.Count >= 2)
                {
                    model.PointPatterns.Add(points);
                }
            }

            if (model.PointPatterns.Count == 0)
            {
                Report(SpReportKind.EmptyGesture, name);
                continue;
            }

            // Inactive gestures are still converted and registered, so actions can refer to them;
            // the inactive state is only reported.
            if (!gesture.Active)
            {
                Report(SpReportKind.InactiveGesture, name);
            }

            // Registering the id here, after the empty check, is what makes an action that names
            // an empty gesture fail as unknown.
            _gestureIds[name] = model.Id;
            doc.Gestures.Add(model);
        }
    }

    /// <summary>
    /// Builds one application group, or the global group when isGlobal is true, including its
    /// criteria, region grid, bindings, actions, expansions and zones.
    /// </summary>
    private ApplicationGroupModel ConvertApplication(SpApplication app, bool isGlobal, ConfigDocument doc)
    {
        string name = app.Description ?? string.Empty;
        // A negative per-application cancel delay means none, but 0 is kept as a 0 ms timeout. For
        // example, -1 gives null, 0 gives 0 and 500 gives 500.
        var group = new ApplicationGroupModel
        {
            Id = Id(isGlobal ? "global" : "app", name),
            Name = name,
            Enabled = app.Active,
            IsGlobal = isGlobal,
            BubbleUpToGlobal = !app.NoGlobalActions,
            CancelTimeoutMs = app.CancelDelay < 0 ? null : (uint)app.CancelDelay,
        };
        // The global group matches everywhere, so it gets no qualifiers and is never disabled for
        // lacking criteria.
        if (!isGlobal)
        {
            ConvertCriteria(app, group);
        }

        (int rows, int cols) = RegionGrid(app);
        // A 1 by 1 grid leaves the region layout untouched. RegionGrid clamps custom sizes to at
        // most 255, so the byte casts below cannot overflow.
        if (rows * cols > 1)
        {
            group.RegionLayout.Enabled = true;
            group.RegionLayout.Rows = (byte)rows;
            group.RegionLayout.Cols = (byte)cols;
        }

        // Global before and after bindings belong to the document, while other groups keep their
        // own on the group.
        if (isGlobal)
        {
            ConvertBinding(app.UseBeforeAction, app.BeforeAction, doc.GlobalBefore, name);
            ConvertBinding(app.UseAfterAction, app.AfterAction, doc.GlobalAfter, name);
        }
        else
        {
            ConvertBinding(app.UseBeforeAction, app.BeforeAction, group.Before, name);
            ConvertBinding(app.UseAfterAction, app.AfterAction, group.After, name);
        }

        // Gesture actions are added first and text expansions after them, each in source order.
        foreach (SpAction action in app.Actions ?? [])
        {
            group.Actions.Add(ConvertGestureAction(action, group));
        }

        foreach (SpTextExpansion expansion in app.TextExpansions ?? [])
        {
            group.Actions.Add(ConvertExpansion(expansion, name));
        }

        foreach (SpExclusionZone zone in app.MouseHookExclusionZones ?? [])
        {
            group.ExclusionZones.Add(ConvertZone(zone));
        }

        return group;
    }

    private ApplicationGroupModel ConvertIgnored(SpIgnoredApplication app)
    {
        string name = app.Description ?? string.Empty;
        var group = new ApplicationGroupModel
        {
            Id = Id("ignored", name),
            Name = name,
            Enabled = app.Active,
            IsIgnored = true,
            IgnoreOnlyWhenFullscreen = app.IgnoreFullScreen,
            AutoDisableWhileFocused = app.DisableOnFocus,
        };
        ConvertCriteria(app, group);
        return group;
    }

    /// <summary>
    /// Matches the group only when every qualifier holds. Each non-empty criterion becomes one
    /// case-insensitive exact or regex rule, and parent or control criteria are only reported.
    /// </summary>
    private void ConvertCriteria(SpApplicationBase app, ApplicationGroupModel group)
    {
        group.QualifierMatchMode = QualifierMatchMode.All;
        AddQualifier(app.FileName, QualifierKind.ExecutableName);
        AddQualifier(app.FilePath, QualifierKind.ExecutablePath);
        AddQualifier(app.RootClassName, QualifierKind.WindowClassName);
        AddQualifier(app.RootWindowText, QualifierKind.WindowTitle);
        AddOwner(app.RootClassName, app.OwnerClassName, QualifierKind.WindowClassName, "OwnerClassName");
        AddOwner(app.RootWindowText, app.OwnerWindowText, QualifierKind.WindowTitle, "OwnerWindowText");
        AddChild(app.ParentClassName, "ParentClassName");
        AddChild(app.ParentWindowText, "ParentWindowText");
        AddChild(app.ControlClassName, "ControlClassName");
        AddChild(app.ControlWindowText, "ControlWindowText");
        // A null or zero control id counts as unset; any other value is reported as unsupported.
        if (app.ControlID is int id and not 0)
        {
            Report(SpReportKind.UnsupportedCriterion, group.Name, "ControlID");
        }

        // A group left without qualifiers is disabled rather than matching with no rules, and the
        // reason is reported.
        if (group.Qualifiers.Count == 0)
        {
            group.Enabled = false;
            Report(SpReportKind.GroupDisabledNoCriteria, group.Name);
        }

        return;

        void AddQualifier(SpMatchCriteria? criteria, QualifierKind kind)
        {
            // A missing criterion and an empty value both add nothing.
            if (string.IsNullOrEmpty(criteria?.Value))
            {
                return;
            }

            group.Qualifiers.Add(new QualifierRule
            {
                Kind = kind,
                MatchType = criteria.IsRegex ? QualifierMatchType.Regex : QualifierMatchType.Exact,
                Value = criteria.Value,
                CaseSensitive = false,
            });
        }

        // Parent and control criteria have no native counterpart, so a non-empty one is reported
        // and otherwise ignored.
        void AddChild(SpMatchCriteria? criteria, string field)
        {
            if (!string.IsNullOrEmpty(criteria?.Value))
            {
                Report(SpReportKind.UnsupportedCriterion, group.Name, field);
            }
        }

        // With a root criterion set, the owner criterion is reported and dropped; without one it stands in
        // for the root criterion as an approximation.
        void AddOwner(SpMatchCriteria? root, SpMatchCriteria? owner, QualifierKind kind, string field)
        {
            // For example, with an empty root class and an owner class set, the owner value
            // becomes a WindowClassName rule and an approximate-criterion entry is reported.
            if (string.IsNullOrEmpty(owner?.Value))
            {
                return;
            }

            if (!string.IsNullOrEmpty(root?.Value))
            {
                Report(SpReportKind.UnsupportedCriterion, group.Name, field);
                return;
            }

            AddQualifier(owner, kind);
            Report(SpReportKind.ApproximateCriterion, group.Name, field);
        }
    }

    /// <summary>
    /// Maps the region type to a row and column count. Unknown values count as no regions. Custom
    /// sizes are clamped to 1 through 255, so rows 0 and columns 300 give (1, 255).
    /// </summary>
    private static (int, int) RegionGrid(SpApplication app)
    {
        return (SpRegionType)app.RegionType switch
        {
            SpRegionType.None => (1, 1),
            SpRegionType.VerticalSplit => (1, 2),
            SpRegionType.HorizontalSplit => (2, 1),
            SpRegionType.Quadrant => (2, 2),
            SpRegionType.Grid => (3, 3),
            SpRegionType.Custom => (Math.Clamp(app.RegionCustomRows, 1, 255), Math.Clamp(app.RegionCustomCols, 1, 255)),
            _ => (1, 1),
        };
    }

    /// <summary>
    /// Own with an action gives an Explicit binding, Global gives Inherited, and anything else
    /// gives None. An Own value without an action falls through to None.
    /// </summary>
    private void ConvertBinding(int use, SpBaseAction? action, BeforeAfterBindingModel binding, string appName)
    {
        switch ((SpBeforeAfter)use)
        {
            // The case guard sends a null action to the default branch, so Translate never sees
            // null here.
            case SpBeforeAfter.Own when action != null:
            {
                SpTranslation translation = Translate(action);
                // An incomplete translation is replaced by the comment-only rendering of the
                // source. The binding stays Explicit, so the source text is kept for manual
                // porting.
                if (!translation.Complete)
                {
                    translation = Commented(action);
                    Report(SpReportKind.ActionNeedsPorting, action.Description ?? string.Empty, string.Empty, appName);
                }

                binding.Mode = BeforeAfterMode.Explicit;
                SetScript(binding.Script, translation);
                break;
            }
            case SpBeforeAfter.Global:
                binding.Mode = BeforeAfterMode.Inherited;
                break;
            default:
                binding.Mode = BeforeAfterMode.None;
                break;
        }
    }

    /// <summary>
    /// Gives an action at most one gesture trigger, or one wheel trigger per wheel direction. It is
    /// disabled when it names an unknown gesture or has no gesture but needs mouse buttons.
    /// </summary>
    private ActionModel ConvertGestureAction(SpAction action, ApplicationGroupModel group)
    {
        ActionModel model = ConvertBase(action, group.Name, "action");
        string gestureName = action.GestureName ?? string.Empty;
        ModifierKey modifiers = Modifiers(action);
        // Without a gesture name, only a wheel combination can still carry the action.
        if (gestureName.Length == 0)
        {
            if (WheelTriggers(action, modifiers, string.Empty, group) is { } noGesture)
            {
                noGesture.ForEach(model.Triggers.Add);
            }
            else if ((modifiers & ~(ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win)) != ModifierKey.None)
            {
                Disable(model, SpNoteKind.ButtonOnlyAction);
                Report(SpReportKind.ButtonOnlyAction, model.Name, string.Empty, group.Name);
            }

            return model;
        }

        // This also catches names of gestures that ConvertGestures skipped as empty.
        if (!_gestureIds.TryGetValue(gestureName, out string? gestureId))
        {
            Disable(model, SpNoteKind.UnknownGesture, gestureName);
            Report(SpReportKind.UnknownGesture, model.Name, gestureName, group.Name);
            return model;
        }

        // When the wheel path applies, its triggers replace the gesture trigger entirely.
        if (WheelTriggers(action, modifiers, gestureId, group) is { } wheelTriggers)
        {
            wheelTriggers.ForEach(model.Triggers.Add);
            return model;
        }

        // Capture values other than Before and After map to Either.
        var trigger = new TriggerModel
        {
            Kind = TriggerKind.Gesture,
            GestureId = gestureId,
            Modifiers = modifiers,
            Timing = (SpModifierCapture)action.Capture switch
            {
                SpModifierCapture.Before => ModifierTiming.Before,
                SpModifierCapture.After => ModifierTiming.After,
                _ => ModifierTiming.Either,
            },
            Button = TriggerButton(action.UseSecondaryStrokeButton),
        };

        // Cells outside the grid and duplicates are dropped. For example, in a 2 by 2 grid the
        // cells (1,1), (3,1) and (1,1) leave only (1,1).
        if (group.RegionLayout.Enabled)
        {
            byte rows = group.RegionLayout.Rows;
            byte cols = group.RegionLayout.Cols;
            foreach (SpRegionCell coordinate in action.RegionColRows ?? [])
            {
                if (coordinate.RegionRow >= 1 && coordinate.RegionRow <= rows && coordinate.RegionColumn >= 1 && coordinate.RegionColumn <= cols)
                {
                    var cell = new RegionCell((byte)coordinate.RegionRow, (byte)coordinate.RegionColumn);
                    if (!trigger.RegionCells.Contains(cell))
                    {
                        trigger.RegionCells.Add(cell);
                    }
                }
            }

            // With no usable cell, the trigger lists every cell, so a region-enabled trigger never
            // has an empty cell list. A 2 by 2 grid gives (1,1), (1,2), (2,1) and (2,2).
            if (trigger.RegionCells.Count == 0)
            {
                for (int row = 1; row <= rows; row++)
                {
                    for (int col = 1; col <= cols; col++)
                    {
                        trigger.RegionCells.Add(new RegionCell((byte)row, (byte)col));
                    }
                }
            }
        }

        model.Triggers.Add(trigger);
        return model;
    }

    /// <summary>With wheel firing on, an action bound to wheel buttons and plain modifiers alone becomes one wheel trigger per
    /// direction, unless it is limited to region cells. Null leaves the combination to the gesture trigger.</summary>
    private List<TriggerModel>? WheelTriggers(SpAction action, ModifierKey modifiers, string gestureId, ApplicationGroupModel group)
    {
        // Splits the modifiers into keyboard keys and wheel buttons; any other bit, meaning a
        // mouse button, rules out the wheel path.
        var plainModifiers = modifiers & (ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win);
        var wheelButtons = modifiers & (ModifierKey.WheelUp | ModifierKey.WheelDown);
        // For example, Ctrl with WheelUp and WheelDown gives two triggers carrying Ctrl. Ctrl with
        // Left and WheelUp gives null, as does any wheel action restricted to region cells.
        bool wheelPath = _sp.FireOnMouseWheel
            && wheelButtons != ModifierKey.None
            && (modifiers & ~(plainModifiers | wheelButtons)) == ModifierKey.None
            && (!group.RegionLayout.Enabled || action.RegionColRows is not { Count: > 0 });
        if (!wheelPath)
        {
            return null;
        }

        var translated = new List<TriggerModel>();
        // Up is checked before Down, so the triggers come out in that order.
        foreach ((ModifierKey button, WheelDirection direction) in new[]
                 {
                     (ModifierKey.WheelUp, WheelDirection.Up),
                     (ModifierKey.WheelDown, WheelDirection.Down),
                 })
        {
            if ((wheelButtons & button) != 0)
            {
                translated.Add(new TriggerModel
                {
                    Kind = TriggerKind.Wheel,
                    WheelDirection = direction,
                    GestureId = gestureId,
                    Modifiers = plainModifiers,
                    Button = TriggerButton(action.UseSecondaryStrokeButton),
                });
            }
        }

        return translated;
    }

    /// <summary>
    /// Maps the action's flags one to one into a flag set. Win is never set here, since only Ctrl,
    /// Alt and Shift are read for actions.
    /// </summary>
    private static ModifierKey Modifiers(SpAction a)
    {
        var modifiers = ModifierKey.None;
        if (a.Control)
        {
            modifiers |= ModifierKey.Ctrl;
        }

        if (a.Alt)
        {
            modifiers |= ModifierKey.Alt;
        }

        if (a.Shift)
        {
            modifiers |= ModifierKey.Shift;
        }

        if (a.Left)
        {
            modifiers |= ModifierKey.MouseLeft;
        }

        if (a.Middle)
        {
            modifiers |= ModifierKey.MouseMiddle;
        }

        if (a.Right)
        {
            modifiers |= ModifierKey.MouseRight;
        }

        if (a.X1)
        {
            modifiers |= ModifierKey.MouseX1;
        }

        if (a.X2)
        {
            modifiers |= ModifierKey.MouseX2;
        }

        if (a.WheelUp)
        {
            modifiers |= ModifierKey.WheelUp;
        }

        if (a.WheelDown)
        {
            modifiers |= ModifierKey.WheelDown;
        }

        return modifiers;
    }

    /// <summary>
    /// Returns null whenever the secondary stroke button does not map, even if the primary one
    /// does. So triggers name a button only when a secondary button is configured.
    /// </summary>
    private MouseButton? TriggerButton(bool secondary)
    {
        if (MapButton(_sp.SecondaryStrokeButton) is not { } secondaryButton)
        {
            return null;
        }

        // With a mapped secondary button, a secondary action gets it, and any other action gets
        // the primary mapping, which may itself be null.
        return secondary ? secondaryButton : MapButton(_sp.StrokeButton);
    }

    /// <summary>
    /// Converts each hotkey into an action on the global group. Hotkeys without a key are added
    /// disabled and with no trigger.
    /// </summary>
    private void ConvertHotkeys(ApplicationGroupModel global)
    {
        foreach (SpHotkey hotkey in _sp.Hotkeys ?? [])
        {
            ActionModel model = ConvertBase(hotkey, global.Name, "hotkey");
            if (hotkey.Key == 0)
            {
                Disable(model, SpNoteKind.HotkeyWithoutKey);
                Report(SpReportKind.HotkeyWithoutKey, model.Name, string.Empty, global.Name);
            }
            else
            {
                ModifierKey modifiers = ModifierKey.None;
                if (hotkey.Control)
                {
                    modifiers |= ModifierKey.Ctrl;
                }

                if (hotkey.Alt)
                {
                    modifiers |= ModifierKey.Alt;
                }

                if (hotkey.Shift)
                {
                    modifiers |= ModifierKey.Shift;
                }

                if (hotkey.Win)
                {
                    modifiers |= ModifierKey.Win;
                }

                // A non-global hotkey becomes unregistered and consumes its key only when Consume
                // is set. A global hotkey always consumes its key.
                model.Triggers.Add(new TriggerModel
                {
                    Kind = TriggerKind.Hotkey,
                    Modifiers = modifiers,
                    VirtualKey = (uint)hotkey.Key,
                    HotkeyMode = hotkey.NotGlobal ? HotkeyMode.Unregistered : HotkeyMode.Registered,
                    ConsumeFinalKey = !hotkey.NotGlobal || hotkey.Consume,
                });
            }

            global.Actions.Add(model);
        }
    }

    /// <summary>
    /// Turns a text expansion into an action. The four text kinds compile to steps, SendKeys goes
    /// through the translator as a script, and other kinds go through ConvertBase.
    /// </summary>
    private ActionModel ConvertExpansion(SpTextExpansion expansion, string appName)
    {
        // An empty description falls back to the token, so an expansion named only by its token
        // still gets a readable name.
        string name = !string.IsNullOrEmpty(expansion.Description) ? expansion.Description : expansion.Token ?? string.Empty;
        // Restoring the clipboard is on unless the source disables it for all expansions.
        bool restore = !_sp.DisableTextExpansionRestoreClipboard;

        ExpansionSpec? compiled = (SpTextExpansionType)expansion.TextExpansionType switch
        {
            SpTextExpansionType.Text => new ExpansionSpec(ExpansionType.Text, expansion.Text ?? string.Empty, restore, ExpansionSpec.DefaultDelayMs, false),
            SpTextExpansionType.TextViaClipboard => new ExpansionSpec(ExpansionType.TextClipboard, expansion.Text ?? string.Empty, restore, ExpansionSpec.DefaultDelayMs, false),
            SpTextExpansionType.RichTextViaClipboard => new ExpansionSpec(ExpansionType.Rtf, expansion.RichText ?? string.Empty, restore, ExpansionSpec.DefaultDelayMs, false),
            SpTextExpansionType.HtmlViaClipboard => new ExpansionSpec(ExpansionType.Html, expansion.HTML ?? string.Empty, restore, ExpansionSpec.DefaultDelayMs, false),
            _ => null,
        };

        ActionModel model;
        if (compiled is not null)
        {
            // Uses the same id kind and basis as ConvertBase, so expansions share one counter
            // space whichever path builds them.
            model = new ActionModel
            {
                Id = Id("expansion", appName + "\n" + name),
                Name = name,
                Category = expansion.Category ?? string.Empty,
                Enabled = expansion.Active,
                Note = expansion.Comments ?? string.Empty,
            };
            model.Script.Engine = "steps";
            model.Script.StepsBody = ExpansionCompiler.Compile(compiled);
        }
        else if (expansion.TextExpansionType == (int)SpTextExpansionType.SendKeys)
        {
            // Wraps the SendKeys command in a one-line script action so the translator handles it
            // like any other script. For example, the command a"b becomes sp.SendKeys("a\"b");.
            var send = new SpBaseAction
            {
                Category = expansion.Category,
                Description = name,
                Comments = expansion.Comments,
                Active = expansion.Active,
                Type = (int)SpActionType.Script,
                Script = "sp.SendKeys(" + JsString(expansion.SendKeysCommand ?? string.Empty) + ");",
            };
            model = ConvertBase(send, appName, "expansion");
        }
        else
        {
            // ConvertBase named the model from the description alone, so the token fallback name
            // is written back afterwards. The id stays based on the description.
            model = ConvertBase(expansion, appName, "expansion");
            model.Name = name;
        }

        // Without a token nothing can fire the expansion, so it is disabled and gets no trigger.
        if (string.IsNullOrEmpty(expansion.Token))
        {
            Disable(model, SpNoteKind.ExpansionWithoutToken);
            Report(SpReportKind.ExpansionWithoutToken, model.Name, string.Empty, appName);
            return model;
        }

        model.Triggers.Add(new TriggerModel
        {
            Kind = TriggerKind.Expansion,
            Pattern = expansion.Token,
            TypeEndingKey = false,
        });
        // ConvertSettings turns punctuation boundaries off, so a token with boundary punctuation
        // is flagged to have them turned back on.
        if (ExpansionPatternRules.HasBoundaryPunctuation(expansion.Token))
        {
            AddNote(model, SpNoteKind.ExpansionNeedsPunctuationOff);
            Report(SpReportKind.ExpansionNeedsPunctuationOff, model.Name, expansion.Token, appName);
        }

        // A text expansion item carries its note in the comments instead.
        if (model.Note.Length > 0 && TextExpansionItems.IsItem(model))
        {
            model.Comments = JoinLines(model.Note, model.Comments);
            model.Note = string.Empty;
        }

        return model;
    }

    /// <summary>
    /// Builds the common part of every converted action. The source comments go to Note, and
    /// generated notes go to Comments. An incomplete translation is still stored, but the action is
    /// disabled.
    /// </summary>
    private ActionModel ConvertBase(SpBaseAction action, string appName, string idKind)
    {
        string name = action.Description ?? string.Empty;
        var model = new ActionModel
        {
            Id = Id(idKind, appName + "\n" + name),
            Name = name,
            Category = action.Category ?? string.Empty,
            Enabled = action.Active,
            Note = action.Comments ?? string.Empty,
        };

        // Unlike ConvertBinding, the partial translation is kept rather than replaced by a
        // comment-only rendering.
        SpTranslation translation = Translate(action);
        SetScript(model.Script, translation);
        if (!translation.Complete)
        {
            Disable(model, SpNoteKind.NeedsPorting);
            Report(SpReportKind.ActionNeedsPorting, name, string.Empty, appName);
        }

        return model;
    }

    /// <summary>
    /// Disabling always leaves a note explaining why, appended after any earlier notes.
    /// </summary>
    private void Disable(ActionModel model, SpNoteKind kind, string detail = "")
    {
        model.Enabled = false;
        AddNote(model, kind, detail);
    }

    private void AddNote(ActionModel model, SpNoteKind kind, string detail = "")
    {
        // Each note takes its own line in Comments, in the order the notes were added.
        model.Comments = JoinLines(model.Comments, _text.Note(kind, detail));
    }

    /// <summary>
    /// Joins with a newline only when both parts are non-empty. For example, ("", "x") gives "x"
    /// and ("a", "b") gives "a\nb".
    /// </summary>
    private static string JoinLines(string first, string second)
    {
        return first.Length == 0 ? second : second.Length == 0 ? first : first + "\n" + second;
    }

    private SpTranslation Translate(SpBaseAction action)
    {
        // A Type of 0 means a step list; any other value means a script. Null inputs become empty.
        return action.Type != 0
            ? _translator.TranslateScript(action.Script ?? string.Empty)
            : _translator.TranslateSteps(action.Steps ?? []);
    }

    private static SpTranslation Commented(SpBaseAction action)
    {
        // A fresh comment-only translator renders the source as commentary when the real
        // translation is incomplete.
        var comment = new SpCommentOnlyTranslator();
        return action.Type != 0
            ? comment.TranslateScript(action.Script ?? string.Empty)
            : comment.TranslateSteps(action.Steps ?? []);
    }

    /// <summary>
    /// The engine is always copied, but a body is written only for the steps and script engines;
    /// any other engine name leaves both bodies as they were.
    /// </summary>
    private static void SetScript(ActionScriptModel script, SpTranslation translation)
    {
        script.Engine = translation.Engine;
        switch (translation.Engine)
        {
            case "steps":
                script.StepsBody = translation.Body;
                break;
            case "script":
                script.ScriptBody = translation.Body;
                break;
        }
    }

    /// <summary>A JavaScript string literal in the engine's own dialect.</summary>
    private static string JsString(string value)
    {
        // Backslashes are escaped first so the backslashes added for quotes and line breaks are
        // not doubled. For example, C:\a"b becomes "C:\\a\"b".
        return "\"" + value
            .Replace("\\", "\\\\", StringComparison.Ordinal)
            .Replace("\"", "\\\"", StringComparison.Ordinal)
            .Replace("\r", "\\r", StringComparison.Ordinal)
            .Replace("\n", "\\n", StringComparison.Ordinal) + "\"";
    }

    /// <summary>
    /// Fills the document's global event models from the source event actions and returns the kinds
    /// that had a body.
    /// </summary>
    private HashSet<GlobalEventKind> ConvertEvents(ConfigDocument doc)
    {
        var kinds = new HashSet<GlobalEventKind>();
        // Events without a body are left out entirely. Any other event is enabled only when it
        // fires, is active and translated completely.
        void Event(GlobalEventKind kind, SpBaseAction? action, bool fire, bool consume)
        {
            if (!HasBody(action))
            {
                return;
            }

            GlobalEventModel model = doc.GlobalEvent(kind);
            SpTranslation translation = Translate(action!);
            SetScript(model.Script, translation);
            model.Enabled = fire && action!.Active && translation.Complete;
            // Consuming is requested by the source but allowed only for kinds that can be
            // consumed.
            model.ConsumeEvent = consume && GlobalEventKinds.IsConsumable(kind);
            // A click event on a stroke button cannot also be consumed. For example,
            // ConsumeRightClick with Right as the stroke button turns consuming off and reports
            // it.
            if (model.ConsumeEvent && GlobalEventKinds.ButtonFor(kind) is { } button && (MapButton(_sp.StrokeButton) == button || MapButton(_sp.SecondaryStrokeButton) == button))
            {
                model.ConsumeEvent = false;
                Report(SpReportKind.UnsupportedSetting, GlobalEventKinds.IdOf(kind), "Consume");
            }

            if (!translation.Complete)
            {
                Report(SpReportKind.ActionNeedsPorting, GlobalEventKinds.IdOf(kind));
            }

            // The kind is recorded even when the event ends up disabled, so BuildRoot keeps its
            // row.
            kinds.Add(kind);
        }

        Event(GlobalEventKind.MouseLeft, _sp.LeftClickAction, _sp.FireOnLeftClick, _sp.ConsumeLeftClick);
        Event(GlobalEventKind.MouseMiddle, _sp.MiddleClickAction, _sp.FireOnMiddleClick, _sp.ConsumeMiddleClick);
        Event(GlobalEventKind.MouseRight, _sp.RightClickAction, _sp.FireOnRightClick, _sp.ConsumeRightClick);
        Event(GlobalEventKind.MouseX1, _sp.X1ClickAction, _sp.FireOnX1Click, _sp.ConsumeX1Click);
        Event(GlobalEventKind.MouseX2, _sp.X2ClickAction, _sp.FireOnX2Click, _sp.ConsumeX2Click);
        Event(GlobalEventKind.WheelVertical, _sp.VerticalWheelTickAction, _sp.MouseWheelTick, _sp.ConsumeWheelTick);
        Event(GlobalEventKind.WheelHorizontal, _sp.HorizontalWheelTickAction, _sp.HorzMouseWheelTick, _sp.ConsumeHWheelTick);
        Event(GlobalEventKind.Load, _sp.OnLoadAction, _sp.FireOnLoadAction, false);
        Event(GlobalEventKind.Unload, _sp.OnCloseAction, _sp.FireOnCloseAction, false);
        Event(GlobalEventKind.HardwareChanged, _sp.DeviceChangeAction, _sp.FireOnDeviceChange, false);
        Event(GlobalEventKind.ForegroundChanged, _sp.WindowFocusAction, _sp.FireOnWindowFocus, false);

        // The no-match action has no switch of its own, so it fires whenever it has a body.
        Event(GlobalEventKind.Release, _sp.StrokeReleaseAction, _sp.FireOnRelease, false);
        Event(GlobalEventKind.NoMatch, _sp.NoMatchAction, true, false);
        // These three events have no native kind; a body is reported and nothing is added to the
        // document.
        foreach ((SpBaseAction? action, string field) in new[]
        {
            (_sp.WindowCreatedAction, "WindowCreatedAction"),
            (_sp.WindowDestroyedAction, "WindowDestroyedAction"),
            (_sp.LanguageChangedAction, "LanguageChangedAction"),
        })
        {
            if (HasBody(action))
            {
                Report(SpReportKind.UnsupportedEvent, field, field);
            }
        }

        return kinds;
    }

    /// <summary>
    /// The conditional tests (action not null and Type not 0) as a whole. A script counts only when
    /// it is not blank, a step list only when it is non-empty, and null gives false.
    /// </summary>
    private static bool HasBody(SpBaseAction? action)
    {
        return action != null && action.Type != 0
            ? !string.IsNullOrWhiteSpace(action.Script)
            : action?.Steps is { Count: > 0 };
    }

    /// <summary>
    /// Converts a zone rectangle into edges. A missing rectangle counts as a default one, and a
    /// negative width or height is clamped to 0, so X 10 with Width -5 gives Right 10.
    /// </summary>
    private ExclusionZoneModel ConvertZone(SpExclusionZone zone)
    {
        SpRectangle rectangle = zone.Rectangle ?? new SpRectangle();
        // Relative to window wins over relative to screen, and scaling wins over a fixed right or
        // bottom border.
        var model = new ExclusionZoneModel
        {
            Description = zone.Description ?? string.Empty,
            Active = zone.Active,
            Left = rectangle.X,
            Top = rectangle.Y,
            Right = rectangle.X + Math.Max(rectangle.Width, 0),
            Bottom = rectangle.Y + Math.Max(rectangle.Height, 0),
            Anchor = zone.Relative ? ExclusionZoneAnchor.RelativeToWindow : zone.RelativeToScreen ? ExclusionZoneAnchor.RelativeToScreen : ExclusionZoneAnchor.Fixed,
            LeftMode = zone.ScaleLeft ? ExclusionZoneEdgePosition.Scale : ExclusionZoneEdgePosition.FixedEdge,
            TopMode = zone.ScaleTop ? ExclusionZoneEdgePosition.Scale : ExclusionZoneEdgePosition.FixedEdge,
            WidthMode = zone.ScaleWidth ? ExclusionZoneEdgeSize.Scale : zone.FixedRightBorder ? ExclusionZoneEdgeSize.FixedEdge : ExclusionZoneEdgeSize.Fixed,
            HeightMode = zone.ScaleHeight ? ExclusionZoneEdgeSize.Scale : zone.FixedBottomBorder ? ExclusionZoneEdgeSize.FixedEdge : ExclusionZoneEdgeSize.Fixed,
            VerticalWheel = zone.VerticalMouseWheelScroll,
            HorizontalWheel = zone.HorizontalMouseWheelScroll,
        };
        if (zone.PrimaryStrokeButton && MapButton(_sp.StrokeButton) is { } primary)
        {
            model.Buttons.Add(primary);
        }

        // When both stroke buttons map to the same button, it is listed only once.
        if (zone.SecondaryStrokeButton && MapButton(_sp.SecondaryStrokeButton) is { } secondary && !model.Buttons.Contains(secondary))
        {
            model.Buttons.Add(secondary);
        }

        return model;
    }

    /// <summary>
    /// Copies the general, matching, text expansion, hint and trail settings. Each key it sets is
    /// recorded so BuildRoot keeps only those columns.
    /// </summary>
    private void ConvertSettings(ConfigDocument doc)
    {
        GeneralSettings general = doc.General.General;
        general.DrawButtons.Clear();
        // The primary button comes first; unmapped buttons are dropped, and a button used as both
        // primary and secondary appears once.
        foreach (MouseButton button in new MouseButton?[] { MapButton(_sp.StrokeButton), MapButton(_sp.SecondaryStrokeButton) }.OfType<MouseButton>().Distinct())
        {
            general.DrawButtons.Add(button);
        }

        if (general.DrawButtons.Count > 0)
        {
            _generalKeys.Add("draw_buttons");
        }

        // A cancel delay of 0 or less means no timeout.
        general.CancelTimeoutMs = _sp.CancelDelay <= 0 ? null : (uint)_sp.CancelDelay;
        general.ResetCancelTimeoutOnInput = _sp.ResetCancelDelayOnMovement;
        general.IgnoreModifierKeys = IgnoreKeys();
        general.MinGestureMovementPx = Math.Max(_sp.MinGestureStartDistance, 0);
        general.ActivateWindowBelowMouseOnMatch = _sp.AlwaysActivateWindowOnGestureComplete;
        general.SendKeysForAppCommands = _sp.SendKeysForAppCommands;
        // These strings are matched against the column names BuildRoot finds in the written
        // general table; any column not named here is pruned.
        _generalKeys.AddRange(["cancel_timeout_ms", "reset_cancel_timeout_on_input", "ignore_modifier_keys",
            "min_gesture_movement_px", "activate_window_below_mouse_on_match", "send_keys_for_app_commands"]);

        // The threshold is clamped to 50 through 100, so 30 becomes 50.
        doc.General.Matching.MatchThreshold = Math.Clamp(_sp.MatchProbabilityThreshold, 50, 100);
        doc.General.Matching.VariantScoring = VariantScoringMode.AverageVariants;

        TextExpansionSettings expansion = doc.General.TextExpansion;
        expansion.SpaceBoundaryEnabled = !_sp.DisableTextExpansionTriggerUseSpace;
        expansion.TabBoundaryEnabled = !_sp.DisableTextExpansionTriggerUseTab;
        expansion.EnterBoundaryEnabled = !_sp.DisableTextExpansionTriggerUseEnter;
        // Punctuation boundaries are always turned off; ConvertExpansion notes every token that
        // needs them.
        expansion.PunctuationBoundaryEnabled = false;

        ConvertHint(doc.HintWindow);
        ConvertTrail(doc.GestureTrail);
    }

    private ModifierKey IgnoreKeys()
    {
        // A non-empty list wins; otherwise the single IgnoreKey value is used as a one-item list.
        List<int>? list = _sp.IgnoreKeyList is { Count: > 0 } ? _sp.IgnoreKeyList : [_sp.IgnoreKey];
        var modifiers = ModifierKey.None;
        foreach (int key in list)
        {
            // Unknown key values are ignored silently. Win maps to nothing but is reported, once
            // for each time it occurs.
            modifiers |= key switch { SpIgnoreKey.Control => ModifierKey.Ctrl, SpIgnoreKey.Alt => ModifierKey.Alt, SpIgnoreKey.Shift => ModifierKey.Shift, _ => ModifierKey.None };
            if (key == SpIgnoreKey.Win)
            {
                Report(SpReportKind.UnsupportedSetting, "IgnoreKey", "Win");
            }
        }

        return modifiers;
    }

    /// <summary>
    /// Copies hint window settings, clamping the delay and padding to at least 0 and the opacity to
    /// 0.05 through 1.
    /// </summary>
    private void ConvertHint(HintWindowSettings hint)
    {
        hint.Enabled = _sp.ShowGestureHints;
        hint.ShowDelayMs = (uint)Math.Max(_sp.HintShowDelay, 0);
        hint.FollowCursorPaddingPx = Math.Max(_sp.HintPadding, 0);
        hint.Opacity = Math.Clamp(_sp.HintOpacity, 0.05, 1d);
        _hintKeys.AddRange(["enabled", "show_delay_ms", "follow_cursor_padding_px", "opacity"]);

        HintWindowPosition? position = (SpHintLocation)_sp.HintLocation switch
        {
            SpHintLocation.TopLeft => HintWindowPosition.TopLeft,
            SpHintLocation.Top => HintWindowPosition.TopCenter,
            SpHintLocation.TopRight => HintWindowPosition.TopRight,
            SpHintLocation.Right => HintWindowPosition.MiddleRight,
            SpHintLocation.BottomRight => HintWindowPosition.BottomRight,
            SpHintLocation.Bottom => HintWindowPosition.BottomCenter,
            SpHintLocation.BottomLeft => HintWindowPosition.BottomLeft,
            SpHintLocation.Left => HintWindowPosition.MiddleLeft,
            SpHintLocation.Cursor or SpHintLocation.CursorCenterBottom => HintWindowPosition.FollowCursor,
            SpHintLocation.Custom => HintWindowPosition.Custom,
            _ => null,
        };

        // An unmapped location leaves the position key out, so BuildRoot prunes it.
        if (position is { } mapped)
        {
            hint.Position = mapped;
            _hintKeys.Add("position");
        }

        // CursorCenterBottom is approximated as FollowCursor above and reported as unsupported.
        if ((SpHintLocation)_sp.HintLocation == SpHintLocation.CursorCenterBottom)
        {
            Report(SpReportKind.UnsupportedSetting, "HintLocation", "CursorCenterBottom");
        }

        // Custom offsets are copied only when the location is Custom and a custom point is
        // present.
        if ((SpHintLocation)_sp.HintLocation == SpHintLocation.Custom && _sp.HintLocationCustom is { } custom)
        {
            hint.CustomOffsetX = custom.X;
            hint.CustomOffsetY = custom.Y;
            _hintKeys.AddRange(["custom_offset_x", "custom_offset_y"]);
        }

        if (Color(_sp.HintBackColor) is { } back)
        {
            hint.BackgroundColorArgb = back;
            _hintKeys.Add("background_color_argb");
        }

        // The single foreground color applies to all three labels.
        uint? fore = Color(_sp.HintForeColor);
        ConvertFont(hint.GroupLabel, _sp.HintAppFont, "group_label");
        ConvertFont(hint.ActionLabel, _sp.HintActionFont, "action_label");
        ConvertFont(hint.NoteLabel, _sp.HintTipFont, "note_label");

        return;

        void ConvertFont(HintLabelStyle style, SpFont? font, string key)
        {
            // When there is neither a font nor a color, the label key is not recorded and
            // BuildRoot prunes that label.
            if (font == null && fore == null)
            {
                return;
            }

            // Size, bold and italic are copied only when the font names a family.
            if (!string.IsNullOrEmpty(font?.FontFamily?.Name))
            {
                style.FontFamily = font.FontFamily.Name;
                // Points are preferred, with the raw size as fallback. Math.Round rounds halves to
                // even, so 10.5 gives 10 and 11.5 gives 12.
                double size = font.SizeInPoints > 0 ? font.SizeInPoints : font.Size;
                if (size > 0)
                {
                    style.FontSizePt = (uint)Math.Round(size);
                }

                style.FontBold = font.Bold;
                style.FontItalic = font.Italic;
            }

            if (fore is { } color)
            {
                style.TextColorArgb = color;
            }

            _hintKeys.Add(key);
        }
    }

    /// <summary>
    /// Copies trail settings, with the width at least 1 and the opacity clamped to 0.05 through 1,
    /// plus one color per mapped stroke button.
    /// </summary>
    private void ConvertTrail(GestureTrailSettings trail)
    {
        // draw_owner is recorded only when drawing is off; otherwise it is pruned and the target
        // keeps its own value.
        if (!_sp.DrawGesture)
        {
            trail.DrawOwner = PresentationOwner.Disabled;
            _trailKeys.Add("draw_owner");
        }

        trail.LineWidthPx = Math.Max(_sp.PenWidth, 1);
        trail.Opacity = Math.Clamp(_sp.PenOpacity, 0.05, 1d);
        _trailKeys.AddRange(["line_width_px", "opacity"]);

        // Cleared so the list holds only the buttons converted here, primary first.
        trail.ColorsByButton.Clear();
        ButtonColor(_sp.StrokeButton, _sp.PenColor);
        ButtonColor(_sp.SecondaryStrokeButton, _sp.SecondaryPenColor);
        if (trail.ColorsByButton.Count > 0)
        {
            _trailKeys.Add("colors_by_button");
        }

        return;

        void ButtonColor(int spButton, SpColorRef? color)
        {
            // An unmapped button, or one that already has a color, adds nothing, so the primary
            // color wins when both buttons map to the same button.
            if (MapButton(spButton) is not { } button || trail.ColorsByButton.Any(c => c.Button == button))
            {
                return;
            }

            if (color is not null)
            {
                uint argb = color.ToArgb();
                // Alpha is ignored in the comparison, so a color whose RGB equals the key's RGB
                // becomes one bit lower at any alpha.
                if ((argb & 0x00FFFFFF) == (TrailColorKeyArgb & 0x00FFFFFF))
                {
                    argb ^= 1;
                }

                trail.ColorsByButton.Add(new TrailButtonColor { Button = button, ColorArgb = argb });
            }
        }
    }

    /// <summary>
    /// An empty color means unset and gives null, so the caller leaves the target and its key
    /// untouched.
    /// </summary>
    private static uint? Color(SpColor? color)
    {
        return color is { IsEmpty: false } ? color.ToArgb() : null;
    }

    /// <summary>
    /// Values outside the five known buttons give null, which every caller treats as no button.
    /// </summary>
    private static MouseButton? MapButton(int spButton)
    {
        return spButton switch
        {
            (int)SpStrokeButton.Left => MouseButton.Left,
            (int)SpStrokeButton.Right => MouseButton.Right,
            (int)SpStrokeButton.Middle => MouseButton.Middle,
            (int)SpStrokeButton.XButton1 => MouseButton.X1,
            (int)SpStrokeButton.XButton2 => MouseButton.X2,
            _ => null,
        };
    }

    /// <summary>
    /// Reports source settings and features that have no native counterpart.
    /// </summary>
    private void ReportUnsupported()
    {
        void Setting(bool set, string name)
        {
            if (set)
            {
                Report(SpReportKind.UnsupportedSetting, name, name);
            }
        }

        void Feature(JsonElement? value, string name)
        {
            // Only a non-empty object or array counts as used; any other JSON kind, or an absent
            // value, is ignored.
            if (value is { ValueKind: JsonValueKind.Object or JsonValueKind.Array } element
                && (element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Any() : element.GetArrayLength() > 0))
            {
                Report(SpReportKind.DroppedFeature, name, name);
            }
        }

        Setting(_sp.RockerSupport, "RockerSupport");
        Setting(_sp.OnlyAllowDefinedApps, "OnlyAllowDefinedApps");
        Setting(_sp.PreventCaptureOnFullScreenWindows, "PreventCaptureOnFullScreenWindows");
        Setting(_sp.RelayGestureOnNoMatch, "RelayGestureOnNoMatch");
        Setting(_sp.PlaySoundOnNoMatch, "PlaySoundOnNoMatch");
        Setting(_sp.KeepHotkeysActiveWhenDisabled, "KeepHotkeysActiveWhenDisabled");
        // Any precision other than 100 is reported.
        Setting(_sp.MatchPrecision != 100, "MatchPrecision");
        Feature(_sp.CustomFloaters, "CustomFloaters");
        Feature(_sp.FloaterLayouts, "FloaterLayouts");
        Feature(_sp.SavedMacros, "SavedMacros");
        Feature(_sp.SavedStrings, "SavedStrings");
        Feature(_sp.UserLibraries, "UserLibraries");
        Feature(_sp.PlugInSearchLocations, "PlugInSearchLocations");
    }

    private void Report(SpReportKind kind, string subject, string detail = "", string context = "")
    {
        // Detail and context default to empty when the caller has none.
        _report.Add(new SpReportEntry(kind, subject, detail, context));
    }

    private TomlTable BuildRoot(ConfigDocument doc, IReadOnlySet<GlobalEventKind> eventKinds, ref ImportSections sections)
    {
        // The codec writes the whole document, including untouched defaults; the pruning below
        // removes those.
        TomlTable root = ConfigTomlCodec.Write(doc, null);

        // A section keeps only the keys the conversion set; a section with none is dropped.
        Prune(
            "general",
            _generalKeys,
            ImportSections.General,
            ref sections
        );
        // The matching keys are fixed, so this section is always kept when the written root has
        // it.
        Prune(
            "gesture_matching",
            MatchingKeys,
            ImportSections.GestureMatching,
            ref sections
        );
        Prune(
            "text_expansion",
            TextExpansionKeys,
            ImportSections.TextExpansion,
            ref sections
        );
        Prune(
            "hint_window",
            _hintKeys,
            ImportSections.HintWindow,
            ref sections
        );
        Prune(
            "gesture_trail",
            _trailKeys,
            ImportSections.GestureTrail,
            ref sections
        );
        void Prune(string key, IReadOnlyCollection<string> keep, ImportSections flag, ref ImportSections flags)
        {
            // An empty keep list, or a section missing from the written root, removes the key and
            // leaves its flag unset.
            if (keep.Count == 0 || TomlNodes.GetTable(root, key) is not { } table)
            {
                root.Remove(key);
                return;
            }

            // The keys are copied with ToList so columns can be removed while iterating;
            // schema_version always stays.
            foreach (string column in table.Keys.ToList().Where(c => c != "schema_version" && !keep.Contains(c))) table.Remove(column);
            flags |= flag;
        }

        // display_message is not imported.
        root.Remove("display_message");

        // Global before and after tables are kept only when Run set their flags from an Explicit
        // binding.
        if (!sections.HasFlag(ImportSections.GlobalBefore))
        {
            root.Remove("global_before_action");
        }

        if (!sections.HasFlag(ImportSections.GlobalAfter))
        {
            root.Remove("global_after_action");
        }

        // Keeps only event rows whose kind parses and was recorded by ConvertEvents. Rows with an
        // unknown kind are dropped.
        var events = new TomlTableArray();
        foreach (TomlTable row in TomlNodes.TablesIn(root, "global_events"))
        {
            if (ConfigTomlCodec.ParseGlobalEventKind(TomlNodes.GetString(row, "kind", string.Empty)) is { } kind && eventKinds.Contains(kind))
            {
                events.Add(row);
            }
        }

        // The array is replaced even when it ends up empty.
        root["global_events"] = events;
        return root;
    }

    /// <summary>
    /// Builds a deterministic id from the kind, the name and how often that pair was seen. For
    /// example, two actions named Copy in the Editor group get uses 1 and 2, so their ids differ,
    /// and the same document always yields the same ids.
    /// </summary>
    private string Id(string kind, string name)
    {
        string basis = kind + "\n" + name;
        int uses = _idUses.TryGetValue(basis, out int seen) ? seen + 1 : 1;
        _idUses[basis] = uses;
        // The first 16 bytes of the SHA-256 hash become the GUID bytes.
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes("StrokesPlus.net\n" + basis + "\n" + uses));
        return new Guid(hash.AsSpan(0, 16)).ToString("D");
    }

    // Keys of the gesture matching section that the conversion sets.
    private static readonly string[] MatchingKeys =
        ["match_threshold", "variant_scoring"];

    // Keys of the text expansion section that the conversion sets.
    private static readonly string[] TextExpansionKeys =
        ["space_boundary_enabled", "tab_boundary_enabled", "enter_boundary_enabled", "punctuation_boundary_enabled"];
}
