/*
 * Watches a whole configuration tree from a root node and records which objects changed, with an
 * ordering number for each, calling a callback on every counted change. The constructor walks the
 * tree, subscribing to property and collection change events on every object it reaches through
 * child nodes and collection items. Collection changes add newly inserted items to the watched set
 * and drop removed ones. Each counted change stores the sender in a reference-keyed map with a
 * new, higher version. Callers can then clear all entries or only those at or below a version they
 * have handled.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Model;

public sealed class ConfigChangedEventArgs(object changedObject) : EventArgs
{
    public object ChangedObject { get; } = changedObject;
}

public sealed class ConfigChangeTracker : IDisposable
{
    /// <summary>
    /// Changes to these property names on any object are not counted as config edits and do not
    /// raise the callback.
    /// </summary>
    private static readonly HashSet<string> IgnoredProperties = new()
    {
        "MatchesStatus", "MatchesText",
    };

    private readonly Action<object> _onChanged;
    /// <summary>
    /// Reference equality keeps two distinct objects apart even if their types define value
    /// equality, so each instance is subscribed and tracked on its own.
    /// </summary>
    private readonly HashSet<object> _watched = new(ReferenceEqualityComparer.Instance);
    private readonly Dictionary<object, long> _changed = new(ReferenceEqualityComparer.Instance);
    private long _version;
    private bool _disposed;

    public ConfigChangeTracker(IConfigNode root, Action<object> onChanged) {
        _onChanged = onChanged;
        Watch(root);
    }

    public int ChangedObjectCount => _changed.Count;
    public long Version => _version;

    public void ClearChanges() {
        _changed.Clear();
    }

    /// <summary>
    /// Entries at or below the version are dropped unless they are the kept object; for example
    /// A=3, B=5, C=7 with version 5 and keep B removes only A.
    /// </summary>
    public void ClearChangesUpTo(long version, object? keep = null) {
        foreach ((object key, long changed) in new List<KeyValuePair<object, long>>(_changed)) {
            if (changed <= version && key != keep) {
                _changed.Remove(key);
            }
        }
    }

    private void Watch(object node) {
        // Returning on an already-watched object prevents double subscription and stops endless
        // recursion if the tree loops back on itself.
        if (!_watched.Add(node)) {
            return;
        }

        if (node is INotifyPropertyChanged notifyProperty) {
            notifyProperty.PropertyChanged += OnPropertyChanged;
        }

        if (node is INotifyCollectionChanged notifyCollection) {
            notifyCollection.CollectionChanged += OnCollectionChanged;
        }

        if (node is IConfigNode configNode) {
            foreach (object? child in configNode.ChildNodes) {
                Watch(child);
            }
        }

        // Strings are enumerable as characters, so they are excluded; only items that can raise
        // change events or have children are watched.
        if (node is IEnumerable enumerable && node is not string) {
            foreach (object? child in enumerable) {
                if (child is INotifyPropertyChanged or IConfigNode) {
                    Watch(child);
                }
            }
        }
    }

    private void Unwatch(object node) {
        if (!_watched.Remove(node)) {
            return;
        }

        if (node is INotifyPropertyChanged notifyProperty) {
            notifyProperty.PropertyChanged -= OnPropertyChanged;
        }

        if (node is INotifyCollectionChanged notifyCollection) {
            notifyCollection.CollectionChanged -= OnCollectionChanged;
        }

        if (node is IConfigNode configNode) {
            foreach (object? child in configNode.ChildNodes) {
                Unwatch(child);
            }
        }

        if (node is IEnumerable enumerable && node is not string) {
            foreach (object? child in enumerable) {
                if (child is INotifyPropertyChanged or IConfigNode) {
                    Unwatch(child);
                }
            }
        }
    }

    private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e) {
        // Because && binds tighter than ||, a null property name (meaning the whole object
        // changed) always counts, even for ignored names or the theme.
        if (sender == null || e.PropertyName != null && (
            IgnoredProperties.Contains(e.PropertyName) ||
            sender is GeneralSettings && e.PropertyName == nameof(GeneralSettings.Theme)
        )) {
            return;
        }

        // The prefix increment makes the first recorded change version 1.
        _changed[sender] = ++_version;
        _onChanged(sender);
    }

    /// <summary>
    /// Removed items are unwatched before new ones are watched, so an item that is both removed and
    /// re-added in one event stays subscribed.
    /// </summary>
    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
        if (e.OldItems != null) {
            foreach (object? item in e.OldItems) {
                if (item != null) {
                    Unwatch(item);
                }
            }
        }

        if (e.NewItems != null) {
            foreach (object? item in e.NewItems) {
                if (item != null) {
                    Watch(item);
                }
            }
        }

        if (sender != null) {
            _changed[sender] = ++_version;
            _onChanged(sender);
        }
    }

    public void Dispose() {
        if (_disposed) {
            return;
        }

        _disposed = true;

        // A copy is enumerated because Unwatch removes entries from _watched.
        foreach (object node in new List<object>(_watched)) {
            Unwatch(node);
        }
    }
}
