/*
 * Code-behind for the Gestures page. The constructor gives the view-model its localized formats
 * before the XAML loads and then makes it the data context. Event handlers pass user actions on to
 * the view-model: test strokes, name commits on focus loss or Enter, and deletes that run only
 * after a blocking warning or a confirmation. At most one trainer window is open at a time, and
 * each gesture it saves goes to the view-model's Reveal. Usage rows raise OpenActionRequested, and
 * a size handler rearranges the trainer grid at a fixed width.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;
using Strings = Input.Observer.UI.Resources.Strings;

namespace Input.Observer.UI.Gestures;

/// <summary>The Gestures page: the library (filter, search, add), the selected gesture's shape and details, and a trainer window whose saved gestures are revealed in the library.</summary>
public partial class GesturesView : UserControl
{
    /// <summary>Page width at or above which the trainer shows its two columns side by side.</summary>
    private const double TwoColumnTrainerMinWidth = 1270;
    /// <summary>
    /// Width of one trainer column; side by side, the trainer column becomes 360 * 2 + 16 = 736.
    /// </summary>
    private const double TrainerColumnWidth = 360;
    private const double TrainerColumnGap = 16;

    /// <summary>
    /// The open trainer, or null. The window's Closed handler clears it, so the next Train click
    /// builds a new one.
    /// </summary>
    private TrainingWindow? _trainingWindow;

    public GesturesView(GesturesPageViewModel viewModel)
    {
        ViewModel = viewModel;
        // The view-model owns no localized phrases; the page's texts read through these formats.
        viewModel.CopyNameFormat = Strings.ActionEditorCopyNameFormat;
        viewModel.NameEmptyMessage = Strings.GesturesNameEmpty;
        // Unlike the formats around it, CountText.Phrase is given a singular and a plural resource
        // key by name.
        viewModel.VariantsPhrase = CountText.Phrase("GesturesVariantsOne", "GesturesVariantsFormat");
        viewModel.NoVariantsText = Strings.GesturesNoVariants;
        viewModel.UnusedText = Strings.GesturesUnused;
        viewModel.UsedByPhrase = CountText.Phrase("GesturesUsedByOne", "GesturesUsedByFormat");
        viewModel.VerdictLowFormat = Strings.GesturesVerdictLowFormat;
        viewModel.VerdictMatchFormat = Strings.GesturesVerdictMatchFormat;
        viewModel.VerdictKeepFormat = Strings.GesturesVerdictKeepFormat;
        viewModel.VerdictNoExamplesText = Strings.GesturesVerdictNoExamples;
        viewModel.LeadPhrases = GestureLeadStrings.Phrases;
        InitializeComponent();
        // Set after every format is assigned, so the view-model already holds its texts when
        // bindings first attach.
        DataContext = viewModel;
    }

    /// <summary>
    /// Resolves the view-model from the application's service provider; GetRequiredService throws
    /// if GesturesPageViewModel is not registered.
    /// </summary>
    public GesturesView() : this(((App)Application.Current).Services.GetRequiredService<GesturesPageViewModel>())
    {
    }

    public GesturesPageViewModel ViewModel { get; }

    public AppShellState ShellState => ViewModel.ShellState;

    /// <summary>Switches the trainer between stacked and side-by-side columns as the page crosses the two-column width.</summary>
    private void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        var twoColumn = ActualWidth >= TwoColumnTrainerMinWidth;
        // The second column's width doubles as the layout state: nonzero means two columns. At
        // 1300 wide with that column already at 1*, both sides are true and nothing is redone.
        if (twoColumn == TrainerSecondColumn.Width.Value > 0)
        {
            return;
        }

        // Two columns: the trainer column widens to 736, the right panel moves to row 0, column 1,
        // and each panel gets 8 of the 16 gap on its inner side. Stacked: the right panel moves
        // under the left in row 1 and the column is 360 wide.
        TrainerSecondColumn.Width = twoColumn ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
        TrainerColumn.Width = new GridLength(twoColumn ? TrainerColumnWidth * 2 + TrainerColumnGap : TrainerColumnWidth);
        Grid.SetRow(TrainerRight, twoColumn ? 0 : 1);
        Grid.SetColumn(TrainerRight, twoColumn ? 1 : 0);
        TrainerLeft.Margin = new Thickness(0, 0, twoColumn ? TrainerColumnGap / 2 : 0, 0);
        TrainerRight.Margin = new Thickness(twoColumn ? TrainerColumnGap / 2 : 0, 0, 0, 0);
    }

    /// <summary>Raised with the clicked usage row's group and action.</summary>
    public event Action<ApplicationGroupModel, ActionModel>? OpenActionRequested;

    private void OnUsageClick(object sender, RoutedEventArgs e)
    {
        // Only a clicked element whose DataContext is a GestureUsage raises the event; any other
        // sender is ignored.
        if ((sender as FrameworkElement)?.DataContext is GestureUsage usage)
        {
            OpenActionRequested?.Invoke(usage.Group, usage.Action);
        }
    }

    private void OnStrokeCompleted(object sender, StrokeCompletedEventArgs e)
    {
        ViewModel.SetTestStroke(e.Stroke);
    }

    private void OnTrainClick(object sender, RoutedEventArgs e)
    {
        // A second Train click brings the existing trainer to the front instead of opening another
        // one.
        if (_trainingWindow is not null)
        {
            _trainingWindow.Activate();
            return;
        }

        var trainingViewModel = ((App)Application.Current).Services.GetRequiredService<TrainingViewModel>();
        trainingViewModel.GestureSaved += (_, gesture) => ViewModel.Reveal(gesture);
        // Owned by the page's window, so the trainer stays above it.
        _trainingWindow = new TrainingWindow(trainingViewModel) { Owner = Window.GetWindow(this) };
        _trainingWindow.Closed += (_, _) => _trainingWindow = null;
        _trainingWindow.Show();
    }

    private void OnNameLostFocus(object sender, RoutedEventArgs e)
    {
        ViewModel.CommitNameCommand.Execute(null);
    }

    private void OnNameKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            ViewModel.CommitNameCommand.Execute(null);
            // Marked handled, so Enter does not travel further once the name is committed.
            e.Handled = true;
        }
    }

    private void OnDeleteClick(object sender, RoutedEventArgs e)
    {
        if (ViewModel.SelectedGesture is not { } gesture)
        {
            return;
        }

        var owner = Window.GetWindow(this);
        if (ViewModel.IsDeleteBlocked)
        {
            // Builds one bulleted line per using action, with its group in parentheses. Each name
            // and each finished line pass through Bidi.Name.
            var users = string.Join(Environment.NewLine, ViewModel.UsedBy.Select(u => "• " + Bidi.Name(Bidi.Name(u.ActionName) + " (" + Bidi.Name(u.GroupName) + ")")));
            MessageDialog.Show(owner, string.Format(Strings.GesturesDeleteBlockedTitleFormat, Bidi.Name(gesture.Name)), string.Format(Strings.GesturesDeleteBlockedDetailFormat, users), MessageDialogKind.Warning);
            return;
        }

        // The delete command runs only when the confirmation dialog returns true.
        if (ConfirmDeleteDialog.Confirm(owner, gesture.Name))
        {
            ViewModel.DeleteGestureCommand.Execute(null);
        }
    }
}
