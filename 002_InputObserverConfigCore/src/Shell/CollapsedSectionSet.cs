namespace Input.Observer.Config.Core.Shell;

/// <summary>
/// The collapsed section headers of one page's object list, by header key. <see cref="Changed"/>
/// fires after any call that changed the set.
/// </summary>
public sealed class CollapsedSectionSet(IEnumerable<string>? collapsed = null)
{
    private readonly HashSet<string> _keys = new(collapsed ?? [], StringComparer.Ordinal);

    public event EventHandler? Changed;

    public IReadOnlyCollection<string> Keys => _keys;

    public bool IsCollapsed(string key) => _keys.Contains(key);

    public void SetCollapsed(string key, bool collapsed) => SetCollapsed([key], collapsed);

    public void SetCollapsed(IEnumerable<string> keys, bool collapsed)
    {
        var changed = false;
        foreach (var key in keys)
        {
            changed |= collapsed ? _keys.Add(key) : _keys.Remove(key);
        }

        if (changed)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

/// <summary>
/// The collapsed list sections of every page, by page id; saved as
/// <see cref="UiSettings.CollapsedListSections"/>.
/// </summary>
public sealed class CollapsedListSections
{
    private readonly Dictionary<string, CollapsedSectionSet> _pages = new(StringComparer.Ordinal);

    /// <summary>The page's set, made empty on first use.</summary>
    public CollapsedSectionSet For(string pageId)
    {
        if (!_pages.TryGetValue(pageId, out var set))
        {
            set = new CollapsedSectionSet();
            _pages[pageId] = set;
        }

        return set;
    }

    public void Load(Dictionary<string, List<string>>? saved)
    {
        foreach (var (pageId, keys) in saved ?? [])
        {
            For(pageId).SetCollapsed(keys, true);
        }
    }

    public Dictionary<string, List<string>> ToSaved() =>
        _pages.Where(p => p.Value.Keys.Count > 0).ToDictionary(p => p.Key, p => p.Value.Keys.ToList());
}
