using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.ImportExport;

/// <summary>
/// Backs the import preview dialog: the plan's rows plus a bulk decision and
/// the import itself. Import is gated on the plan being ready and on no import
/// already running.
/// </summary>
public sealed partial class ImportPreviewViewModel : ObservableObject {
    private readonly ConfigImportService _service;

    /// <summary>Creates the view-model for an expanded import plan.</summary>
    public ImportPreviewViewModel(ConfigImportService service, IConfigStore store, ImportPlan plan) {
        _service = service;
        Plan = plan;

        // Snapshot taken at construction, so groups added to the store afterwards are not offered
        // as targets.
        TargetGroups = [.. store.Document.ApplicationGroups
            .Select(g => new ImportTargetGroup(g.Id, g.Name))];

        // The plan's CanImport changes outside this view-model, so the Import
        // command must be told explicitly or its gate goes stale.
        Plan.PropertyChanged += (_, e) => {
            // Only CanImport matters here. IsImporting already refreshes the command through its
            // own attribute.
            if (e.PropertyName == nameof(ImportPlan.CanImport)) {
                ImportCommand.NotifyCanExecuteChanged();
            }
        };
    }

    /// <summary>The plan the dialog decides on; its Items are the per-row decisions.</summary>
    public ImportPlan Plan {
        get;
    }

    /// <summary>The groups an imported profile can be placed into.</summary>
    public IReadOnlyList<ImportTargetGroup> TargetGroups {
        get;
    }

    /// <summary>True when at least one row carries a script.</summary>
    public bool HasScripts => Plan.Items.Any(i => i.HasScript);

    /// <summary>True while any row still needs a decision.</summary>
    public bool HasUndecided => Plan.Items.Any(i => i.NeedsDecision);

    /// <summary>Decides every row to overwrite.</summary>
    [RelayCommand]
    private void OverwriteAll() => Plan.DecideAll(ImportDecision.Overwrite);

    /// <summary>Decides every row to be kept.</summary>
    [RelayCommand]
    private void KeepAll() => Plan.DecideAll(ImportDecision.Keep);

    /// <summary>True while the import is running, so a second run cannot start under it.</summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ImportCommand))]
    public partial bool IsImporting { get; set; }

    /// <summary>What the last import did, once it has run; <c>null</c> until then.</summary>
    [ObservableProperty]
    public partial ImportOutcome? Outcome { get; set; }

    /// <summary>Runs the import with the reviewed plan and records what it did.</summary>
    [RelayCommand(CanExecute = nameof(CanImport))]
    private async Task ImportAsync(CancellationToken cancellationToken) {
        // Set before the await so the Import command is disabled for the whole run, which blocks a
        // second concurrent import.
        IsImporting = true;
        try {
            // Outcome is assigned only when the service returns. A cancelled or throwing import
            // keeps the previous Outcome, or null.
            Outcome = await _service.ImportAsync(Plan, cancellationToken);
        } finally {
            // Reset in finally so a cancelled or failed import still re-enables the command.
            // Without it the dialog could never import again.
            IsImporting = false;
        }
    }

    /// <summary>Import is available while the plan allows it and no import is running.</summary>
    private bool CanImport() => Plan.CanImport && !IsImporting;
}
