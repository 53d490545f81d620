namespace Input.Observer.Config.Core.Shell;

/// <summary>
/// The styles the user archived in the style gallery, by renderer id and style id; saved as
/// <see cref="UiSettings.ArchivedStyles"/>. <see cref="Changed"/> fires after each change.
/// </summary>
public sealed class StyleArchive
{
    private readonly Dictionary<string, HashSet<uint>> _archived = new(StringComparer.Ordinal);

    public event EventHandler? Changed;

    public bool IsArchived(string rendererId, uint id) =>
        _archived.TryGetValue(rendererId, out var ids) && ids.Contains(id);

    public void Archive(string rendererId, uint id)
    {
        if (!_archived.TryGetValue(rendererId, out var ids))
        {
            ids = [];
            _archived[rendererId] = ids;
        }

        if (ids.Add(id))
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public void Restore(string rendererId, uint id)
    {
        if (_archived.TryGetValue(rendererId, out var ids) && ids.Remove(id))
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public void Load(Dictionary<string, List<uint>>? saved)
    {
        foreach (var (rendererId, ids) in saved ?? [])
        {
            _archived[rendererId] = [.. ids];
        }
    }

    public Dictionary<string, List<uint>> ToSaved() =>
        _archived.Where(r => r.Value.Count > 0).ToDictionary(r => r.Key, r => r.Value.Order().ToList());
}
