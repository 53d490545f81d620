/*
 * Tests the action editor and the rules behind it. Several tests build a fresh
 * dependency-injection container, drive the editor page the way a user would, and check what lands
 * in the config store and what is read back. Other tests call the steps-body codec directly,
 * checking that bodies the row editor cannot show are refused and that written rows parse back
 * unchanged. The rest build config documents by hand and check the trigger, group and
 * profile-coverage detectors: hotkey clashes across modes and groups, tying gestures, and
 * expansion patterns that clash through their capitalised form.
 */
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Triggers;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class ActionsTests
{
    /// <summary>
    /// Each call builds its own provider, so tests share no store; within one provider, services
    /// resolved later see the same saved data, which the read-back test relies on.
    /// </summary>
    private static ServiceProvider Services() => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();

    /// <summary>
    /// Creates an action through the page's commands and gives it one hotkey trigger. Single throws
    /// unless the page shows exactly one hotkey trigger after AddTriggerCommand, so the new action
    /// must start with none. The returned action is whatever the page selected after
    /// NewActionCommand.
    /// </summary>
    private static ActionModel NewHotkeyAction(ActionEditorViewModel page, string name, string combo)
    {
        page.NewActionName = name;
        page.NewActionCommand.Execute(null);
        page.AddTriggerCommand.Execute(TriggerKind.Hotkey);
        page.Triggers.Single(t => t.Kind == TriggerKind.Hotkey).HotkeyCombo = combo;
        return page.SelectedAction!;
    }

    [Fact]
    public async Task NewActionWithHotkeyAndTwoStepsIsSavedAndReadBack()
    {
        using var services = Services();
        var page = services.GetRequiredService<ActionEditorViewModel>();
        var catalog = services.GetRequiredService<IBuiltinCatalog>();

        // The combo "^%J" comes back as Ctrl plus Alt with virtual key 'J', as the first two
        // assertions check.
        var action = NewHotkeyAction(page, "Greet", "^%J");
        page.Steps.AddBuiltin(catalog.Find("KeyboardTypeText"));
        // Arguments is null-forgiven here: the KeyboardTypeText builtin is expected to have at
        // least one argument row.
        page.Steps.Steps[0].Arguments![0].Text = "hello";
        page.Steps.AddStep("wait");
        // The wait step's argument is typed as text but saved unquoted as the integer 250, while
        // "hello" is saved quoted; the parameter kinds decide how each argument is written.
        page.Steps.Steps[1].Arguments![0].Text = "250";
        // The body and trigger assertions come after the save, so they check the state the store
        // wrote.
        await services.GetRequiredService<IConfigStore>().SaveAsync();

        Assert.Equal(ModifierKey.Ctrl | ModifierKey.Alt, action.Triggers.Single().Modifiers);
        Assert.Equal((uint)'J', action.Triggers.Single().VirtualKey);
        Assert.Equal("steps", action.Script.Engine);
        Assert.Equal(
            "[[steps]]\nid = 1\nop = \"call\"\nfn = \"KeyboardTypeText\"\nargs = [\"hello\"]\n\n"
            + "[[steps]]\nid = 2\nop = \"call\"\nfn = \"UtilityWait\"\nargs = [250]\n",
            action.Script.StepsBody);

        // A second page over the same store reads the rows back from the saved body.
        var again = services.GetRequiredService<ActionEditorViewModel>();
        // The list item is matched to the action by reference through its Tag; selecting it makes
        // the page rebuild the step rows from the saved body.
        again.SelectedItem = again.ActionItems.Single(i => i.Tag == action);
        Assert.Equal(["KeyboardTypeText", "UtilityWait"], again.Steps.Steps.Select(s => s.BuiltinName));
        Assert.Equal("250", again.Steps.Steps[1].Arguments![0].Text);
    }

    [Fact]
    public void SecondActionWithTheSameHotkeyShowsTheConflict()
    {
        using var services = Services();
        var page = services.GetRequiredService<ActionEditorViewModel>();

        var first = NewHotkeyAction(page, "One", "^%J");
        NewHotkeyAction(page, "Two", "^%J");

        // Exactly one same-scope hotkey issue is expected, and it names the first action as the
        // one clashing with the second.
        var issue = Assert.Single(page.Issues, i => i.Kind == TriggerIssueKind.HotkeySameScope);
        Assert.Same(first, issue.OtherAction);
        // The later action in the group wins the tie.
        Assert.True(issue.ThisActionWins);
    }

    [Theory]
    [InlineData("op = \"jump\"", StepsProblemCode.UnknownOp)]
    [InlineData("op = \"else\"", StepsProblemCode.ElseOutsideIf)]
    [InlineData("op = \"repeat\"\ntimes = 2\nwhile = { value = true }", StepsProblemCode.RepeatFormCount)]
    [InlineData("op = \"if\"\ncondition = { value = 1, fn = \"WindowIsMaximized\" }", StepsProblemCode.ConditionFormCount)]
    [InlineData("op = \"set\"\nlocal = \"x\"\nvalue = { const = \"Nope.Nothing\" }", StepsProblemCode.UnknownConstant)]
    public void BodiesTheRowsCannotShowAreRefused(string step, StepsProblemCode code)
    {
        // Each case wraps one step table in a body of its own, so the reason code comes from that
        // step alone.
        var result = StepsBodyCodec.Parse("[[steps]]\n" + step + "\n");

        // IsRowForm false means the body cannot be shown as rows; Reason then carries the code.
        // For example, a repeat with both times and while fails RepeatFormCount, and a condition
        // with both value and fn fails ConditionFormCount.
        Assert.False(result.IsRowForm);
        Assert.Equal(code, result.Reason!.Code);
    }

    [Fact]
    public void RowsWrittenByTheCodecReadBackAsTheSameRows()
    {
        var rows = new List<StepRowModel>
        {
            StepRowModel.CreateSetValue("count", "3", StepLiteralKind.Integer),
            StepRowModel.CreateRepeat(StepRepeatKind.Times, "$count", new StepConditionModel()),
            StepRowModel.CreateIf(new StepConditionModel { Kind = StepConditionKind.Compare, Left = "$count", Operator = ">", Right = "1" }),
            new(FakeBuiltinCatalog.Click, ["MouseButton.Left"], "clicked"),
            StepRowModel.CreateMarker(StepRowKind.Else),
            StepRowModel.CreateMarker(StepRowKind.ExitRepeat),
            StepRowModel.CreateMarker(StepRowKind.EndIf),
            StepRowModel.CreateMarker(StepRowKind.EndRepeat),
        };
        // Write takes step data plus a lookup of each builtin's parameter kinds, which it uses
        // when writing argument values.
        var body = StepsBodyCodec.Write(rows.Select(r => r.ToData()), KindsOf).Body!;

        var parsed = StepsBodyCodec.Parse(body);

        Assert.True(parsed.IsRowForm);
        // Round trip: the parsed steps have the same kinds in the same order, and writing them
        // again gives byte-identical text.
        Assert.Equal(rows.Select(r => r.Kind), parsed.Steps.Select(StepsBodyCodec.KindOf));
        Assert.Equal(body, StepsBodyCodec.Write(parsed.Steps, KindsOf).Body);
        // A call written inline as an operand, such as "ContextGetWindow()", is turned into an fn
        // table in the written body.
        Assert.Contains("left = { fn = \"ContextGetWindow\" }", StepsBodyCodec.Write(
            [new StepIfData(new StepConditionData(StepConditionKind.Compare, false, Left: "ContextGetWindow()", Right: "0"))], KindsOf).Body);
    }

    /// <summary>
    /// A function the fake catalog does not know gives an empty kind list rather than null.
    /// </summary>
    private static IReadOnlyList<ParameterValueKind> KindsOf(string function) =>
        new FakeBuiltinCatalog().Find(function)?.Parameters.Select(p => p.Kind).ToArray() ?? [];

    /// <summary>
    /// An empty filter means every profile. So "" against "a" is Superset, since all profiles
    /// include a, and "a" against "a,b" is Subset.
    /// </summary>
    [Theory]
    [InlineData("", "", Coverage.Equal)]
    [InlineData("", "a", Coverage.Superset)]
    [InlineData("a", "a,b", Coverage.Subset)]
    [InlineData("a,b", "b,c", Coverage.Partial)]
    [InlineData("a", "b", Coverage.Disjoint)]
    public void ProfileFiltersCompareAsSetsWhereNoneMeansAll(string earlier, string later, Coverage expected)
    {
        // RemoveEmptyEntries makes the empty string give no ids, not one empty id, so it stands
        // for the unfiltered case.
        static string[] Ids(string text) => text.Split(',', StringSplitOptions.RemoveEmptyEntries);

        Assert.Equal(expected, CoverageRules.CompareProfiles(Ids(earlier), Ids(later)));
    }

    [Fact]
    public void SameHotkeyInTheOtherModeConflictsAcrossGroups()
    {
        var document = FixtureConfig.Build();
        // Registered and Unregistered modes in separate groups: the clash is reported as
        // HotkeyCombo, not HotkeySameScope.
        var (groupA, a) = AddHotkeyAction(document, HotkeyMode.Registered);
        var (_, b) = AddHotkeyAction(document, HotkeyMode.Unregistered);

        var issue = Assert.Single(TriggerIssueDetector.Detect(document, groupA, a),
            i => i.Kind is TriggerIssueKind.HotkeyCombo or TriggerIssueKind.HotkeySameScope);
        Assert.Equal(TriggerIssueKind.HotkeyCombo, issue.Kind);
        Assert.Same(b, issue.OtherAction);

        // A profile filter the other action can never meet ends the conflict.
        a.ProfileIds.Add("p1");
        b.ProfileIds.Add("p2");
        Assert.DoesNotContain(TriggerIssueDetector.Detect(document, groupA, a), i => i.Kind == TriggerIssueKind.HotkeyCombo);
    }

    /// <summary>
    /// Each call adds a new group holding one action, both named after the mode, with the same
    /// Ctrl+Alt+J hotkey.
    /// </summary>
    private static (ApplicationGroupModel, ActionModel) AddHotkeyAction(ConfigDocument document, HotkeyMode mode)
    {
        var group = new ApplicationGroupModel { Name = mode.ToString() };
        var action = new ActionModel { Name = mode.ToString() };
        action.Triggers.Add(new TriggerModel
        {
            Kind = TriggerKind.Hotkey, Modifiers = ModifierKey.Ctrl | ModifierKey.Alt, VirtualKey = 'J', HotkeyMode = mode,
        });
        group.Actions.Add(action);
        document.ApplicationGroups.Add(group);
        return (group, action);
    }

    [Fact]
    public void GroupListsTheEarlierOfTwoTyingGesturesAsTheOneThatLoses()
    {
        var document = FixtureConfig.Build();
        var group = new ApplicationGroupModel { Name = "G" };
        var earlier = new ActionModel { Name = "earlier" };
        var later = new ActionModel { Name = "later" };
        foreach (var action in new[] { earlier, later })
        {
            // Both actions use the fixture's first gesture, so the fixture must define at least
            // one.
            action.Triggers.Add(new TriggerModel { Kind = TriggerKind.Gesture, GestureId = document.Gestures[0].Id });
            group.Actions.Add(action);
        }
        document.ApplicationGroups.Add(group);

        // In the group's list the earlier action is the loser (Action) and the later one is Other,
        // matching the rule that the later action wins a tie.
        var tie = Assert.Single(GroupIssueDetector.Detect(document, group), i => i.Kind == GroupIssueKind.GestureSameScope);
        Assert.Same(earlier, tie.Action);
        Assert.Same(later, tie.Other);
    }

    [Fact]
    public void ExpansionFollowingCaseTiesWithThePatternItsCapitalFormSpells()
    {
        var group = new ApplicationGroupModel();
        var lower = new ActionModel();
        // With FollowCase, "btw" also fires as "Btw", so it ties with the separate "Btw" pattern
        // through that capital form, reported with SharedForm "Btw".
        lower.Triggers.Add(new TriggerModel { Kind = TriggerKind.Expansion, Pattern = "btw", FollowCase = true });
        var capital = new ActionModel();
        capital.Triggers.Add(new TriggerModel { Kind = TriggerKind.Expansion, Pattern = "Btw" });
        group.Actions.Add(lower);
        group.Actions.Add(capital);
        var document = FixtureConfig.Build();
        document.ApplicationGroups.Add(group);

        var issue = Assert.Single(TriggerIssueDetector.Detect(document, group, capital),
            i => i.Kind is TriggerIssueKind.ExpansionSameScope or TriggerIssueKind.ExpansionFormSameScope);
        Assert.Equal(TriggerIssueKind.ExpansionFormSameScope, issue.Kind);
        Assert.Equal("Btw", issue.SharedForm);
        // "BTw" is not a form that "btw" spells under FollowCase, so ExpansionsTie returns null.
        Assert.Null(TriggerIssueDetector.ExpansionsTie(group, lower, lower.Triggers[0], capital,
            new TriggerModel { Kind = TriggerKind.Expansion, Pattern = "BTw" }));
    }
}
