using System.Windows;
using Input.Observer.Config.Core.Plugins;

namespace Input.Observer.UI.Plugins;

/// <summary>
/// One plugin's hosted settings in a window of their own: the sections on the left, the selected
/// section's fields on the right. Opened by the plugins page and the style gallery.
/// </summary>
public partial class HostedSettingsWindow : Window
{
    private HostedSettingsWindow(HostedSettingsViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
        Loaded += async (_, _) => await viewModel.LoadAsync();
    }

    /// <summary>Shows the settings, owned by the window that holds <paramref name="owner"/>.</summary>
    public static void Open(HostedSettingsViewModel settings, DependencyObject owner)
    {
        var window = new HostedSettingsWindow(settings) { Owner = Window.GetWindow(owner) };
        window.Show();
    }

    private void OnCloseClick(object sender, RoutedEventArgs e) => Close();

    /// <summary>Picks a file for a file-path field; cancelling keeps the path it had.</summary>
    private void OnBrowseClick(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement { DataContext: SettingFieldViewModel field }) return;
        var dialog = new Microsoft.Win32.OpenFileDialog { Filter = Input.Observer.UI.Resources.Strings.HostedSettingsFileFilter };
        if (dialog.ShowDialog(this) == true) field.TextValue = dialog.FileName;
    }
}
