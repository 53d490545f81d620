/*
 * Exercises the application-group, ignore-group, exclusion-zone and global-event pages over the
 * fixture configuration, along with the static qualifier matcher and zone geometry. Page tests
 * resolve view models from the core container. As a result, the app-groups and ignore-groups pages
 * share one group list, and a group converted on one page leaves that page's items and appears in
 * the other's. Matcher and geometry tests call the static helpers directly against fake windows
 * and a fake two-monitor layout.
 */
using Input.Observer.Config.Core.AppGroups;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.IgnoreGroups;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Qualifiers;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class GroupsTests
{
    private static ServiceProvider Services() => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider();

    [Fact]
    public async Task ANewGroupWithAWindowRuleMovesUpAndConvertsToIgnoredAndBack()
    {
        using var services = Services();
        var page = services.GetRequiredService<AppGroupsPageViewModel>();
        var groups = page.Groups;
        // The selected group decides where the new group is inserted; the move-up steps below rely
        // on it starting right after that group.
        page.Select(groups.Single(g => g.Name == "Scratch"));
        page.NewGroupName = "Notes";

        page.NewGroupCommand.Execute(null);
        var group = page.SelectedGroup!;
        Assert.Equal("Notes", group.Name);
        // A fresh group has no rules yet, and that is reported as an issue until one is added.
        Assert.Contains(page.Issues, i => i.Kind == GroupIssueKind.NoQualifiers);

        var rule = new QualifierRule { Kind = QualifierKind.ExecutableName, Value = "notepad.exe" };
        // Adding straight to the Qualifiers collection is enough for the page to drop the issue.
        group.Qualifiers.Add(rule);
        Assert.DoesNotContain(page.Issues, i => i.Kind == GroupIssueKind.NoQualifiers);
        // The fake window scan finds exactly one window for this rule.
        var scan = await services.GetRequiredService<IWindowScanService>().CountMatchesAsync(rule, CancellationToken.None);
        Assert.Equal(1, scan.Count);

        // The first step passes Scratch; the second jumps the ignored group to land above Notepad.
        page.MoveUpCommand.Execute(null);
        page.MoveUpCommand.Execute(null);
        // Only non-ignored groups are listed; their first five show the new group right above the
        // group it jumped over.
        Assert.Equal(new[] { "Global Application", "Chrome", "VS Code", "Notes", "Notepad" },
            groups.Where(g => !g.IsIgnored).Select(g => g.Name).Take(5));
        // Moving keeps the same group selected.
        Assert.Same(group, page.SelectedGroup);

        page.ConvertToIgnoredCommand.Execute(null);
        Assert.True(group.IsIgnored);
        // Items hold only ordinary groups, so the converted group drops out of this page's list.
        Assert.DoesNotContain(page.Items, i => i.Tag == group);

        var ignored = services.GetRequiredService<IgnoreGroupsPageViewModel>();
        ignored.Select(group);
        ignored.ConvertToOrdinaryCommand.Execute(null);
        Assert.False(group.IsIgnored);
        // Converting back keeps the very same rule instance as the group's only qualifier.
        Assert.Same(rule, Assert.Single(group.Qualifiers));
        Assert.Contains(page.Items, i => i.Tag == group);
        Assert.DoesNotContain(ignored.Items, i => i.Tag == group);
    }

    [Fact]
    public void TheGlobalGroupCannotBeMovedDeletedOrIgnored()
    {
        using var services = Services();
        var page = services.GetRequiredService<AppGroupsPageViewModel>();
        page.Select(page.Groups.Single(g => g.IsGlobal));

        Assert.False(page.DeleteGroupCommand.CanExecute(null));
        Assert.False(page.ConvertToIgnoredCommand.CanExecute(null));
        Assert.False(page.MoveDownCommand.CanExecute(null));
        // The global group has no zone editor, and its before-editor works in global scope.
        Assert.Null(page.Zones);
        Assert.True(page.BeforeEditor!.IsGlobalScope);
    }

    [Fact]
    public void ACopiedGroupIsShadowedByItsOriginal()
    {
        using var services = Services();
        var page = services.GetRequiredService<AppGroupsPageViewModel>();
        var chrome = page.Groups.Single(g => g.Name == "Chrome");
        page.Select(chrome);

        // The copy, now selected, is reported as shadowed by the original, while the original
        // reports no shadowing.
        page.DuplicateGroupCommand.Execute(null);

        var shadowed = Assert.Single(page.Issues, i => i.Kind == GroupIssueKind.Shadowed);
        Assert.Same(chrome, shadowed.OtherGroup);
        Assert.DoesNotContain(GroupIssueDetector.Detect(page.Document, chrome), i => i.Kind == GroupIssueKind.Shadowed);
    }

    [Fact]
    public void CustomRegionsCanBePickedAfterAPreset()
    {
        using var services = Services();
        var page = services.GetRequiredService<AppGroupsPageViewModel>();
        page.Select(page.Groups.Single(g => g.Name == "Chrome"));
        page.RegionMode = RegionLayoutMode.Quadrants;

        // Switching from a preset layout to Custom must stick rather than fall back to the preset.
        page.RegionMode = RegionLayoutMode.Custom;

        Assert.Equal(RegionLayoutMode.Custom, page.RegionMode);
        Assert.True(page.IsCustomRegions);
    }

    /// <summary>
    /// Exact matching ignores case unless CaseSensitive is set. StartsWith fails because the title
    /// begins with "Untitled". A wildcard must cover the whole path, so a bare file name fails. A
    /// broken regex and an empty Contains value both match nothing instead of throwing.
    /// </summary>
    [Theory]
    [InlineData(QualifierKind.ExecutableName, QualifierMatchType.Exact, "NOTEPAD.EXE", false, true)]
    [InlineData(QualifierKind.ExecutableName, QualifierMatchType.Exact, "NOTEPAD.EXE", true, false)]
    [InlineData(QualifierKind.WindowTitle, QualifierMatchType.Contains, "notepad", false, true)]
    [InlineData(QualifierKind.WindowTitle, QualifierMatchType.StartsWith, "Notepad", false, false)]
    [InlineData(QualifierKind.WindowTitle, QualifierMatchType.EndsWith, "- Notepad", false, true)]
    [InlineData(QualifierKind.ExecutablePath, QualifierMatchType.Wildcard, @"c:\windows\*\note?ad.exe", false, true)]
    [InlineData(QualifierKind.ExecutablePath, QualifierMatchType.Wildcard, "notepad.exe", false, false)]
    [InlineData(QualifierKind.WindowClassName, QualifierMatchType.Regex, "^Note(pad)?$", false, true)]
    [InlineData(QualifierKind.WindowClassName, QualifierMatchType.Regex, "(", false, false)]
    [InlineData(QualifierKind.WindowTitle, QualifierMatchType.Contains, "", false, false)]
    public void RulesCompareTheirKindsWindowValue(QualifierKind kind, QualifierMatchType type, string value, bool caseSensitive, bool matches)
    {
        // The title, class, executable name and full path that every rule below is matched
        // against.
        var window = new IdentifiedWindow("Untitled - Notepad", "Notepad", "notepad.exe", @"C:\Windows\System32\notepad.exe");
        var rule = new QualifierRule { Kind = kind, MatchType = type, Value = value, CaseSensitive = caseSensitive };

        Assert.Equal(matches, QualifierMatcher.Matches(rule, window));
    }

    [Fact]
    public void ABadPatternIsNotCountedAsNoMatches()
    {
        var windows = FakeWindowScanService.DefaultWindows;

        // An unparseable regex is flagged as invalid instead of being counted as zero matches.
        Assert.True(QualifierMatcher.Count(new QualifierRule { MatchType = QualifierMatchType.Regex, Value = "[" }, windows).IsInvalidPattern);
        var chrome = QualifierMatcher.Count(new QualifierRule { Value = "chrome.exe" }, windows);
        // A rule left at its default kind and match type counts two of the fake windows and is not
        // flagged.
        Assert.Equal((2, false), (chrome.Count, chrome.IsInvalidPattern));
    }

    [Fact]
    public void ANewZoneMovesAndResizesWithinTheDesktop()
    {
        using var services = Services();
        var page = services.GetRequiredService<ExclusionZonesPageViewModel>();
        var list = page.List;
        var before = page.ZoneCount;

        // The new zone is added and selected at a default size and position.
        list.NewZoneCommand.Execute(null);
        var zone = list.SelectedZone!;
        Assert.Equal(before + 1, page.ZoneCount);
        Assert.Equal(new PixelRect(720, 405, 480, 270), zone.Bounds);

        list.SelectedX = 100;
        // The oversized width is cut so that the zone ends at x 4480 (100 + 4380).
        list.SelectedWidth = 10_000;
        Assert.Equal(new PixelRect(100, 405, 4380, 270), zone.Bounds);

        list.SelectedY = -50;
        list.SelectedHeight = 0;
        // A negative Y is clamped to 0, and a zero height is raised to MinSize.
        Assert.Equal(new PixelRect(100, 0, 4380, ExclusionZoneGeometry.MinSize), zone.Bounds);
    }

    [Theory]
    [InlineData(ExclusionZoneAnchor.Fixed, 1800)]
    [InlineData(ExclusionZoneAnchor.RelativeToScreen, 1920 - 200)]
    public void OnlyAFixedZoneMayStraddleMonitors(ExclusionZoneAnchor anchor, int expectedX)
    {
        // The 200-wide zone at x 1800 would reach 2000. A fixed zone keeps 1800, while a
        // screen-relative zone is pulled back to 1720 so that it ends at 1920.
        var moved = ExclusionZoneGeometry.ConstrainMove(new PixelRect(1800, 100, 200, 100), anchor, FakeMonitorLayoutService.TwoMonitors);

        Assert.Equal(expectedX, moved.X);
    }

    [Fact]
    public void AGlobalEventIsEnabledOnceItHasAScript()
    {
        using var services = Services();
        var page = services.GetRequiredService<GlobalEventsPageViewModel>();
        page.SelectedItem = page.Items.Single(i => ((GlobalEventRowViewModel)i.Tag).Kind == GlobalEventKind.MouseX1);
        var row = page.SelectedRow!;
        var enabled = page.EnabledCount;
        // Toggling is unavailable while the event has no script body.
        Assert.False(page.ToggleSelectedEnabledCommand.CanExecute(null));

        // Switching the editor to script mode and giving it a body is what makes the toggle
        // executable.
        row.Editor!.Steps.ExecutionMode = "script";
        row.Editor.Body = "UtilityPrint(\"x1\");";
        page.ToggleSelectedEnabledCommand.Execute(null);

        Assert.True(row.Model.Enabled);
        // Enabling raises the page's count by one and clears the item's disabled flag.
        Assert.Equal(enabled + 1, page.EnabledCount);
        Assert.False(page.SelectedItem.IsDisabled);
    }
}
