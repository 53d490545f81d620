// Stand-in for AvalonEdit: the filtered list inside the completion window.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ICSharpCode.AvalonEdit.CodeCompletion;

/// <summary>
/// The entries of a completion window and the list box showing them. The list box shows the
/// entries matching the text typed so far and selects the best match.
/// </summary>
public sealed class CompletionList
{
    private readonly ObservableCollection<ICompletionData> _completionData = [];
    private readonly ObservableCollection<ICompletionData> _shown = [];
    private string _filter = string.Empty;

    internal CompletionList()
    {
        FrameworkElementFactory presenter = new(typeof(ContentPresenter));
        presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(ICompletionData.Content)));
        ListBox = new ListBox
        {
            ItemsSource = _shown,
            ItemTemplate = new DataTemplate { VisualTree = presenter },
            Focusable = false,
        };
        _completionData.CollectionChanged += (_, _) => SelectItem(_filter);
    }

    public ListBox ListBox { get; }

    public IList<ICompletionData> CompletionData => _completionData;

    internal ICompletionData? SelectedItem => ListBox.SelectedItem as ICompletionData;

    internal int ShownCount => _shown.Count;

    /// <summary>
    /// Shows the entries whose text contains <paramref name="text"/> (all of them for empty text)
    /// and selects the best: an exact match, then a match of the start, case first, then the first
    /// entry containing it.
    /// </summary>
    public void SelectItem(string text)
    {
        _filter = text ?? string.Empty;
        List<(ICompletionData Item, int Quality)> matches = _completionData
            .Select(item => (item, Quality(item.Text, _filter)))
            .Where(m => m.Item2 > 0)
            .ToList();

        _shown.Clear();
        foreach ((ICompletionData item, _) in matches)
            _shown.Add(item);

        if (matches.Count == 0)
            return;

        int best = 0;
        for (int i = 1; i < matches.Count; i++)
        {
            if (matches[i].Quality > matches[best].Quality
                || (matches[i].Quality == matches[best].Quality && matches[i].Item.Priority > matches[best].Item.Priority))
            {
                best = i;
            }
        }

        ListBox.SelectedIndex = best;
        ListBox.ScrollIntoView(ListBox.SelectedItem);
    }

    internal void MoveSelection(int by)
    {
        if (_shown.Count == 0)
            return;
        ListBox.SelectedIndex = Math.Clamp(ListBox.SelectedIndex + by, 0, _shown.Count - 1);
        ListBox.ScrollIntoView(ListBox.SelectedItem);
    }

    private static int Quality(string itemText, string query)
    {
        if (query.Length == 0)
            return 1;
        if (string.Equals(itemText, query, StringComparison.Ordinal))
            return 6;
        if (string.Equals(itemText, query, StringComparison.OrdinalIgnoreCase))
            return 5;
        if (itemText.StartsWith(query, StringComparison.Ordinal))
            return 4;
        if (itemText.StartsWith(query, StringComparison.OrdinalIgnoreCase))
            return 3;
        return itemText.Contains(query, StringComparison.OrdinalIgnoreCase) ? 2 : 0;
    }
}
