/*
 * Tests the script editor rules. These cover the ScriptSyntaxChecker verdicts, messages and line
 * counts, and the state the Ahk lexical scanner reports at a cursor. They also cover completion
 * from the script catalog and from Ahk context variables, and the send statement InsertHotkeyText
 * writes for a hotkey. The first test reaches the checker through the snippet editor's
 * ParseCommand on the fixture's wait-for-window snippet.
 */
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Scripts.AutoHotkey;
using Input.Observer.Config.Core.Snippets;
using Input.Observer.Config.Core.Triggers;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class ScriptEditorRulesTests
{
    private static ServiceProvider Services() => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();

    [Fact]
    public async Task CheckingASnippetBodyReportsTheFirstProblemOrTheLineCount()
    {
        var page = Services().GetRequiredService<SnippetsPageViewModel>();
        page.SelectedItem = page.Items.Single(i => i.Tag is Model.SnippetModel s && s.Name == "wait-for-window");
        var editor = page.Editor!;

        editor.Body = "UtilityWait(250;\n";
        await editor.ParseCommand.ExecuteAsync(null);
        Assert.True(editor.HasParseResult);
        Assert.False(editor.ParseSucceeded);
        // An unclosed "(" is reported on the line where it was opened.
        Assert.Equal("missing closing \")\" (line 1)", editor.ParseErrorMessage);

        editor.Body = "UtilityWait(250);\nUtilityPrint(\"done\");\n";
        await editor.ParseCommand.ExecuteAsync(null);
        Assert.True(editor.ParseSucceeded);
        // Two statements plus a trailing line break count as 3 lines; the empty last line counts,
        // while an empty body counts 0.
        Assert.Equal(3, editor.ParseLineCount);
    }

    [Theory]
    [InlineData("a = 1;\n/* open", "unterminated /* comment (line 2)", 2)]
    [InlineData("a = \"x\";\nb = \"open\n", "unterminated string (line 2)", 2)]
    [InlineData("f(1));", "unexpected \")\" with nothing open to close (line 1)", 1)]
    [InlineData("if (a) {\n  f(1];\n}", "missing closing \")\" (line 2)", 2)]
    [InlineData("if (a) {\n  f(1);\n", "missing closing \"}\" (line 1)", 1)]
    public void TheSyntaxCheckNamesTheProblemAndItsLine(string body, string message, int line)
    {
        // A "]" against an open "(" is reported as a missing ")". A missing "}" names the line
        // where the brace opened, not the end of the text.
        var result = ScriptSyntaxChecker.Check(body);

        Assert.Equal(ScriptParseVerdict.Error, result.Verdict);
        Assert.Equal(message, result.ErrorMessage);
        Assert.Equal(line, result.ErrorLine);
    }

    [Theory]
    [InlineData("", 0)]
    [InlineData("s = \"(\\\"\"; // ]\n/* } */ f([1]);", 2)]
    public void BracketsInsideStringsAndCommentsDoNotCount(string body, int lineCount)
    {
        // An escaped quote stays inside its string, and brackets inside strings or comments are
        // ignored, so the second row is valid with 2 lines.
        var result = ScriptSyntaxChecker.Check(body);

        Assert.Equal(ScriptParseVerdict.Success, result.Verdict);
        Assert.Equal(lineCount, result.LineCount);
    }

    [Theory]
    [InlineData("x := \"ab", LexState.String)]
    [InlineData("x := \"a`\"b", LexState.String)]
    [InlineData("x := \"ab\" y", LexState.Normal)]
    [InlineData("x := \"ab\nMsg", LexState.Normal)]
    [InlineData("x := 1 ; note", LexState.LineComment)]
    [InlineData("x := a;b", LexState.Normal)]
    [InlineData("  /* note", LexState.BlockComment)]
    [InlineData("x := 1 /* note", LexState.Normal)]
    [InlineData("/* note\n*/ Msg", LexState.Normal)]
    public void TheAutoHotkeyScanTellsCodeFromStringsAndComments(string text, LexState expected)
    {
        Assert.Equal(expected, AhkLexicalScanner.StateAt(text, text.Length));
    }

    [Fact]
    public void ScriptCompletionListsComeFromTheCatalog()
    {
        var engine = new ScriptCompletionEngine(Services().GetRequiredService<IScriptCatalog>());

        // The cursor is at the end, and ReplaceStart 4 is where "MouseCl" begins after "x = ". The
        // prefix match ignores case.
        var typed = engine.Complete("x = MouseCl", 11, manual: false)!;
        Assert.Equal(4, typed.ReplaceStart);
        Assert.Contains(typed.Items, i => i.InsertText == "MouseClick");
        Assert.All(typed.Items, i => Assert.StartsWith("MouseCl", i.MatchText, StringComparison.OrdinalIgnoreCase));

        var members = engine.Complete("k = VirtualKey.Ent", 18, manual: false)!;
        Assert.Contains(members.Items, i => i.InsertText == "Enter");

        // RemoveDotAt is the dot's index, 5, in "Mouse.".
        var area = engine.Complete("Mouse.", 6, manual: false)!;
        Assert.Equal(5, area.RemoveDotAt);
        Assert.Contains(area.Items, i => i.InsertText == "Click");

        // A one-letter prefix offers nothing when typing but does when asked manually. Inside a
        // comment or a string nothing is offered, even manually.
        Assert.Null(engine.Complete("x = M", 5, manual: false));
        Assert.NotNull(engine.Complete("x = M", 5, manual: true));
        Assert.Null(engine.Complete("// MouseCl", 10, manual: true));
        Assert.Null(engine.Complete("s = \"MouseCl", 12, manual: true));
    }

    [Fact]
    public void AutoHotkeyCompletionOffersTheContextVariablesOutsideStringsAndComments()
    {
        var variables = AhkContextVariables.For([AhkContextGroup.Gesture]);
        var engine = new AhkCompletionEngine(variables.Select(v => (v, "doc of " + v.Name)));

        // ReplaceStart 5 follows "x := ", and only the two variables sharing the typed prefix are
        // listed, with their paired descriptions.
        var result = engine.Complete("x := IO_GestureSt", 17, manual: false)!;
        Assert.Equal(5, result.ReplaceStart);
        Assert.Equal(["IO_GestureStartX", "IO_GestureStartY"], result.Items.Select(i => i.InsertText));
        Assert.Equal("doc of IO_GestureStartX", result.Items[0].Description);

        Assert.NotNull(engine.Complete("Msg", 3, manual: false));
        Assert.Null(engine.Complete("x := \"IO_Ge", 11, manual: true));
        Assert.Null(engine.Complete("x := 1 ; IO_Ge", 14, manual: true));
        // Text after "obj." is member access, so the context variables are not offered.
        Assert.Null(engine.Complete("obj.IO_Ge", 9, manual: true));
    }

    [Theory]
    [InlineData(ModifierKey.Ctrl | ModifierKey.Shift, 0x74, "Send \"^+{F5}\"")]
    [InlineData(ModifierKey.Win, 0x45, "Send \"#e\"")]
    [InlineData(ModifierKey.Alt, 0xBA, "Send \"!{vkBA}\"")]
    [InlineData(ModifierKey.Ctrl | ModifierKey.MouseLeft, 0x45, null)]
    [InlineData(ModifierKey.Ctrl, 0, null)]
    public void AnInsertedHotkeyIsAnAutoHotkeySendStatement(ModifierKey modifiers, int vk, string? expected)
    {
        // The modifiers map to ^ for Ctrl, + for Shift, # for Win and ! for Alt. A named key is
        // braced, as {F5}; a letter key is a lowercase letter; any other key is written as {vkBA}.
        // A mouse modifier or a zero key gives null.
        Assert.Equal(expected, InsertHotkeyText.For(ScriptEditorLanguage.AutoHotkey, modifiers, vk));
    }
}
