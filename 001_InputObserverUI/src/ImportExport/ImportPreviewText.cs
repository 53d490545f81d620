/*
 * Builds the display text for the import preview and for the report of a StrokesPlus import.
 * ImportContainerRow pairs a container with its target groups and a heading that names its file
 * group. StrokesPlusImportText maps note kinds to localized notes, and turns report entries into
 * either one summary line per kind or a full text in which each summary line is followed by an
 * indented line for each entry. Both report forms go through Groups, so the kinds follow the fixed
 * Order ranking and the entries within a kind keep their input order.
 */
using System.Globalization;
using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.ImportExport;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.ImportExport;

/// <summary>A file group section of the import preview: the heading and its target groups.</summary>
public sealed class ImportContainerRow
{
    public ImportContainerRow(ImportContainer container, IReadOnlyList<ImportTargetGroup> groups)
    {
        Container = container;
        // The file group name passes through Bidi.Name before it goes into the localized format,
        // as the entry names do in Item.
        Heading = ImportExportText.Format(Strings.ImportPreviewContainerFormat, Config.Core.Localization.Bidi.Name(container.FileGroupName));
        Groups = groups;
    }

    /// <summary>The underlying container.</summary>
    public ImportContainer Container { get; }

    /// <summary>The heading line.</summary>
    public string Heading { get; }

    /// <summary>The target groups and their items.</summary>
    public IReadOnlyList<ImportTargetGroup> Groups { get; }
}

/// <summary>The localized text for the notes and the report of a StrokesPlus import.</summary>
public sealed class StrokesPlusImportText(IGlobalEventTextProvider eventText) : Config.Core.ImportExport.StrokesPlus.ISpImportText
{
    /// <summary>A note appended to an item row in the plan.</summary>
    public string Note(Config.Core.ImportExport.StrokesPlus.SpNoteKind kind, string detail) => kind switch
    {
        Config.Core.ImportExport.StrokesPlus.SpNoteKind.NeedsPorting => Strings.StrokesPlusNoteNeedsPorting,
        Config.Core.ImportExport.StrokesPlus.SpNoteKind.UnknownGesture => string.Format(CultureInfo.CurrentCulture, Strings.StrokesPlusNoteUnknownGestureFormat, detail),
        Config.Core.ImportExport.StrokesPlus.SpNoteKind.ButtonOnlyAction => Strings.StrokesPlusNoteButtonOnlyAction,
        Config.Core.ImportExport.StrokesPlus.SpNoteKind.HotkeyWithoutKey => Strings.StrokesPlusNoteHotkeyWithoutKey,
        Config.Core.ImportExport.StrokesPlus.SpNoteKind.ExpansionNeedsPunctuationOff => Strings.StrokesPlusNoteExpansionNeedsPunctuationOff,
        _ => Strings.StrokesPlusNoteExpansionWithoutToken
    };

    /// <summary>One line for each kind of report entry, with its count.</summary>
    public IReadOnlyList<string> Summary(IReadOnlyList<Config.Core.ImportExport.StrokesPlus.SpReportEntry> report) =>
        Groups(report).Select(g => SummaryLine(g.Key, g.Count())).ToList();

    /// <summary>The summary lines followed by what each line concerns.</summary>
    public string Full(IReadOnlyList<Config.Core.ImportExport.StrokesPlus.SpReportEntry> report)
    {
        var lines = new List<string>();
        // GroupBy keeps the order in which each kind first appears, and OrderBy is stable. Kinds
        // that Order does not list, such as InactiveGesture, all share rank 13 and stay in that
        // first-seen order after the listed kinds.
        foreach (var group in Groups(report))
        {
            // A blank line separates the groups but is not put before the first one. Two kinds
            // with 2 and 1 entries give summary, entry, entry, blank, summary, entry: six lines.
            if (lines.Count > 0)
            {
                lines.Add(string.Empty);
            }
            lines.Add(SummaryLine(group.Key, group.Count()));
            // Each entry sits four spaces in, under the summary line of its kind.
            lines.AddRange(group.Select(e => "    " + Item(e)));
        }
        // Lines are joined with '\n' rather than the platform newline; an empty report gives an
        // empty string.
        return string.Join('\n', lines);
    }

    /// <summary>The entries in kind order, each kind keeping the order the lines were read.</summary>
    static IEnumerable<IGrouping<Config.Core.ImportExport.StrokesPlus.SpReportKind, Config.Core.ImportExport.StrokesPlus.SpReportEntry>> Groups(IReadOnlyList<Config.Core.ImportExport.StrokesPlus.SpReportEntry> report) =>
        report.GroupBy(e => e.Kind).OrderBy(g => Order(g.Key));

    /// <summary>The position of a kind in the summary.</summary>
    static int Order(Config.Core.ImportExport.StrokesPlus.SpReportKind kind) => kind switch
    {
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ActionNeedsPorting => 0,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.GroupDisabledNoCriteria => 1,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.UnknownGesture => 2,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ButtonOnlyAction => 3,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.HotkeyWithoutKey => 4,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ExpansionWithoutToken => 5,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ExpansionNeedsPunctuationOff => 6,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.UnsupportedCriterion => 7,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ApproximateCriterion => 8,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.UnsupportedEvent => 9,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.UnsupportedSetting => 10,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.DroppedFeature => 11,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.EmptyGesture => 12,
        _ => 13
    };

    /// <summary>
    /// The count is formatted with N0 in the current culture, so 1234 becomes "1,234" under en-US
    /// before it is placed beside the kind's label.
    /// </summary>
    static string SummaryLine(Config.Core.ImportExport.StrokesPlus.SpReportKind kind, int count) =>
        string.Format(CultureInfo.CurrentCulture, Strings.StrokesPlusReportSummaryLineFormat, Label(kind), count.ToString("N0", CultureInfo.CurrentCulture));

    /// <summary>What each kind gets called in the report.</summary>
    static string Label(Config.Core.ImportExport.StrokesPlus.SpReportKind kind) => kind switch
    {
        Config.Core.ImportExport.StrokesPlus.SpReportKind.UnsupportedCriterion => Strings.StrokesPlusReportUnsupportedCriterion,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ApproximateCriterion => Strings.StrokesPlusReportApproximateCriterion,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.GroupDisabledNoCriteria => Strings.StrokesPlusReportGroupDisabledNoCriteria,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ActionNeedsPorting => Strings.StrokesPlusReportActionNeedsPorting,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.UnknownGesture => Strings.StrokesPlusReportUnknownGesture,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ButtonOnlyAction => Strings.StrokesPlusReportButtonOnlyAction,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.HotkeyWithoutKey => Strings.StrokesPlusReportHotkeyWithoutKey,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ExpansionWithoutToken => Strings.StrokesPlusReportExpansionWithoutToken,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.ExpansionNeedsPunctuationOff => Strings.StrokesPlusReportExpansionNeedsPunctuationOff,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.InactiveGesture => Strings.StrokesPlusReportInactiveGesture,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.EmptyGesture => Strings.StrokesPlusReportEmptyGesture,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.UnsupportedEvent => Strings.StrokesPlusReportUnsupportedEvent,
        Config.Core.ImportExport.StrokesPlus.SpReportKind.DroppedFeature => Strings.StrokesPlusReportDroppedFeature,
        _ => Strings.StrokesPlusReportUnsupportedSetting
    };

    /// <summary>The item an entry concerns, with its group and the detail beside it.</summary>
    string Item(Config.Core.ImportExport.StrokesPlus.SpReportEntry entry)
    {
        // Only entries with no group context are looked up as global event ids. A match shows the
        // event's localized title in place of the raw id, which is not wrapped by Bidi.Name.
        string? name = entry.Context.Length == 0 ? EventName(entry.Subject) : null;
        var subject = name ?? Config.Core.Localization.Bidi.Name(entry.Subject);
        // With a context, the subject is placed inside the in-group format together with the group
        // name; without one, the subject stands alone.
        var inContext = entry.Context.Length > 0
            ? string.Format(CultureInfo.CurrentCulture, Strings.StrokesPlusReportItemInGroupFormat, Config.Core.Localization.Bidi.Name(entry.Context), subject)
            : subject;
        // The detail is added only when it is non-empty and differs from the raw subject, so an
        // entry whose detail repeats its subject is not shown twice. The comparison uses
        // entry.Subject, not the event title it may have been replaced by.
        return entry.Detail.Length > 0 && entry.Detail != entry.Subject ? string.Format(CultureInfo.CurrentCulture, Strings.StrokesPlusReportItemDetailFormat, inContext, Config.Core.Localization.Bidi.Name(entry.Detail)) : inContext;
    }

    /// <summary>The localized title of the global event with the given id, or null if there is none.</summary>
    string? EventName(string id) => GlobalEventKinds.All
        .Where(k => GlobalEventKinds.IdOf(k) == id)
        .Select(eventText.Title)
        .FirstOrDefault();
}
