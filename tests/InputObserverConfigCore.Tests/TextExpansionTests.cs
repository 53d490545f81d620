/*
 * Tests turning text expansions into step bodies and reading them back. ExpansionCompiler.Compile
 * writes an ExpansionSpec as a steps body, and Recognize reads such a body back into an equal
 * spec, or null when the body is not in the form Compile writes. The first test runs the same path
 * through the page: a new item with a pattern and payload ends up as an action in the selected
 * group with a compiled steps body and a trigger.
 */
using Input.Observer.Config.Core.TextExpansion;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class TextExpansionTests
{
    [Fact]
    public void ANewExpansionCompilesItsPayloadIntoATypingStep()
    {
        var services = new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();
        var page = services.GetRequiredService<TextExpansionPageViewModel>();
        // The default document gives the page a selected group to add to.
        Assert.NotNull(page.SelectedGroup);

        page.NewItemCommand.Execute(null);
        page.Pattern = ";hi";
        page.Payload = "Hello there";

        var action = page.SelectedAction!;
        Assert.Contains(action, page.SelectedGroup!.Actions);
        Assert.Equal("steps", action.Script.Engine);
        Assert.Contains("KeyboardTypeText", action.Script.StepsBody);
        // The spec built from only a type and payload equals the recognised one, so the page
        // compiles with the spec's default restore and delay values.
        Assert.Equal(new ExpansionSpec(ExpansionType.Text, "Hello there"), ExpansionCompiler.Recognize(action.Script.StepsBody));
        Assert.Equal(";hi", action.Triggers[0].Pattern);
    }

    [Theory]
    [InlineData(ExpansionType.Text, "plain", true, 150)]
    [InlineData(ExpansionType.TextClipboard, "line1\nline2", true, 300)]
    [InlineData(ExpansionType.TextClipboard, "kept", false, 150)]
    [InlineData(ExpansionType.Rtf, @"{\rtf1 hi}", true, 0)]
    [InlineData(ExpansionType.Html, "<b>hi</b>", false, 150)]
    public void CompiledExpansionsAreRecognisedBack(ExpansionType type, string payload, bool restore, int delay)
    {
        var spec = new ExpansionSpec(type, payload, restore, delay);

        // ExpansionSpec compares by value, so this round trip checks every field, including the
        // restore flag and the delay.
        Assert.Equal(spec, ExpansionCompiler.Recognize(ExpansionCompiler.Compile(spec)));
    }

    [Fact]
    public void TypedTextNeverTouchesTheClipboard()
    {
        // Restore and delay are set, yet plain typed text must produce neither a clipboard save
        // nor a wait.
        var body = ExpansionCompiler.Compile(new ExpansionSpec(ExpansionType.Text, "x", true, 500));

        Assert.DoesNotContain("ClipboardSave", body);
        Assert.DoesNotContain("UtilityWait", body);
    }

    [Theory]
    [InlineData(false, "{LEFT 2}")]
    [InlineData(true, "{RIGHT 2}")]
    public void TheCursorMarkerBecomesCaretKeysAndComesBack(bool rightToLeft, string keys)
    {
        // "$|$" marks where the caret should end up; two characters follow it, so the compiler
        // adds two LEFT moves, or two RIGHT moves for right-to-left text.
        var spec = new ExpansionSpec(ExpansionType.Text, "ab$|$cd", CursorRightToLeft: rightToLeft);

        var body = ExpansionCompiler.Compile(spec);

        Assert.Contains(keys, body);
        Assert.DoesNotContain("$|$", body);
        Assert.Equal(spec, ExpansionCompiler.Recognize(body));
    }

    [Fact]
    public void LongCaretMovesSplitIntoTokensOfAThousand()
        => Assert.Equal("{LEFT 1000}{LEFT 1000}{LEFT 500}", ExpansionCompiler.CaretKeys(2500, false));

    [Fact]
    public void ABodyCompileNeverWritesIsNotRecognised()
    {
        var compiled = ExpansionCompiler.Compile(new ExpansionSpec(ExpansionType.Text, "ab$|$" + new string('c', 1000)));
        // Two 500 moves give the same caret travel as one 1000, but Recognize accepts only the
        // exact token form that Compile writes.
        var split = compiled.Replace("{LEFT 1000}", "{LEFT 500}{LEFT 500}");

        Assert.NotNull(ExpansionCompiler.Recognize(compiled));
        Assert.Null(ExpansionCompiler.Recognize(split));
    }

    [Theory]
    [InlineData(ExpansionType.Steps)]
    [InlineData(ExpansionType.Script)]
    [InlineData(ExpansionType.AutoHotkey)]
    public void OnlyReplacementTypesCompile(ExpansionType type)
    {
        // Steps, Script and AutoHotkey are not compiled types, and Compile rejects them with
        // ArgumentException.
        Assert.False(ExpansionTypes.IsCompiled(type));
        Assert.Throws<ArgumentException>(() => ExpansionCompiler.Compile(new ExpansionSpec(type, "x")));
    }
}
