/*
 * Connects the Sandbox view model to the screen. The constructor gives the view model its
 * localized words, the primary screen size and callbacks for confirming and copying, all before
 * InitializeComponent runs and before Loaded calls Load. A DispatcherTimer starts and stops as
 * IsPlaying changes and feeds the view model the real milliseconds between ticks. Mouse handlers
 * select and drag the pretend windows under mouse capture in whole-pixel steps, and a thumb's drag
 * deltas resize them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Input.Observer.Config.Core.Sandbox;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.Sandbox;

/// <summary>
/// The Sandbox page: lay out a pretend desktop, run a body against it and replay what happened.
/// The view supplies the words, the clipboard and the replay clock; the state is the view model's.
/// </summary>
public partial class SandboxView : UserControl
{
    /// <summary>
    /// Render priority at 16 ms gives roughly sixty ticks a second on the UI thread, which is where
    /// the view model's Tick runs.
    /// </summary>
    private readonly DispatcherTimer _clock;
    /// <summary>
    /// This is reset whenever playing starts, so the first tick does not count the time spent
    /// paused.
    /// </summary>
    private DateTime _lastTick;
    /// <summary>Where a window drag is, on the desktop canvas, as far as the window has followed.</summary>
    private Point _dragFrom;

    public SandboxView(SandboxPageViewModel viewModel)
    {
        ViewModel = viewModel;
        // The words are set before the DataContext and before Load runs, so they are in place
        // before the view binds and loads.
        viewModel.Words = new SandboxWords
        {
            DefaultLayoutName = Strings.SandboxDefaultLayoutName,
            NewLayoutNameFormat = Strings.SandboxNewLayoutNameFormat,
            NewWindowTitleFormat = Strings.SandboxNewWindowTitleFormat,
            StarterEditorTitle = Strings.SandboxStarterEditorTitle,
            StarterFolderTitle = Strings.SandboxStarterFolderTitle,
            StarterBrowserTitle = Strings.SandboxStarterBrowserTitle,
            StarterTypedText = Strings.SandboxStarterTypedText,
            SnippetName = Strings.SandboxSnippetName,
            SpeedFormat = Strings.SandboxSpeedFormat,
            EngineNoAnswer = Strings.SandboxEngineNoAnswer,
            TooLargeFormat = Strings.SandboxTooLargeFormat,
            RunOk = Strings.SandboxRunOk,
            RunLimitFormat = Strings.SandboxRunLimitFormat,
            RuntimeErrorFormat = Strings.SandboxRuntimeErrorFormat,
            RuntimeErrorNoStepFormat = Strings.SandboxRuntimeErrorNoStepFormat,
            RuntimeErrorLineFormat = Strings.SandboxRuntimeErrorLineFormat,
            StepsEngine = Strings.ActionEditorModeStepsOption,
            ScriptEngine = Strings.ActionEditorModeScriptOption,
            ScreenNameFormat = Strings.SandboxScreenNameFormat,
            Truncated = Strings.SandboxTruncated,
            StepsPanel = Strings.SandboxBodyTab,
            BeforeRunPanel = Strings.SandboxBeforeRunTab,
            ClipboardSummaryFormat = Strings.SandboxClipboardSummaryFormat,
            ClipboardEmpty = Strings.SandboxClipboardEmpty,
            MessageBoxSummaryFormat = Strings.SandboxMessageBoxSummaryFormat,
            MessageBoxSummaryDefault = Strings.SandboxMessageBoxSummaryDefault,
            AnswerNames = new Dictionary<SandboxMessageBoxAnswer, string>
            {
                [SandboxMessageBoxAnswer.Ok] = Strings.SandboxAnswerOk,
                [SandboxMessageBoxAnswer.Cancel] = Strings.SandboxAnswerCancel,
                [SandboxMessageBoxAnswer.Abort] = Strings.SandboxAnswerAbort,
                [SandboxMessageBoxAnswer.Retry] = Strings.SandboxAnswerRetry,
                [SandboxMessageBoxAnswer.Ignore] = Strings.SandboxAnswerIgnore,
                [SandboxMessageBoxAnswer.Yes] = Strings.SandboxAnswerYes,
                [SandboxMessageBoxAnswer.No] = Strings.SandboxAnswerNo,
            },
        };
        // The starter layout takes the size of the screen the app runs on.
        viewModel.DefaultScreenWidth = (int)SystemParameters.PrimaryScreenWidth;
        // SystemParameters reports device-independent units, and the cast drops the fraction; for
        // example, 1536.8 becomes 1536.
        viewModel.DefaultScreenHeight = (int)SystemParameters.PrimaryScreenHeight;
        viewModel.ConfirmConvertToScript = isRecording => MessageDialog.ConfirmConvertToScript(
            Window.GetWindow(this), Strings.SandboxConvertToScriptPrompt, isRecording);
        viewModel.CopyToClipboard = text =>
        {
            // Null or empty text leaves the clipboard as it was.
            if (string.IsNullOrEmpty(text)) return;
            // Clipboard.SetText throws an ExternalException when the clipboard cannot be opened;
            // the copy then does nothing instead of failing the command.
            try { Clipboard.SetText(text); }
            catch (System.Runtime.InteropServices.ExternalException) { }
        };
        InitializeComponent();
        DataContext = viewModel;

        // The replay clock runs only while the view model is playing.
        _clock = new DispatcherTimer(DispatcherPriority.Render, Dispatcher) { Interval = TimeSpan.FromMilliseconds(16) };
        _clock.Tick += (_, _) =>
        {
            var now = DateTime.UtcNow;
            // The real elapsed time is passed, not the 16 ms interval, so late ticks advance
            // playback by the time that actually passed. Ticks at 0, 17 and 50 ms pass 17 and then
            // 33.
            ViewModel.Tick((now - _lastTick).TotalMilliseconds);
            _lastTick = now;
        };
        viewModel.PropertyChanged += (_, e) =>
        {
            // Only IsPlaying changes start or stop the clock.
            if (e.PropertyName != nameof(SandboxPageViewModel.IsPlaying)) return;
            if (ViewModel.IsPlaying)
            {
                _lastTick = DateTime.UtcNow;
                _clock.Start();
            }
            else
            {
                _clock.Stop();
            }
        };
        Loaded += (_, _) => ViewModel.Load();
        // The shell persists the view model before it disposes it; Unloaded comes after that.
        Unloaded += (_, _) => _clock.Stop();
    }

    /// <summary>
    /// Lets XAML create the view; the view model comes from the app's service container.
    /// </summary>
    public SandboxView()
        : this(((App)Application.Current).Services.GetRequiredService<SandboxPageViewModel>())
    {
    }

    public SandboxPageViewModel ViewModel { get; }

    private void OnLayoutNameKeyDown(object sender, KeyEventArgs e)
    {
        // Enter commits the rename and Escape cancels it; Handled keeps the key from routing
        // further.
        if (e.Key == Key.Enter)
        {
            ViewModel.CommitLayoutNameCommand.Execute(null);
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            ViewModel.CancelRenameLayoutCommand.Execute(null);
            e.Handled = true;
        }
    }

    private void OnDesktopWindowMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Every press selects the window. The canvas point starts the drag, and capture keeps
        // moves arriving when the pointer leaves the window.
        if (sender is FrameworkElement { DataContext: SandboxDesktopWindow window })
        {
            ViewModel.SelectWindow(window.Id);
            _dragFrom = e.GetPosition(DesktopCanvas);
            ((UIElement)sender).CaptureMouse();
        }
    }

    private void OnDesktopWindowMouseMove(object sender, MouseEventArgs e)
    {
        // Only a captured element moves, so a move without a preceding press does nothing.
        if (sender is FrameworkElement { IsMouseCaptured: true, DataContext: SandboxDesktopWindow window })
        {
            var at = e.GetPosition(DesktopCanvas);
            // The window moves by whole pixels; the rest stays in _dragFrom for the next move.
            var dx = Math.Round(at.X - _dragFrom.X);
            var dy = Math.Round(at.Y - _dragFrom.Y);
            ViewModel.MoveWindowBy(window.Id, dx, dy);
            // _dragFrom advances only by the amount applied. A drag from 10.0 to 12.6 moves 3 and
            // leaves _dragFrom at 13.0, and a next point of 13.2 rounds to 0. Math.Round rounds
            // halves to even.
            _dragFrom.Offset(dx, dy);
        }
    }

    /// <summary>
    /// Releasing capture ends the drag, since the move handler checks IsMouseCaptured.
    /// </summary>
    private void OnDesktopWindowMouseUp(object sender, MouseButtonEventArgs e) => ((UIElement)sender).ReleaseMouseCapture();

    private void OnDesktopWindowResize(object sender, DragDeltaEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: SandboxDesktopWindow window })
        {
            // Resize deltas go through unrounded, unlike drag moves.
            ViewModel.ResizeWindowBy(window.Id, e.HorizontalChange, e.VerticalChange);
        }
    }
}
