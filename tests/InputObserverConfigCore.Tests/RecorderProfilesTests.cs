/*
 * Drives RecorderPageViewModel and ProfilesPageViewModel from a container built by
 * AddConfigCoreServices over its default configuration store. Recorder tests load the page with no
 * start delay, then start and stop a recording, rename it, and pass it to SnippetsPageViewModel
 * through a delegate; another checks the confirmation before the oldest macro is deleted at the
 * retention cap. Profile tests create, rename, activate and delete a card, and check the name
 * rules and the profile cap.
 */
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Profiles;
using Input.Observer.Config.Core.Recorder;
using Input.Observer.Config.Core.Snippets;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class RecorderProfilesTests
{
    private static ServiceProvider Services() => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();

    /// <summary>
    /// Settings is only read after LoadCommand, which the tests rely on to fill it.
    /// </summary>
    private static async Task<RecorderPageViewModel> LoadedRecorder(ServiceProvider services)
    {
        var page = services.GetRequiredService<RecorderPageViewModel>();
        await page.LoadCommand.ExecuteAsync(null);
        // No start delay in tests.
        page.Settings!.General.MacroRecordingStartConfirmationDelayMs = 0;
        return page;
    }

    [Fact]
    public async Task ARecordingStoppedNamedAndTurnedIntoASnippet()
    {
        using var services = Services();
        var page = await LoadedRecorder(services);
        // The shell hands the recording to the Snippets page.
        var snippets = services.GetRequiredService<SnippetsPageViewModel>();
        // CreateSnippetCommand hands the name, body and engine to this delegate. Here it forwards
        // them to the snippets page, so the snippet lands in the shared store.
        page.CreateSnippetFromRecording = (name, body, engine) => snippets.CreateFromRecording(name, body, engine);

        await page.StartCommand.ExecuteAsync(null);
        Assert.True(page.IsRecording);
        await page.StopCommand.ExecuteAsync(null);

        Assert.False(page.IsRecording);
        // A stopped recording gets a generated name starting with macro_ until it is renamed.
        Assert.StartsWith("macro_", page.SelectedRecording!.Name);
        page.NameText = "open notes";
        page.CommitNameCommand.Execute(null);
        Assert.Equal("open notes", page.SelectedRecording!.Name);
        // The rename also reaches the list item's RecordingSummary tag, not only the selected
        // recording.
        Assert.Contains(page.Items, i => i.Tag is RecordingSummary { Name: "open notes" });
        page.CreateSnippetCommand.Execute(null);
        var snippet = services.GetRequiredService<IConfigStore>().Document.Snippets.Single(s => s.Name == "open notes");
        Assert.Equal("steps", snippet.Script.Engine);
        Assert.Contains("KeyboardPressKeyCombo", snippet.Script.StepsBody);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task StartingAtTheCapDeletesTheOldestMacroOnlyAfterConfirming(bool confirm)
    {
        using var services = Services();
        var page = await LoadedRecorder(services);
        await page.StartCommand.ExecuteAsync(null);
        await page.StopCommand.ExecuteAsync(null);
        var first = page.SelectedRecording!.Id;
        // With one recording kept and a retention count of 1, the next start is at the cap.
        page.Settings!.General.MacroRecordingsRetentionCount = 1;
        var asked = 0;
        page.ConfirmDeleteOldestAtCap = () => { asked++; return confirm; };

        await page.StartCommand.ExecuteAsync(null);

        // The prompt is asked exactly once. Yes deletes the first recording and starts recording;
        // no keeps it and does not start.
        Assert.Equal(1, asked);
        Assert.Equal(confirm, page.IsRecording);
        Assert.Equal(!confirm, page.Items.Any(i => i.Tag is RecordingSummary s && s.Id == first));
    }

    [Fact]
    public void RecordingNamesCountTowardTheCapOnlyWithTheMacroPrefixAndAreCleaned()
    {
        // Only the lowercase macro_ prefix counts, so "Macro_1" shows the check is case-sensitive.
        Assert.True(RecordingNames.CountsTowardCap("macro_20260101_120000"));
        Assert.False(RecordingNames.CountsTowardCap("Macro_1"));
        // Spaces, the slash and the dot are stripped from " a/b. ", leaving "ab". "..." is
        // stripped to nothing and falls back to "recording".
        Assert.Equal("ab", RecordingNames.Sanitize(" a/b. "));
        Assert.Equal("recording", RecordingNames.Sanitize("..."));
    }

    [Fact]
    public async Task AProfileCreatedRenamedMadeActiveAndDeletedWithItsImpactShown()
    {
        using var services = Services();
        var store = services.GetRequiredService<IConfigStore>();
        var page = services.GetRequiredService<ProfilesPageViewModel>();

        page.NewProfileCommand.Execute(null);
        var card = page.SelectedCard!;
        // A new profile card opens straight in rename mode.
        Assert.True(card.IsRenaming);
        card.EditName = "Home";
        page.CommitRenameCommand.Execute(card);
        Assert.Equal("Home", card.Name);

        await page.MakeActiveCommand.ExecuteAsync(card);
        Assert.True(card.IsActive);
        Assert.Equal("Home", page.ActiveProfileName);

        // A group listing the profile id is restricted to that profile, which the delete impact
        // must report.
        var group = new ApplicationGroupModel { Name = "Games" };
        group.ProfileIds.Add(card.Id);
        store.Document.ApplicationGroups.Add(group);
        var impact = page.ComputeDeleteImpact(card);
        Assert.Equal(new[] { "Games" }, impact.Groups);
        Assert.True(impact.IsActive);
        // Deleting the active profile that restricts Games is expected to leave something
        // unrestricted.
        Assert.True(impact.LeavesAnythingUnrestricted);

        page.DeleteProfileCommand.Execute(card);
        Assert.DoesNotContain(page.Cards, c => c.Name == "Home");
        // Deleting the profile also removes its id from every group that listed it in this store.
        Assert.Empty(group.ProfileIds);
    }

    [Theory]
    [InlineData("  ", ProfileNameProblem.Empty)]
    [InlineData("work", ProfileNameProblem.Duplicate)]
    [InlineData("Travel", ProfileNameProblem.None)]
    public void ARenameIsCommittedOnlyForANonEmptyUniqueName(string typed, ProfileNameProblem problem)
    {
        using var services = Services();
        var page = services.GetRequiredService<ProfilesPageViewModel>();
        // The fixture holds Work and Gaming.
        var card = page.Cards.Single(c => c.Name == "Gaming");

        page.BeginRenameCommand.Execute(card);
        card.EditName = typed;
        // NameProblem follows EditName as it is typed. Whitespace-only input is Empty, and "work"
        // is a Duplicate of Work, so the check ignores case.
        Assert.Equal(problem, card.NameProblem);
        page.CommitRenameCommand.Execute(card);

        // Only a None result renames; otherwise the card keeps Gaming. Either way rename mode
        // ends.
        Assert.Equal(problem == ProfileNameProblem.None ? typed : "Gaming", card.Name);
        Assert.False(card.IsRenaming);
    }

    [Fact]
    public void NoProfileIsAddedPastTheCap()
    {
        using var services = Services();
        var page = services.GetRequiredService<ProfilesPageViewModel>();
        while (page.CanAddProfile) page.NewProfileCommand.Execute(null);

        // After the loop stops at the cap, one more NewProfileCommand adds nothing and the add
        // tile leaves the gallery.
        page.NewProfileCommand.Execute(null);

        Assert.Equal(ProfilesPageViewModel.MaxProfiles, page.ProfileCount);
        Assert.DoesNotContain(NewProfileTile.Instance, page.GalleryItems);
    }
}
