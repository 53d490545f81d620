using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Bidirectional sync between a strongly-typed VALUE collection (the
/// caller's source of truth) and a sibling <c>Wrapped</c> collection of
/// <see cref="LabeledOption{T}"/> that the ChoicesChipPicker binds to.
/// The pair lets two ListBoxes share one selection set without fighting
/// each other.
/// </summary>
/// <remarks>
/// <para>Direction 1 (source → wrapped): an Add/Remove/Clear/Replace on
/// SOURCE rebuilds WRAPPED so the chip UI reflects the new state.</para>
/// <para>Direction 2 (wrapped → source): a Multi-selection toggle on
/// WRAPPED mirrors back to SOURCE.</para>
/// <para>Feedback protection: a private <c>_syncing</c> flag suppresses
/// the direction-1 handler while we're mutating SOURCE from inside
/// direction 2 (and vice versa), so a single user toggle doesn't
/// ping-pong the collections.</para>
/// </remarks>
internal sealed class ChoiceChipsSelectionSync<TValue>
{
    private readonly ObservableCollection<TValue> _source;
    private readonly Func<TValue, LabeledOption<TValue>> _labelFor;
    private bool _syncing;

    /// <summary>
    /// Items are produced by the labelFor delegate, so equality with chips elsewhere depends on
    /// what it returns.
    /// </summary>
    public ObservableCollection<LabeledOption<TValue>> Wrapped { get; } = new();

    public ChoiceChipsSelectionSync(
        ObservableCollection<TValue> source,
        Func<TValue, LabeledOption<TValue>> labelFor)
    {
        _source = source;
        _labelFor = labelFor;
        // Seed the initial snapshot so the chip UI lines up with the
        // current state of SOURCE.
        RebuildWrapped();

        // Subscribed after the initial rebuild, so seeding raises no sync events.
        _source.CollectionChanged += OnSourceChanged;
        Wrapped.CollectionChanged += OnWrappedChanged;
    }

    /// <summary>
    /// Unsubscribe both directions. Call when the host goes away so the
    /// source collection no longer references this instance.
    /// </summary>
    public void Detach()
    {
        _source.CollectionChanged -= OnSourceChanged;
        Wrapped.CollectionChanged -= OnWrappedChanged;
    }

    private void OnSourceChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (_syncing) return;
        RebuildWrapped();
    }

    private void OnWrappedChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (_syncing) return;
        // Chip toggle (Multi-selection): snapshot current Wrapped, mirror
        // to SOURCE. We don't try to be incremental — a clear-and-refill
        // per toggle.
        _syncing = true;
        // Clearing SOURCE raises its own CollectionChanged; the flag set above makes
        // OnSourceChanged return early, so WRAPPED is not rebuilt mid-loop.
        _source.Clear();
        foreach (var option in Wrapped)
            _source.Add(option.Value);
        // The flag is only reset on normal exit; an exception from Add leaves it set and both
        // handlers stay silent afterwards.
        _syncing = false;
    }

    private void RebuildWrapped()
    {
        // The flag stops OnWrappedChanged from copying a half-built WRAPPED back into SOURCE,
        // which would lose entries after the Clear.
        _syncing = true;
        Wrapped.Clear();
        foreach (var v in _source)
            Wrapped.Add(_labelFor(v));
        _syncing = false;
    }
}
