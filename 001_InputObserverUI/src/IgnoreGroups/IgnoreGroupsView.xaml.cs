using System.Windows.Controls;
using Input.Observer.Config.Core.IgnoreGroups;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Shell;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.IgnoreGroups;

/// <summary>Lists the ignore groups, and edits the one that is selected.</summary>
public partial class IgnoreGroupsView : UserControl
{
    /// <summary>Creates the view over the given view-model and services.</summary>
    public IgnoreGroupsView(IgnoreGroupsPageViewModel viewModel, IWindowScanService scanService, IWindowIdentifyService? identifyService)
    {
        ViewModel = viewModel;
        ScanService = scanService;
        IdentifyService = identifyService;
        // The localized texts are handed to the view-model before DataContext is set, so the first
        // binding pass already sees them.
        viewModel.NewGroupName = Strings.IgnoreGroupsNewGroupName;
        viewModel.CopyNameFormat = Strings.ActionEditorCopyNameFormat;
        viewModel.NoRulesSubtitle = Strings.AppGroupsNoRulesSubtitle;
        viewModel.MoreRulesFormat = Strings.AppGroupsMoreRulesFormat;
        InitializeComponent();
        DataContext = viewModel;
        // The list's own delete command and the context menu both end in DeleteGroup, so both ask
        // first.
        GroupList.DeleteCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<ObjectListItem>(DeleteGroup);
    }

    /// <summary>Parameterless constructor used by the XAML designer.</summary>
    public IgnoreGroupsView() : this(
        ((App)System.Windows.Application.Current).Services.GetRequiredService<IgnoreGroupsPageViewModel>(),
        ((App)System.Windows.Application.Current).Services.GetRequiredService<IWindowScanService>(),
        ((App)System.Windows.Application.Current).Services.GetService<IWindowIdentifyService>())
    {
    }

    /// <summary>The view-model this view is bound to.</summary>
    public IgnoreGroupsPageViewModel ViewModel { get; }

    /// <summary>The shell this page and the editor share.</summary>
    public AppShellState ShellState => ViewModel.ShellState;

    /// <summary>The running window scanner.</summary>
    public IWindowScanService ScanService { get; }

    /// <summary>The selected-window identifier.</summary>
    public IWindowIdentifyService? IdentifyService { get; }

    /// <summary>Deletes the group the list's context menu was opened on.</summary>
    void OnRowMenuDeleteClick(object sender, System.Windows.RoutedEventArgs e)
    {
        // This deletes the view-model's selected item. When nothing is selected, nothing happens.
        DeleteGroup(ViewModel.SelectedItem);
    }

    /// <summary>Selects and deletes the group at the given item, asking first.</summary>
    void DeleteGroup(ObjectListItem? item)
    {
        if (item is null)
        {
            return;
        }

        // Selecting first is needed because the delete command takes no parameter and acts on the
        // selection. If the item maps to no group, the selection stays changed and nothing is
        // deleted.
        ViewModel.SelectedItem = item;
        if (ViewModel.SelectedGroup is not { } group)
        {
            return;
        }

        // The command runs only after the user confirms. The dialog's owner is the window hosting
        // this view.
        if (ConfirmDeleteDialog.Confirm(System.Windows.Window.GetWindow(this), group.Name))
        {
            ViewModel.DeleteGroupCommand.Execute(null);
        }
    }
}
