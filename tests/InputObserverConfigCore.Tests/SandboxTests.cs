/*
 * Tests SandboxPageViewModel, which runs a steps body against a simulated desktop and replays the
 * events one step at a time, together with the static SandboxGeometry rules for picking a screen
 * and for the rect a window reports. Page sets a 1920x1080 default screen before Load, so the
 * starter layout uses those sizes. Steps writes each call as a [[steps]] table numbered from 1.
 */
using Input.Observer.Config.Core.Sandbox;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class SandboxTests
{
    private static SandboxPageViewModel Page()
    {
        var page = new ServiceCollection().AddConfigCoreServices().BuildServiceProvider()
            .GetRequiredService<SandboxPageViewModel>();
        page.DefaultScreenWidth = 1920;
        page.DefaultScreenHeight = 1080;
        page.Load();
        return page;
    }

    /// <summary>
    /// For example, Steps("fn = \"X\"") yields "[[steps]]\nid = 1\nop = \"call\"\nfn = \"X\"\n".
    /// Tables are joined with line breaks.
    /// </summary>
    private static string Steps(params string[] calls) => string.Join("\n", calls.Select((call, i) =>
        $"[[steps]]\nid = {i + 1}\nop = \"call\"\n{call}\n"));

    [Fact]
    public async Task RunningATwoStepBodyReplaysTheEventsThoseStepsCause()
    {
        var page = Page();
        // The starter layout: window 1 is the front window and the trigger.
        page.Editor.Steps.StepsBody = Steps(
            "fn = \"WindowMaximize\"\nargs = [1]",
            "fn = \"KeyboardTypeText\"\nargs = [\"hello\"]");

        // Running does not apply the events yet: replay starts at position 0 of 2, and each
        // StepCommand applies one.
        await page.RunCommand.ExecuteAsync(null);

        Assert.True(page.IsReplaying);
        Assert.Equal(2, page.ReplayLength);
        page.StepCommand.Execute(null);
        var window = page.DesktopWindows.Single(w => w.Id == 1);
        // Maximized onto the primary screen's work area, above the 48 px taskbar.
        Assert.Equal(1, page.ReplayPosition);
        Assert.True(window.IsMaximized);
        // The height is 1080 minus TaskbarHeight, so the window stops at the taskbar's top edge.
        Assert.Equal((0, 0, 1920, 1080 - SandboxPageViewModel.TaskbarHeight), (window.X, window.Y, window.Width, window.Height));
        Assert.Equal(string.Empty, window.Text);
        page.StepCommand.Execute(null);
        Assert.Equal(2, page.ReplayPosition);
        Assert.Equal("hello", window.Text);
        // Restart goes back to the layout as it was before the run.
        page.RestartCommand.Execute(null);
        Assert.False(window.IsMaximized);
        Assert.Equal(string.Empty, window.Text);
    }

    [Fact]
    public async Task AStepOnAWindowTheLayoutLacksFailsAtThatStep()
    {
        var page = Page();
        page.Editor.Steps.StepsBody = Steps(
            "fn = \"KeyboardTypeText\"\nargs = [\"a\"]",
            "fn = \"WindowMinimize\"\nargs = [99]");

        await page.RunCommand.ExecuteAsync(null);
        // A large tick lets the run reach the step naming window 99. Only the typing step is in
        // the replay, and RunningStepIndex points at the failing step after it.
        page.Tick(60_000);

        Assert.Equal(1, page.ReplayLength);
        Assert.True(page.StatusIsError);
        Assert.Equal(1, page.RunningStepIndex);
    }

    [Fact]
    public async Task AMessageBoxTakesTheGivenAnswerAndAClipboardReadTheStartingText()
    {
        var page = Page();
        page.ClipboardText = "copied";
        // The answer is queued before running, and the message box step consumes it instead of
        // waiting.
        page.AddMessageBoxAnswerCommand.Execute(null);
        page.MessageBoxAnswers[0].Answer = SandboxMessageBoxAnswer.No;
        // "$clip" names the local set by step 2 from ClipboardGetText, so the print outputs the
        // page's starting clipboard text.
        page.Editor.Steps.StepsBody = Steps("fn = \"UIShowMessageBox\"\nargs = [\"Save?\", \"Notes\", \"YesNo\", \"Question\"]")
            + "\n[[steps]]\nid = 2\nop = \"set\"\nlocal = \"clip\"\ncall = { fn = \"ClipboardGetText\", args = [] }\n"
            + "\n[[steps]]\nid = 3\nop = \"call\"\nfn = \"UtilityPrint\"\nargs = [\"$clip\"]\n";

        await page.RunCommand.ExecuteAsync(null);
        page.StepCommand.Execute(null);

        Assert.Equal(("Notes", "Save?", SandboxMessageBoxAnswer.No),
            (page.ShownMessageBox.Title, page.ShownMessageBox.Message, page.ShownMessageBox.Answer));
        Assert.Equal(SandboxMessageBoxAnswer.No, page.ShownMessageBoxButtons.Single(b => b.IsChosen).Answer);
        page.StepCommand.Execute(null);
        Assert.Equal(["copied"], page.OutputLines);
    }

    [Fact]
    public async Task ABodyOverTheLimitIsRefusedBeforeItRuns()
    {
        var page = Page();
        // One character over MaxBodyChars is enough for the run to be refused with an error before
        // any replay starts.
        page.Editor.Steps.StepsBody = new string('#', SandboxLimits.MaxBodyChars + 1);

        await page.RunCommand.ExecuteAsync(null);

        Assert.False(page.IsReplaying);
        Assert.True(page.StatusIsError);
    }

    [Theory]
    // Centre on the second screen.
    [InlineData(2000, 100, 400, 300, 1)]
    // Centre off every screen: the larger overlap wins.
    [InlineData(1700, 1000, 400, 400, 0)]
    // No overlap at all: the first screen.
    [InlineData(5000, 5000, 10, 10, 0)]
    // The right edge is outside a rect: centre x 1920 belongs to the second screen.
    [InlineData(1820, 0, 200, 100, 1)]
    public void AWindowBelongsToTheScreenHoldingItsCentre(int x, int y, int width, int height, int expected)
    {
        // Screen A sits at the origin with a 1032-high work area; screen B starts at x 1920 with a
        // 976-high work area.
        SandboxMonitorSpec[] monitors =
        [
            new(new(0, 0, 1920, 1080), new(0, 0, 1920, 1032), "A", 96),
            new(new(1920, 0, 1280, 1024), new(1920, 0, 1280, 976), "B", 96),
        ];

        // Second row: the rect spans x 1700–2100 and y 1000–1400, so its centre (1900, 1200) lies
        // below both screens. The overlap with A is 220×80 = 17600 and with B 180×24 = 4320, so A
        // (index 0) wins. Fourth row: the centre x is 1820 + 100 = 1920, and A's right edge is
        // exclusive, so B.
        Assert.Equal(expected, SandboxGeometry.MonitorIndexFor(new SandboxRect(x, y, width, height), monitors));
    }

    [Fact]
    public void AMaximizedWindowReportsItsScreensWorkAreaAndAMinimizedOneTheParkedRect()
    {
        SandboxMonitorSpec[] monitors =
        [
            new(new(0, 0, 1920, 1080), new(0, 0, 1920, 1032), "A", 96),
            new(new(1920, 0, 1280, 1024), new(1920, 0, 1280, 976), "B", 96),
        ];
        var rect = new SandboxRect(2000, 100, 400, 300);

        // The rect's centre x, 2200, is on B, so maximized reports B's work area. Minimized always
        // reports the fixed MinimizedRect.
        Assert.Equal(monitors[1].WorkArea, SandboxGeometry.ReportedRect(rect, SandboxWindowState.Maximized, monitors));
        Assert.Equal(SandboxGeometry.MinimizedRect, SandboxGeometry.ReportedRect(rect, SandboxWindowState.Minimized, monitors));
        // With no monitors, even a maximized window reports its own rect unchanged.
        Assert.Equal(rect, SandboxGeometry.ReportedRect(rect, SandboxWindowState.Maximized, []));
    }
}
