namespace Input.Observer.Config.Core.SettingsPages;

using System.Collections;
using System.ComponentModel;

/// <summary>
/// An indexer view over "which fields of a section are currently non-default", so a page can
/// bind one "Changed from defaults" marker per field (<c>{Binding Item[MyField]}</c>) without
/// that logic living in the page's own code-behind. Populated via
/// <see cref="Update"/>; raises <see cref="INotifyPropertyChanged.PropertyChanged"/> for
/// <c>"Item[]"</c> and <c>"ChangedFields"</c> when the changed set actually differs (never on a
/// no-op update).
/// </summary>
public sealed class FieldChangeMap<TField> : INotifyPropertyChanged where TField : struct, Enum
{
    private readonly HashSet<TField> _changed = [];

    public event PropertyChangedEventHandler? PropertyChanged;

    public bool this[TField field] => _changed.Contains(field);

    public IReadOnlyCollection<TField> ChangedFields => _changed;

    /// <summary>
    /// Replaces this map's changed set with exactly the fields whose paired flag is <c>true</c>,
    /// raising <see cref="PropertyChanged"/> only when that set actually differs from before.
    /// </summary>
    public void Update(IEnumerable<(TField Field, bool Changed)> fields)
    {
        var next = new HashSet<TField>();
        foreach (var (field, changed) in fields)
        {
            if (changed)
            {
                next.Add(field);
            }
        }

        // Comparing sets means that reordered or duplicate input, or a repeated identical update,
        // raises no notification. Bindings only refresh on a real change.
        if (next.SetEquals(_changed))
        {
            return;
        }

        // The existing set is changed in place rather than replaced, so the collection already
        // handed out by ChangedFields stays the same instance.
        _changed.Clear();
        _changed.UnionWith(next);
        // "Item[]" tells WPF-style bindings that every indexer value may have changed, so each
        // per-field marker re-reads its entry.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ChangedFields)));
    }
}
