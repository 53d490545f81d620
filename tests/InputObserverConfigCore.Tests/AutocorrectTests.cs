/*
 * Tests the autocorrect list: rules for single lines and length limits, CJK and Hangul detection,
 * and the byte codec. The codec tests cover the byte-order mark, CRLF line ends, repeated typos,
 * legacy code pages, undecodable bytes and AutoHotkey hotstrings. Import plans are compared
 * against the current rows, then applied as merge or replace through the page's list. The last
 * test checks that rows repeating a typo are all flagged and left out of the saved bytes.
 */
using System.Text;
using Input.Observer.Config.Core.Autocorrect;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core.Tests;

public class AutocorrectTests
{
    /// <summary>
    /// Each call builds a new provider and page, so tests share no list.
    /// </summary>
    private static AutocorrectPageViewModel Build()
        => new ServiceCollection().AddConfigCoreServices().BuildServiceProvider().GetRequiredService<AutocorrectPageViewModel>();

    private static KeyValuePair<string, string> Pair(string typo, string correction) => new(typo, correction);

    [Fact]
    public void ImportingAListWithOneBadLineAddsTheGoodRowsAndCountsTheSkip()
    {
        var page = Build();
        // The summary callback always answers Merge, so ImportBytes applies the plan with no
        // further choice.
        page.ShowImportSummary = _ => AutocorrectImportMode.Merge;
        // The comment line is ignored rather than skipped. The third line has no tab, so it is the
        // one skip, reported by its 1-based number 3.
        var bytes = Encoding.UTF8.GetBytes("# my list\nzqteh\tthe\nno tab here\nzqadn\tand\n");

        var plan = page.ImportBytes(bytes, "list.txt");

        Assert.Equal(AutocorrectImportFormat.TabSeparated, plan.Format);
        Assert.Equal(2, plan.Added);
        Assert.Equal(1, plan.Skipped);
        Assert.Equal(new[] { 3 }, plan.FirstSkippedLines);
        Assert.Contains(page.List.Rows, r => r.Typo == "zqteh" && r.Correction == "the");
        Assert.Contains(page.List.Rows, r => r.Typo == "zqadn" && r.Correction == "and");
        Assert.NotNull(page.List.BytesToSave());
    }

    [Theory]
    [InlineData("", AutocorrectLineProblem.None, true)]
    [InlineData("# comment", AutocorrectLineProblem.None, true)]
    [InlineData("teh the", AutocorrectLineProblem.NoTab, false)]
    [InlineData("teh\tthe", AutocorrectLineProblem.None, false)]
    [InlineData("t\tthe", AutocorrectLineProblem.TypoRule, false)]
    [InlineData("te h\tthe", AutocorrectLineProblem.TypoRule, false)]
    [InlineData("teh2\tthe", AutocorrectLineProblem.TypoDigit, false)]
    [InlineData("teh\t", AutocorrectLineProblem.CorrectionEmpty, false)]
    [InlineData("teh\tthe\tend", AutocorrectLineProblem.CorrectionControl, false)]
    [InlineData("teh\tteh", AutocorrectLineProblem.Same, false)]
    public void LinesFollowTheListRules(string line, AutocorrectLineProblem problem, bool ignored)
    {
        var parsed = AutocorrectRules.ParseLine(line);

        Assert.Equal(ignored, parsed.IsIgnored);
        Assert.Equal(problem, parsed.Problem);
    }

    [Fact]
    public void LengthLimitsAreChecked()
    {
        // Limits are inclusive: 64 characters for a typo and 256 for a correction pass, while 65
        // and 257 fail.
        Assert.Equal(AutocorrectLineProblem.TypoTooLong, AutocorrectRules.CheckEntry(new string('a', 65), "b"));
        Assert.Equal(AutocorrectLineProblem.None, AutocorrectRules.CheckEntry(new string('a', 64), new string('b', 256)));
        Assert.Equal(AutocorrectLineProblem.CorrectionTooLong, AutocorrectRules.CheckEntry("ab", new string('b', 257)));
    }

    [Theory]
    [InlineData("teh", false)]
    [InlineData("日本", true)]
    [InlineData("한국", true)]
    [InlineData("カナ", true)]
    public void CjkAndHangulAreRecognised(string text, bool expected)
        => Assert.Equal(expected, AutocorrectRules.HasCjkOrHangul(text));

    [Fact]
    public void ParsingBytesDropsTheBomAndCarriageReturnsAndKeepsTheLastOfARepeatedTypo()
    {
        // "teh" appears twice: the later correction "ten" wins but keeps the first entry's place,
        // ahead of "adn".
        var bytes = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes("teh\tthe\r\nadn\tand\r\nteh\tten\r\n")).ToArray();

        var parsed = AutocorrectListCodec.Parse(bytes);

        Assert.Equal(new[] { Pair("teh", "ten"), Pair("adn", "and") }, parsed.Entries);
        Assert.Equal(0, parsed.SkippedCount);
    }

    [Fact]
    public void ALegacyCodePageFileIsReadInThatCodePage()
    {
        var ansi = AutocorrectListCodec.StrictCodePage(1252);
        // In code page 1252, é is encoded as a single byte that is not valid UTF-8 on its own, so
        // a UTF-8 read would fail.
        var bytes = ansi.GetBytes("cafe\tcafé\n");

        // The last argument gives the code page to fall back to when the bytes are not UTF-8.
        var plan = AutocorrectListCodec.PlanImport(bytes, "list.txt", [], ansi);

        Assert.Equal(AutocorrectImportEncoding.SystemCodePage, plan.Encoding);
        Assert.Equal(1252, plan.CodePage);
        Assert.Equal(new[] { Pair("cafe", "café") }, plan.Parsed.Entries);
    }

    [Fact]
    public void AnUndecodableCorrectionIsSkippedWhenNoCodePageApplies()
    {
        // The byte after "caf" does not complete a UTF-8 sequence, which makes the second line
        // undecodable.
        var bytes = Encoding.UTF8.GetBytes("teh\tthe\ncafe\tcaf").Concat(new byte[] { 0xE9, (byte)'\n' }).ToArray();

        var plan = AutocorrectListCodec.PlanImport(bytes, "list.txt", [], null);

        Assert.Equal(AutocorrectImportEncoding.Utf8LinesOnly, plan.Encoding);
        Assert.Equal(new[] { Pair("teh", "the") }, plan.Parsed.Entries);
        Assert.Equal(new[] { 2 }, plan.FirstSkippedLines);
    }

    [Fact]
    public void AutoHotkeyHotstringsBecomePairsAndTheRestIsCounted()
    {
        // In AutoHotkey, R makes the replacement raw, so "{n}" stays literal; X runs code, so it
        // gives no pair. The text after " ;" is a comment and is trimmed. An empty replacement
        // followed by a continuation section also gives no pair.
        var text = string.Join('\n',
            "#Requires AutoHotkey v2",
            "::teh::the",
            ":R:adn::a{n}d",
            ":X:run::Run()",
            "::btw::by the way ; note",
            "::sig::",
            "(",
            "Line",
            ")");

        var plan = AutocorrectListCodec.PlanImport(Encoding.UTF8.GetBytes(text), "fixes.ahk", []);

        Assert.Equal(AutocorrectImportFormat.AutoHotkey, plan.Format);
        Assert.Equal(new[] { Pair("teh", "the"), Pair("adn", "a{n}d"), Pair("btw", "by the way") }, plan.Parsed.Entries);
        Assert.Equal(2, plan.Skipped);
        Assert.Equal(1, plan.NotHotstring);
    }

    [Fact]
    public void APlanComparesWithTheCurrentRowsAndMergeOrReplaceApplyIt()
    {
        var page = Build();
        var list = page.List;
        list.ReplaceAll([list.NewRow("teh", "the"), list.NewRow("adn", "and"), list.NewRow("recieve", "receive")]);
        var bytes = Encoding.UTF8.GetBytes("teh\tthe\nadn\tAND\nwiht\twith\n");

        // Against the current rows: "teh" is Unchanged, "adn" gets a new correction (Replaced),
        // "wiht" is Added, and "recieve" is missing from the file (RemovedByReplace).
        var plan = AutocorrectListCodec.PlanImport(bytes, "list.txt", list.Rows);

        Assert.Equal((1, 1, 1, 1), (plan.Added, plan.Replaced, plan.Unchanged, plan.RemovedByReplace));
        // Merge keeps "recieve" and appends the new typo at the end; Replace, applied afterwards
        // from the same plan, drops it.
        AutocorrectListCodec.Apply(plan, AutocorrectImportMode.Merge, list);
        Assert.Equal(new[] { "teh=the", "adn=AND", "recieve=receive", "wiht=with" }, list.Rows.Select(r => r.Typo + "=" + r.Correction));
        AutocorrectListCodec.Apply(plan, AutocorrectImportMode.Replace, list);
        Assert.Equal(new[] { "teh=the", "adn=AND", "wiht=with" }, list.Rows.Select(r => r.Typo + "=" + r.Correction));
    }

    [Fact]
    public void RepeatedTyposInTheListAreAllInvalidAndLeftOutOfTheFile()
    {
        var page = Build();
        var list = page.List;
        // Both "teh" rows are flagged Duplicate and counted invalid, so only the "adn" row is
        // written to the file bytes.
        list.ReplaceAll([list.NewRow("teh", "the"), list.NewRow("teh", "ten"), list.NewRow("adn", "and")]);

        Assert.Equal(2, list.InvalidCount);
        Assert.All(list.Rows.Take(2), r => Assert.Equal(AutocorrectLineProblem.Duplicate, r.Problem));
        Assert.Equal("adn\tand\n", Encoding.UTF8.GetString(list.ToFileBytes()));
    }
}
