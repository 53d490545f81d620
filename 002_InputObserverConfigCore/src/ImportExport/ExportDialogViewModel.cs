/*
 * Builds a tree of export rows from the config document, keeps their tick states consistent and
 * turns the ticked leaves into an export request. The constructor builds the tree, flattens it
 * into one list and runs Refresh once, so anything ticked from the start already has its
 * dependencies worked out. Ticking goes through SetChecked, which touches only visible leaves and
 * then calls Refresh. Refresh auto-ticks the snippets that ticked scripts call and sets lock and
 * need counts on gestures and profiles. Filter text changes and relabelling run ApplyFilter, which
 * sets row visibility. BuildRequest reads only the ticked leaves.
 */
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Snippets;

namespace Input.Observer.Config.Core.ImportExport;

/// <summary>Drives the export tree: the user ticks what goes into an export.</summary>
/// <remarks>
/// Ticking a script pulls in the snippets it calls, transitively: the snippets those snippets call come
/// along too. Gestures and profiles that ticked rules or groups refer to are locked while anything needs
/// them, and unlock the moment nothing does.
/// </remarks>
public sealed partial class ExportDialogViewModel : ObservableObject
{
    /// <summary>
    /// Read once in the constructor; the rows carry the document's own model objects.
    /// </summary>
    private readonly ConfigDocument _document;
    /// <summary>
    /// Every node of every root, filled once after the tree is built; Refresh, ApplyFilter and
    /// SetLabels walk it.
    /// </summary>
    private readonly List<ExportNode> _all = new();

    [ObservableProperty]
    private string _filterText = string.Empty;

    public ExportDialogViewModel(IConfigStore store)
    {
        _document = store.Document;
        Roots = BuildTree();
        _all.AddRange(Roots.SelectMany(r => r.SelfAndDescendants()));
        // Must run after _all is filled, since Refresh reads the leaves through it.
        Refresh();
    }

    public IReadOnlyList<ExportNode> Roots { get; }
    public bool IsConfigEncrypted => _document.General.EffectiveConfig.IsEncrypted;
    /// <summary>
    /// Looks only at leaves; Refresh raises it after every change.
    /// </summary>
    public bool CanExport => Leaves.Any(n => n.IsChecked == true);
    /// <summary>
    /// False when the filter hides every root; ApplyFilter raises it.
    /// </summary>
    public bool HasMatches => Roots.Any(r => r.IsVisible);
    private IEnumerable<ExportNode> Leaves => _all.Where(n => n.IsLeaf);

    /// <summary>Relabels every row and reapplies the filter.</summary>
    public void SetLabels(Func<ExportNode, string> label)
    {
        foreach (var node in _all)
        {
            // Called once for every node, categories and folders included.
            node.Label = label(node);
        }

        // The filter matches on Label, so it must run again after relabelling.
        ApplyFilter();
    }

    partial void OnFilterTextChanged(string value) => ApplyFilter();

    /// <summary>
    /// Only visible roots are passed, and SetChecked then skips hidden leaves, so rows hidden by
    /// the filter keep their tick.
    /// </summary>
    [RelayCommand]
    private void SelectAll() => SetChecked(Roots.Where(r => r.IsVisible), true);

    [RelayCommand]
    private void SelectNone() => SetChecked(Roots.Where(r => r.IsVisible), false);

    /// <summary>
    /// A single row goes through the same path, so Refresh still runs afterwards.
    /// </summary>
    internal void SetChecked(ExportNode node, bool value) => SetChecked([node], value);

    public ExportRequest BuildRequest()
    {
        var leaves = Leaves.ToList();
        var chosen = leaves.Where(n => n.IsChecked == true).ToList();

        // Section leaves carry their ImportSections flag as the model, and the global before and
        // after rows map to their own flags; every other kind adds nothing.
        var sections = ImportSections.None;
        foreach (var node in chosen)
        {
            sections |= node.Kind switch
            {
                ExportNodeKind.Section => (ImportSections)node.Model!,
                ExportNodeKind.GlobalBefore => ImportSections.GlobalBefore,
                ExportNodeKind.GlobalAfter => ImportSections.GlobalAfter,
                _ => ImportSections.None,
            };
        }

        // The cast relies on the model type each kind is given in BuildTree; for example, a
        // GroupSettings leaf holds its ApplicationGroupModel.
        static IReadOnlyList<T> Of<T>(ExportNodeKind kind, List<ExportNode> chosen)
            => chosen.Where(n => n.Kind == kind).Select(n => (T)n.Model!).ToList();

        // EntireConfig is true when every leaf is ticked; with no leaves at all, both counts are
        // zero and it is also true.
        return new ExportRequest
        {
            EntireConfig = chosen.Count == leaves.Count,
            GroupSettings = Of<ApplicationGroupModel>(ExportNodeKind.GroupSettings, chosen),
            Actions = Of<ActionModel>(ExportNodeKind.Action, chosen),
            Gestures = Of<GestureDefinitionModel>(ExportNodeKind.Gesture, chosen),
            Profiles = Of<GestureProfileModel>(ExportNodeKind.Profile, chosen),
            Snippets = Of<SnippetModel>(ExportNodeKind.Snippet, chosen),
            ExclusionZones = Of<ExclusionZoneModel>(ExportNodeKind.ExclusionZone, chosen),
            GlobalEvents = Of<GlobalEventKind>(ExportNodeKind.GlobalEvent, chosen),
            Sections = sections,
        };
    }

    private IReadOnlyList<ExportNode> BuildTree()
    {
        var roots = new List<ExportNode>();

        // A category with no children is never added, so for example a document without gestures
        // gets no Gestures root.
        void Category(ExportCategory category, IEnumerable<ExportNode> children, bool expanded = false)
        {
            var node = new ExportNode(this, ExportNodeKind.Category, "", category) { IsExpanded = expanded };
            foreach (var child in children)
            {
                node.Add(child);
            }

            if (node.Children.Count > 0)
            {
                roots.Add(node);
            }
        }

        static ExportNode Leaf(ExportDialogViewModel owner, ExportNodeKind kind, string name, object? model)
            => new(owner, kind, name, model);

        // Each group row holds a settings leaf first and then its actions, sorted into category
        // folders; this category alone starts expanded.
        Category(ExportCategory.AppGroups, _document.ApplicationGroups.Select(group =>
        {
            var node = new ExportNode(this, ExportNodeKind.Group, group.Name, group);
            node.Add(Leaf(this, ExportNodeKind.GroupSettings, group.Name, group));
            foreach (var folder in Categorized(ExportNodeKind.ActionCategory, group.Actions, a => a.Category, a => Leaf(this, ExportNodeKind.Action, a.Name, a)))
            {
                node.Add(folder);
            }

            return node;
        }), true);

        Category(ExportCategory.Gestures, _document.Gestures.Select(g => Leaf(this, ExportNodeKind.Gesture, g.Name, g)));
        Category(ExportCategory.Profiles, _document.GestureProfiles.Select(p => Leaf(this, ExportNodeKind.Profile, p.Name, p)));
        Category(ExportCategory.Snippets, Categorized(ExportNodeKind.SnippetCategory, _document.Snippets, s => s.Category, s => Leaf(this, ExportNodeKind.Snippet, s.Name, s)));
        Category(ExportCategory.ExclusionZones, _document.ExclusionZones.Select(z => Leaf(this, ExportNodeKind.ExclusionZone, z.Description, z)));

        // Every global event kind is always listed, while the before and after rows appear only in
        // Explicit mode.
        var events = GlobalEventKinds.All.Select(k => Leaf(this, ExportNodeKind.GlobalEvent, "", k)).ToList();
        if (_document.GlobalBefore.Mode == BeforeAfterMode.Explicit)
        {
            events.Add(Leaf(this, ExportNodeKind.GlobalBefore, "", _document.GlobalBefore));
        }

        if (_document.GlobalAfter.Mode == BeforeAfterMode.Explicit)
        {
            events.Add(Leaf(this, ExportNodeKind.GlobalAfter, "", _document.GlobalAfter));
        }

        Category(ExportCategory.GlobalEvents, events);
        // Section leaves store an ImportSections value, which BuildRequest ORs together.
        Category(ExportCategory.Appearance, new[] { ImportSections.HintWindow, ImportSections.GestureTrail, ImportSections.DisplayMessage }.Select(s => Leaf(this, ExportNodeKind.Section, "", s)));
        Category(ExportCategory.Settings, new[] { ImportSections.General, ImportSections.GestureMatching, ImportSections.TextExpansion }.Select(s => Leaf(this, ExportNodeKind.Section, "", s)));
        return roots;
    }

    /// <summary>
    /// Named folders come first, in the order their category is first seen, followed by
    /// uncategorized items as bare leaves. For example, categories "A", "", "B", "A" give folder A
    /// with items 1 and 4, then folder B with item 3, then item 2. Comparison is ordinal, so "a"
    /// and "A" become separate folders.
    /// </summary>
    private List<ExportNode> Categorized<T>(ExportNodeKind folderKind, IEnumerable<T> items, Func<T, string> category, Func<T, ExportNode> leaf)
    {
        // Materialized because the items are enumerated once per folder.
        var list = items.ToList();
        var folders = new List<ExportNode>();
        foreach (var name in list.Select(category).Where(c => c.Length > 0).Distinct(StringComparer.Ordinal))
        {
            var folder = new ExportNode(this, folderKind, name, null);
            foreach (var item in list.Where(i => category(i) == name))
            {
                folder.Add(leaf(item));
            }

            folders.Add(folder);
        }

        folders.AddRange(list.Where(i => category(i).Length == 0).Select(leaf));
        return folders;
    }

    private void SetChecked(IEnumerable<ExportNode> nodes, bool value)
    {
        foreach (var leaf in nodes.SelectMany(VisibleLeaves))
        {
            leaf.SetUserChecked(value);
        }

        // Runs once for the whole batch, not once per leaf.
        Refresh();
    }

    /// <summary>
    /// A hidden node yields nothing, even when its children are flagged visible.
    /// </summary>
    private static IEnumerable<ExportNode> VisibleLeaves(ExportNode node)
        => node.IsVisible
            ? (node.IsLeaf ? [node] : node.Children.SelectMany(VisibleLeaves))
            : [];

    /// <summary>
    /// Recomputes what the ticked scripts want sent with them, and locks and clears the rows accordingly.
    /// </summary>
    /// <remarks>
    /// Chosen snippets extend the set, and those are scanned in turn: a snippet added this way may call
    /// further named snippets, which also come along. The scan runs to a fixed point.
    ///
    /// Only what was ticked automatically is unticked again once nothing calls it any more.
    /// </remarks>
    private void Refresh()
    {
        var snippets = Leaves.Where(n => n.Kind == ExportNodeKind.Snippet).ToList();
        // When two snippets share a name, the first one wins.
        var byName = new Dictionary<string, ExportNode>(StringComparer.Ordinal);
        foreach (var node in snippets)
        {
            byName.TryAdd(((SnippetModel)node.Model!).Name, node);
        }

        Dictionary<ExportNode, int> wanted;
        bool grew;
        // Each pass rebuilds the wanted set from the scripts ticked now, including snippets ticked
        // in the previous pass; this is how calls are followed transitively. For example, if A
        // calls B and B calls C, ticking A ticks B in pass one and C in pass two, and pass three
        // changes nothing and stops.
        do
        {
            wanted = new Dictionary<ExportNode, int>();
            foreach (var script in CheckedScripts())
            {
                // Names are deduplicated per script, so a script that calls a snippet twice counts
                // once.
                foreach (var name in SnippetCallSites.NamesCalledBy(script).Distinct(StringComparer.Ordinal))
                {
                    if (byName.TryGetValue(name, out var node))
                    {
                        // Unknown names are ignored; the count is the number of ticked scripts
                        // calling the snippet.
                        wanted[node] = wanted.GetValueOrDefault(node) + 1;
                    }
                }
            }

            grew = false;
            foreach (var node in snippets)
            {
                var needed = wanted.ContainsKey(node);
                // A row already ticked by the user, or one marked Dismissed, is left as it is.
                if (needed && node.UserChecked != true && !node.Dismissed)
                {
                    node.SetUserChecked(true);
                    node.AutoChecked = true;
                    grew = true;
                }
                else if (!needed && node.AutoChecked)
                {
                    // Unticking can drop further snippets that only this one called, so another
                    // pass is needed.
                    node.SetUserChecked(false);
                    node.Dismissed = false;
                    grew = true;
                }
            }
        }
        while (grew);

        // Counts come from the final pass.
        foreach (var node in snippets)
        {
            node.NeededBy = wanted.GetValueOrDefault(node);
            if (node.NeededBy == 0)
            {
                // Clearing Dismissed lets a later need tick the row automatically again.
                node.Dismissed = false;
            }
        }

        var actions = CheckedModels<ActionModel>(ExportNodeKind.Action).ToList();
        var groups = CheckedModels<ApplicationGroupModel>(ExportNodeKind.GroupSettings).ToList();

        // Counts how many ticked actions reference each gesture, with repeats inside one action
        // counted once. For example, two actions that each have two triggers on gesture "g" give g
        // a count of 2.
        var wantedGestures = actions
            .SelectMany(a => a.Triggers.Where(t => t.ReferencesGesture).Select(t => t.GestureId).Distinct(StringComparer.Ordinal))
            .GroupBy(id => id, StringComparer.Ordinal)
            .ToDictionary(g => g.Key, g => g.Count(), StringComparer.Ordinal);

        // Profile ids are gathered from ticked actions and group settings, each deduplicated per
        // owner before counting.
        var wantedProfiles = actions.Select(a => (IEnumerable<string>)a.ProfileIds)
            .Concat(groups.Select(g => g.ProfileIds))
            .Select(ids => ids.Distinct(StringComparer.Ordinal))
            .SelectMany(ids => ids)
            .GroupBy(id => id, StringComparer.Ordinal)
            .ToDictionary(g => g.Key, g => g.Count(), StringComparer.Ordinal);

        foreach (var node in Leaves)
        {
            // -1 marks the kinds that are not gestures or profiles, so their NeededBy, including
            // the snippet counts set above, is left alone.
            var count = node.Kind switch
            {
                ExportNodeKind.Gesture => wantedGestures.GetValueOrDefault(((GestureDefinitionModel)node.Model!).Id),
                ExportNodeKind.Profile => wantedProfiles.GetValueOrDefault(((GestureProfileModel)node.Model!).Id),
                _ => -1,
            };

            if (count >= 0)
            {
                node.NeededBy = count;
                // A count of zero unlocks the row again.
                node.IsLocked = count > 0;
            }
        }

        foreach (var node in _all)
        {
            // Raised on every node so that each row, folders and categories included, shows its
            // current tick state.
            node.RaiseIsChecked();
        }

        OnPropertyChanged(nameof(CanExport));
    }

    /// <summary>The models behind the ticked rows of one kind.</summary>
    private IEnumerable<T> CheckedModels<T>(ExportNodeKind kind)
        => Leaves.Where(n => n.Kind == kind && n.IsChecked == true).Select(n => (T)n.Model!);

    /// <summary>
    /// Every script among what is ticked: action bodies, group before/after halves, snippets and the
    /// explicit halves of global events.
    /// </summary>
    private IEnumerable<ActionScriptModel> CheckedScripts()
        => CheckedModels<ActionModel>(ExportNodeKind.Action).Select(a => a.Script)
            .Concat(CheckedModels<ApplicationGroupModel>(ExportNodeKind.GroupSettings).SelectMany(g => new[] { g.Before.Script, g.After.Script }))
            .Concat(CheckedModels<SnippetModel>(ExportNodeKind.Snippet).Select(s => s.Script))
            .Concat(CheckedModels<GlobalEventKind>(ExportNodeKind.GlobalEvent).Select(k => _document.GlobalEvent(k).Script))
            .Concat(CheckedModels<BeforeAfterBindingModel>(ExportNodeKind.GlobalBefore).Select(b => b.Script))
            .Concat(CheckedModels<BeforeAfterBindingModel>(ExportNodeKind.GlobalAfter).Select(b => b.Script));

    private void ApplyFilter()
    {
        // An empty filter after trimming makes every row match.
        var filter = FilterText.Trim();
        foreach (var root in Roots)
        {
            Filter(root, filter, false);
        }

        foreach (var node in _all)
        {
            node.RaiseIsChecked();
        }

        OnPropertyChanged(nameof(HasMatches));
    }

    /// <summary>A row stays when it matches or has anything that does; its parent is then shown along with it.</summary>
    private static bool Filter(ExportNode node, string filter, bool ancestorMatched)
    {
        // A matching ancestor makes its whole subtree visible. Matching is a substring test that
        // ignores case under the current culture.
        var matches = ancestorMatched || filter.Length == 0 || node.Label.Contains(filter, StringComparison.CurrentCultureIgnoreCase);
        var below = false;
        foreach (var child in node.Children)
        {
            // Every child is visited, without stopping at the first match, so that every
            // visibility is set.
            below |= Filter(child, filter, matches);
        }

        node.IsVisible = matches || below;
        // Rows are only expanded, to show a matching descendant, and never collapsed; an empty
        // filter leaves expansion unchanged.
        if (filter.Length > 0 && below)
        {
            node.IsExpanded = true;
        }

        return node.IsVisible;
    }
}
