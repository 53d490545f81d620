/*
 * Code-behind for the autocorrect page. The constructor hands the view model dialog callbacks, so
 * file pickers and message boxes stay in the view. It also subscribes to view-model events before
 * the XAML is built. Around each replacement of the visible rows, the grid's scroll offset,
 * current row and selection are captured in fields and restored afterwards. Keyboard, context-menu
 * and mouse handlers forward to view-model commands, always checking CanExecute first.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Input.Observer.Config.Core.Autocorrect;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Input.Observer.UI.Autocorrect;

public partial class AutocorrectPageView : UserControl
{
    public AutocorrectPageView(AutocorrectPageViewModel viewModel, IWindowIdentifyService? identifyService)
    {
        ViewModel = viewModel;
        viewModel.IdentifyService = identifyService;
        // Each dialog is owned by the window that hosts this control, resolved when the dialog
        // opens rather than at construction.
        viewModel.ConfirmClearAll = () => MessageDialog.Confirm(Window.GetWindow(this), Strings.AutocorrectClearAllTitle, Strings.AutocorrectClearAllMessage, Strings.AutocorrectClearAllConfirm, true);
        viewModel.PickImportFile = PickImportFile;
        viewModel.ShowImportSummary = plan => AutocorrectImportDialog.Show(Window.GetWindow(this), plan);
        viewModel.PickExportFile = PickExportFile;
        viewModel.ShowFileError = (path, error) => MessageDialog.Show(Window.GetWindow(this), Strings.AutocorrectFileErrorTitle, string.Format(CultureInfo.CurrentCulture, Strings.AutocorrectFileErrorFormat, path, error.Message), MessageDialogKind.Warning);
        viewModel.ShowExportLeftOut = count => MessageDialog.Show(Window.GetWindow(this), Strings.AutocorrectExportDialogTitle, string.Format(CultureInfo.CurrentCulture, Strings.AutocorrectExportLeftOutFormat, count), MessageDialogKind.Information);
        viewModel.ShowImportTooLarge = path => MessageDialog.Show(Window.GetWindow(this), Strings.AutocorrectImportDialogTitle, string.Format(CultureInfo.CurrentCulture, Strings.AutocorrectImportTooLargeFormat, path, SizeText.Mebibytes(AutocorrectPageViewModel.MaxImportFileBytes)), MessageDialogKind.Warning);
        viewModel.RowAdded += OnRowAdded;
        viewModel.VisibleRowsReplacing += OnVisibleRowsReplacing;
        viewModel.VisibleRowsReplaced += OnVisibleRowsReplaced;
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
        // RefreshShownText writes to named XAML elements, so it must run after InitializeComponent
        // creates them.
        InitializeComponent();
        DataContext = viewModel;
        RefreshShownText();
    }

    /// <summary>
    /// Used when XAML creates the page. The view model is required from the app's service provider,
    /// while the identify service may be absent and is passed as null.
    /// </summary>
    public AutocorrectPageView() : this(((App)Application.Current).Services.GetRequiredService<AutocorrectPageViewModel>(), ((App)Application.Current).Services.GetService<IWindowIdentifyService>()) { }

    public AutocorrectPageViewModel ViewModel { get; }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only changes to these two properties alter the counts, so other notifications are
        // ignored.
        if (e.PropertyName is nameof(AutocorrectPageViewModel.VisibleRows) or nameof(AutocorrectPageViewModel.EntryCount))
        {
            RefreshShownText();
        }
    }

    private void RefreshShownText()
    {
        // Shows the visible (filtered) row count against the total row count in the list.
        ShownText.Text = string.Format(CultureInfo.CurrentCulture, Strings.AutocorrectShownFormat, ViewModel.VisibleRows.Count, ViewModel.List.Rows.Count);
        EntryCountText.Text = CountText.Of(ViewModel.EntryCount, "AutocorrectCountOne", "AutocorrectCountFormat");
    }

    private string? PickImportFile()
    {
        var dialog = new OpenFileDialog
        {
            Title = Strings.AutocorrectImportDialogTitle,
            Filter = Strings.AutocorrectImportFileFilter,
            CheckFileExists = true,
        };
        // ShowDialog returns true only when the user confirms, so cancelling or closing yields
        // null.
        return dialog.ShowDialog(Window.GetWindow(this)) == true ? dialog.FileName : null;
    }

    private string? PickExportFile()
    {
        var dialog = new SaveFileDialog
        {
            Title = Strings.AutocorrectExportDialogTitle,
            Filter = Strings.AutocorrectExportFileFilter,
            FileName = DefaultExportName,
            AddExtension = true,
            DefaultExt = ".txt",
        };
        // With AddExtension on, a typed name without an extension gets one appended before the
        // path is returned.
        return dialog.ShowDialog(Window.GetWindow(this)) == true ? dialog.FileName : null;
    }

    private const string DefaultExportName = "autocorrect.txt";

    /// <summary>
    /// Deferred to Background priority so the grid has produced the new row before it is selected,
    /// scrolled into view and put into edit mode. Column index 1 requires the grid to have at least
    /// two columns.
    /// </summary>
    private void OnRowAdded(object? sender, AutocorrectRow row) => Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
    {
        RowsGrid.SelectedItem = row;
        RowsGrid.ScrollIntoView(row);
        RowsGrid.CurrentCell = new DataGridCellInfo(row, RowsGrid.Columns[1]);
        RowsGrid.Focus();
        RowsGrid.BeginEdit();
    }));

    private double? _keptOffset;
    private List<AutocorrectRow>? _keptSelection;
    /// <summary>
    /// Selections larger than this are not captured. For example, with 600 selected rows
    /// _keptSelection becomes null, and after the replacement only the current row is reselected.
    /// </summary>
    private const int MaxRestoredSelection = 500;
    private AutocorrectRow? _keptCurrent;

    private void OnVisibleRowsReplacing(object? sender, EventArgs e)
    {
        // Captured before the rows change, because replacing the items source resets scroll
        // position and selection.
        _keptOffset = RowsGrid.FindDescendant<ScrollViewer>()?.VerticalOffset;
        _keptCurrent = RowsGrid.CurrentItem as AutocorrectRow;
        _keptSelection = RowsGrid.SelectedItems.Count <= MaxRestoredSelection ? RowsGrid.SelectedItems.OfType<AutocorrectRow>().ToList() : null;
    }

    private void OnVisibleRowsReplaced(object? sender, AutocorrectRowsReplacedEventArgs e)
    {
        // Copied to locals and cleared at once, so a later replacement starts with a fresh
        // snapshot while this deferred restore still uses its own.
        var offset = _keptOffset;
        var selection = _keptSelection;
        var current = _keptCurrent;
        _keptOffset = null;
        _keptSelection = null;
        _keptCurrent = null;
        // Loaded priority runs the restore after the grid has taken in the new rows.
        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() =>
        {
            // Reference equality keeps only the exact row objects still shown, so a new row that
            // is merely equal in value is never selected by mistake.
            var visible = new HashSet<AutocorrectRow>(ViewModel.VisibleRows, ReferenceEqualityComparer.Instance);
            RowsGrid.UnselectAll();
            // A row that the event asks to select takes precedence over the saved selection, as
            // long as it is visible.
            if (e.Select is { } chosen && visible.Contains(chosen))
            {
                RowsGrid.SelectedItem = chosen;
                RowsGrid.CurrentCell = new DataGridCellInfo(chosen, RowsGrid.Columns[1]);
            }
            else
            {
                // Without a saved selection, the saved current row alone is reselected; an empty
                // list is used when there is none.
                foreach (var row in selection ?? (current is null ? [] : [current]))
                {
                    if (visible.Contains(row))
                    {
                        _ = RowsGrid.SelectedItems.Add(row);
                    }
                }
                if (current is not null && visible.Contains(current))
                {
                    RowsGrid.CurrentCell = new DataGridCellInfo(current, RowsGrid.Columns[1]);
                }
            }
            if (offset is { } restored)
            {
                RowsGrid.FindDescendant<ScrollViewer>()?.ScrollToVerticalOffset(restored);
            }
        }));
    }

    private void OnGridPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Only an unmodified Delete acts. While a cell's text box has focus, the key is left alone
        // so it deletes characters instead of rows.
        if (e.Key != Key.Delete || Keyboard.Modifiers != ModifierKeys.None || IsEditingCell())
        {
            return;
        }
        var selection = RowsGrid.SelectedItems;
        if (ViewModel.DeleteRowsCommand.CanExecute(selection))
        {
            ViewModel.DeleteRowsCommand.Execute(selection);
            // The key is marked handled only when rows were actually deleted, so the grid does not
            // also process it.
            e.Handled = true;
        }
    }

    private bool IsEditingCell() => Keyboard.FocusedElement is TextBox box && RowsGrid.IsAncestorOf(box);

    /// <summary>
    /// Re-evaluated each time the menu opens, because the selection may have changed since it was
    /// last shown.
    /// </summary>
    private void OnRowMenuOpened(object sender, RoutedEventArgs e) => RowMenuDelete.IsEnabled = ViewModel.DeleteRowsCommand.CanExecute(RowsGrid.SelectedItems);

    private void OnRowMenuDeleteClick(object sender, RoutedEventArgs e)
    {
        var selection = RowsGrid.SelectedItems;
        if (ViewModel.DeleteRowsCommand.CanExecute(selection))
        {
            ViewModel.DeleteRowsCommand.Execute(selection);
        }
    }

    private void OnSearchKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            // Enter applies the current search text immediately through ApplySearchNow.
            ViewModel.ApplySearchNow();
            e.Handled = true;
        }
    }

    private void OnExcludedAppKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter && ViewModel.AddExcludedAppCommand.CanExecute(null))
        {
            ViewModel.AddExcludedAppCommand.Execute(null);
            e.Handled = true;
        }
    }

    private void OnRemoveChipLoaded(object sender, RoutedEventArgs e)
    {
        if (sender is Button button && button.CommandParameter is string name)
        {
            // Gives each remove button an accessible name that includes the app name, so screen
            // readers can tell the chips apart.
            AutomationProperties.SetName(button, string.Format(CultureInfo.CurrentCulture, Strings.AutocorrectExcludedAppRemoveAutomationFormat, name));
        }
    }

    private bool _identifying;

    /// <summary>
    /// The mouse-down is marked handled before any checks, so it never travels further, even when
    /// ignored. The _identifying flag blocks a second run while one is still being awaited. Only
    /// InvalidOperationException and Win32Exception are caught and dropped; any other exception
    /// leaves this async void handler. The finally block clears the flag on every path.
    /// </summary>
    private async void OnIdentifyMouseDown(object sender, MouseButtonEventArgs e)
    {
        e.Handled = true;
        if (_identifying || !ViewModel.IdentifyExcludedAppCommand.CanExecute(null))
        {
            return;
        }
        _identifying = true;
        try
        {
            await ViewModel.IdentifyExcludedAppCommand.ExecuteAsync(null);
        }
        catch (Exception error) when (error is InvalidOperationException or System.ComponentModel.Win32Exception)
        {
        }
        finally
        {
            _identifying = false;
        }
    }
}
