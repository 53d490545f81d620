using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Lists;

// One entry of the type dropdown. Tracks its group's name for as long as the choice
// lives, so the dropdown text never shows a stale name. A change to the group's name,
// state or scope rebuilds the list; a group added or deleted is handled by the
// collection notifications.
public sealed class GroupFilterChoice : ObservableObject
{
    readonly GroupFilterChoices _owner;

    internal GroupFilterChoice(
        GroupFilterChoices owner,
        ApplicationGroupModel? group,
        bool isSeparator = false
    )
    {
        _owner = owner;
        Group = group;
        IsSeparator = isSeparator;
        // The subscription lasts until Detach. All and the separator have no group, so they never
        // subscribe.
        if (group is not null)
            group.PropertyChanged += OnGroupChanged;
    }

    public ApplicationGroupModel? Group { get; }

    public bool IsSeparator { get; }

    /// <summary>
    /// The separator shows empty text. A choice with no group is All and shows the owner's label,
    /// which can change through AllLabel.
    /// </summary>
    public string Name => IsSeparator ? string.Empty : Group?.Name ?? _owner.AllLabel;

    internal void Detach()
    {
        if (Group is not null)
            Group.PropertyChanged -= OnGroupChanged;
    }

    internal void RaiseNameChanged() => OnPropertyChanged(nameof(Name));

    void OnGroupChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null PropertyName means every property may have changed, so it is treated like a
        // change to each one listed.
        if (e.PropertyName is nameof(ApplicationGroupModel.Name) or null)
            OnPropertyChanged(nameof(Name));
        // These properties decide whether a group is listed and where it sits, so any of them
        // reorders the dropdown through the owner.
        if (
            e.PropertyName
            is nameof(ApplicationGroupModel.Name)
                or nameof(ApplicationGroupModel.Enabled)
                or nameof(ApplicationGroupModel.IsGlobal)
                or nameof(ApplicationGroupModel.IsIgnored)
                or null
        )
            _owner.Rebuild();
    }
}
