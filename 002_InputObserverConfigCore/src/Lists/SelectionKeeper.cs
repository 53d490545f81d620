using System.Collections.Specialized;
using System.ComponentModel;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Lists;

/// <summary>
/// Keeps a page's selection across a rebind of its collection.
/// </summary>
/// <remarks>
/// A Reset of the collection schedules the last remembered selection; it is restored
/// on the next non-Reset change once the back check accepts it.
/// </remarks>
public sealed class SelectionKeeper : IDisposable
{
    private readonly INotifyCollectionChanged _items;
    private readonly IRememberedSelection _page;
    private readonly Func<PageSelection, bool> _isBack;
    private readonly Action? _itemsChanged;
    private PageSelection? _pending;
    private PageSelection _snapshot = new(null, null, false, null);

    public SelectionKeeper(
        INotifyCollectionChanged items,
        IRememberedSelection page,
        Func<PageSelection, bool> isBack,
        Action? itemsChanged = null)
    {
        _items = items;
        _page = page;
        _isBack = isBack;
        _itemsChanged = itemsChanged;
        _items.CollectionChanged += OnItemsChanged;
        if (_page is INotifyPropertyChanged page_changes)
        {
            page_changes.PropertyChanged += OnPageChanged;
        }
    }

    /// <summary>True while remembered selection is being reapplied after a rebind.</summary>
    public bool IsRestoring { get; private set; }

    /// <summary>
    /// Abandons a restore that has been scheduled but not yet applied.
    /// </summary>
    public void Forget()
    {
        _pending = null;
        _items.CollectionChanged -= OnItemsChangedAfterPage;
    }

    private int Count =>
        (_items as System.Collections.ICollection)?.Count ?? 0;

    /// <summary>
    /// Records the page's current selection as the one to restore.  An empty selection
    /// is recorded only while the list has items; any other selection only when the
    /// back check accepts it.
    /// </summary>
    public void Remember()
    {
        var selection = _page.CaptureSelection();
        // An empty selection counts only while the list has items, so clearing an emptied list
        // does not overwrite the snapshot that a later Reset will restore.
        if ((selection.ItemId == null && selection.GroupId == null ? Count > 0 : _isBack(selection)))
        {
            _snapshot = selection;
        }
    }

    public void Dispose()
    {
        _items.CollectionChanged -= OnItemsChanged;
        _items.CollectionChanged -= OnItemsChangedAfterPage;
        if (_page is INotifyPropertyChanged page_changes)
        {
            page_changes.PropertyChanged -= OnPageChanged;
        }
    }

    private void OnPageChanged(object? sender, PropertyChangedEventArgs e)
    {
        Remember();
    }

    private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // A Reset schedules the remembered selection; it is reapplied on the next
        // change that is not a Reset.
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            // The snapshot is taken here, so a Remember that fires during the rebuild cannot
            // change which selection is restored.
            _pending = _snapshot;
            // Removing before adding keeps a single subscription when several Resets arrive before
            // the restore runs, so the restore is attempted once per change rather than once per
            // Reset.
            _items.CollectionChanged -= OnItemsChangedAfterPage;
            _items.CollectionChanged += OnItemsChangedAfterPage;
        }
        else
        {
            Remember();
        }

        _itemsChanged?.Invoke();
    }

    private void OnItemsChangedAfterPage(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // A follow-up Reset leaves the pending selection in place, and one the back check rejects
        // stays pending until a later change passes it.
        if (e.Action == NotifyCollectionChangedAction.Reset
            || _pending is not { } pending
            || !_isBack(pending))
        {
            return;
        }

        // Forget runs before the restore so that collection changes raised while restoring do not
        // trigger a second restore of the same selection.
        Forget();
        IsRestoring = true;
        // IsRestoring is cleared in finally so that a throwing restore does not leave it stuck
        // true.
        try { _page.RestoreSelection(pending); }
        finally { IsRestoring = false; }
    }
}
