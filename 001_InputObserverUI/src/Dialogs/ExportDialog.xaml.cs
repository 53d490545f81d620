/*
 * Modal window that lets the user choose which configuration nodes to export and then writes the
 * exported text to a file. Run builds the dialog around a view model and an import service and
 * shows it modally. The export handler asks for a target path, has the service turn the view
 * model's request into text, writes the file, and reports a failed write or any missing snippet
 * names. Run returns true only when the export handler closed the dialog after a successful write.
 */
using System.Windows;
using System.Windows.Input;
using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.ImportExport;
using Input.Observer.UI.ImportExport;
using Strings = Input.Observer.UI.Resources.Strings;

namespace Input.Observer.UI.Dialogs;

public partial class ExportDialog : Window
{
    private readonly ExportDialogViewModel _viewModel;
    private readonly ConfigImportService _service;

    private ExportDialog(
        ExportDialogViewModel viewModel,
        ConfigImportService service,
        IGlobalEventTextProvider eventText)
    {
        InitializeComponent();
        _viewModel = viewModel;
        _service = service;
        // Node labels are produced through ImportExportText.NodeLabel with the event text
        // provider, and are installed before the view model becomes the DataContext.
        viewModel.SetLabels(node => ImportExportText.NodeLabel(node, eventText));
        DataContext = viewModel;
    }

    public static bool Run(
        Window owner,
        ExportDialogViewModel viewModel,
        ConfigImportService service,
        IGlobalEventTextProvider eventText)
    {
        var dialog = new ExportDialog(viewModel, service, eventText) { Owner = owner };
        // ShowDialog returns a nullable bool, so both false and null (closed without a result) map
        // to false.
        return dialog.ShowDialog() == true;
    }

    // Space toggles the checkbox of a keyboard-selected row; a locked node ignores
    // the toggle.
    private void OnTreeKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Space && Tree.SelectedItem is ExportNode { IsLocked: false } node)
        {
            // `!= true` cycles a nullable check state: true becomes false, and both false and null
            // become true, so an indeterminate node turns fully checked.
            node.IsChecked = node.IsChecked != true;
            e.Handled = true;
        }
    }

    private void OnCancelClick(object sender, RoutedEventArgs e)
    {
        // Assigning DialogResult on a modal window closes it, and Run then returns false.
        DialogResult = false;
    }

    // DialogResult is set only after the file was written, so a failed write
    // leaves the dialog open with its settings intact.
    private void OnExportClick(object sender, RoutedEventArgs e)
    {
        var dialog = new Microsoft.Win32.SaveFileDialog
        {
            Title = Strings.ExportDialogTitle,
            Filter = Strings.ImportExportFileFilter,
            FileName = Strings.ExportDefaultFileName,
        };
        // Cancelling the save picker returns here, with the dialog still open and nothing
        // exported.
        if (dialog.ShowDialog(this) != true)
        {
            return;
        }

        // The export text is produced before the write is attempted, so a failed write discards
        // this result and the next click exports again.
        var result = _service.Export(_viewModel.BuildRequest());
        try
        {
            System.IO.File.WriteAllText(dialog.FileName, result.Text);
        }
        catch (Exception ex) when (ex is System.IO.IOException or UnauthorizedAccessException)
        {
            MessageDialog.Show(
                this,
                Strings.ExportDialogTitle,
                ImportExportText.Format(Strings.ExportWriteErrorFormat, dialog.FileName, ex.Message),
                MessageDialogKind.Error);
            return;
        }

        // Missing snippet names do not block the export: the file is already written, the user is
        // informed, and the dialog still closes with true.
        if (result.MissingSnippetNames.Count > 0)
        {
            MessageDialog.Show(
                this,
                Strings.ExportDialogTitle,
                ImportExportText.Format(
                    Strings.ExportMissingSnippetsFormat,
                    ImportExportText.Lines(result.MissingSnippetNames)),
                MessageDialogKind.Information);
        }
        DialogResult = true;
    }
}
