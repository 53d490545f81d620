using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.ImportExport;

namespace Input.Observer.UI.ImportExport;

/// <summary>One importable item: its kind, display name, match state, and the decisions offered.</summary>
public sealed class ImportPreviewRow
{
    /// <summary>
    /// The texts are worked out once here, so they do not follow later changes to the item.
    /// </summary>
    public ImportPreviewRow(ImportItem item, IGlobalEventTextProvider eventText)
    {
        Item = item;
        KindText = ImportExportText.EntityKindName(item.Kind);
        NameText = ImportExportText.ItemName(item, eventText);
        MatchText = ImportExportText.MatchText(item);
        // The options keep the order of the item's allowed decisions. ToList enumerates them once,
        // so each option text is built a single time.
        Options = item.AllowedDecisions.Select(d => new ImportDecisionOption(d, ImportExportText.DecisionName(d, item))).ToList();
    }

    /// <summary>The underlying preview item.</summary>
    public ImportItem Item { get; }

    /// <summary>The kind name.</summary>
    public string KindText { get; }

    /// <summary>The display name.</summary>
    public string NameText { get; }

    /// <summary>The match summary.</summary>
    public string MatchText { get; }

    /// <summary>The decisions this item may take.</summary>
    public IReadOnlyList<ImportDecisionOption> Options { get; }
}
