namespace Input.Observer.Config.Core.Plugins;

/// <summary>One window of style catalogue data (server contract "style-listing", v8): the shuffle-aware selection, a page of styles, the total, and this page's first entry.</summary>
public sealed record StyleListPage(StyleListOutcome Outcome, uint SelectedStyleId, int TotalStyles = 0, int FirstEntry = 0, IReadOnlyList<StyleInfo>? Entries = null)
{
    /// <summary>
    /// Entries may be null when the page carries no list; Styles then reads as empty so callers
    /// never need a null check.
    /// </summary>
    public IReadOnlyList<StyleInfo> Styles => Entries ?? [];
}
