/*
 * Hosts the plugins page by wiring the view model's file-picker and confirmation delegates to WPF
 * dialogs, and keeps the page's data current. On load it refreshes behind a loading indicator. A
 * one-second timer then polls while a preview is active or rows are starting, and changes to
 * either flag start or stop it. Each poll does a full refresh when rows are starting and otherwise
 * refreshes only the preview state, skipping ticks while a poll is already running or the view
 * model is busy. Unloading stops the timer and any active preview, and Escape also stops a
 * preview.
 */
namespace Input.Observer.UI.Plugins
{
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Input.Observer.Config.Core.GlobalEvents;
    using Input.Observer.Config.Core.Plugins;
    using Input.Observer.Config.Core.Scripts;
    using Input.Observer.UI.Controls;
    using Input.Observer.UI.Dialogs;
    using Input.Observer.UI.Controls.Loading;
    using Microsoft.Win32;
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>View for interacting with built-in and optional plugins.</summary>
    /// <remarks>Supplies the view model's file pickers and confirms remove, disable, and engine callbacks.</remarks>
    /// <seealso cref="PluginsPageViewModel"/>
    public partial class PluginsView : UserControl, IPageEscapeHandler
    {
        /// <summary>
        /// Fires every second, but UpdatePoll runs it only while the view is loaded and a preview
        /// is active or rows are starting.
        /// </summary>
        private readonly DispatcherTimer _poll;
        /// <summary>
        /// The tick handler is async and the timer keeps firing during its awaits, so this flag
        /// stops polls from overlapping.
        /// </summary>
        private bool _polling;

        /// <inheritdoc cref="PluginsView"/>
        public PluginsView(PluginsPageViewModel viewModel)
        {
            ViewModel = viewModel;
            // The view model calls these delegates to show dialogs, which keeps the WPF dialog
            // code in the view.
            viewModel.PickExecutable = PickExecutable;
            viewModel.PickPurchaseFile = PickPurchaseFile;
            viewModel.ConfirmRemove = ConfirmRemove;
            viewModel.ConfirmDisable = ConfirmDisable;
            viewModel.ConfirmAllowEngineCallbacks = ConfirmAllowEngineCallbacks;
            viewModel.SettingsRequested += (_, settings) => HostedSettingsWindow.Open(settings, this);
            InitializeComponent();
            DataContext = viewModel;
            Loaded += async (_, _) =>
            {
                // The refresh is awaited inside the using block, so the indicator stays up until
                // the refresh finishes.
                using (LoadingIndicator.Begin(this))
                {
                    await this.ViewModel.RefreshAsync();
                }

                // Must run after load because UpdatePoll requires IsLoaded, so any flag changes
                // raised before loading could not have started the timer.
                this.UpdatePoll();
            };
            _poll = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _poll.Tick += async (_, _) => await this.PollAsync();
            viewModel.PropertyChanged += (_, e) =>
            {
                // Only the two properties that UpdatePoll reads trigger a fresh check.
                if (e.PropertyName is nameof(PluginsPageViewModel.IsPreviewActive) or nameof(PluginsPageViewModel.HasStartingRows))
                {
                    this.UpdatePoll();
                }
            };
            Unloaded += async (_, _) =>
            {
                // The timer is stopped first so that no tick starts a refresh while the preview is
                // being shut down.
                this._poll.Stop();
                if (this.ViewModel.IsPreviewActive)
                {
                    await this.ViewModel.StopPreviewAsync();
                }
            };
        }

        /// <summary>
        /// Returns true only when a preview is active and Escape was consumed to stop it. The stop
        /// is not awaited, so this returns before the preview has ended.
        /// </summary>
        public bool HandleEscape()
        {
            if (!this.ViewModel.IsPreviewActive)
            {
                return false;
            }

            _ = ViewModel.StopPreviewAsync();
            return true;
        }

        private void UpdatePoll()
        {
            // The IsLoaded check keeps the timer stopped when flags change while the view is
            // unloaded.
            if ((this.ViewModel.IsPreviewActive || this.ViewModel.HasStartingRows) && this.IsLoaded)
            {
                this._poll.Start();
            }
            else
            {
                this._poll.Stop();
            }
        }

        private async Task PollAsync()
        {
            // A tick that arrives during a running poll or a busy view model is dropped rather
            // than queued.
            if (this._polling || this.ViewModel.IsBusy)
            {
                return;
            }

            this._polling = true;
            try
            {
                // Rows that are still starting need a full refresh; otherwise only the preview
                // state is refreshed.
                if (this.ViewModel.HasStartingRows)
                {
                    await this.ViewModel.RefreshAsync();
                }
                else
                {
                    await this.ViewModel.RefreshPreviewStateAsync();
                }
            }
            finally
            {
                // Runs even when the refresh throws, so a failed poll does not cause every later
                // tick to be skipped.
                this._polling = false;
            }
        }

        /// <inheritdoc cref="PluginsView"/>
        public PluginsView()
            : this(((App)Application.Current).Services.GetRequiredService<PluginsPageViewModel>())
        {
        }

        public PluginsPageViewModel ViewModel { get; }

        private static string? PickExecutable()
        {
            OpenFileDialog dialog = new()
            {
                Filter = Input.Observer.UI.Resources.Strings.PluginsAddDialogFilter,
            };
            // Returns null when the dialog is cancelled. Unlike PickPurchaseFile, this dialog has
            // no owner window.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        private string? PickPurchaseFile()
        {
            OpenFileDialog dialog = new()
            {
                Filter = Input.Observer.UI.Resources.Strings.PluginsAddPurchaseFilter,
                CheckFileExists = true,
            };
            // The dialog is owned by the hosting window, and CheckFileExists prevents choosing a
            // file that does not exist.
            return dialog.ShowDialog(Window.GetWindow(this)) == true ? dialog.FileName : null;
        }

        private void OnBuyClick(object sender, RoutedEventArgs e)
        {
            // Only an absolute https URL held in the sender's Tag is opened through the shell. Any
            // other value is ignored.
            if (sender is FrameworkElement element
                && element.Tag is string url
                && Uri.TryCreate(url, UriKind.Absolute, out Uri? uri)
                && uri.Scheme == Uri.UriSchemeHttps)
            {
                try
                {
                    // A failure to launch the browser is swallowed, so the click does nothing.
                    Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
            }
        }

        private async void OnStopPreviewClick(object sender, RoutedEventArgs e)
        {
            await this.ViewModel.StopPreviewAsync();
        }

        private void OnCopyNameClick(object sender, RoutedEventArgs e)
        {
            // A missing, non-string or empty Tag does nothing, and a COMException from the
            // clipboard call is ignored.
            if ((sender as FrameworkElement)?.Tag is not string text || text.Length == 0)
            {
                return;
            }

            try
            {
                Clipboard.SetText(text);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }

        private void OnOpenFolderClick(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.Tag is not string executablePath || executablePath.Length == 0)
            {
                return;
            }

            try
            {
                // For an existing file, Explorer opens with that file selected; the path is quoted
                // so spaces survive. Otherwise the parent folder opens if it exists, and nothing
                // happens if neither exists.
                if (File.Exists(executablePath))
                {
                    Process.Start(new ProcessStartInfo("explorer.exe", $"/select,\"{executablePath}\"") { UseShellExecute = true });
                }
                else
                {
                    string? folder = Path.GetDirectoryName(executablePath);
                    if (folder is not null && Directory.Exists(folder))
                    {
                        Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
                    }
                }
            }
            catch (Exception exception) when (exception is System.ComponentModel.Win32Exception or ArgumentException)
            {
            }
        }

        /// <summary>
        /// Uses the destructive style and wraps the plugin name with Bidi.Name, as the remove and
        /// disable prompts do.
        /// </summary>
        private bool ConfirmAllowEngineCallbacks(PluginRowViewModel row)
        {
            return MessageDialog.Confirm(
                Window.GetWindow(this),
                Input.Observer.UI.Resources.Strings.PluginsAllowCallbacksConfirmTitle,
                string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Input.Observer.UI.Resources.Strings.PluginsAllowCallbacksConfirmFormat,
                    Input.Observer.Config.Core.Localization.Bidi.Name(row.DisplayName)),
                Input.Observer.UI.Resources.Strings.PluginsAllowCallbacksConfirmButton,
                destructive: true);
        }

        private bool ConfirmRemove(PluginRowViewModel row, IReadOnlyList<PluginReferenceIssue> dependents)
        {
            // With no dependents a plain removal prompt is shown; otherwise the prompt lists the
            // dependents through DependentLines.
            string message = dependents.Count == 0
                ? string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Input.Observer.UI.Resources.Strings.PluginsRemoveConfirmFormat,
                    Input.Observer.Config.Core.Localization.Bidi.Name(row.DisplayName))
                : string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Input.Observer.UI.Resources.Strings.PluginsRemoveDependentsConfirmFormat,
                    Input.Observer.Config.Core.Localization.Bidi.Name(row.DisplayName),
                    DependentLines(dependents));

            return MessageDialog.Confirm(
                Window.GetWindow(this),
                Input.Observer.UI.Resources.Strings.PluginsRemoveConfirmTitle,
                message,
                Input.Observer.UI.Resources.Strings.PluginsRemoveConfirmButton,
                destructive: true);
        }

        private bool ConfirmDisable(PluginRowViewModel row, IReadOnlyList<PluginReferenceIssue> dependents)
        {
            // Unlike ConfirmRemove, this always uses the dependents format. An empty list makes
            // DependentLines return an empty string.
            string message = string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                Input.Observer.UI.Resources.Strings.PluginsDisableConfirmFormat,
                Input.Observer.Config.Core.Localization.Bidi.Name(row.DisplayName),
                DependentLines(dependents));

            return MessageDialog.Confirm(
                Window.GetWindow(this),
                Input.Observer.UI.Resources.Strings.PluginsDisableConfirmTitle,
                message,
                Input.Observer.UI.Resources.Strings.PluginsDisableConfirmButton,
                destructive: true);
        }

        private static string DependentLines(IReadOnlyList<PluginReferenceIssue> dependents)
        {
            // The event text provider is resolved from the application's services on each call.
            // The list is capped at the default of 10 lines, plus a count of any remaining
            // dependents.
            IGlobalEventTextProvider events = ((App)Application.Current)
                .Services.GetRequiredService<IGlobalEventTextProvider>();

            return PluginReferenceText.Lines(
                dependents,
                issue => PluginReferenceText.Dependent(issue, events));
        }
    }
}
