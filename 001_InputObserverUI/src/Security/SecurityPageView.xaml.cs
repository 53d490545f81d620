using System;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Security;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Controls.Loading;
using Input.Observer.UI.Dialogs;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.Security;

/// <summary>
/// The Security page - lets the config, license and console files (and
/// <c>autocorrect.list</c>; see <see cref="SecurityPageViewModel"/>) be
/// protected with a password. Renders the view-model it is handed, and wires
/// its three dialog-opening delegates to the masked-entry dialogs.
/// </summary>
public partial class SecurityPageView : UserControl
{
    public SecurityPageViewModel ViewModel { get; }

    /// <summary>
    /// Supplies the page with its view-model.
    /// </summary>
    public SecurityPageView(SecurityPageViewModel viewModel)
    {
        ViewModel = viewModel;
        // Each delegate looks up the owner window when it is called, not at construction, when the
        // control is not yet inside a window.
        viewModel.ShowSetPasswordDialog = () => PasswordDialog.ShowSet(Window.GetWindow(this));
        viewModel.ShowChangeOrRemovePasswordDialog = () => PasswordDialog.ShowChangeOrRemove(Window.GetWindow(this));
        viewModel.ShowReconcilePasswordDialog = () => PasswordDialog.ShowEnter(Window.GetWindow(this), null);
        InitializeComponent();
        DataContext = viewModel;
        // Refresh once loaded so the busy overlay is up while the status
        // round trip runs.
        Loaded += async (_, _) =>
        {
            // The using ends the overlay both when RefreshAsync completes and when it throws.
            using (LoadingIndicator.Begin(this))
            {
                await ViewModel.RefreshAsync();
            }
        };
    }

    /// <summary>
    /// Parameterless constructor for the DataTemplate path; pulls the view-model
    /// from the app's service provider.
    /// </summary>
    public SecurityPageView()
        : this(((App)System.Windows.Application.Current).Services.GetRequiredService<SecurityPageViewModel>())
    {
    }

    /// <summary>
    /// Commits the password-cache slider: its value, rounded to whole seconds,
    /// becomes the input and is applied.
    /// </summary>
    private async void OnPasswordCacheCommitted(object sender, EventArgs e)
    {
        // The input is set before the command runs so the command reads the new value. Math.Round
        // rounds halves to even: 2.5 becomes 2 and 3.5 becomes 4.
        ViewModel.PasswordCacheSecondsInput = (uint)Math.Round(((ThresholdSlider)sender).Value);
        await ViewModel.ApplyPasswordCacheSecondsCommand.ExecuteAsync(null);
    }
}
