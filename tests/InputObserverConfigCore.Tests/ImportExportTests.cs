/*
 * Tests the import/export round trip and the Sp settings conversion through the services that
 * AddConfigCoreServices registers. Export tests tick leaf nodes of ExportDialogViewModel and take
 * the text that ConfigImportService.Export produces. Import tests read that text back with
 * ConfigImportReader, plan it with ConfigImportService.Plan, and run ImportPreviewViewModel's
 * command against a configuration held by FakeConfigStore. Assertions then read the very document
 * passed in, so an import is expected to change it in place. The remaining tests give raw bytes or
 * JSON to SpSettingsReader, convert with SpConverter, and translate single scripts and steps.
 */
using System.Text;
using System.Text.Json;
using Input.Observer.Config.Core.ImportExport;
using Input.Observer.Config.Core.ImportExport.StrokesPlus;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Snippets;
using Input.Observer.Config.Core.Steps;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class ImportExportTests
{
    /// <summary>
    /// Builds a container from AddConfigCoreServices and then, only when given, registers a
    /// FakeConfigStore around the document and the validator. A later registration is what
    /// GetRequiredService resolves, so these replace the defaults. With no arguments the default
    /// store stays in place. The tests treat it as the fixture configuration holding the Chrome
    /// group, the Work profile and the tile snippets.
    /// </summary>
    private static ServiceProvider Services(ConfigDocument? document = null, IConfigImportValidator? validator = null)
    {
        var services = new ServiceCollection().AddConfigCoreServices();
        if (document is not null) services.AddSingleton<IConfigStore>(new FakeConfigStore(document));
        if (validator is not null) services.AddSingleton(validator);
        return services.BuildServiceProvider();
    }

    /// <summary>A new configuration: defaults and one global group.</summary>
    private static ConfigDocument Fresh()
    {
        // Reading an empty string gives a document of defaults. The global group is added so that
        // imported containers have exactly one target group to offer.
        var document = ConfigTomlCodec.Read(string.Empty);
        document.ApplicationGroups.Add(new ApplicationGroupModel { Id = "fresh-global", Name = "Global", IsGlobal = true });
        return document;
    }

    private static IEnumerable<ExportNode> Nodes(ExportDialogViewModel export) => export.Roots.SelectMany(r => r.SelfAndDescendants());

    private static string ExportChosen(Func<ExportNode, bool> choose)
    {
        var services = Services();
        var export = services.GetRequiredService<ExportDialogViewModel>();
        // Only leaves are ticked. Which parents follow, and what BuildRequest makes of the ticks,
        // is left to the view model.
        foreach (var node in Nodes(export).Where(n => n.IsLeaf && choose(n)).ToList()) node.IsChecked = true;
        return services.GetRequiredService<ConfigImportService>().Export(export.BuildRequest()).Text;
    }

    private static ImportPreviewViewModel Preview(ServiceProvider services, string text)
    {
        // The reader takes bytes, here the UTF-8 encoding of the text. Any problem other than None
        // fails the test before a plan is built.
        var read = ConfigImportReader.Read(Encoding.UTF8.GetBytes(text));
        Assert.Equal(ImportReadProblem.None, read.Problem);
        var service = services.GetRequiredService<ConfigImportService>();
        // The preview gets the service, the store it will write to, and a plan computed from the
        // file against that store.
        return new ImportPreviewViewModel(service, services.GetRequiredService<IConfigStore>(), service.Plan(read.File!));
    }

    [Fact]
    public async Task TwoExportedActionsImportIntoAFreshConfiguration()
    {
        // "is "Back" or "Forward"" is one pattern on n.Name, so both names are tested only on
        // Action nodes.
        var text = ExportChosen(n => n.Kind == ExportNodeKind.Action && n.Name is "Back" or "Forward");
        var fresh = Fresh();
        var preview = Preview(Services(fresh), text);

        // The actions come with the gestures they trigger on, in a container that needs a target.
        Assert.Equal(2, preview.Plan.Items.Count(i => i.Kind == ImportEntityKind.Action));
        Assert.Equal(2, preview.Plan.Items.Count(i => i.Kind == ImportEntityKind.Gesture));
        var container = Assert.Single(preview.Plan.Containers);
        Assert.Equal("Chrome", container.FileGroupName);
        // The command stays disabled while the only container has no target group.
        Assert.False(preview.ImportCommand.CanExecute(null));

        // TargetGroups holds just the global group added by Fresh, so its Id is the only choice.
        container.TargetGroupId = Assert.Single(preview.TargetGroups).Id;
        Assert.True(preview.ImportCommand.CanExecute(null));
        await preview.ImportCommand.ExecuteAsync(null);

        Assert.Equal(ImportOutcomeKind.Imported, preview.Outcome!.Kind);
        // Both actions land in the single target group in the order they were exported.
        Assert.Equal(["Back", "Forward"], fresh.ApplicationGroups.Single().Actions.Select(a => a.Name));
        Assert.Equal(2, fresh.Gestures.Count);
    }

    /// <summary>
    /// Records the TOML it is asked to check. It then either throws
    /// ConfigChannelUnavailableException or returns a failed result carrying a parse diagnostic,
    /// which covers the two refusal outcomes of the theory.
    /// </summary>
    private sealed class RefusingValidator(bool unavailable) : IConfigImportValidator
    {
        public string? Seen { get; private set; }

        public Task<ImportValidationResult> ValidateAsync(string configToml, CancellationToken cancellationToken = default)
        {
            Seen = configToml;
            if (unavailable) throw new ConfigChannelUnavailableException("engine not running");
            return Task.FromResult(new ImportValidationResult(false, ConfigIssueReport.Empty, "line 9: unknown key"));
        }
    }

    [Theory]
    [InlineData(false, ImportOutcomeKind.RefusedByEngine)]
    [InlineData(true, ImportOutcomeKind.ValidatorUnavailable)]
    public async Task AFileTheValidatorRefusesLeavesTheConfigurationAsItWas(bool unavailable, ImportOutcomeKind expected)
    {
        // An unrecognised section is appended after the exported text. The validator here refuses
        // whatever it receives.
        var text = ExportChosen(n => n.Kind == ExportNodeKind.Action && n.Name == "Back")
            + "\n[mystery_section]\nsetting = \"bad\"\n";
        var fresh = Fresh();
        var validator = new RefusingValidator(unavailable);
        var preview = Preview(Services(fresh, validator), text);
        // Setting the target directly is what lets the command run at all.
        preview.Plan.Containers.Single().TargetGroupId = "fresh-global";

        await preview.ImportCommand.ExecuteAsync(null);

        Assert.Equal(expected, preview.Outcome!.Kind);
        // The validator saw TOML holding the incoming action, yet the asserts below show the live
        // document left without it after either kind of refusal.
        Assert.Contains("Back", validator.Seen);
        Assert.Empty(fresh.ApplicationGroups.Single().Actions);
        Assert.Empty(fresh.Gestures);
        // Only a returned result carries Validation; a thrown ConfigChannelUnavailableException
        // leaves no diagnostic to compare.
        if (!unavailable) Assert.Equal("line 9: unknown key", preview.Outcome.Validation!.ParseDiagnostic);
    }

    [Fact]
    public void ExportingEverythingIsAWholeConfiguration()
    {
        var services = Services();
        var export = services.GetRequiredService<ExportDialogViewModel>();
        // Ticking everything makes the reader flag the output as a whole configuration rather than
        // a partial file.
        export.SelectAllCommand.Execute(null);
        var result = services.GetRequiredService<ConfigImportService>().Export(export.BuildRequest());

        // The reader is handed the text directly here, unlike Preview, which passes UTF-8 bytes.
        var read = ConfigImportReader.Read(result.Text);
        Assert.True(read.File!.IsWholeConfig);
        Assert.Equal(services.GetRequiredService<IConfigStore>().Document.ApplicationGroups.Count, read.File.Content.ApplicationGroups.Count);
        // The fixture holds scripts, so exporting all of it must report that scripts are included.
        Assert.True(result.ContainsScripts);
    }

    [Fact]
    public void AnAddedProfileOverTheCapBlocksTheImport()
    {
        var text = ExportChosen(n => n.Kind == ExportNodeKind.Profile && n.Name == "Work");
        var full = Fresh();
        // Sixty-four existing profiles plus the one imported Work profile gives 65, which the plan
        // reports as over the cap, so CanImport is false.
        for (var i = 0; i < 64; i++) full.GestureProfiles.Add(new GestureProfileModel { Id = $"p{i}", Name = $"P{i}" });

        var plan = Preview(Services(full), text).Plan;

        Assert.Equal(65, plan.ProfileCountAfterImport);
        Assert.True(plan.ExceedsProfileCap);
        Assert.False(plan.CanImport);
    }

    [Fact]
    public async Task AnOverwrittenSnippetThatKeepsItsLiveNameIsCalledByThatName()
    {
        var text = ExportChosen(n => n.Kind == ExportNodeKind.Snippet && n.Name is "tile-two-up" or "tile-and-notify");
        // The default fixture document is edited first and then wrapped in a FakeConfigStore by
        // Services(live).
        var live = Services().GetRequiredService<IConfigStore>().Document;
        // The live snippet was renamed, and its old name went to another snippet.
        SnippetCallSites.Rewrite(live, "tile-two-up", "tile-left-right");
        // Call sites were rewritten before the rename, so live callers already use
        // tile-left-right. A new, different snippet then takes the freed name tile-two-up.
        live.Snippets.Single(s => s.Name == "tile-two-up").Name = "tile-left-right";
        live.Snippets.Add(new SnippetModel { Name = "tile-two-up" });
        var preview = Preview(Services(live), text);
        // Both incoming snippets overwrite. The assert below shows that the imported
        // tile-and-notify ends up calling tile-left-right, the name its matched live snippet kept,
        // not the name the file used.
        foreach (var item in preview.Plan.Items.Where(i => i.Kind == ImportEntityKind.Snippet)) item.Decision = ImportDecision.Overwrite;

        await preview.ImportCommand.ExecuteAsync(null);

        Assert.Equal(ImportOutcomeKind.Imported, preview.Outcome!.Kind);
        Assert.Contains("SnippetExecuteScript(\"tile-left-right\")", live.Snippets.Single(s => s.Name == "tile-and-notify").Script.ScriptBody);
    }

    [Theory]
    [InlineData("\0\u0001\0\0\0\u00ff\u00ff\u00ff\u00ff\u0001\0\0\0\0\0\0\0", SpReadProblem.LegacyBinary)]
    [InlineData("{\"Name\": \"not settings\"}", SpReadProblem.NotStrokesPlus)]
    [InlineData("[1, 2]", SpReadProblem.NotStrokesPlus)]
    [InlineData("not json at all", SpReadProblem.NotStrokesPlus)]
    [InlineData("{\"Gestures\": \"wrong shape\"}", SpReadProblem.NotStrokesPlus)]
    public void AFileThatIsNotStrokesPlusSettingsSaysWhy(string content, SpReadProblem expected)
    {
        var bytes = content.Select(c => (byte)c).ToArray();
        var read = SpSettingsReader.Read(bytes);
        // No settings object comes back whenever a problem is reported.
        Assert.Null(read.Settings);
        Assert.Equal(expected, read.Problem);
    }

    /// <summary>
    /// Returns only the bracketed kind, so converted comments can be searched for
    /// "[UnknownGesture]" regardless of the detail text.
    /// </summary>
    private sealed class NoteText : ISpImportText
    {
        public string Note(SpNoteKind kind, string detail) => $"[{kind}]";
    }

    /// <summary>
    /// The fixture has a "$type"/"$values" gesture list with a one-point gesture and a global
    /// application. It also has one application whose action names a gesture missing from the list
    /// and which carries a text expansion, an ignored application, and a hotkey whose Key is 0.
    /// </summary>
    private const string SpFile = """
        {
          "$type": "StrokesPlus.net.Engine.Settings, StrokesPlus.net",
          "StrokeButton": 2097152,
          "MatchProbabilityThreshold": 30,
          "Gestures": { "$type": "System.Collections.Generic.List`1", "$values": [
            { "Name": "Down", "Active": true, "PointPatterns": [ { "Points": [ { "X": 0, "Y": 0 }, { "X": 0, "Y": 100 } ] } ] },
            { "Name": "Dot", "Active": true, "PointPatterns": [ { "Points": [ { "X": 5, "Y": 5 } ] } ] }
          ] },
          "GlobalApplication": {
            "Description": "Global Actions", "Active": true,
            "Actions": [ { "Description": "Minimize", "Active": true, "GestureName": "Down", "Type": 1,
                           "Script": "var w = action.Window;\nw.Minimize();" } ]
          },
          "Applications": [ {
            "Description": "Notepad", "Active": true,
            "FileName": { "Value": "notepad.exe", "IsRegex": false },
            "Actions": [ { "Description": "Mystery", "Active": true, "GestureName": "Zigzag", "Type": 1, "Script": "sp.Sleep(10);" } ],
            "TextExpansions": [ { "Description": "Sig", "Active": true, "Token": "xsig", "TextExpansionType": 0, "Text": "Best, Sam" } ]
          } ],
          "IgnoredApplications": [ { "Description": "Steam", "Active": true, "FileName": { "Value": "steam.exe" } } ],
          "Hotkeys": [ { "Description": "No key", "Active": true, "Key": 0, "Type": 0,
                         "Steps": [ { "Active": true, "Type": "StrokesPlus.net.Engine.ActionFunctions", "Method": "Sleep",
                                      "MethodParameters": [ { "Name": "milliseconds", "Value": 50 } ] } ] } ]
        }
        """;

    [Fact]
    public void AStrokesPlusFileConvertsIntoGroupsActionsAndAReport()
    {
        var services = Services();
        var read = SpSettingsReader.Read(Encoding.UTF8.GetBytes(SpFile));
        Assert.Equal(SpReadProblem.None, read.Problem);

        // The body translator takes the builtin catalog from the container, and NoteText supplies
        // the note strings.
        var result = SpConverter.Convert(read.Settings!, new SpBodyTranslator(services.GetRequiredService<IBuiltinCatalog>()), new NoteText());
        var content = result.File!.Content;

        // The global application comes first, then Applications, then IgnoredApplications, the
        // same order as in the file.
        Assert.Equal(["Global Actions", "Notepad", "Steam"], content.ApplicationGroups.Select(g => g.Name));
        var global = content.ApplicationGroups[0];
        Assert.True(global.IsGlobal);
        // The hotkey becomes an action in the global group and is disabled because it has no key.
        Assert.Equal(["Minimize", "No key"], global.Actions.Select(a => a.Name));
        // "var w = action.Window;" becomes an assignment from ContextGetWindow and "w.Minimize()"
        // a WindowMinimize call. TrimEnd drops the trailing line break.
        Assert.Equal("w = ContextGetWindow();\nWindowMinimize(w);", global.Actions[0].Script.ScriptBody.TrimEnd());
        Assert.False(global.Actions[1].Enabled);
        var notepad = content.ApplicationGroups[1];
        Assert.Equal("notepad.exe", Assert.Single(notepad.Qualifiers).Value);
        Assert.Equal(["Mystery", "Sig"], notepad.Actions.Select(a => a.Name));
        // Mystery triggers on Zigzag, which the gesture list lacks, so it is disabled and carries
        // the note; the Sig text expansion follows it as a second action.
        Assert.False(notepad.Actions[0].Enabled);
        Assert.Contains("[UnknownGesture]", notepad.Actions[0].Comments);
        Assert.True(content.ApplicationGroups[2].IsIgnored);
        // Dot has a single point, so it is dropped and reported as EmptyGesture, leaving only
        // Down.
        Assert.Equal("Down", Assert.Single(content.Gestures).Name);

        // Order() sorts the kinds by enum value, so the expected list must follow declaration
        // order, not the order of the report.
        Assert.Equal(
            [SpReportKind.UnknownGesture, SpReportKind.HotkeyWithoutKey, SpReportKind.EmptyGesture],
            result.Report.Select(r => r.Kind).Order());

        // The conversion always sets matching, so the preview keeps the live matching by default.
        var plan = services.GetRequiredService<ConfigImportService>().Plan(result.File);
        // PresetDecisions sets the GestureMatching item to Keep, so the live matching survives
        // unless the user changes it.
        SpConverter.PresetDecisions(plan);
        Assert.Equal(ImportDecision.Keep, plan.Items.Single(i => i.Key == "GestureMatching").Decision);
        Assert.Equal(50, content.General.Matching.MatchThreshold);
    }

    [Fact]
    public void AStepValueWithALineBreakStaysInsideItsComment()
    {
        var translator = new SpBodyTranslator(Services().GetRequiredService<IBuiltinCatalog>());
        // An unknown method whose text parameter holds a line break followed by something that
        // reads like a call.
        var step = new SpActionStep
        {
            Active = true, Method = "Mystery",
            MethodParameters = [new SpStepParameter { Name = "text", Value = JsonSerializer.SerializeToElement("a\nWindowClose(w);") }],
        };

        var body = translator.TranslateSteps([step]).Body;

        // Every line must start with the comment marker, so the text after the break is never left
        // as live code.
        Assert.All(body.Split('\n'), line => Assert.StartsWith(SpComments.Marker, line));
    }

    [Theory]
    [InlineData("sp.Sleep(100);", "UtilityWait(100);", true)]
    [InlineData("sp.Pause(1.5);", "UtilityWait(MathRound(1.5 * 1000));", true)]
    [InlineData("var p = new Point(1, 2);\nsp.MouseMove(p);", "p_X = 1;\np_Y = 2;\nMouseMoveTo(p_X, p_Y);", true)]
    [InlineData("sp.MessageBox(`Hi ${action.GestureName}`, 'T');", "UIShowMessageBox(\"Hi \" + ContextGetGestureName(), \"T\", \"OK\", \"None\");", true)]
    [InlineData("// note\nif (sp.IsKeyDown(17)) { sp.Sleep(1); }", "// note\nif (KeyboardIsKeyDown(17)) {\n    UtilityWait(1);\n}", true)]
    [InlineData("sp.Sleep(1);\nunknownCall();", "UtilityWait(1);\n// SP.net: unknownCall();", false)]
    [InlineData("if (", "// SP.net: if (", false)]
    public void ScriptsTranslateStatementByStatement(string script, string body, bool complete)
    {
        // Each statement is translated on its own. sp.Pause seconds become milliseconds via
        // MathRound(1.5 * 1000), and a Point local splits into p_X and p_Y. An unknown call or
        // unparsable text is kept as a "// SP.net: " line and marks the translation incomplete,
        // while the statements around it still translate.
        var translation = new SpScriptTranslator().Translate(script);
        Assert.Equal(body, translation.Body);
        Assert.Equal(complete, translation.Complete);
    }
}
