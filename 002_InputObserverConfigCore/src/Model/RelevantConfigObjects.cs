using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Input.Observer.Config.Core.Model;

/// <summary>
/// The set of objects whose property/collection changes are relevant to one consumer
/// (see <see cref="ConfigChangedEventArgs.ChangedObject"/>) — every object reachable
/// from one or more root objects via <see cref="IConfigNode.ChildNodes"/> or by
/// enumerating a collection.
/// </summary>
public sealed class RelevantConfigObjects
{
    /// <summary>
    /// Reference equality matches the exact instance a change event reports, so two distinct
    /// objects that compare equal are still tracked separately.
    /// </summary>
    private readonly HashSet<object> _objects = new(ReferenceEqualityComparer.Instance);

    private readonly Action<RelevantConfigObjects> _collect;

    /// <param name="collect">Populates the set by calling <see cref="Add"/> / <see cref="AddTree"/>.</param>
    public RelevantConfigObjects(Action<RelevantConfigObjects> collect)
    {
        _collect = collect;
        // The collect callback runs before the constructor returns, so whatever it reads must
        // already exist at construction.
        Recollect();
    }

    public int Count => _objects.Count;

    public void Add(object node) => _objects.Add(node);

    /// <summary>
    /// Adds <paramref name="root"/> and everything reachable from it via
    /// <see cref="IConfigNode.ChildNodes"/> or, for a collection, its members that are
    /// <see cref="INotifyPropertyChanged"/> or <see cref="IConfigNode"/>.
    /// <paramref name="skip"/> (when non-null and returning <see langword="true"/> for a
    /// candidate object) excludes that instance and everything reachable only through it.
    /// </summary>
    public void AddTree(object root, Func<object, bool>? skip = null)
    {
        // The skip check comes before Add so that a skipped object is never recorded. A false
        // result from Add means the object was already visited, which ends the recursion on cycles
        // and shared nodes.
        if ((skip is not null && skip(root)) || !_objects.Add(root))
        {
            return;
        }

        if (root is IConfigNode node)
        {
            foreach (object child in node.ChildNodes)
            {
                AddTree(child, skip);
            }
        }

        // A string is a character sequence, so it is excluded. Only members that raise change
        // notifications or expose children are followed.
        if (root is IEnumerable enumerable and not string)
        {
            foreach (object? child in enumerable)
            {
                if (child is INotifyPropertyChanged or IConfigNode)
                {
                    AddTree(child, skip);
                }
            }
        }
    }

    /// <summary>
    /// Whether <paramref name="e"/>'s changed object is one this set covers.
    /// </summary>
    public bool Affects(ConfigChangedEventArgs e)
    {
        if (!_objects.Contains(e.ChangedObject))
        {
            return false;
        }

        // The set is rebuilt before returning, so later calls already see objects that were added
        // or removed.
        if (e.ChangedObject is INotifyCollectionChanged)
        {
            // A collection change can alter what's reachable, so rebuild the set.
            Recollect();
        }

        return true;
    }

    public void Recollect()
    {
        _objects.Clear();
        _collect(this);
    }
}
