using System.Windows.Controls;
using Input.Observer.Config.Core.DiagnosticConsole;
using Input.Observer.UI.Controls.Loading;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.DiagnosticConsole;

/// <summary>
/// The Diagnostic Console settings page. Thin shell - the page is built in XAML and every
/// binding resolves through the view-model this control is handed at construction.
/// </summary>
public partial class ConsolePageView : UserControl
{
    /// <summary>
    /// Supplies the page with its view-model.
    /// </summary>
    public ConsolePageView(ConsolePageViewModel viewModel)
    {
        ViewModel = viewModel;
        InitializeComponent();
        DataContext = viewModel;
        // Load once the page is loaded so the busy overlay is up while the round trip runs.
        Loaded += async (_, _) =>
        {
            using (LoadingIndicator.Begin(this))
            {
                await viewModel.LoadCommand.ExecuteAsync(null);
            }
        };
    }

    /// <summary>
    /// Parameterless constructor for the DataTemplate path; pulls the view-model from the app's
    /// service provider.
    /// </summary>
    public ConsolePageView()
        : this(((App)System.Windows.Application.Current).Services.GetRequiredService<ConsolePageViewModel>())
    {
    }

    /// <summary>
    /// The page's view-model - the single source of truth.
    /// </summary>
    public ConsolePageViewModel ViewModel { get; }
}
