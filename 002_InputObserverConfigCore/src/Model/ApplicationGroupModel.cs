/*
 * Holds the editable state of one application group as observable properties and collections, so
 * editor bindings see each change. ChildNodes exposes the nested collections and models for
 * walking the config tree. Duplicate builds a detached copy: scalar settings go through an object
 * initializer, qualifier rules are rebuilt field by field, profile IDs are copied as strings, and
 * actions, exclusion zones and before/after scripts are copied through their own copy methods
 * instead of being shared.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Qualifiers;

namespace Input.Observer.Config.Core.Model;

/// <summary>
/// Editor representation of an application group.
/// <see cref="Id"/> is a new GUID for each instance, including duplicates.
/// </summary>
public partial class ApplicationGroupModel : ObservableObject, IConfigNode
{
    [ObservableProperty] private string _id = System.Guid.NewGuid().ToString("D");
    [ObservableProperty] private string _name = string.Empty;
    [ObservableProperty] private bool _enabled = true;
    /// <summary>
    /// The collections and nested models are get-only, so callers change their contents but never
    /// swap the instance, and Duplicate has to fill the copy's existing objects.
    /// </summary>
    public ObservableCollection<QualifierRule> Qualifiers { get; } = new();
    [ObservableProperty] private bool _isGlobal;
    [ObservableProperty] private QualifierMatchMode _qualifierMatchMode;
    [ObservableProperty] private bool _bubbleUpToGlobal = true;
    [ObservableProperty] private bool _isIgnored;
    [ObservableProperty] private bool _ignoreOnlyWhenFullscreen;
    [ObservableProperty] private bool _gesturesEnabled = true;
    [ObservableProperty] private bool _hotkeysEnabled = true;
    [ObservableProperty] private bool _mouseButtonsDraw = true;
    [ObservableProperty] private bool _autoDisableWhileFocused;
    public ObservableCollection<string> ProfileIds { get; } = new();
    public RegionLayoutModel RegionLayout { get; } = new();
    public BeforeAfterBindingModel Before { get; } = new();
    public BeforeAfterBindingModel After { get; } = new();
    public ObservableCollection<ActionModel> Actions { get; } = new();
    public ObservableCollection<ExclusionZoneModel> ExclusionZones { get; } = new();
    /// <summary>
    /// Nullable, and a null value is carried over unchanged by Duplicate.
    /// </summary>
    [ObservableProperty] private uint? _cancelTimeoutMs;

    /// <summary>
    /// Mixes collections and single models, so a consumer receives plain objects and must check the
    /// type of each one.
    /// </summary>
    public IEnumerable<object> ChildNodes => [Qualifiers, ProfileIds, RegionLayout, Before, After, Actions, ExclusionZones];

    public ApplicationGroupModel Duplicate()
    {
        // The copy keeps the fresh Id from its own field initializer instead of taking the
        // source's.
        var copy = new ApplicationGroupModel
        {
            Name                    = Name,
            Enabled                 = Enabled,
            QualifierMatchMode      = QualifierMatchMode,
            BubbleUpToGlobal        = BubbleUpToGlobal,
            IsIgnored               = IsIgnored,
            IgnoreOnlyWhenFullscreen = IgnoreOnlyWhenFullscreen,
            GesturesEnabled         = GesturesEnabled,
            HotkeysEnabled          = HotkeysEnabled,
            MouseButtonsDraw        = MouseButtonsDraw,
            AutoDisableWhileFocused = AutoDisableWhileFocused,
            CancelTimeoutMs         = CancelTimeoutMs,
        };
        // New rule objects are built so that editing a rule in the copy leaves the source rule
        // unchanged.
        foreach (var q in Qualifiers)
            copy.Qualifiers.Add(new QualifierRule { Kind = q.Kind, MatchType = q.MatchType, Value = q.Value, CaseSensitive = q.CaseSensitive });
        foreach (var profileId in ProfileIds)
            copy.ProfileIds.Add(profileId);
        // Values are written onto the copy's existing layout because RegionLayout cannot be
        // reassigned.
        copy.RegionLayout.Enabled = RegionLayout.Enabled;
        copy.RegionLayout.Rows    = RegionLayout.Rows;
        copy.RegionLayout.Cols    = RegionLayout.Cols;
        CopyBinding(Before, copy.Before);
        CopyBinding(After, copy.After);
        foreach (var a in Actions)
            copy.Actions.Add(a.Duplicate());
        foreach (var z in ExclusionZones)
            copy.ExclusionZones.Add(z.Duplicate());
        return copy;
    }

    /// <summary>
    /// Mode is assigned directly, while the script is copied onto the target's own script object
    /// through CopyFrom, so the two bindings never share a script instance.
    /// </summary>
    private static void CopyBinding(BeforeAfterBindingModel from, BeforeAfterBindingModel to)
    {
        to.Mode = from.Mode;
        to.Script.CopyFrom(from.Script);
    }
}
