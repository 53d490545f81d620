/*
 * Reader window that shows one help file in a WebView2, with its own minimize, maximize and close
 * buttons. A topic can be requested in three ways: by calling Navigate, by a registered window
 * message whose wParam is a HelpTopic, or by WM_COPYDATA carrying a marked UTF-16 hash. The two
 * message paths defer the call to Navigate through the dispatcher. The requested hash is kept in
 * _pendingHash, and the first navigation happens only once the browser has initialized. If
 * initialization fails, the address opens in the default browser and the window closes.
 * Normal-state bounds are tracked while the window lives, saved on close, and restored by the next
 * construction.
 */
namespace Input.Observer.UI.Help;

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Themes;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Resources;

/// <summary>The single reader window for the bundled help pages, without an app shell.</summary>
/// <remarks>
/// It hosts the same files the default browser would open, in a WebView2. Navigation is confined
/// to the help file this window was opened with: a link that points anywhere else is opened
/// externally instead.
/// </remarks>
public partial class HelpWindow : Window
{
    /// <summary>
    /// Standard Win32 message id for WM_COPYDATA, checked in WndProc.
    /// </summary>
    private const int WM_COPYDATA = 0x004A;

    /// <summary>
    /// Placed in <c>COPYDATASTRUCT.dwData</c> so the hash can't be mistaken for other copy data.
    /// </summary>
    internal const long CopyDataHashMarker = 0x494F484CL;

    /// <summary>How long <c>Copy link</c> keeps the "Copied" label before restoring it.</summary>
    private static readonly TimeSpan CopiedFeedback = TimeSpan.FromSeconds(2);

    private readonly string _file;
    private readonly AppShellState _shellState;
    private readonly DispatcherTimer _copiedTimer;
    /// <summary>
    /// The last hash requested. It is kept even after the browser is ready, because CurrentAddress
    /// falls back to it.
    /// </summary>
    private string? _pendingHash;
    /// <summary>
    /// Set only after the browser settings and event handlers are in place. Until then, Navigate
    /// just records the hash.
    /// </summary>
    private bool _browserReady;
    /// <summary>
    /// Zero until OnSourceInitialized runs. Every native call on the window checks it first.
    /// </summary>
    private nint _hwnd;
    private readonly UiSettingsStore _uiSettingsStore = new();

    /// <summary>
    /// The window's placement as it would sit at normal size. Every settings write needs it and
    /// captures it on exactly three events, because once maximized every geometry value describes
    /// the screen rather than this window.
    /// </summary>
    private Rect _normalBounds = Rect.Empty;

    /// <summary>
    /// Each construction overwrites this. OnClosed clears it only if it still points to the closing
    /// window, so an older window closing never clears a newer one.
    /// </summary>
    public static HelpWindow? Current { get; private set; }

    public HelpWindow(string file, string? hash, AppShellState shellState)
    {
        _file = file;
        _pendingHash = hash;
        _shellState = shellState;

        InitializeComponent();

        Current = this;

        _copiedTimer = new() { Interval = CopiedFeedback };
        // The tick stops the timer, so the "Copied" label reverts once per copy.
        _copiedTimer.Tick += (_, _) =>
        {
            _copiedTimer.Stop();
            CopyLinkButton.Content = Strings.HelpWindowCopyLinkButton;
        };

        // Placement is applied in the constructor, before the window is shown, so the Manual
        // startup location set there takes effect.
        ApplySavedPlacement(_uiSettingsStore.Load().HelpPlacement);

        _shellState.PropertyChanged += OnShellStatePropertyChanged;
        // TrackNormalBounds ignores any state other than Normal. Switching to maximized or
        // minimized therefore keeps the last normal bounds.
        StateChanged += (_, _) =>
        {
            TrackNormalBounds();
            UpdateMaximizeRestoreGlyph();
            UpdateMaximizedInset();
        };
        LocationChanged += (_, _) => TrackNormalBounds();
        SizeChanged += (_, _) => TrackNormalBounds();
        // Browser initialization waits for Loaded, after the window and its WebView2 control
        // exist.
        Loaded += async (_, _) => await InitializeBrowserAsync();
    }

    /// <summary>
    /// Shows a topic's slug and, when there is none, the page itself. Before the browser has started
    /// the address is saved rather than dropped, so the first link still lands on the right place.
    /// </summary>
    public void Navigate(string? hash)
    {
        // The hash is stored before the readiness check. A request made before the browser starts
        // is navigated to once InitializeBrowserAsync finishes.
        _pendingHash = hash;

        if (!_browserReady)
        {
            return;
        }

        Browser.CoreWebView2.Navigate(HelpFiles.Address(_file, hash).AbsoluteUri);
    }

    /// <summary>Restores a minimized window and activates it.</summary>
    public void BringToFront()
    {
        // Activate alone would not restore a minimized window, so the state is reset to Normal
        // first.
        if (WindowState == WindowState.Minimized)
        {
            WindowState = WindowState.Normal;
        }

        Activate();
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);

        // The HwndSource only exists once the source is initialized. The message hook, the window
        // property and the frame theme all need its handle.
        if (PresentationSource.FromVisual(this) is HwndSource source)
        {
            _hwnd = source.Handle;
            source.AddHook(WndProc);
            // Tags the native window with a named property. It is removed in OnClosing while the
            // handle is still valid.
            NativeMethods.SetProp(_hwnd, "InputObserver.ConfigUI.HelpWindow", new(1));
            ApplyFrameTheme();
        }

        UpdateMaximizeRestoreGlyph();
        UpdateMaximizedInset();
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        if (_hwnd != nint.Zero)
        {
            NativeMethods.RemoveProp(_hwnd, "InputObserver.ConfigUI.HelpWindow");
        }

        // Placement is saved before base.OnClosing runs. It is therefore written even if a closing
        // handler later cancels the close.
        SavePlacement();
        base.OnClosing(e);
    }

    protected override void OnClosed(EventArgs e)
    {
        // Unsubscribing stops the long-lived shell state from holding a reference to this closed
        // window through its event.
        _shellState.PropertyChanged -= OnShellStatePropertyChanged;
        _copiedTimer.Stop();

        if (Current == this)
        {
            Current = null;
        }

        base.OnClosed(e);
    }

    private nint WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
    {
        // The work-area helper adjusts the maximized size. The message is not marked handled, so
        // default processing still runs.
        if (msg == ScreenNativeMethods.WM_GETMINMAXINFO)
        {
            WindowWorkArea.ApplyToMinMaxInfo(hwnd, lParam);
        }
        else if (msg == (int)ConfigUiAttach.ShowHelpMessage
            && Enum.IsDefined<HelpTopic>((HelpTopic)wParam))
        {
            // Only values defined in HelpTopic are accepted. Any other wParam falls through
            // unhandled.
            handled = true;
            var topicHash = HelpTopics.Hash((HelpTopic)wParam);
            // Navigation is queued on the dispatcher instead of running inside the window
            // procedure.
            Dispatcher.BeginInvoke(() => Navigate(topicHash));
        }
        else if (msg == WM_COPYDATA && ReadCopiedHash(lParam) is { } hash)
        {
            handled = true;
            Dispatcher.BeginInvoke(() => Navigate(hash));
            // Returning nonzero tells the sender the copy data was accepted. Data that is rejected
            // returns zero and stays unhandled.
            return new nint(1);
        }

        return nint.Zero;
    }

    /// <summary>
    /// The hash is read synchronously here because WM_COPYDATA's buffer is only valid while the
    /// message is being handled. That is why WndProc defers only the resulting string. The checks
    /// require the marker, a byte count from 0 to 256 that is even (UTF-16 uses two bytes per
    /// char), and a non-null pointer whenever bytes are present. For example, cbData 20 reads 10
    /// chars. The result must still pass HelpTopics.IsValidHash, and a count of 0 yields the empty
    /// string, which is checked the same way.
    /// </summary>
    private static string? ReadCopiedHash(nint lParam)
    {
        if (lParam == nint.Zero)
        {
            return null;
        }

        var data = Marshal.PtrToStructure<CopyDataStruct>(lParam);

        if (data.dwData != CopyDataHashMarker
            || data.cbData is < 0 or > 256
            || data.cbData % 2 != 0
            || (data.cbData > 0 && data.lpData == nint.Zero))
        {
            return null;
        }

        var hash = data.cbData == 0
            ? string.Empty
            : Marshal.PtrToStringUni(data.lpData, data.cbData / sizeof(char));
        return HelpTopics.IsValidHash(hash) ? hash : null;
    }

    private async System.Threading.Tasks.Task InitializeBrowserAsync()
    {
        try
        {
            // CreationProperties have to be set before EnsureCoreWebView2Async. The profile data
            // lives in a fixed folder under local application data.
            Browser.CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Input.Observer",
                    "WebView2"),
            };
            // Sets the theme background before the core exists, so the control starts in the
            // theme's color rather than a default.
            Browser.DefaultBackgroundColor = BackgroundColor();

            await Browser.EnsureCoreWebView2Async();

            var core = Browser.CoreWebView2;

            // Dev tools, host objects, web messages, the status bar, autofill and password saving
            // are all turned off for this read-only viewer.
            core.Settings.AreDevToolsEnabled = false;
            core.Settings.AreHostObjectsAllowed = false;
            core.Settings.IsWebMessageEnabled = false;
            core.Settings.IsStatusBarEnabled = false;
            core.Settings.IsGeneralAutofillEnabled = false;
            core.Settings.IsPasswordAutosaveEnabled = false;

            core.NavigationStarting += OnNavigationStarting;
            core.NewWindowRequested += OnNewWindowRequested;
            core.DocumentTitleChanged += (_, _) => UpdateTitle();

            ApplyColorScheme();

            // Readiness is set only after the NavigationStarting handler is attached. The
            // navigation below is therefore the first one, and it passes through
            // OnNavigationStarting.
            _browserReady = true;
            OpenInBrowserButton.IsEnabled = true;
            CopyLinkButton.IsEnabled = true;
            Navigate(_pendingHash);
        }
        catch (Exception exception)
        when (exception is WebView2RuntimeNotFoundException
            or InvalidOperationException
            or COMException
            or ArgumentException)
        {
            // Only the listed exception types are caught. For any of them, the address, including
            // a hash queued so far, opens in the default browser and this window closes.
            DefaultBrowser.Open(HelpFiles.Address(_file, _pendingHash));
            Close();
        }
    }

    private void OnNavigationStarting(object? sender, CoreWebView2NavigationStartingEventArgs e)
    {
        // IsHelpFile compares only the local path, which excludes the fragment. Jumps between
        // topics in the same file are therefore allowed.
        if (IsHelpFile(e.Uri))
        {
            return;
        }

        // Any other address is cancelled here and handed to the default browser instead.
        e.Cancel = true;
        OpenExternally(e.Uri);
    }

    /// <summary>Opens an address that is not the help file in the default browser.</summary>
    private static void OpenExternally(string address)
    {
        // An address that doesn't parse as absolute is dropped silently.
        if (Uri.TryCreate(address, UriKind.Absolute, out var uri))
        {
            DefaultBrowser.Open(uri);
        }
    }

    private void OnNewWindowRequested(object? sender, CoreWebView2NewWindowRequestedEventArgs e)
    {
        // Marking the request handled stops WebView2 from opening its own window. The help file
        // loads in place instead.
        e.Handled = true;

        if (IsHelpFile(e.Uri))
        {
            // A help-file link that asks for a new window is loaded in this window instead.
            Browser.CoreWebView2.Navigate(e.Uri);
        }
        else
        {
            OpenExternally(e.Uri);
        }
    }

    /// <summary>Whether an address is one of the pages this window was opened to read.</summary>
    private bool IsHelpFile(string? uri) =>
        Uri.TryCreate(uri, UriKind.Absolute, out var address)
        && address.IsFile
        && string.Equals(
            Path.GetFullPath(address.LocalPath),
            Path.GetFullPath(_file),
            StringComparison.OrdinalIgnoreCase);

    private void UpdateTitle()
    {
        var documentTitle = Browser.CoreWebView2?.DocumentTitle;
        // A blank or missing document title falls back to the resource title.
        Title = string.IsNullOrWhiteSpace(documentTitle)
            ? Strings.HelpWindowTitle
            : documentTitle;
    }

    /// <summary>The address being read, falling back to the one asked for before the browser ran.</summary>
    private Uri CurrentAddress() =>
        _browserReady
        && Uri.TryCreate(Browser.CoreWebView2.Source, UriKind.Absolute, out var address)
        && IsHelpFile(address.AbsoluteUri)
            ? address
            : HelpFiles.Address(_file, _pendingHash);

    private void OpenInBrowserButton_Click(object sender, RoutedEventArgs e)
    {
        // Falls back to the file plus the pending hash if the browser is not ready or is showing
        // something else.
        DefaultBrowser.Open(CurrentAddress());
    }

    private void CopyLinkButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // The clipboard can be held by another application at the moment of the click.
            System.Windows.Clipboard.SetText(CurrentAddress().AbsoluteUri);
        }
        catch (ExternalException)
        {
            return;
        }

        // Reached only when the clipboard write succeeded. A busy clipboard leaves the label
        // unchanged.
        CopyLinkButton.Content = Strings.HelpWindowLinkCopied;
        // Stopping before starting restarts the countdown. Repeated clicks keep the label for the
        // full interval after the last click.
        _copiedTimer.Stop();
        _copiedTimer.Start();
    }

    private void OnShellStatePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only Theme changes matter here. Both the native frame and the page colors follow it.
        if (e.PropertyName != nameof(AppShellState.Theme))
        {
            return;
        }

        ApplyFrameTheme();
        ApplyColorScheme();
    }

    private void ApplyColorScheme()
    {
        // Null before initialization. InitializeBrowserAsync calls this again once the core
        // exists.
        if (Browser.CoreWebView2 is null)
        {
            return;
        }

        Browser.CoreWebView2.Profile.PreferredColorScheme = ThemeManager.CurrentIsDark
            ? CoreWebView2PreferredColorScheme.Dark
            : CoreWebView2PreferredColorScheme.Light;
        Browser.DefaultBackgroundColor = BackgroundColor();
    }

    private void ApplyFrameTheme()
    {
        if (_hwnd != nint.Zero)
        {
            DwmNativeMethods.TrySetImmersiveDarkMode(_hwnd, ThemeManager.CurrentIsDark);
        }
    }

    private static System.Drawing.Color BackgroundColor()
    {
        var background = System.Windows.Media.Colors.White;

        // Uses the application's "Bg" brush when it is a SolidColorBrush, and white otherwise.
        if (System.Windows.Application.Current.TryFindResource("Bg") is SolidColorBrush brush)
        {
            background = brush.Color;
        }

        // Alpha is forced to 255, so the browser background is always opaque whatever the brush's
        // alpha.
        return System.Drawing.Color.FromArgb(255, background.R, background.G, background.B);
    }

    private void ApplySavedPlacement(UiWindowPlacement? placement)
    {
        // A missing placement, or one that isn't on a screen, leaves the startup location from the
        // XAML.
        if (placement is null || !ShellWindow.IsOnScreen(placement))
        {
            return;
        }

        WindowStartupLocation = WindowStartupLocation.Manual;
        Left = placement.Left;
        Top = placement.Top;
        // Saved sizes are raised to the minimum. For example, a saved width of 200 with a MinWidth
        // of 400 gives 400.
        Width = Math.Max(MinWidth, placement.Width);
        Height = Math.Max(MinHeight, placement.Height);
        // Seeds the normal bounds, so a window that starts maximized still has normal bounds to
        // save and to restore to.
        _normalBounds = new System.Windows.Rect(Left, Top, Width, Height);

        if (placement.IsMaximized)
        {
            WindowState = WindowState.Maximized;
        }
    }

    private void TrackNormalBounds()
    {
        // Position and size can be NaN before layout. Such values are skipped, so they never
        // overwrite good bounds.
        if (WindowState != WindowState.Normal || !double.IsFinite(Left)
            || !double.IsFinite(Top) || !double.IsFinite(Width) || !double.IsFinite(Height))
        {
            return;
        }

        _normalBounds = new System.Windows.Rect(Left, Top, Width, Height);
    }

    private void SavePlacement()
    {
        // Takes the latest bounds if the window is closing in the Normal state.
        TrackNormalBounds();

        // Empty means no bounds were ever captured, so nothing is written and any earlier saved
        // placement stays as it was.
        if (_normalBounds.IsEmpty)
        {
            return;
        }

        var placement = new UiWindowPlacement(
            _normalBounds.Left, _normalBounds.Top, _normalBounds.Width, _normalBounds.Height,
            WindowState == WindowState.Maximized, null);
        // Settings are loaded fresh and only HelpPlacement is replaced. Every other stored setting
        // is written back as loaded.
        _uiSettingsStore.Save(_uiSettingsStore.Load() with { HelpPlacement = placement });
    }

    /// <summary>
    /// Insets the content by what the window's frame is hanging off the screen edge.
    /// </summary>
    private void UpdateMaximizedInset()
    {
        if (WindowState != WindowState.Maximized || _hwnd == nint.Zero)
        {
            // Any leftover inset from a maximized state is cleared when the window is not
            // maximized.
            RootPanel.Margin = new Thickness(0);
            return;
        }

        // Windows finishes positioning a maximized window after OnSourceInitialized returns, so
        // measuring inline would be measuring too early.
        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
        {
            // The state is checked again because the window may have been restored before the
            // queued callback runs.
            if (WindowState != WindowState.Maximized
                || !WindowWorkArea.TryGetOvershoot(_hwnd, out var overshoot))
            {
                return;
            }

            // Overshoot is measured in device pixels and converted to DIPs. For example, 12 px at
            // a scale of 1.5 gives a 8 DIP margin.
            var dpi = VisualTreeHelper.GetDpi(this);
            RootPanel.Margin = new Thickness(
                overshoot.Left / dpi.DpiScaleX,
                overshoot.Top / dpi.DpiScaleY,
                overshoot.Right / dpi.DpiScaleX,
                overshoot.Bottom / dpi.DpiScaleY);
        });
    }

    private void UpdateMaximizeRestoreGlyph()
    {
        var maximized = WindowState == WindowState.Maximized;
        // The maximized state shows two offset squares for restore, and the normal state shows one
        // square for maximize.
        MaximizeRestoreGlyph.Data = System.Windows.Media.Geometry.Parse(maximized
            ? "M2,0 H10 V8 M0,2 H8 V10 H0 Z"
            : "M0,0 H10 V10 H0 Z");
        // The accessible name is updated together with the glyph, so screen readers announce the
        // action the button will now perform.
        System.Windows.Automation.AutomationProperties.SetName(
            MaximizeRestoreButton,
            maximized ? Strings.ShellWindowRestoreButton : Strings.ShellWindowMaximizeButton);
    }

    private void MinimizeButton_Click(object sender, RoutedEventArgs e)
    {
        WindowState = WindowState.Minimized;
    }

    private void MaximizeRestoreButton_Click(object sender, RoutedEventArgs e)
    {
        WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>Matches the native COPYDATASTRUCT that WM_COPYDATA carries.</summary>
    internal struct CopyDataStruct
    {
        /// <summary>
        /// The field order and the pointer-sized types must match the native layout that
        /// Marshal.PtrToStructure reads.
        /// </summary>
        public nint dwData;
        public int cbData;
        public nint lpData;
    }
}
