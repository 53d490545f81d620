/*
 * Covers a target element with a scrim and an animated logo while LoadingIndicator reports that
 * target busy. All drawing happens on a dedicated STA thread through a HostVisual and VisualTarget
 * pair. The element on the UI thread reacts to Target changes and LoadingIndicator.Changed. On
 * each busy transition it hands the new state, a scrim colour and a timestamp to the spinner
 * thread under a lock. The spinner thread delays showing, enforces a minimum visible time, fades
 * in and out, and draws every frame from CompositionTarget.Rendering until the fade-out ends.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Brush = System.Windows.Media.Brush;

namespace Input.Observer.UI.Controls.Loading;

/// <summary>
/// Transparent border overlay with the logo spinner in its center. The whole
/// animation lives on its OWN STA thread, so the spinner stays alive while a
/// synchronous command blocks the main thread.
/// </summary>
public sealed class LoadingOverlay : FrameworkElement
{
    /// <summary>How long the target must stay busy before the spinner appears.</summary>
    public static readonly TimeSpan ShowDelay = TimeSpan.FromMilliseconds(120);

    /// <summary>
    /// A busy period of 200 ms shows the spinner at 120 ms and keeps it until 520 ms, after which
    /// it fades out.
    /// </summary>
    public static readonly TimeSpan MinimumVisible = TimeSpan.FromMilliseconds(400);

    /// <summary>Translucent scrim over the owner's content.</summary>
    private const byte ScrimAlpha = 153;

    /// <summary>
    /// Any change to Target re-evaluates the busy state at once.
    /// </summary>
    public static readonly DependencyProperty TargetProperty =
        DependencyProperty.Register(nameof(Target), typeof(object), typeof(LoadingOverlay),
            new PropertyMetadata(null, static (d, _) => ((LoadingOverlay)d).Update()));

    /// <summary>
    /// This is the element's only visual child; its content comes from a VisualTarget owned by the
    /// spinner thread.
    /// </summary>
    private readonly HostVisual _host = new();
    private readonly SpinnerThread _spinner;
    /// <summary>
    /// Update acts only when this value changes, so repeated Changed events without a transition do
    /// nothing.
    /// </summary>
    private bool _busy;

    public LoadingOverlay()
    {
        // The overlay starts click-through; Update turns hit testing on only while busy.
        IsHitTestVisible = false;
        AddVisualChild(_host);
        _spinner = new SpinnerThread(_host);
        // Subscribing on Loaded and unsubscribing on Unloaded stops the static event from reaching
        // this element while it is out of the tree. The immediate Update catches a busy state that
        // was set before loading.
        Loaded += (_, _) => { LoadingIndicator.Changed += Update; Update(); };
        Unloaded += (_, _) => LoadingIndicator.Changed -= Update;
        SizeChanged += (_, e) => _spinner.SetSize(e.NewSize);
        // The spinner thread runs its own dispatcher loop, so that loop is ended when this
        // element's dispatcher begins shutting down.
        Dispatcher.ShutdownStarted += (_, _) => _spinner.Shutdown();
    }

    public object? Target
    {
        get => GetValue(TargetProperty);
        set => SetValue(TargetProperty, value);
    }

    protected override int VisualChildrenCount => 1;
    protected override Visual GetVisualChild(int index)
    {
        if (index != 0) throw new ArgumentOutOfRangeException(nameof(index));
        return _host;
    }

    // Gives the overlay a hit-testable surface while busy (the visual is otherwise empty).
    protected override void OnRender(DrawingContext drawingContext)
    {
        if (_busy) drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
    }

    private void Update()
    {
        // A Target that is null or not a DependencyObject reaches IsBusy as null.
        bool busy = LoadingIndicator.IsBusy(Target as DependencyObject);
        if (busy == _busy) return;
        _busy = busy;
        IsHitTestVisible = busy;
        InvalidateVisual();
        // The scrim takes its RGB from the Bg resource and its alpha from ScrimAlpha. Without that
        // resource it uses the RGB of Colors.Transparent.
        Color scrim = (TryFindResource("Bg") as SolidColorBrush)?.Color ?? Colors.Transparent;
        _spinner.SetBusy(busy, Color.FromArgb(ScrimAlpha, scrim.R, scrim.G, scrim.B));
    }

    /// <summary>
    /// Animation, rendering and lifetime decisions all live on the spinner
    /// thread. The main thread only publishes the busy transition (timestamped
    /// by the STOPWATCH, so a stalled main thread cannot stretch the delay)
    /// and wakes the spinner through its dispatcher.
    /// </summary>
    private sealed class SpinnerThread
    {
        private const double FadeInSeconds = 0.15, FadeOutSeconds = 0.2;

        /// <summary>
        /// The lock guards the fields that the UI thread writes. The fields from _root onward are
        /// touched only on the spinner thread.
        /// </summary>
        private readonly object _gate = new();
        private bool _busy, _shutdown;
        private long _busySince;
        private Color _scrim;
        private Size _size;
        private Dispatcher? _dispatcher;

        private DrawingVisual _root = null!;
        private DispatcherTimer _delayTimer = null!;
        private bool _shown;
        private bool _rendering;
        private long _shownAt;
        private long _lastFrame;
        private double _opacity;
        private Color _scrimDrawn;
        private Brush? _scrimBrush;
        private Pen? _pen;
        private Brush? _fill;

        public SpinnerThread(HostVisual host)
        {
            // The thread is a background thread, so it does not keep the process alive. It runs as
            // STA because WPF visuals and dispatchers need that apartment.
            var thread = new Thread(() => Run(host)) { IsBackground = true, Name = "Loading spinner" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public void SetBusy(bool busy, Color scrim)
        {
            Dispatcher? dispatcher;
            lock (_gate)
            {
                _busy = busy;
                _scrim = scrim;
                // The timestamp is taken only on the switch to busy, so the show delay counts from
                // the start of the busy period. Because it is a Stopwatch timestamp, a stalled UI
                // thread cannot delay it.
                if (busy) _busySince = Stopwatch.GetTimestamp();
                dispatcher = _dispatcher;
            }
            // The dispatcher is null until Run publishes it. Run calls Wake itself right after
            // publishing, so an earlier transition is still picked up.
            dispatcher?.InvokeAsync(Wake);
        }

        public void SetSize(Size size)
        {
            // OnFrame reads the size on every frame, so no wake is needed here.
            lock (_gate) _size = size;
        }

        public void Shutdown()
        {
            Dispatcher? dispatcher;
            lock (_gate)
            {
                _shutdown = true;
                dispatcher = _dispatcher;
            }
            // If Run has not published its dispatcher yet, the _shutdown flag makes it return
            // before the loop starts.
            dispatcher?.BeginInvokeShutdown(DispatcherPriority.Normal);
        }

        private void Run(HostVisual host)
        {
            // Disposing the VisualTarget when Run returns detaches the spinner's visuals from the
            // host.
            using var target = new VisualTarget(host);
            _root = new DrawingVisual();
            target.RootVisual = _root;

            var brush = new SolidColorBrush(LogoSpinnerArt.LogoColor);
            brush.Freeze();
            _fill = brush;
            _pen = LogoSpinnerArt.CreatePen(brush);

            _delayTimer = new DispatcherTimer(DispatcherPriority.Normal);
            // The timer fires once: each tick stops it and re-runs Wake, which checks the elapsed
            // time again.
            _delayTimer.Tick += (_, _) => { _delayTimer.Stop(); Wake(); };

            lock (_gate)
            {
                // Shutdown may already have been requested before the
                // dispatcher was published; never start the spinner then.
                if (_shutdown) return;
                _dispatcher = Dispatcher.CurrentDispatcher;
            }
            Wake();
            Dispatcher.Run();
        }

        private void Wake()
        {
            // While the spinner is shown, a wake only makes sure frames keep coming; OnFrame
            // decides when to hide.
            if (_shown) { StartRendering(); return; }

            bool busy;
            long busySince;
            lock (_gate) { busy = _busy; busySince = _busySince; }

            // A pending delay is always cancelled first, so a return to idle before the delay ends
            // means the spinner never appears.
            _delayTimer.Stop();
            if (!busy) return;

            // For example, if busy starts at T and Wake runs at T+30 ms, the timer waits 90 ms. If
            // Wake first runs at T+200 ms, the spinner shows at once.
            var remaining = ShowDelay - Stopwatch.GetElapsedTime(busySince);
            if (remaining > TimeSpan.Zero)
            {
                _delayTimer.Interval = remaining;
                _delayTimer.Start();
            }
            else
            {
                _shown = true;
                _shownAt = Stopwatch.GetTimestamp();
                _lastFrame = _shownAt;
                // The spinner starts invisible and fades in from the first frame on.
                _opacity = 0;
                StartRendering();
            }
        }

        private void StartRendering()
        {
            // This check keeps OnFrame from being subscribed twice.
            if (_rendering) return;
            _rendering = true;
            CompositionTarget.Rendering += OnFrame;
        }

        private void OnFrame(object? sender, EventArgs e)
        {
            bool busy;
            Color scrim;
            Size size;
            lock (_gate) { busy = _busy; scrim = _scrim; size = _size; }

            // The delta since the previous rendered frame advances the fade.
            long now = Stopwatch.GetTimestamp();
            // On the first frame after showing, _lastFrame equals _shownAt, so the delta is the
            // time since showing.
            double deltaSeconds = Stopwatch.GetElapsedTime(_lastFrame, now).TotalSeconds;
            _lastFrame = now;

            // Once shown, the overlay stays for at least MinimumVisible.
            bool alive = busy || Stopwatch.GetElapsedTime(_shownAt, now) < MinimumVisible;
            // At 60 fps, a 16.7 ms frame adds about 0.11 opacity while alive, so the fade-in takes
            // about nine frames. A fade-out frame removes about 0.083.
            _opacity = alive
                ? Math.Min(1, _opacity + deltaSeconds / FadeInSeconds)
                : Math.Max(0, _opacity - deltaSeconds / FadeOutSeconds);

            // RenderOpen replaces the previous drawing, so closing with nothing drawn on the hide
            // path clears the visual.
            var dc = _root.RenderOpen();
            try
            {
                if (!alive && _opacity <= 0)
                {
                    // Unsubscribing stops per-frame work until the next show. Clearing _shown
                    // makes the next Wake apply the show delay again.
                    CompositionTarget.Rendering -= OnFrame;
                    _rendering = false;
                    _shown = false;
                    return;
                }

                // The scrim brush is rebuilt only when the colour actually changes.
                if (_scrimBrush is null || scrim != _scrimDrawn)
                {
                    var brush = new SolidColorBrush(scrim);
                    brush.Freeze();
                    _scrimBrush = brush;
                    _scrimDrawn = scrim;
                }
                dc.PushOpacity(_opacity);
                dc.DrawRectangle(_scrimBrush, null, new Rect(size));
                // Animation time counts from _shownAt, so each showing starts the logo cycle from
                // its beginning.
                LogoSpinnerArt.Draw(dc, new Point(size.Width / 2, size.Height / 2),
                    Stopwatch.GetElapsedTime(_shownAt, now).TotalSeconds, _pen!, _fill!);
                dc.Pop();
            }
            finally { dc.Close(); }
        }
    }
}
