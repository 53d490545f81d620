using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.About;
using Input.Observer.UI.Controls.Loading;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.About;

/// <summary>
/// Minimal code-behind for the About page. Interop concerns (clipboard,
/// browser launch, the About/Welcome dialogs) stay here; state lives in the
/// <see cref="AboutPageViewModel"/> passed to the constructor so those
/// dialogs can be driven from the view without blocking their async paths.
/// </summary>
public partial class AboutPageView : UserControl
{
    public AboutPageView(AboutPageViewModel viewModel)
    {
        ViewModel = viewModel;
        // Window.GetWindow runs inside the delegates because the page has no window yet during
        // construction. The dialogs are owned by whichever window hosts the page when they are
        // invoked.
        viewModel.ShowActivationDialog = (email, key, previousResult) =>
            LicenseActivationDialog.Show(Window.GetWindow(this), email, key, previousResult);
        viewModel.PromptLicensePassword = refused =>
            PasswordDialog.ShowEnter(Window.GetWindow(this),
                refused ? Strings.LicensePasswordRefusedMessage : Strings.LicensePasswordPromptMessage);
        InitializeComponent();
        DataContext = viewModel;

        // Loaded can fire again each time the page re-enters the visual tree, so licence info is
        // refreshed on every visit.
        Loaded += async (_, _) =>
        {
            using (LoadingIndicator.Begin(this))
            {
                // Resuming on the UI thread lets the indicator be disposed there.
                await ViewModel.RefreshLicenseInfoAsync().ConfigureAwait(true);
            }
        };
    }

    /// <summary>
    /// This parameterless form is for XAML. It throws if the view model is not registered with the
    /// app's services.
    /// </summary>
    public AboutPageView()
        : this(((App)Application.Current).Services.GetRequiredService<AboutPageViewModel>())
    {
    }

    public AboutPageViewModel ViewModel { get; }

    private void OnShowWelcomeClick(object sender, RoutedEventArgs e) =>
        (Window.GetWindow(this) as ShellWindow)?.ShowWelcome();

    private void OnViewThirdPartyNoticesClick(object sender, RoutedEventArgs e) =>
        ThirdPartyNoticesDialog.Show(Window.GetWindow(this));

    private void OnCopyVersionClick(object sender, RoutedEventArgs e)
    {
        try
        {
            Clipboard.SetText(((AboutPageViewModel)DataContext).FullVersionText);
        }
        catch (System.Runtime.InteropServices.ExternalException)
        {
            // The clipboard is locked by another process; the copy is best effort.
        }
    }

    private void OnOpenUrlClick(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement fe && fe.Tag is string url && !string.IsNullOrEmpty(url))
        {
            // UseShellExecute is needed for a URL to open in the default browser. Without it, .NET
            // tries to run the URL as an executable.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
