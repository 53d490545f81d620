/*
 * Holds one node of a checkable export tree that belongs to an export dialog view model. Leaves
 * keep their own checked bit, while containers compute a tri-state value from their visible
 * children. Setting IsChecked goes through the owner's SetChecked, so the owner decides how a
 * change spreads. IsChecked is computed, so its change notice is raised only through
 * RaiseIsChecked.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using System.Collections.Generic;
using System.Linq;

namespace Input.Observer.Config.Core.ImportExport;

public sealed partial class ExportNode : ObservableObject
{
    private readonly ExportDialogViewModel _owner;
    private readonly List<ExportNode> _children = new();

    internal ExportNode(ExportDialogViewModel owner, ExportNodeKind kind, string name, object model)
    {
        _owner = owner;
        Kind = kind;
        Name = name;
        Model = model;
        Label = name;
    }

    public ExportNodeKind Kind { get; }
    public string Name { get; }
    public object Model { get; }
    public string Label { get; internal set; }
    public IReadOnlyList<ExportNode> Children => _children;
    public bool IsLeaf => Kind is not (ExportNodeKind.Category or ExportNodeKind.Group or ExportNodeKind.ActionCategory or ExportNodeKind.SnippetCategory);
    internal bool UserChecked { get; private set; }
    internal bool AutoChecked { get; set; }

    /// <summary>True when the user clicked a checked node to un-check it.
    /// Protects the node from automatic (re-)checking while keeping the
    /// manual tri-state behaviour intact.</summary>
    internal bool Dismissed { get; set; }

    /// <summary>Effective checked state: leaves use the explicit bit or the lock;
    /// containers reflect aggregate children (tri-state allowed). Only children that currently are
    /// <see cref="IsVisible"/> participate.</summary>
    public bool? IsChecked
    {
        get
        {
            if (IsLeaf)
            {
                // A locked leaf reads as checked even when the user bit is false.
                return UserChecked || IsLocked;
            }

            var anyChecked = false;
            var allChecked = true;
            var hasVisibleChildren = false;
            foreach (var child in _children.Where(c => c.IsVisible))
            {
                hasVisibleChildren = true;
                var c = child.IsChecked;
                // A partial (null) child counts as checked, so children true and false give null,
                // and true plus a partial child also give null.
                anyChecked |= !(c == false);
                allChecked &= c == true;
            }

            if (hasVisibleChildren)
            {
                return allChecked ? true : anyChecked ? null : false;
            }

            // No visible children gives false, even if hidden children are checked.
            return false;
        }
        // A null value from the view is treated as an uncheck.
        set => _owner.SetChecked(this, value == true);
    }

    internal void Add(ExportNode child) => _children.Add(child);
    internal void SetUserChecked(bool value)
    {
        UserChecked = value;
        AutoChecked = false;
        // Dismissed is set only when unchecking a node that others still need, and checking clears
        // it.
        Dismissed = !value && NeededBy > 0;
    }
    internal void RaiseIsChecked() => OnPropertyChanged(nameof(IsChecked));
    /// <summary>
    /// Pre-order: this node first, then each child's subtree in order.
    /// </summary>
    internal IEnumerable<ExportNode> SelfAndDescendants() => _children.SelectMany(c => c.SelfAndDescendants()).Prepend(this);

    [ObservableProperty]
    private int _neededBy;

    [ObservableProperty]
    private bool _isLocked;

    [ObservableProperty]
    private bool _isVisible = true;

    [ObservableProperty]
    private bool _isExpanded;
}
