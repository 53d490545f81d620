using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;
using Strings = Input.Observer.UI.Resources.Strings;

namespace Input.Observer.UI.Gestures;

/// <summary>The training window: learns a gesture from repeated drawings and saves it as a new gesture or a variant. Its own window so the page stays usable while training; closing it stops training and disposes the view-model.</summary>
public partial class TrainingWindow : Window
{
    /// <summary>
    /// Formats are assigned before InitializeComponent and DataContext, so the first binding pass
    /// already reads them.
    /// </summary>
    public TrainingWindow(TrainingViewModel viewModel)
    {
        ViewModel = viewModel;
        // The view-model owns no localized phrases; the trainer's composed texts read through these formats.
        viewModel.NewGestureName = Strings.GesturesNewGestureName;
        viewModel.SaveVariantFormat = Strings.TrainingSaveVariantFormat;
        viewModel.SuggestVariantFormat = Strings.TrainingSuggestVariantFormat;
        viewModel.SuggestNewFormat = Strings.TrainingSuggestNewFormat;
        viewModel.SuggestEmptyLibraryText = Strings.TrainingSuggestEmptyLibrary;
        viewModel.LeadPhrases = GestureLeadStrings.Phrases;
        InitializeComponent();
        DataContext = viewModel;
        // Removed again in OnClosed.
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
        Closed += OnClosed;
    }

    public TrainingViewModel ViewModel { get; }

    /// <summary>
    /// Training starts once the window has its handle. A refused start shows a dialog and then
    /// closes, which runs OnClosed and its stop.
    /// </summary>
    protected override async void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        // A refused start gets a dialog, and the window closes.
        if (!await ViewModel.StartAsync())
        {
            MessageDialog.Show(this, Strings.TrainingStartFailedTitle, Strings.TrainingStartFailedMessage, MessageDialogKind.Information);
            Close();
        }
    }

    private async void OnClosed(object? sender, EventArgs e)
    {
        // Unsubscribed first, so no default-button change reaches a closed window.
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        try
        {
            // A refused stop is reported on the owner only while it is still loaded and shown.
            if (!await ViewModel.StopAsync() && Owner is { IsLoaded: true, IsVisible: true } owner)
            {
                MessageDialog.Show(owner, Strings.TrainingStopFailedTitle, Strings.TrainingStopFailedMessage, MessageDialogKind.Information);
            }
        }
        finally
        {
            // Disposed in finally, so the view-model is released even when stopping throws.
            ViewModel.Dispose();
        }
    }

    /// <summary>Makes Save as new the default button only while a result is shown and no variant is suggested.</summary>
    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only these two properties decide the default button.
        if (e.PropertyName is nameof(TrainingViewModel.IsVariantSuggested) or nameof(TrainingViewModel.HasResult))
        {
            SaveNewButton.IsDefault = ViewModel.HasResult && !ViewModel.IsVariantSuggested;
        }
    }

    private void OnStrokeCompleted(object sender, StrokeCompletedEventArgs e)
    {
        ViewModel.SubmitStroke(e.Stroke);
    }

    private void OnNewNamePreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            // Enter saves only when the command allows it.
            if (ViewModel.SaveAsNewCommand.CanExecute(null))
            {
                ViewModel.SaveAsNewCommand.Execute(null);
            }

            // Swallowed even when the name is empty, so Enter in the box never reaches a default button.
            e.Handled = true;
        }
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
