using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.AppGroups;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.IgnoreGroups;

/// <summary>
/// The ignore groups page: the groups whose windows the engine leaves alone, in match order, and
/// the editor of the selected one's window rules.
/// </summary>
public sealed partial class IgnoreGroupsPageViewModel : GroupListPageViewModel
{
    public IgnoreGroupsPageViewModel(IConfigStore store, AppShellState shellState)
        : base(store, shellState)
    {
        RebuildItems(null);
    }

    protected override bool IsListed(ApplicationGroupModel group) => group.IsIgnored && !group.IsGlobal;

    protected override ApplicationGroupModel CreateGroup() => new() { IsIgnored = true };

    /// <summary>Makes the selected group an ordinary application group again, with the settings
    /// it kept while ignored.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeSelected))]
    private void ConvertToOrdinary()
    {
        if (SelectedGroup is not { IsGlobal: false } group)
            return;
        MoveOffPage(group, () => group.IsIgnored = false);
    }

    protected override void OnGroupSelected(ApplicationGroupModel? group)
        => ConvertToOrdinaryCommand.NotifyCanExecuteChanged();
}
