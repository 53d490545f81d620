/*
 * Drives a step-by-step wizard that adds one item to the configuration document: an ignored
 * program, a gesture action, a hotkey action or a text expansion. Each answer is an observable
 * property whose change hook recomputes what depends on it. Kind, program and scope changes go
 * through RefreshDecision, which asks ScopeResolver for a ScopeDecision and so fixes the target
 * group. Gesture options and hotkey and expansion findings are then worked out against that group.
 * Next walks the route from StepsFor and prepares the Trigger and Finish screens on entry, and
 * Create, called last, writes the group, trigger and steps script into the store's document.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Regions;
using Input.Observer.Config.Core.TextExpansion;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Wizard;

/// <summary>
/// One screen per question. The group is resolved the moment the program and
/// the kind are both answered, because everything after that depends on it:
/// the gestures on offer come from that group, and the hotkey and expansion
/// findings are about that group.
/// </summary>
public sealed partial class NewItemWizardViewModel : ObservableObject
{
    /// <summary>
    /// The longest typed text that goes out as keystrokes. Longer text is
    /// pasted instead, not refused.
    /// </summary>
    public const int TypedExpansionMaxLength = 200;

    readonly IConfigStore _store;
    readonly IGestureScoringService _scoring;
    readonly IHotkeyAvailabilityService _hotkeys;
    readonly IRunningProgramsService _programs;
    readonly IWizardTextProvider _text;
    /// <summary>
    /// Set once the user types a name, so entering Finish again does not overwrite it; cleared
    /// whenever the kind changes.
    /// </summary>
    bool _nameEdited;
    /// <summary>
    /// True only while SetDefaultName runs, so OnNameChanged can tell a proposal from typing.
    /// </summary>
    bool _settingDefaultName;

    public NewItemWizardViewModel(
        IConfigStore store,
        IGestureScoringService scoring,
        IHotkeyAvailabilityService hotkeys,
        IRunningProgramsService programs,
        IWizardTextProvider text)
    {
        _store = store;
        _scoring = scoring;
        _hotkeys = hotkeys;
        _programs = programs;
        _text = text;
        // The property initializer runs first, so this assignment raises OnNewGestureNameChanged
        // and a drawn gesture starts with the provider's name.
        NewGestureName = text.NewGestureName;
    }

    // ------------------------------------------------------------ navigation

    public ConfigDocument Document => _store.Document;

    /// <summary>
    /// Every property named here reads Step, so each needs its own change notice when the screen
    /// moves.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(StepIndex), nameof(IsFirstStep), nameof(IsFinishStep), nameof(CanGoNext))]
    public partial WizardStep Step { get; set; }

    /// <summary>
    /// What is being built. Null until the first screen is answered.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(Steps), nameof(StepCount), nameof(StepIndex), nameof(IsIgnoreProgram),
        nameof(IsGestureAction), nameof(IsHotkeyAction), nameof(IsTextExpansion), nameof(IsAction), nameof(CanGoNext))]
    public partial WizardKind? Kind { get; set; }

    /// <summary>
    /// IgnoreProgram needs one specific program (see IsScopeComplete), so the all-programs switch
    /// is turned off. The name flag is reset so Finish proposes a fresh name for the new kind, and
    /// the decision is redone because ScopeResolver takes the kind.
    /// </summary>
    partial void OnKindChanged(WizardKind? value)
    {
        if (value is WizardKind.IgnoreProgram) IsAllPrograms = false;
        _nameEdited = false;
        RefreshDecision();
    }

    /// <summary>
    /// The route through the screens. Ignoring a program has one question
    /// fewer: there is no trigger and no action after who it applies to.
    /// </summary>
    public static IReadOnlyList<WizardStep> StepsFor(WizardKind? kind) => kind is WizardKind.IgnoreProgram
        ? [WizardStep.Kind, WizardStep.Scope, WizardStep.Finish]
        : [WizardStep.Kind, WizardStep.Scope, WizardStep.Trigger, WizardStep.Does, WizardStep.Finish];

    public IReadOnlyList<WizardStep> Steps => StepsFor(Kind);

    /// <summary>
    /// IndexOf gives -1 when Step is not on the current route, for example Step Does with the
    /// IgnoreProgram route [Kind, Scope, Finish], and Math.Max turns that into 0.
    /// </summary>
    public int StepIndex => Math.Max(0, Steps.ToList().IndexOf(Step));
    public int StepCount => Steps.Count;
    public bool IsFirstStep => Step == WizardStep.Kind;
    public bool IsFinishStep => Step == WizardStep.Finish;

    /// <summary>
    /// Whether Next advances. On the last screen Create finishes instead.
    /// </summary>
    public bool CanGoNext => !IsFinishStep && IsComplete(Step);

    /// <summary>
    /// Whether one screen's answers let the wizard go on: Kind needs a kind, Scope, Trigger and
    /// Does their own checks, and Finish a name.
    /// </summary>
    public bool IsComplete(WizardStep step) => step switch
    {
        WizardStep.Kind => Kind is not null,
        WizardStep.Scope => IsScopeComplete,
        WizardStep.Trigger => IsTriggerComplete,
        WizardStep.Does => IsDoesComplete,
        _ => Name.Trim().Length > 0,
    };

    /// <summary>
    /// Next is only reachable off the last screen because CanGoNext is false on Finish, so
    /// StepIndex + 1 never runs past the route.
    /// </summary>
    [RelayCommand]
    void Next()
    {
        if (!CanGoNext) return;
        // Example: GestureAction at Scope has index 1, so Steps[2] is Trigger, and OnEnteredStep
        // then fills that screen.
        Step = Steps[StepIndex + 1];
        OnEnteredStep();
    }

    [RelayCommand]
    void Back()
    {
        // Going back does not re-prepare anything; the later screen is prepared again when Next
        // reaches it.
        if (!IsFirstStep) Step = Steps[StepIndex - 1];
    }

    void OnEnteredStep()
    {
        switch (Step)
        {
            case WizardStep.Trigger:
                PrepareTrigger();
                break;
            case WizardStep.Finish:
                // Each arrival at Finish replaces an untouched proposal, so it reflects answers
                // changed on earlier screens.
                if (!_nameEdited) SetDefaultName();
                // HasOtherUnsavedChanges reads the store directly and gets no notice of its own
                // elsewhere, so it is raised here.
                OnPropertyChanged(nameof(HasOtherUnsavedChanges));
                break;
        }
    }

    /// <summary>
    /// CanGoNext and CanCreate are computed from many answers, so every hook that changes an answer
    /// calls this to raise their notices.
    /// </summary>
    void RefreshCompletion()
    {
        OnPropertyChanged(nameof(CanGoNext));
        OnPropertyChanged(nameof(CanCreate));
    }

    // ----------------------------------------------------------- the question

    public bool IsGestureAction => Kind is WizardKind.GestureAction;
    public bool IsHotkeyAction => Kind is WizardKind.HotkeyAction;
    public bool IsTextExpansion => Kind is WizardKind.TextExpansion;
    public bool IsIgnoreProgram => Kind is WizardKind.IgnoreProgram;

    /// <summary>
    /// The two kinds that run an action; text expansion types its text instead.
    /// </summary>
    public bool IsAction => Kind is WizardKind.GestureAction or WizardKind.HotkeyAction;

    /// <summary>
    /// IsOnlyProgram is the inverse of this flag, so it is notified with it.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsOnlyProgram))]
    public partial bool IsAllPrograms { get; set; } = true;

    partial void OnIsAllProgramsChanged(bool value) => RefreshDecision();

    public bool IsOnlyProgram
    {
        get => !IsAllPrograms;
        set => IsAllPrograms = !value;
    }

    public ObservableCollection<WizardProgram> Programs { get; } = [];

    [ObservableProperty]
    public partial WizardProgram? SelectedProgram { get; set; }

    /// <summary>
    /// Choosing a program switches the scope to that program before the decision is redone.
    /// </summary>
    partial void OnSelectedProgramChanged(WizardProgram? value)
    {
        if (value is not null) IsAllPrograms = false;
        RefreshDecision();
    }

    [ObservableProperty]
    public partial bool IsLoadingPrograms { get; set; }

    [ObservableProperty]
    public partial bool TurnOnKind { get; set; } = true;

    [ObservableProperty]
    public partial bool TurnOnGroup { get; set; } = true;

    /// <summary>
    /// Reads what is running and lists it by name, keeping the current
    /// selection where the same program comes back.
    /// </summary>
    public async Task LoadProgramsAsync(CancellationToken cancellationToken = default)
    {
        // The finally block clears the flag even when listing throws or is cancelled.
        IsLoadingPrograms = true;
        try
        {
            var selectedPath = SelectedProgram?.Window.ExecutablePath;
            // A program that was picked out of the full desktop is not in the
            // listed ones, and reloading must not delete a choice the user
            // made themselves. Kept apart by what sets it apart: it never came
            // back with a caption.
            var picked = Programs.Where(p => p.Window.Title.Length == 0).ToList();
            // Cancellation surfaces from this await, before the current list is cleared.
            var listed = await _programs.ListAsync(cancellationToken);

            // The list is rebuilt with listed and hand-picked programs together, sorted by display
            // name ignoring case in the current culture.
            Programs.Clear();
            foreach (var program in listed.Concat(picked)
                         .OrderBy(p => p.DisplayName, StringComparer.CurrentCultureIgnoreCase))
            {
                Programs.Add(program);
            }

            // The earlier selection is found again by executable path, ignoring case; if nothing
            // matches, the old object stays selected. A different object reaching the setter runs
            // OnSelectedProgramChanged, which re-decides the scope.
            if (selectedPath is not null)
                SelectedProgram = Programs.FirstOrDefault(p =>
                    string.Equals(p.Window.ExecutablePath, selectedPath, StringComparison.OrdinalIgnoreCase)) ?? SelectedProgram;
        }
        finally
        {
            IsLoadingPrograms = false;
        }
    }

    /// <summary>
    /// Puts a chosen program in the list, replacing one with the same
    /// executable, and selects it.
    /// </summary>
    public void UseProgram(WizardProgram program)
    {
        // A match by executable path, ignoring case, is swapped in place so the list keeps its
        // position; otherwise the program is appended.
        var existing = Programs.FirstOrDefault(p =>
            string.Equals(p.Window.ExecutablePath, program.Window.ExecutablePath, StringComparison.OrdinalIgnoreCase));
        if (existing is not null)
            Programs[Programs.IndexOf(existing)] = program;
        else
            Programs.Add(program);

        // Selecting it switches to that single program and redoes the decision through
        // OnSelectedProgramChanged.
        SelectedProgram = program;
    }

    [ObservableProperty, NotifyPropertyChangedFor(nameof(TargetGroup), nameof(TargetGroupName),
        nameof(IsScopeComplete), nameof(CanGoNext), nameof(IsBlocked), nameof(IsAlreadyIgnored), nameof(IsNewGroup))]
    public partial ScopeDecision? Decision { get; set; }

    /// <summary>
    /// When the decision is CreateGroup and a disabled group already matches, this chooses reusing
    /// that group instead; TargetGroup and IsNewGroup follow it.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(TargetGroup), nameof(TargetGroupName), nameof(IsNewGroup))]
    public partial bool UseDisabledMatch { get; set; }

    /// <summary>
    /// Reusing a disabled group changes no answers, but completion is raised again so bound
    /// commands re-check.
    /// </summary>
    partial void OnUseDisabledMatchChanged(bool value) => RefreshCompletion();

    /// <summary>
    /// The existing group the item goes into. Null when a new group would be
    /// created or nothing is decided yet.
    /// </summary>
    public ApplicationGroupModel? TargetGroup => Decision switch
    {
        { Outcome: ScopeOutcome.UseGroup } => Decision.Group,
        { Outcome: ScopeOutcome.CreateGroup, DisabledMatch: { } disabled } when UseDisabledMatch => disabled,
        _ => null,
    };

    /// <summary>
    /// The name comes from the existing target group first, then the ignore-group name for the
    /// program, then the program's display name in single-program scope, and otherwise the global
    /// group name.
    /// </summary>
    public string TargetGroupName => TargetGroup?.Name
        ?? (IsIgnoreProgram && SelectedProgram is not null ? _text.IgnoreGroupName(SelectedProgram.DisplayName)
            : SelectedProgram is not null && !IsAllPrograms ? SelectedProgram.DisplayName
            : _text.GlobalGroupName);

    /// <summary>
    /// A decision must allow going on; any kind but IgnoreProgram is also complete with all
    /// programs, while IgnoreProgram always needs a selected program.
    /// </summary>
    public bool IsScopeComplete => Decision is { CanProceed: true }
        && (IsIgnoreProgram || IsAllPrograms || SelectedProgram is not null)
        && (!IsIgnoreProgram || SelectedProgram is not null);

    /// <summary>
    /// Blocked is shown only once a scope has actually been chosen.
    /// </summary>
    public bool IsBlocked => Decision?.Outcome == ScopeOutcome.Blocked && (IsAllPrograms || SelectedProgram is not null);
    public bool IsAlreadyIgnored => Decision?.Outcome == ScopeOutcome.AlreadyIgnored;
    /// <summary>
    /// A new group is created when the decision says so and the user has not opted to reuse a
    /// disabled match.
    /// </summary>
    public bool IsNewGroup => Decision?.Outcome == ScopeOutcome.CreateGroup && (!UseDisabledMatch || Decision.DisabledMatch is null);

    void RefreshDecision()
    {
        // In all-programs scope the selection is ignored, even if a program is still selected in
        // the list.
        var program = IsAllPrograms ? null : SelectedProgram;
        // Without a kind, or in single-program scope with nothing selected, there is nothing to
        // decide and Decision becomes null.
        Decision = Kind is { } kind && (IsAllPrograms || program is not null)
            ? ScopeResolver.Decide(Document, kind, program)
            : null;
        // Any DisabledMatch belongs to the previous decision, so the reuse choice is dropped.
        UseDisabledMatch = false;
        // The setter raises no notice when the decision is unchanged, yet the name also depends on
        // the program and the scope, so it is raised here.
        OnPropertyChanged(nameof(TargetGroupName));
        RefreshCompletion();
    }

    /// <summary>
    /// On entering the Trigger screen: fills in the options and the findings
    /// for the chosen kind, so the form is never empty.
    /// </summary>
    void PrepareTrigger()
    {
        switch (Kind)
        {
            case WizardKind.GestureAction:
                // Keep the current choice if it is still on offer.
                var selectedId = SelectedGesture?.Gesture.Id;
                GestureOptions.Clear();
                // Options are computed for the target group; when a new group is to be created,
                // TargetGroup is null.
                foreach (var option in GestureAdvisor.Options(Document, TargetGroup))
                    GestureOptions.Add(option);
                // The earlier choice is kept by gesture Id if offered again; otherwise
                // GestureAdvisor picks the first free option.
                SelectedGesture = GestureOptions.FirstOrDefault(o => o.Gesture.Id == selectedId)
                    ?? GestureAdvisor.FirstFree(GestureOptions);
                // With no options at all the only way on is to draw a gesture; once drawing is on
                // it stays on here.
                IsDrawingNewGesture = IsDrawingNewGesture || GestureOptions.Count == 0;
                break;
            case WizardKind.HotkeyAction:
                RefreshHotkeyFindings();
                break;
            case WizardKind.TextExpansion:
                // The suggested prefix is only filled into an empty token, so a token typed
                // earlier survives going Back and Next. The findings are refreshed explicitly as
                // well because an unchanged token raises no change.
                if (ExpansionToken.Length == 0) ExpansionToken = SuggestedPrefix;
                RefreshExpansionFindings();
                break;
        }
    }

    /// <summary>
    /// Example: drawing a new gesture with RequiredExamples examples and a non-blank name completes
    /// the screen; an existing gesture completes it only if IsUsed is false. Any kind without a
    /// trigger screen counts as complete.
    /// </summary>
    public bool IsTriggerComplete => Kind switch
    {
        WizardKind.GestureAction => IsDrawingNewGesture
            ? NewGestureExamples.Count >= RequiredExamples && NewGestureName.Trim().Length > 0
            : SelectedGesture is { IsUsed: false },
        WizardKind.HotkeyAction => KeyComboGrammar.TryParse(HotkeyCombo, out _, out _, allowAnyKey: true)
                                   && !HotkeyFindings.Any(f => f.Blocks),
        WizardKind.TextExpansion => !ExpansionFindings.Any(f => f.Blocks),
        _ => true,
    };

    // ---------------------------------------------- trigger: the alternatives

    public int RequiredExamples => GestureAdvisor.RequiredExamples;
    /// <summary>
    /// Example: with 3 required and 1 drawn this is 2; it never goes below 0.
    /// </summary>
    public int RemainingExamples => Math.Max(0, RequiredExamples - NewGestureExamples.Count);

    [ObservableProperty]
    public partial string NewGestureName { get; set; } = string.Empty;

    partial void OnNewGestureNameChanged(string value) => RefreshCompletion();

    public ObservableCollection<IReadOnlyList<GesturePoint>> NewGestureExamples { get; } = [];

    public ObservableCollection<GestureOption> GestureOptions { get; } = [];

    [ObservableProperty]
    public partial GestureOption? SelectedGesture { get; set; }

    partial void OnSelectedGestureChanged(GestureOption? value) => RefreshCompletion();

    [ObservableProperty, NotifyPropertyChangedFor(nameof(PresetInputKind), nameof(PresetInputProblem))]
    public partial WizardPreset? SelectedPreset { get; set; }

    /// <summary>
    /// The input is cleared only when both presets are set and they expect different kinds of
    /// input, so a key combo is not reused as text; choosing the first preset keeps it.
    /// </summary>
    partial void OnSelectedPresetChanged(WizardPreset? oldValue, WizardPreset? newValue)
    {
        if (oldValue is { } oldPreset && newValue is { } newPreset
            && WizardPresets.InputFor(oldPreset) != WizardPresets.InputFor(newPreset))
            PresetInput = string.Empty;
        RefreshCompletion();
    }

    /// <summary>
    /// Both checks run over all examples drawn so far and are redone after every add or clear.
    /// </summary>
    void RefreshExamples()
    {
        SimilarGesture = GestureAdvisor.MostSimilar(Document, _scoring, NewGestureExamples);
        ExamplesInconsistent = GestureAdvisor.AreInconsistent(Document, _scoring, NewGestureExamples);
        OnPropertyChanged(nameof(RemainingExamples));
        RefreshCompletion();
    }

    [ObservableProperty]
    public partial bool IsDrawingNewGesture { get; set; }

    partial void OnIsDrawingNewGestureChanged(bool value) => RefreshCompletion();

    [ObservableProperty]
    public partial SimilarGesture? SimilarGesture { get; set; }

    [ObservableProperty]
    public partial bool ExamplesInconsistent { get; set; }

    public void AddExample(IReadOnlyList<GesturePoint> stroke)
    {
        // Strokes beyond the required count are ignored.
        if (NewGestureExamples.Count >= RequiredExamples) return;
        NewGestureExamples.Add(stroke);
        RefreshExamples();
    }

    [RelayCommand]
    void ClearExamples()
    {
        NewGestureExamples.Clear();
        RefreshExamples();
    }

    [RelayCommand]
    void UseSimilarGesture()
    {
        // Matching is by reference, so a similar gesture helps only if it is among the options
        // built for this group.
        if (SimilarGesture is null) return;
        var option = GestureOptions.FirstOrDefault(o => ReferenceEquals(o.Gesture, SimilarGesture.Gesture));
        if (option is null) return;

        // Choosing the similar gesture leaves drawing mode and discards the drawn examples.
        SelectedGesture = option;
        IsDrawingNewGesture = false;
        ClearExamples();
    }

    [ObservableProperty]
    public partial string HotkeyCombo { get; set; } = string.Empty;

    partial void OnHotkeyComboChanged(string value) => RefreshHotkeyFindings();

    public ObservableCollection<HotkeyFinding> HotkeyFindings { get; } = [];

    void RefreshHotkeyFindings()
    {
        HotkeyFindings.Clear();
        // An unparseable combo leaves the findings empty; IsTriggerComplete stays false through
        // its own parse check.
        if (KeyComboGrammar.TryParse(HotkeyCombo, out var modifiers, out var key, allowAnyKey: true))
        {
            // The advisor is told whether other unsaved changes exist and whether the scope is one
            // program, alongside the target group.
            foreach (var finding in HotkeyAdvisor.Check(Document, TargetGroup, modifiers, (uint)key, _hotkeys,
                         HasOtherUnsavedChanges, !IsAllPrograms && SelectedProgram is not null))
                HotkeyFindings.Add(finding);
        }
        RefreshCompletion();
    }

    /// <summary>
    /// Used by PrepareTrigger as the starting token for a text expansion.
    /// </summary>
    public string SuggestedPrefix { get; set; } = ";";

    [ObservableProperty]
    public partial string ExpansionToken { get; set; } = string.Empty;

    partial void OnExpansionTokenChanged(string value) => RefreshExpansionFindings();

    public ObservableCollection<ExpansionFinding> ExpansionFindings { get; } = [];

    void RefreshExpansionFindings()
    {
        ExpansionFindings.Clear();
        foreach (var finding in ExpansionAdvisor.Check(Document, TargetGroup, ExpansionToken))
            ExpansionFindings.Add(finding);
        RefreshCompletion();
    }

    public IReadOnlyList<WizardPreset> Presets => WizardPresets.ForActions;

    /// <summary>
    /// Without a preset no input is asked for.
    /// </summary>
    public WizardPresetInput PresetInputKind => SelectedPreset is { } preset
        ? WizardPresets.InputFor(preset)
        : WizardPresetInput.None;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(PresetInputProblem))]
    public partial string PresetInput { get; set; } = string.Empty;

    partial void OnPresetInputChanged(string value) => RefreshCompletion();

    [ObservableProperty, NotifyPropertyChangedFor(nameof(ExpansionTextProblem))]
    public partial string ExpansionText { get; set; } = string.Empty;

    partial void OnExpansionTextChanged(string value) => RefreshCompletion();

    /// <summary>
    /// Only presets that take a key combo or text have their input checked.
    /// </summary>
    public WizardInputProblem PresetInputProblem => PresetInputKind switch
    {
        WizardPresetInput.KeyCombo or WizardPresetInput.Text => WizardPresets.CheckInput(PresetInput),
        _ => WizardInputProblem.None,
    };

    public WizardInputProblem ExpansionTextProblem => WizardPresets.CheckInput(ExpansionText);

    /// <summary>
    /// Actions need a preset, plus non-blank input when the preset takes any, and no input problem.
    /// Expansion text is not trimmed, so whitespace alone still counts as text.
    /// </summary>
    public bool IsDoesComplete => Kind switch
    {
        WizardKind.GestureAction or WizardKind.HotkeyAction =>
            SelectedPreset is { } preset && (WizardPresets.InputFor(preset) == WizardPresetInput.None || PresetInput.Trim().Length > 0)
            && PresetInputProblem == WizardInputProblem.None,
        WizardKind.TextExpansion => ExpansionText.Length > 0 && ExpansionTextProblem == WizardInputProblem.None,
        _ => true,
    };

    // ------------------------------------------------------------- the finish

    public bool HasOtherUnsavedChanges => _store.UnsavedChangeCount > 0;

    [ObservableProperty]
    public partial string Name { get; set; } = string.Empty;

    /// <summary>
    /// Typing marks the name as the user's; SetDefaultName suppresses this for its own assignment.
    /// </summary>
    partial void OnNameChanged(string value)
    {
        if (!_settingDefaultName) _nameEdited = true;
        RefreshCompletion();
    }

    /// <summary>
    /// The proposed name, made from the trigger, the action and the program.
    /// </summary>
    string DefaultName()
    {
        // Without a program an ignore item gets no proposal, leaving Finish incomplete until a
        // name is typed.
        if (Kind is WizardKind.IgnoreProgram)
            return SelectedProgram is not null ? _text.IgnoreGroupName(SelectedProgram.DisplayName) : string.Empty;

        var trigger = Kind switch
        {
            WizardKind.GestureAction => IsDrawingNewGesture ? NewGestureName.Trim() : SelectedGesture?.Gesture.Name ?? string.Empty,
            WizardKind.HotkeyAction => _text.DescribeCombo(HotkeyCombo),
            _ => ExpansionToken,
        };
        // For PressKeys the input is a combo and is described in words; other presets use the
        // trimmed input as written.
        var does = SelectedPreset == WizardPreset.PressKeys ? _text.DescribeCombo(PresetInput) : PresetInput.Trim();
        string? program = IsAllPrograms ? null : SelectedProgram?.DisplayName;

        // Finish is only reached through Next, which needs a kind on the first screen. Text
        // expansion has no preset, so none is passed.
        return _text.DefaultActionName(new WizardNameParts(Kind!.Value, trigger, Kind == WizardKind.TextExpansion ? null : SelectedPreset, does, program));
    }

    /// <summary>
    /// Sets the proposal without it looking like the user put it there: OnNameChanged
    /// is what marks the name as overridden, and a proposal must not do that.
    /// </summary>
    void SetDefaultName()
    {
        // The finally block clears the flag even if building the proposal throws, so later typing
        // is still seen as the user's.
        _settingDefaultName = true;
        try
        {
            Name = DefaultName();
        }
        finally
        {
            _settingDefaultName = false;
        }
    }

    /// <summary>
    /// Example: for IgnoreProgram the Kind and Scope screens must be complete; for the other kinds
    /// Trigger and Does as well.
    /// </summary>
    public bool CanCreate => Name.Trim().Length > 0 && Steps.Where(s => s is not WizardStep.Finish).All(IsComplete);

    /// <summary>
    /// Adds everything the wizard decided to the document, against a group.
    /// Null while the answers are not complete.
    /// </summary>
    public WizardResult? Create()
    {
        // Returns null without touching the document when any answer is missing.
        if (!CanCreate || Kind is not { } kind || Decision is not { } decision) return null;

        // The group is settled first because the gesture trigger reads that group's region layout.
        var group = PrepareGroup(kind, decision);

        // Ignoring a program adds only the group and creates no action.
        if (kind is WizardKind.IgnoreProgram)
            return new WizardResult(kind, group, null);

        var action = new ActionModel { Name = Name.Trim() };
        action.Triggers.Add(BuildTrigger(kind, group));
        action.Script.Engine = "steps";
        // Text expansion compiles an expansion spec into the steps body; the action kinds build it
        // from the preset and its input.
        action.Script.StepsBody = kind is WizardKind.TextExpansion
            ? ExpansionCompiler.Compile(ExpansionSpecFor(ExpansionText))
            : WizardPresets.BuildStepsBody(SelectedPreset!.Value, PresetInput);

        // Create changes the document each time it runs: the action is appended to the group here.
        group.Actions.Add(action);
        return new WizardResult(kind, group, action);
    }

    /// <summary>
    /// Keystrokes when there is little enough text to type and none of it is
    /// a line ending, the clipboard otherwise.
    /// </summary>
    public static ExpansionSpec ExpansionSpecFor(string text)
    {
        // Example: 201 characters, or "a\r\nb", goes through the clipboard with the clipboard
        // restored afterwards; "hello" is typed as keystrokes.
        if (text.Length > TypedExpansionMaxLength || text.Contains('\n') || text.Contains('\r'))
            return ExpansionSpec.Empty with { Type = ExpansionType.TextClipboard, Payload = text, RestoreClipboard = true };

        return ExpansionSpec.Empty with { Type = ExpansionType.Text, Payload = text };
    }

    ApplicationGroupModel PrepareGroup(WizardKind kind, ScopeDecision decision)
    {
        var groups = Document.ApplicationGroups;
        ApplicationGroupModel group;

        switch (decision.Outcome)
        {
            case ScopeOutcome.UseGroup:
                // An existing disabled group is turned on only when TurnOnGroup asks for it.
                group = decision.Group!;
                if (decision.GroupDisabled && TurnOnGroup) group.Enabled = true;
                break;
            // Reached only for outcomes other than UseGroup. Reusing a disabled match turns that
            // group on whatever TurnOnGroup says, and execution then falls through to the
            // TurnOnKind step below.
            case var _ when UseDisabledMatch && decision.DisabledMatch is { } disabled:
                group = disabled;
                group.Enabled = true;
                break;
            // A new global group is inserted at the decided index and returned straight away,
            // without the TurnOnKind step.
            case var _ when IsAllPrograms && kind is not WizardKind.IgnoreProgram:
                group = new ApplicationGroupModel { Name = _text.GlobalGroupName, IsGlobal = true };
                // The index is capped at the group count; example: InsertIndex 5 with 3 groups
                // inserts at 3, the end.
                groups.Insert(Math.Min(decision.InsertIndex, groups.Count), group);
                return group;
            default:
                // Reached for a single-program scope or an ignore item, both of which need a
                // selected program for Create to get here.
                var program = SelectedProgram!;
                // An ignore group carries the wizard's name; other groups are named after the
                // program.
                group = new ApplicationGroupModel
                {
                    Name = kind is WizardKind.IgnoreProgram ? Name.Trim() : program.DisplayName,
                    IsIgnored = kind is WizardKind.IgnoreProgram,
                };
                // The group matches the program by its exact executable name.
                group.Qualifiers.Add(new QualifierRule
                {
                    Kind = QualifierKind.ExecutableName,
                    MatchType = QualifierMatchType.Exact,
                    Value = program.ExecutableName,
                });
                groups.Insert(Math.Min(decision.InsertIndex, groups.Count), group);
                return group;
        }

        // Only reused groups get here. Text expansion has no switch to turn on in this step.
        if (TurnOnKind)
        {
            if (kind is WizardKind.GestureAction) group.GesturesEnabled = true;
            else if (kind is WizardKind.HotkeyAction) group.HotkeysEnabled = true;
        }

        return group;
    }

    TriggerModel BuildTrigger(WizardKind kind, ApplicationGroupModel group)
    {
        switch (kind)
        {
            case WizardKind.GestureAction:
                string gestureId;
                if (IsDrawingNewGesture)
                {
                    // A drawn gesture becomes a new definition whose point patterns are the
                    // examples, and it is added to the document's gestures so the trigger can
                    // refer to its Id.
                    var gesture = new GestureDefinitionModel { Name = NewGestureName.Trim() };
                    foreach (var stroke in NewGestureExamples)
                        gesture.PointPatterns.Add(stroke);
                    Document.Gestures.Add(gesture);
                    gestureId = gesture.Id;
                }
                else
                {
                    gestureId = SelectedGesture!.Gesture.Id;
                }

                var gestureTrigger = new TriggerModel { Kind = TriggerKind.Gesture, GestureId = gestureId };

                // On a divided group the trigger covers every cell of the layout.
                if (group.RegionLayout.Enabled)
                    for (int row = 1; row <= group.RegionLayout.Rows; row++)
                        for (int col = 1; col <= group.RegionLayout.Cols; col++)
                            gestureTrigger.RegionCells.Add(new RegionCell((byte)row, (byte)col));

                return gestureTrigger;

            case WizardKind.HotkeyAction:
                // The result is not checked because CanCreate already required the Trigger screen,
                // whose completion needs this parse to succeed.
                KeyComboGrammar.TryParse(HotkeyCombo, out var modifiers, out var key, allowAnyKey: true);
                return new TriggerModel
                {
                    Kind = TriggerKind.Hotkey,
                    Modifiers = modifiers,
                    VirtualKey = (uint)key,
                    HotkeyMode = HotkeyMode.Registered,
                };

            default:
                // Text expansion fires on the typed token.
                return new TriggerModel { Kind = TriggerKind.Expansion, Pattern = ExpansionToken };
        }
    }
}
