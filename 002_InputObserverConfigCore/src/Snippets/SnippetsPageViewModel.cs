using System.Collections.ObjectModel;
using System.Collections.Specialized;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Snippets;

/// <summary>
/// The Snippets page: named, reusable bodies — a list on the left, the chosen snippet's body (a rule's script/steps editor, reused as-is) on the right, and its name and category above the body. Snippets are not events, so
/// there is no event picker and no standard-events section here. Renaming and deleting are by name, and only a successfully applied rename rewrites the call sites; a deleted snippet is refused while any action still calls it.
/// </summary>
/// <remarks>
/// Lives in the headless core so its behaviour is unit-testable without any UI.
/// </remarks>
public sealed partial class SnippetsPageViewModel : ObservableObject, IDisposable, IRememberedSelection
{
    private readonly IConfigStore _store;
    private readonly IBuiltinCatalog _catalog;
    private readonly IScriptParseService _parser;
    private readonly RelevantConfigObjects _relevant;
    private readonly SelectionKeeper _selectionKeeper;
    private readonly Dictionary<SnippetModel, ObjectListItem> _itemsBySnippet = new();

    [ObservableProperty] private ObjectListItem? _selectedItem;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasSelectedSnippet))]
    private SnippetModel? _selectedSnippet;

    /// <summary>The snippets, each with the uses badge, in display order (category header then name).</summary>
    public ObservableCollection<ObjectListItem> Items { get; } = new();

    /// <summary>Every distinct category used by the snippets, for the pickers.</summary>
    public ObservableCollection<string> Categories { get; } = new();

    /// <summary>The event-action slots that call the selected snippet, for the ⚡ caller mark.</summary>
    public ObservableCollection<SnippetCallSite> Callers { get; } = new();

    [ObservableProperty] private string _newSnippetName = string.Empty;
    [ObservableProperty] private string _copyNameFormat = "{0}";
    [ObservableProperty] private string _uncategorisedHeader = string.Empty;
    [ObservableProperty] private string _usedByFormat = "{0}";
    [ObservableProperty] private string _nameEmptyMessage = string.Empty;
    [ObservableProperty] private string _nameInvalidMessage = string.Empty;
    [ObservableProperty] private string _nameTakenFormat = "{0} {1}";

    /// <summary>The editable name. Each change revalidates.</summary>
    [ObservableProperty] private string _nameText = string.Empty;

    /// <summary>The validation message ("" when the name is usable); revalidated on each change to the name.</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasNameError))]
    private string _nameError = string.Empty;

    public SnippetsPageViewModel(IConfigStore store, IBuiltinCatalog catalog, IScriptParseService parser, AppShellState shellState)
    {
        _store = store;
        _catalog = catalog;
        _parser = parser;
        ShellState = shellState;
        _relevant = new RelevantConfigObjects(CollectRelevant);
        // A remembered selection is kept only when it names no item or names a snippet still in
        // the collection.
        _selectionKeeper = new SelectionKeeper(Snippets, this, s => s.ItemId == null || Snippets.Any(x => x.Id == s.ItemId));
        _store.Changed += OnStoreChanged;
        Snippets.CollectionChanged += OnSnippetsChanged;
        // The list is built before the first item is selected, since selection goes through the
        // items.
        SyncItems();
        // With no snippets this leaves the selection null, and with it no editor.
        SelectedItem = Items.FirstOrDefault();
    }

    public AppShellState ShellState { get; }

    public void Dispose()
    {
        _store.Changed -= OnStoreChanged;
        Snippets.CollectionChanged -= OnSnippetsChanged;
        _selectionKeeper.Dispose();
        Editor?.Dispose();
    }

    public ConfigDocument Document => _store.Document;

    public ObservableCollection<SnippetModel> Snippets => Document.Snippets;

    public int SnippetCount => Snippets.Count;

    /// <summary>The number of distinct non-blank categories actually in use.</summary>
    public int CategoryCount =>
        Snippets.Select(s => s.Category).Where(c => c.Length > 0).Distinct(StringComparer.CurrentCultureIgnoreCase).Count();

    /// <summary>
    /// Confirms converting a steps body to script — forwarded to the editor's steps mode each time a snippet is selected,
    /// and to the editor in place when set.
    /// </summary>
    public Func<bool, bool>? ConfirmConvertToScript
    {
        get;
        set { field = value; Editor?.Steps.ConfirmConvertToScript = value; }
    }

    public bool HasSelectedSnippet => SelectedSnippet != null;

    /// <summary>The body editor for <see cref="SelectedSnippet"/> — a rule's script/steps editor, reused as-is; null while no snippet is selected.</summary>
    public ScriptBodyEditorViewModel? Editor { get; private set; }

    /// <summary>Whether <see cref="NameError"/> is non-empty — the error shows only once the name has a problem.</summary>
    public bool HasNameError => NameError.Length > 0;

    /// <summary>Whether any event-action slot calls the selected snippet — the Used by mark.</summary>
    public bool HasCallers => Callers.Count > 0;

    partial void OnUncategorisedHeaderChanged(string value) => SyncItems();

    partial void OnUsedByFormatChanged(string value) => SyncItems();

    partial void OnSelectedItemChanged(ObjectListItem? value) => SelectedSnippet = value?.Tag as SnippetModel;

    partial void OnSelectedSnippetChanged(SnippetModel? value)
    {
        // The previous editor is disposed before a new one is built, so only the selected
        // snippet's body has a live editor.
        Editor?.Dispose();
        Editor = value == null ? null : new ScriptBodyEditorViewModel(value.Script, _catalog, _parser);
        if (Editor != null)
        {
            // The confirmation is handed over on each selection because every selection builds a
            // fresh editor; setting the property later reaches the editor in place through its setter.
            Editor.Steps.ConfirmConvertToScript = ConfirmConvertToScript;
        }
        OnPropertyChanged(nameof(Editor));
        // Setting the name box revalidates it through OnNameTextChanged against the new selection.
        NameText = value?.Name ?? string.Empty;
        RefreshCategories();
        RefreshCallers();
        // Both commands depend on the selection, so their enabled state is refreshed here; the
        // callers refresh above also updates Delete when callers change.
        DuplicateSnippetCommand.NotifyCanExecuteChanged();
        DeleteSnippetCommand.NotifyCanExecuteChanged();
    }

    partial void OnNameTextChanged(string value) => NameError = DescribeNameProblem(value);

    /// <summary>
    /// Why the <paramref name="text"/> (trimmed) cannot be applied to the selection — the empty and invalid-character messages name the rule; "already used" names the other snippet and its category (a blank one reads
    /// as uncategorised). "" when it can be applied.
    /// </summary>
    private string DescribeNameProblem(string text)
    {
        // The selection is passed as the snippet being renamed, so keeping its own current name
        // does not count as taken.
        var check = SnippetNames.Check(text.Trim(), Snippets, SelectedSnippet);
        return check.Problem switch
        {
            SnippetNameProblem.Empty => NameEmptyMessage,
            SnippetNameProblem.InvalidCharacter => NameInvalidMessage,
            SnippetNameProblem.Taken => string.Format(System.Globalization.CultureInfo.CurrentCulture, NameTakenFormat,
                Bidi.Name(text.Trim()), check.Conflict!.Category.Length == 0 ? UncategorisedHeader : Bidi.Name(check.Conflict.Category)),
            _ => string.Empty,
        };
    }

    /// <summary>
    /// Applies the name edit: renames when valid — rewriting the event-action call sites — otherwise reverts the box to the unchanged stored name.
    /// </summary>
    [RelayCommand]
    private void CommitName()
    {
        if (SelectedSnippet is not { } snippet)
        {
            return;
        }
        var name = NameText.Trim();
        // An invalid name (empty, bad character or taken by another snippet) reverts the box to
        // the stored name instead of leaving the bad text in place.
        if (!SnippetNames.Check(name, Snippets, snippet).IsValid)
        {
            NameText = snippet.Name;
            return;
        }
        // An unchanged name skips the rewrite, so committing the same name touches no call site.
        if (name != snippet.Name)
        {
            // The call sites are rewritten under the old name before the snippet takes the new
            // one, so every caller that matched the old name still matches afterwards.
            SnippetCallSites.Rewrite(Document, snippet.Name, name);
            snippet.Name = name;
        }
        // The box is set to the trimmed name, so leading or trailing spaces the user typed
        // disappear on commit.
        NameText = name;
    }

    private void OnSnippetsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        SyncItems();
        OnPropertyChanged(nameof(SnippetCount));
        OnPropertyChanged(nameof(CategoryCount));
    }

    /// <summary>Registers the live objects this page depends on: the snippets, the action groups whose actions may call snippets, and the global-event actions.</summary>
    private void CollectRelevant(RelevantConfigObjects relevant)
    {
        relevant.AddTree(Document.Snippets);
        relevant.Add(Document.ApplicationGroups);
        foreach (var group in Document.ApplicationGroups)
        {
            relevant.Add(group);
            relevant.Add(group.Actions);
            foreach (var action in group.Actions)
            {
                relevant.Add(action);
                relevant.Add(action.Script);
            }
            relevant.AddTree(group.Before);
            relevant.AddTree(group.After);
        }
        relevant.AddTree(Document.GlobalBefore);
        relevant.AddTree(Document.GlobalAfter);
        foreach (var global in Document.GlobalEvents)
        {
            relevant.AddTree(global);
        }
    }

    private void OnStoreChanged(object? sender, ConfigChangedEventArgs e)
    {
        // Only changes to snippets, to actions that may call them, or to the before, after and
        // global blocks rebuild the list and the callers.
        if (!_relevant.Affects(e))
        {
            return;
        }
        SyncItems();
        RefreshCategories();
        RefreshCallers();
        OnPropertyChanged(nameof(CategoryCount));
    }

    /// <summary>
    /// Brings the list in line with <see cref="Snippets"/> (the display order is category then name), preserving <see cref="ObjectListItem"/> instances across reloads. The uses badge
    /// counts the calls to each snippet (<see cref="SnippetCallSites"/>).
    /// </summary>
    private void SyncItems()
    {
        // Call counts are keyed by name, so a snippet with no callers gets 0 from
        // GetValueOrDefault and shows no uses badge.
        var callCounts = SnippetCallSites.CountByName(Document);
        var ordered = ListOrder.CategoryThenName(Snippets, s => s.Category, s => s.Name).ToList();
        // The list holds one item per snippet instance; items whose snippet left the collection
        // are dropped first so the index-based moves and inserts below see only live items.
        foreach (var snippet in _itemsBySnippet.Keys.Where(s => !ordered.Contains(s)).ToList())
        {
            Items.Remove(_itemsBySnippet[snippet]);
            _itemsBySnippet.Remove(snippet);
        }
        // A selected snippet that is no longer in the collection is cleared here, which disposes
        // its editor and empties the callers, so nothing keeps editing a removed snippet.
        if (SelectedSnippet is { } selected && !Snippets.Contains(selected))
        {
            SelectedItem = null;
            SelectedSnippet = null;
        }
        // Walking the target order and moving or inserting at index i keeps Items[0..i] equal to
        // ordered[0..i] after each step; for example, with items [B, A] and order [A, B], step 0
        // moves A from index 1 to 0.
        for (var i = 0; i < ordered.Count; i++)
        {
            var snippet = ordered[i];
            var uses = callCounts.GetValueOrDefault(snippet.Name);
            var subtitle = uses > 0 ? string.Format(System.Globalization.CultureInfo.CurrentCulture, UsedByFormat, uses) : string.Empty;
            var group = snippet.Category.Length == 0 ? UncategorisedHeader : snippet.Category;
            // A surviving item is updated in place rather than replaced, so the list view keeps
            // its instance and the current selection across reloads.
            if (_itemsBySnippet.TryGetValue(snippet, out var existing))
            {
                existing.Title = snippet.Name;
                existing.SubtitleMono = subtitle;
                existing.GroupHeader = group;
                existing.SearchText = snippet.Category;
                var current = Items.IndexOf(existing);
                if (current != i)
                {
                    Items.Move(current, i);
                }
                continue;
            }
            // The snippet instance is the item's Tag, which OnSelectedItemChanged reads back as
            // the selected snippet.
            existing = new ObjectListItem(snippet.Name, subtitle, null, false, snippet) { GroupHeader = group, SearchText = snippet.Category, ThumbnailGlyph = "{}" };
            _itemsBySnippet[snippet] = existing;
            Items.Insert(i, existing);
        }
    }

    private void RefreshCategories() => ListOrder.SyncCategories(Categories, Snippets.Select(s => s.Category));

    /// <summary>Recomputes <see cref="Callers"/> (and <see cref="HasCallers"/>) for the selected snippet, refreshing the delete command only when anything changed.</summary>
    private void RefreshCallers()
    {
        IReadOnlyList<SnippetCallSite> next = SelectedSnippet is { } snippet ? SnippetCallSites.Find(Document, snippet.Name, snippet) : Array.Empty<SnippetCallSite>();
        // When the callers are unchanged the collection is left alone, which avoids needless
        // change notifications and a Delete re-evaluation.
        if (next.SequenceEqual(Callers))
        {
            return;
        }
        Callers.Clear();
        foreach (var site in next)
        {
            Callers.Add(site);
        }
        OnPropertyChanged(nameof(HasCallers));
        DeleteSnippetCommand.NotifyCanExecuteChanged();
    }

    /// <summary>Adds a snippet named from the new-snippet box (made unique against the snippets list) with an empty steps body, in the selected snippet's category, and selects it.</summary>
    [RelayCommand]
    private void NewSnippet()
    {
        var snippet = new SnippetModel
        {
            Name = SnippetNames.MakeUnique(NewSnippetName, Snippets.Select(s => s.Name)),
            Category = SelectedSnippet?.Category ?? string.Empty,
        };
        // A new snippet starts as an empty steps body.
        snippet.Script.Engine = "steps";
        Snippets.Add(snippet);
        Select(snippet);
    }

    /// <summary>Adds a snippet pre-filled from a recording: its body — steps (the default) or script — handed ready-made, named uniquely, selected, and its name field focused. Returns the new snippet.</summary>
    public SnippetModel CreateFromRecording(string suggestedName, string body, string engine = "steps")
    {
        var snippet = new SnippetModel { Name = SnippetNames.MakeUnique(suggestedName, Snippets.Select(s => s.Name)), Category = string.Empty };
        // Any engine other than "script" is treated as steps.
        if (engine == "script")
        {
            snippet.Script.Engine = "script";
            snippet.Script.ScriptBody = body;
        }
        else
        {
            snippet.Script.Engine = "steps";
            snippet.Script.StepsBody = body;
        }
        Snippets.Add(snippet);
        Select(snippet);
        // Focus is requested only after Select, so the name field already shows the new snippet's
        // name.
        NameFocusRequested?.Invoke();
        return snippet;
    }

    /// <summary>Asks the view to focus and select the name field.</summary>
    public event Action? NameFocusRequested;

    private bool CanChangeSelected() => SelectedSnippet != null;

    /// <summary>Duplicates the selected snippet under a unique name from the copy format, and selects the copy.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeSelected))]
    private void DuplicateSnippet()
    {
        if (SelectedSnippet is not { } snippet)
        {
            return;
        }
        var copy = snippet.Duplicate();
        // The copy name comes from the format before being made unique, so duplicating the same
        // snippet twice yields two different names.
        var copyName = string.Format(System.Globalization.CultureInfo.CurrentCulture, CopyNameFormat, snippet.Name);
        copy.Name = SnippetNames.MakeUnique(copyName, Snippets.Select(s => s.Name));
        Snippets.Add(copy);
        Select(copy);
    }

    /// <summary>Mirrors <see cref="HasCallers"/>: deleting is blocked while the selected snippet has callers.</summary>
    public bool IsDeleteBlocked => HasCallers;

    private bool CanDelete() => SelectedSnippet != null && !HasCallers;

    /// <summary>Deletes the selected snippet — a no-op while any event-action slot still calls it — selecting the next one.</summary>
    [RelayCommand(CanExecute = nameof(CanDelete))]
    private void DeleteSnippet()
    {
        // This repeats the CanExecute check, because a direct call or a stale command state could
        // still reach here while callers exist.
        if (SelectedSnippet is not { } snippet || HasCallers)
        {
            return;
        }
        // The index is taken before removal, because removing the snippet triggers SyncItems,
        // which drops its item from Items.
        var index = Items.IndexOf(SelectedItem!);
        Snippets.Remove(snippet);
        // The item that slid into the removed index is selected next, or the new last one when the
        // last item was deleted; for example, deleting index 4 of 5 selects the new index 3.
        Select(Items.Count == 0 ? null : Items[Math.Min(index, Items.Count - 1)].Tag as SnippetModel);
    }

    /// <summary>The selection the shell remembers across a backend trip: the selected snippet's id.</summary>
    public PageSelection CaptureSelection() => new(SelectedSnippet?.Id, null, false, null);

    /// <summary>The selection on return: reselects the snippet if it is still listed.</summary>
    public void RestoreSelection(PageSelection selection)
    {
        // The lookup goes through the listed items, so an id whose snippet is gone leaves the
        // current selection unchanged.
        if (_itemsBySnippet.Keys.FirstOrDefault(s => s.Id == selection.ItemId) is { } snippet)
        {
            Select(snippet);
        }
    }

    /// <summary>
    /// A snippet without a list item, or null, clears the selection.
    /// </summary>
    private void Select(SnippetModel? snippet) => SelectedItem = snippet != null && _itemsBySnippet.TryGetValue(snippet, out var item) ? item : null;
}
