/*
 * Drives the snippets page and the SnippetNames helper over the default document. Build resolves
 * the store, lets an optional arrange callback edit its document, and only then resolves the page,
 * so the page is created over the edited data. Select picks the list item whose Tag is the snippet
 * with the given name. The tests run page commands, then check page flags and the store's
 * document, in one case after a save and reload.
 */
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Snippets;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class SnippetsTests
{
    private static (SnippetsPageViewModel Page, IConfigStore Store) Build(Action<ConfigDocument>? arrange = null)
    {
        var services = new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();
        var store = services.GetRequiredService<IConfigStore>();
        // The callback edits the store's live document before the page exists.
        arrange?.Invoke(store.Document);
        return (services.GetRequiredService<SnippetsPageViewModel>(), store);
    }

    private static void Select(SnippetsPageViewModel page, string name)
        => page.SelectedItem = page.Items.Single(i => i.Tag is SnippetModel s && s.Name == name);

    [Fact]
    public async Task ANewSnippetIsRenamedAndSaved()
    {
        var (page, store) = Build();
        page.NewSnippetName = "new-snippet";

        page.NewSnippetCommand.Execute(null);
        // The padding is trimmed on commit, leaving "my-helper".
        page.NameText = "  my-helper ";
        page.CommitNameCommand.Execute(null);
        // Saving and reloading makes the assertions read the persisted document rather than the
        // copy held in memory.
        await store.SaveAsync();
        await store.ReloadAsync();

        Assert.Equal("my-helper", page.NameText);
        var saved = Assert.Single(store.Document.Snippets, s => s.Name == "my-helper");
        Assert.Equal("steps", saved.Script.Engine);
        // The old name is gone, so committing renamed the snippet instead of adding a second one.
        Assert.DoesNotContain(store.Document.Snippets, s => s.Name == "new-snippet");
    }

    [Fact]
    public void DeletingASnippetAnActionCallsIsRefused()
    {
        // The first action of the first application group is given a script that calls
        // wait-for-window, which makes that snippet have a caller.
        var (page, store) = Build(document =>
            document.ApplicationGroups[0].Actions[0].Script.ScriptBody = "SnippetExecuteScript(\"wait-for-window\");\n");

        Select(page, "wait-for-window");
        page.DeleteSnippetCommand.Execute(null);

        // The delete is blocked rather than carried out: the command is disabled, the callers list
        // an Action, and the snippet is still stored.
        Assert.True(page.IsDeleteBlocked);
        Assert.False(page.DeleteSnippetCommand.CanExecute(null));
        Assert.Contains(page.Callers, c => c.Kind == SnippetCallerKind.Action);
        Assert.Contains(store.Document.Snippets, s => s.Name == "wait-for-window");
    }

    [Fact]
    public void RenamingRewritesTheCallersAndATakenNameIsRefused()
    {
        var (page, store) = Build();
        Select(page, "tile-two-up");

        // An existing snippet with the same name in another case makes this name taken, so it is
        // flagged and the commit puts back the old name.
        page.NameText = "CYCLE-TOPMOST";
        Assert.True(page.HasNameError);
        page.CommitNameCommand.Execute(null);
        Assert.Equal("tile-two-up", page.NameText);

        page.NameText = "tile-pair";
        page.CommitNameCommand.Execute(null);
        var caller = store.Document.Snippets.Single(s => s.Name == "tile-and-notify");
        // The rename rewrites the quoted name inside the tile-and-notify snippet's calls.
        Assert.Contains("SnippetExecuteScript(\"tile-pair\")", caller.Script.ScriptBody);
    }

    [Theory]
    [InlineData("", SnippetNameProblem.Empty)]
    [InlineData("   ", SnippetNameProblem.Empty)]
    [InlineData("say \"hi\"", SnippetNameProblem.InvalidCharacter)]
    [InlineData("a\\b", SnippetNameProblem.InvalidCharacter)]
    [InlineData("a\nb", SnippetNameProblem.InvalidCharacter)]
    [InlineData("Alpha", SnippetNameProblem.Taken)]
    [InlineData("beta", SnippetNameProblem.None)]
    public void NamesAreChecked(string name, SnippetNameProblem problem)
    {
        // With "alpha" in the library, "Alpha" is Taken, so names compare without case; blank text
        // counts as Empty, and a quote, backslash or newline counts as InvalidCharacter.
        SnippetModel[] library = [new() { Name = "alpha" }];

        Assert.Equal(problem, SnippetNames.Check(name, library).Problem);
    }

    [Fact]
    public void ASnippetMayKeepItsOwnNameAndNewNamesGetAFreeSuffix()
    {
        var own = new SnippetModel { Name = "alpha" };

        // Passing the snippet itself as the one being edited lets it keep its name in any case.
        Assert.True(SnippetNames.Check("ALPHA", [own], own).IsValid);
        // "x" is taken as "X" and "x-1" is taken, so the first free suffix is "-2".
        Assert.Equal("x-2", SnippetNames.MakeUnique("x", ["X", "x-1"]));
    }

    [Fact]
    public async Task AParseReportsTheVerdictUntilTheBodyChanges()
    {
        var (page, _) = Build();
        Select(page, "wait-for-window");
        var editor = page.Editor!;

        Assert.True(editor.ParseCommand.CanExecute(null));
        await editor.ParseCommand.ExecuteAsync(null);
        Assert.True(editor.HasParseResult);
        Assert.True(editor.ParseSucceeded);
        // The wait-for-window body parses as two lines.
        Assert.Equal(2, editor.ParseLineCount);

        editor.Body = "UtilityWait(;\n";
        // Editing the body clears the earlier verdict until the next parse.
        Assert.False(editor.HasParseResult);
        await editor.ParseCommand.ExecuteAsync(null);
        Assert.False(editor.ParseSucceeded);
        Assert.False(string.IsNullOrEmpty(editor.ParseErrorMessage));
    }

    [Fact]
    public void AStepsSnippetOffersNoParse()
    {
        var (page, _) = Build();
        Select(page, "toast-and-log");

        // A snippet in steps form has no script to parse, so the command is disabled.
        Assert.False(page.Editor!.ParseCommand.CanExecute(null));
    }

    [Fact]
    public void TheShownSnippetIsConvertedToScriptWithAConfirmationGivenAfterItsEditor()
    {
        var (page, _) = Build();
        Select(page, "toast-and-log");
        var asked = false;
        page.ConfirmConvertToScript = _ => asked = true;

        // Switching the editor's steps to script mode converts the selected snippet's body and
        // calls the confirmation delegate.
        page.Editor!.Steps.ExecutionMode = "script";

        Assert.True(asked);
        Assert.Contains("UIShowDisplayMessage", page.SelectedSnippet!.Script.ScriptBody);
    }
}
