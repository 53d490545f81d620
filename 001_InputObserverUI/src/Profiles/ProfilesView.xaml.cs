using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Input.Observer.Config.Core.Profiles;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.Profiles;

/// <summary>
/// The profiles page: profile cards that can be selected, renamed inline and deleted after a
/// confirmation that lists the impact.
/// </summary>
public partial class ProfilesView : UserControl
{
    /// <summary>
    /// Labels are set before DataContext is assigned, so the first binding pass already sees the
    /// localized text.
    /// </summary>
    public ProfilesView(ProfilesPageViewModel viewModel)
    {
        ViewModel = viewModel;
        viewModel.NewProfileName = Strings.ProfilesDefaultName;
        viewModel.NoProfileLabel = Strings.ProfilesNoProfileLabel;
        viewModel.ManageLabel = Strings.ProfilesTrayManage;
        viewModel.DeleteImpactLabel = Strings.ProfilesBannerDeleteImpact;
        viewModel.ProfileCapLabel = Strings.ProfilesBannerCap;
        InitializeComponent();
        DataContext = viewModel;
        // The engine's active profile and the profiles it knows are read on each visit; the page
        // recounts when the service reports the change.
        Loaded += async (_, _) =>
            await ((App)Application.Current).Services.GetRequiredService<IActiveProfileService>().RefreshAsync();
    }

    /// <summary>
    /// Parameterless form resolves the view model from the app's service provider. It throws if
    /// ProfilesPageViewModel is not registered.
    /// </summary>
    public ProfilesView()
        : this(((App)Application.Current).Services.GetRequiredService<ProfilesPageViewModel>())
    {
    }

    public ProfilesPageViewModel ViewModel { get; }

    private void OnCardMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: ProfileCardViewModel card })
        {
            ViewModel.SelectCardCommand.Execute(card);
        }
    }

    private void OnDeleteClick(object sender, RoutedEventArgs e)
    {
        // The delete button carries its card in Tag, not in DataContext.
        if (sender is not FrameworkElement { Tag: ProfileCardViewModel card })
        {
            return;
        }

        var impact = ViewModel.ComputeDeleteImpact(card);
        // The impact is computed before the dialog opens. The profile is deleted only when the
        // user confirms.
        if (Dialogs.ConfirmDeleteDialog.Confirm(Window.GetWindow(this), card.Name, ProfileImpactTextConverter.DialogLines(impact)))
        {
            ViewModel.DeleteProfileCommand.Execute(card);
        }
    }

    // The rename box takes focus and selects its text once it becomes visible; the focus is
    // deferred until the reveal has been processed.
    private void OnRenameBoxVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is TextBox { IsVisible: true } box)
        {
            // Input priority runs after pending layout and render work, so the box is already
            // shown when it takes focus.
            box.Dispatcher.BeginInvoke(new Action(() =>
            {
                box.Focus();
                box.SelectAll();
            }), DispatcherPriority.Input);
        }
    }

    private void OnRenameBoxKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not FrameworkElement { DataContext: ProfileCardViewModel card })
        {
            return;
        }

        // Marking Enter and Escape handled stops them from reaching outer handlers.
        if (e.Key == Key.Enter)
        {
            ViewModel.CommitRenameCommand.Execute(card);
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            ViewModel.CancelRenameCommand.Execute(card);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Clicking away commits the rename rather than discarding it.
    /// </summary>
    private void OnRenameBoxLostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: ProfileCardViewModel card })
        {
            ViewModel.CommitRenameCommand.Execute(card);
        }
    }
}
