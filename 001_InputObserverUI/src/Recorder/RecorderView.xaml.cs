/*
 * Recorder page code-behind that connects a shared view model to WPF. The constructor fills the
 * view model's callback slots with dialogs, window minimise and restore, and clipboard access, so
 * the view model can reach the UI without depending on it. It then binds the view model, loads
 * recordings on each Loaded event, and ticks a 250 ms timer that raises elapsed-time changes while
 * a recording runs. Deletes from the list command and from the row menu both go through
 * DeleteRecording, which selects the row and asks for confirmation before the view model's delete
 * command runs.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Recorder;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.UI.Actions;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Controls.Loading;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using WpfUserControl = System.Windows.Controls.UserControl;
using UiStrings = Input.Observer.UI.Resources.Strings;
namespace Input.Observer.UI.Recorder;
/// <summary>
/// Supplies the two switcher choices: false selects the recordings page and true selects settings.
/// A new list is built on every read.
/// </summary>
internal static class RecorderOptions {
    /// <summary>The two pages of the switcher.</summary>
    public static IReadOnlyList<ChoiceOption> Tabs => [
        new ChoiceOption(false, UiStrings.RecorderTabRecordings),
        new ChoiceOption(true, UiStrings.PageTabSettings),
    ];
}
public partial class RecorderView : WpfUserControl {
    /// <summary>
    /// Created and started in the constructor and stopped when the view unloads.
    /// </summary>
    private readonly DispatcherTimer _elapsedTimer;
    public RecorderView(RecorderPageViewModel viewModel) {
        ViewModel = viewModel;
        // Resolved from the application's service provider; GetRequiredService throws if no
        // IScriptCatalog is registered.
        ScriptCatalog = ((App)global::System.Windows.Application.Current).Services.GetRequiredService<IScriptCatalog>();
        viewModel.NameEmptyMessage = UiStrings.RecorderNameEmpty;
        viewModel.RecordingSummaryPhrase = CountText.Phrase(
            "RecorderRecordingSummaryOneFormat",
            "RecorderRecordingSummaryFormat");
        viewModel.ConfirmConvertToScript = (isRecording) => MessageDialog.ConfirmConvertToScript(
            Window.GetWindow(this),
            UiStrings.SnippetsConvertToScriptPrompt,
            isRecording);
        viewModel.ConfirmDeleteOldestAtCap = () => ConfirmDeleteDialog.ConfirmAction(
            Window.GetWindow(this),
            UiStrings.RecorderAtCapTitle,
            UiStrings.RecorderAtCapConfirm);
        viewModel.ShowStartConfirmationMessage = () => {
            MessageDialog.Show(
                Window.GetWindow(this),
                UiStrings.RecorderStartConfirmationTitle,
                UiStrings.RecorderStartConfirmationMessage,
                MessageDialogKind.Information);
            // The callback must return a Task, so a completed task is handed back once Show
            // returns.
            return System.Threading.Tasks.Task.CompletedTask;
        };
        // Minimise every open window of the app while recording and bring them back afterwards.
        viewModel.MinimizeWindows = () => {
            // Application.Current.Windows includes the window hosting this view, so it is
            // minimised too.
            foreach (Window window in global::System.Windows.Application.Current.Windows) {
                window.WindowState = WindowState.Minimized;
            }
        };
        viewModel.RestoreWindows = () => {
            foreach (Window window in global::System.Windows.Application.Current.Windows) {
                // Only windows that are minimised are reset to Normal; any other window keeps its
                // current state.
                if (window.WindowState == WindowState.Minimized) {
                    window.WindowState = WindowState.Normal;
                }
            }
            // Brings the window hosting this view to the front. The null check covers a view that
            // is not inside any window.
            Window.GetWindow(this)?.Activate();
        };
        // AlreadyActive gets its own message; every other outcome falls back to the
        // engine-no-answer text.
        viewModel.StartFailed = (outcome) => MessageDialog.Show(
            Window.GetWindow(this),
            UiStrings.RecorderStartFailedTitle,
            outcome == RecorderStartOutcome.AlreadyActive
                ? UiStrings.RecorderStartAlreadyActive
                : UiStrings.RecorderEngineNoAnswer,
            MessageDialogKind.Information);
        viewModel.StopFailed = (outcome) => MessageDialog.Show(
            Window.GetWindow(this),
            UiStrings.RecorderStopFailedTitle,
            outcome switch {
                RecorderStopOutcome.NothingRecorded => UiStrings.RecorderStopNothingRecorded,
                RecorderStopOutcome.WriteFailed => UiStrings.RecorderStopWriteFailed,
                _ => UiStrings.RecorderEngineNoAnswer,
            },
            MessageDialogKind.Information);
        // The clipboard belongs to the app, so it is wired here rather than in the portable shared code.
        viewModel.CopyToClipboard = (text) => {
            // Null or empty text is skipped, because Clipboard.SetText rejects null and there is
            // nothing to copy.
            if (!string.IsNullOrEmpty(text)) {
                global::System.Windows.Clipboard.SetText(text);
            }
        };
        PageScope.SetPage(this, this);
        InitializeComponent();
        DataContext = viewModel;
        // The list's built-in delete is routed through DeleteRecording, so it asks for the same
        // confirmation as the row menu.
        RecordingList.DeleteCommand = new RelayCommand<ObjectListItem?>(DeleteRecording);
        // Recordings are loaded on every visit; only the first load shows the loading indicator.
        Loaded += async (_, _) => {
            // A null in a using statement is allowed and nothing is disposed. Once HasLoaded is
            // true, later visits reload without showing the indicator.
            using (viewModel.HasLoaded ? null : LoadingIndicator.Begin(this)) {
                await viewModel.LoadCommand.ExecuteAsync(null);
            }
        };
        // The elapsed time is refreshed while recording; the timer is stopped when the view unloads.
        _elapsedTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher) {
            Interval = TimeSpan.FromMilliseconds(250),
        };
        // The timer ticks throughout the view's lifetime, but elapsed changes are raised only
        // while IsRecording is true.
        _elapsedTimer.Tick += (_, _) => {
            if (ViewModel.IsRecording) {
                ViewModel.RaiseElapsedChanged();
            }
        };
        _elapsedTimer.Start();
        Unloaded += (_, _) => _elapsedTimer.Stop();
    }
    /// <summary>
    /// Parameterless constructor for XAML and other callers that do not pass a view model; it
    /// resolves RecorderPageViewModel from the app's services.
    /// </summary>
    public RecorderView() : this(((App)global::System.Windows.Application.Current).Services.GetRequiredService<RecorderPageViewModel>()) {
    }
    public RecorderPageViewModel ViewModel { get; }
    public AppShellState ShellState => ViewModel.ShellState;
    public IScriptCatalog ScriptCatalog { get; }
    /// <summary>
    /// A new choice list is built on every read, with false passed to ExecutionModeChoices.
    /// </summary>
    public IReadOnlyList<ChoiceOption> StepsScriptOptions => ActionEditorOptions.ExecutionModeChoices(false);
    /// <summary>Focus leaving the name box commits the name.</summary>
    private void OnNameLostFocus(object sender, RoutedEventArgs e) {
        ViewModel.CommitNameCommand.Execute(null);
    }
    private void OnNameKeyDown(object sender, KeyEventArgs e) {
        if (e.Key == Key.Enter) {
            ViewModel.CommitNameCommand.Execute(null);
            // Enter is handled here so the keystroke does not bubble further.
            e.Handled = true;
        }
    }
    /// <summary>The row menu deletes the selected recording.</summary>
    private void OnRowMenuDeleteClick(object sender, RoutedEventArgs e) {
        // Acts on the current SelectedItem; DeleteRecording returns early when that is null.
        DeleteRecording(ViewModel.SelectedItem);
    }
    /// <summary>
    /// Selects the item first, so SelectedRecording and DeleteCommand both refer to it. Stops when
    /// the item is null or does not resolve to a recording, and deletes only after the user
    /// confirms the dialog showing the recording's name.
    /// </summary>
    private void DeleteRecording(ObjectListItem? item) {
        if (item is null) {
            return;
        }
        ViewModel.SelectedItem = item;
        if (ViewModel.SelectedRecording is not { } recording) {
            return;
        }
        if (ConfirmDeleteDialog.Confirm(Window.GetWindow(this), recording.Name)) {
            ViewModel.DeleteCommand.Execute(null);
        }
    }
    /// <summary>The folder may not exist yet on a machine that has never recorded.</summary>
    private void OpenRecordingsFolder_Click(object sender, RoutedEventArgs e) {
        string folder = ViewModel.FolderPath;
        if (string.IsNullOrEmpty(folder)) {
            return;
        }
        // Falls back to the parent directory when the folder itself is missing; for example, a
        // missing "...\Recordings" opens its parent if that exists. Otherwise nothing opens.
        if (!Directory.Exists(folder)) {
            folder = Path.GetDirectoryName(folder) ?? string.Empty;
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) {
                return;
            }
        }
        // The path is quoted so folders with spaces reach Explorer as one argument; the returned
        // process is discarded.
        _ = Process.Start(new ProcessStartInfo("explorer.exe", $"\"{folder}\"") {
            UseShellExecute = true,
        });
    }
}
