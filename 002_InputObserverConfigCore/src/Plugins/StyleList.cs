namespace Input.Observer.Config.Core.Plugins;

/// <summary>The plugin's style catalogue plus its settled shuffle selection, read page by page per the "style-listing" wire contract (v8).</summary>
public sealed record StyleList(IReadOnlyList<StyleInfo> Styles, uint SelectedStyleId)
{
    /// <summary>
    /// uint.MaxValue marks shuffle rather than a real style id.
    /// </summary>
    public bool IsShuffle => SelectedStyleId == uint.MaxValue;

    /// <summary>The style a page or chooser should show (ADR 0033): the settled selection when it names a selectable entry, else the declared default; <c>null</c> when the plugin declared none.</summary>
    public StyleInfo? Effective => Styles.FirstOrDefault(s => s.Id == SelectedStyleId && !s.IsLocked) ?? Styles.FirstOrDefault(s => s.IsDefault);

    /// <summary>The pool the renderer's every-press handoff dices from (wire contract "shuffle-candidates"): the user's own inclusion <paramref name="set" /> wins over the plugin's <see cref="StyleFlags.Meta" /> flags when non-empty; locked entries are never a candidate.</summary>
    public IEnumerable<StyleInfo> ShuffleCandidates(IReadOnlyCollection<uint> set)
        => Styles.Where(s => !s.IsLocked && (set.Count == 0 ? (s.Flags & StyleFlags.Meta) == 0 : set.Contains(s.Id)));

    /// <summary>Reads the whole catalogue page by page (`style-listing` v8); <c>null</c> when the plugin no longer answers or its pages are inconsistent.</summary>
    public static async Task<StyleList?> ReadAsync(IPluginService service, string pluginId, CancellationToken cancellationToken = default)
    {
        var all = new List<StyleInfo>();
        var selected = 0u;
        var next = 0;
        var total = -1;
        StyleListPage page;
        do
        {
            page = await service.GetStylesPageAsync(pluginId, next, cancellationToken);
            // A page is rejected when it fails, starts somewhere other than where the last ended,
            // changes the total mid-read, or comes back empty while entries remain, which would
            // otherwise loop forever.
            if (page.Outcome is not StyleListOutcome.Ok || page.FirstEntry != next || (total >= 0 && page.TotalStyles != total) || (page.Styles.Count == 0 && page.TotalStyles > next))
                return null;

            // The first page fixes the total that every later page must repeat.
            total = page.TotalStyles;
            // The last page's selection wins, so a selection changed mid-read reflects the newest
            // answer.
            selected = page.SelectedStyleId;
            all.AddRange(page.Styles);
            // Example: total 25 with pages of 10, 10 and 5 gives next 10, 20, then 25 and the loop
            // ends.
            next += page.Styles.Count;
            // Overshooting the total means the pages overlap or disagree, so the read is
            // abandoned.
            if (next > page.TotalStyles)
                return null;
        }
        while (next != page.TotalStyles);

        // A total of 0 ends after one page, giving an empty catalogue rather than null.
        return new StyleList(all, selected);
    }
}
