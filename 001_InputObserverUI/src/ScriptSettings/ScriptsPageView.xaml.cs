using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.ScriptSettings;
using Input.Observer.UI.Controls.Loading;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.ScriptSettings;

/// <summary>
/// The Scripts settings page. Thin shell - the page is built in XAML and every
/// binding resolves through the view-model this control is handed at
/// construction.
/// </summary>
public partial class ScriptsPageView : UserControl
{
    /// <summary>
    /// Supplies the page with its view-model.
    /// </summary>
    public ScriptsPageView(ScriptsPageViewModel viewModel)
    {
        ViewModel = viewModel;
        InitializeComponent();
        DataContext = viewModel;
        // Load once the page is loaded so the busy overlay is up while the
        // round trip runs.
        Loaded += async (_, _) =>
        {
            // The overlay covers the whole load, and the using ends it even when LoadCommand
            // throws.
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
    public ScriptsPageView()
        : this(((App)System.Windows.Application.Current).Services.GetRequiredService<ScriptsPageViewModel>())
    {
    }

    /// <summary>
    /// The page's view-model - the single source of truth.
    /// </summary>
    public ScriptsPageViewModel ViewModel { get; }
}
