/*
 * Shows a modal preview of an import plan held by an ImportPreviewViewModel and then reports how
 * the import ended. The constructor fills the optional report box, the item and container lists
 * and the whole-config choice, then subscribes to the plan and the view model. A change to the
 * plan's replace-whole-config choice or to its resulting profile count rebuilds the blocked and
 * notes areas through UpdateBlocked. A new Outcome on the view model either closes the dialog as
 * imported or shows why the import was refused. The constructor is private, so Run is the way to
 * open the dialog.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.ImportExport;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.UI.ImportExport;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Dialogs;

public partial class ImportPreviewDialog : Window
{
    /// <summary>
    /// Shared by the constructor, UpdateBlocked and OnViewModelChanged; the plan and outcome are
    /// read from it on each update, so changes made through the bound controls are seen.
    /// </summary>
    private readonly ImportPreviewViewModel _viewModel;

    private ImportPreviewDialog(
        ImportPreviewViewModel viewModel,
        string fileName,
        Input.Observer.Config.Core.GlobalEvents.IGlobalEventTextProvider eventText,
        ImportReport? report)
    {
        // Must run before any named control such as FileNameText is used, because those fields are
        // only set by InitializeComponent.
        InitializeComponent();
        _viewModel = viewModel;
        DataContext = viewModel;
        FileNameText.Text = fileName;

        // The report box stays hidden when there is no report or its summary is empty; the full
        // text is set only when the summary has at least one line.
        if (report is { Summary: { Count: > 0 } })
        {
            ReportBox.Visibility = Visibility.Visible;
            Controls.BidiText.Set(ReportSummaryText, ImportExportText.Lines(report.Summary));
            ReportFullText.Text = report.Full;
        }
        var plan = viewModel.Plan;

        // ToList takes a snapshot of the rows, so later changes to the plan's item or container
        // collections do not appear in these lists.
        RowsList.ItemsSource = plan.Items.Select(i => new ImportPreviewRow(i, eventText)).ToList();
        ContainersList.ItemsSource = plan.Containers.Select(c => new ImportContainerRow(c, viewModel.TargetGroups)).ToList();

        // A whole-config file gets the panel that offers merge or replace, with merge chosen at
        // the start.
        if (plan.IsWholeConfig)
        {
            WholeConfigPanel.Visibility = Visibility.Visible;
            MergeRadio.IsChecked = true;
        }

        // Runs once by hand because the subscriptions are added only afterwards; every later
        // refresh comes from OnPlanChanged.
        UpdateBlocked();
        plan.PropertyChanged += OnPlanChanged;
        viewModel.PropertyChanged += OnViewModelChanged;
    }

    /// <summary>
    /// Summary lines fill the visible summary text, and Full is the complete report text shown
    /// beside it.
    /// </summary>
    public sealed record ImportReport(IReadOnlyList<string> Summary, string Full);

    // True when the file was imported.
    public static bool Run(
        Window? owner,
        ImportPreviewViewModel viewModel,
        string fileName,
        Input.Observer.Config.Core.GlobalEvents.IGlobalEventTextProvider eventText,
        ImportReport? report = null)
    {
        // ShowDialog gives true only when DialogResult was set to true; cancel or closing the
        // window yields false or null, and both count as not imported.
        var dialog = new ImportPreviewDialog(viewModel, fileName, eventText, report) { Owner = owner };
        return dialog.ShowDialog() == true;
    }

    /// <summary>
    /// Adds one note listing the ignored keys and one listing the entity paths of newer minor
    /// versions, each only when its list is non-empty. A file with neither gives an empty list.
    /// </summary>
    private static List<string> Notes(ImportPlan plan)
    {
        var notes = new List<string>();
        var file = plan.File;
        if (file.IgnoredKeys.Count > 0)
            notes.Add(ImportExportText.Format(Strings.ImportPreviewIgnoredKeysFormat, ImportExportText.Lines(file.IgnoredKeys)));
        if (file.NewerMinorVersions.Count > 0)
            notes.Add(ImportExportText.Format(
                Strings.ImportPreviewNewerMinorFormat,
                ImportExportText.Lines(file.NewerMinorVersions.Select(v => v.EntityPath))));
        return notes;
    }

    /// <summary>
    /// Blocking lines are plan problems, then unresolved references, then the profile-cap message
    /// when the cap is exceeded. The box collapses when there are none, but the text is still
    /// rebuilt so that lines from an earlier refresh are replaced. Missing snippets are added as a
    /// note, not as a block.
    /// </summary>
    private void UpdateBlocked()
    {
        var plan = _viewModel.Plan;
        var blocked = plan.Problems.Select(ImportExportText.PlanProblem)
            .Concat(plan.Unresolved.Select(ImportExportText.Unresolved)).ToList();
        if (plan.ExceedsProfileCap)
            blocked.Add(ImportExportText.ProfileCap(plan));
        BlockedBox.Visibility = blocked.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        Controls.BidiText.Set(BlockedText, ImportExportText.Lines(blocked));

        var notes = Notes(plan);
        if (plan.MissingSnippets.Count > 0)
            notes.Add(ImportExportText.Format(Strings.ImportPreviewMissingSnippetsFormat, ImportExportText.Lines(plan.MissingSnippets)));
        NotesList.ItemsSource = notes;
    }

    private void OnPlanChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Other plan property changes leave the blocked and notes areas unchanged.
        if (e.PropertyName is nameof(ImportPlan.ReplaceWholeConfig) or nameof(ImportPlan.ProfileCountAfterImport))
            UpdateBlocked();
    }

    // Refusals and an unavailable validator are shown on this dialog; a committed import closes it.
    private void OnViewModelChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a non-null Outcome is acted on; a change back to null leaves the dialog as it is.
        if (e.PropertyName != nameof(ImportPreviewViewModel.Outcome)) return;
        if (_viewModel.Outcome is not { } outcome) return;

        var issueText = new ConfigIssueText();
        // Validator advisories do not fail an import: show them once, then close.
        if (outcome.Kind == ImportOutcomeKind.Imported)
        {
            if (outcome.Validation?.Issues?.Advisories is { Count: > 0 } advisories)
            {
                var lines = ConfigIssueFormatter
                    .Format(advisories, outcome.Merged, issueText)
                    .Select(line => ConfigIssueFormatter.Line(line, issueText));
                MessageDialog.Show(
                    this,
                    Strings.ImportPreviewTitle,
                    ImportExportText.Format(Strings.ImportImportedWithNotesFormat, ImportExportText.Lines(lines)),
                    MessageDialogKind.Information);
            }
            // Closes the modal dialog, so Run returns true.
            DialogResult = true;
            return;
        }

        OutcomeBox.Visibility = Visibility.Visible;
        switch (outcome.Kind)
        {
            case ImportOutcomeKind.RefusedByChecks:
                OutcomeHeading.Text = Strings.ImportRefusedByChecksHeading;
                // Checks refusal: one line for each merge problem.
                Controls.BidiText.Set(OutcomeText, ImportExportText.Lines(outcome.MergeProblems.Select(ImportExportText.MergeProblemText)));
                break;
            case ImportOutcomeKind.RefusedByEngine:
                OutcomeHeading.Text = Strings.ImportRefusedByEngineHeading;
                var validation = outcome.Validation!;
                // A non-empty parse diagnostic replaces the repair list entirely; otherwise each
                // repair issue is formatted against the merged config. The truncation notice is
                // appended in either case.
                var refusals = validation.ParseDiagnostic.Length > 0
                    ? new List<string> { validation.ParseDiagnostic }
                    : ConfigIssueFormatter
                        .Format(validation.Issues.Repairs, outcome.Merged, issueText)
                        .Select(line => ConfigIssueFormatter.Line(line, issueText)).ToList();
                if (validation.Issues.Truncated)
                    refusals.Add(Strings.ImportRefusalsTruncated);
                Controls.BidiText.Set(OutcomeText, ImportExportText.Lines(refusals));
                break;
            // Any other kind gets the validator-unavailable heading, with the outcome's Detail
            // text shown as it is.
            default:
                OutcomeHeading.Text = Strings.ImportValidatorUnavailableHeading;
                Controls.BidiText.Set(OutcomeText, outcome.Detail);
                break;
        }
    }

    /// <summary>
    /// Cancel closes the dialog with false, so Run reports nothing imported.
    /// </summary>
    private void OnCancelClick(object sender, RoutedEventArgs e) => DialogResult = false;
}
