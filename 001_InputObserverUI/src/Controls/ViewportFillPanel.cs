using System;
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Stacks children top to bottom; when fill is enabled, the first visible child marked Fills is
/// grown so the stack reaches the bottom of the enclosing ScrollViewer's viewport, but never shrunk
/// below its own desired height.
/// </summary>
public sealed class ViewportFillPanel : Panel
{
    public static readonly DependencyProperty IsFillEnabledProperty = DependencyProperty.Register(nameof(IsFillEnabled), typeof(bool), typeof(ViewportFillPanel), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

    public static readonly DependencyProperty EndSpacingProperty = DependencyProperty.Register(nameof(EndSpacing), typeof(double), typeof(ViewportFillPanel), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsMeasure));

    /// <summary>
    /// AffectsParentMeasure so toggling Fills on a child re-runs the panel's measure and re-picks
    /// the filled child.
    /// </summary>
    public static readonly DependencyProperty FillsProperty = DependencyProperty.RegisterAttached("Fills", typeof(bool), typeof(ViewportFillPanel), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

    /// <summary>
    /// Read-only so only the panel decides which child is filled; children can style against it.
    /// </summary>
    private static readonly DependencyPropertyKey IsFilledPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsFilled", typeof(bool), typeof(ViewportFillPanel), new PropertyMetadata(false));

    public static readonly DependencyProperty IsFilledProperty = IsFilledPropertyKey.DependencyProperty;

    private ScrollViewer? _viewer;
    private UIElement? _filled;
    private double _filledHeight;
    private bool _measuring;

    // The last minimum-height / viewport-height inputs the fill was computed for, and
    // how many times a squeeze has re-measured against that same input. The retry cap
    // keeps a re-measure that moves the inputs again from looping.
    private double _lastMinimum = double.NaN;
    private double _lastViewport = double.NaN;
    private int _squeezeRetries;

    public ViewportFillPanel()
    {
        Loaded += (_, _) => AttachViewer();
        Unloaded += (_, _) => DetachViewer();
    }

    public bool IsFillEnabled
    {
        get => (bool)GetValue(IsFillEnabledProperty);
        set => SetValue(IsFillEnabledProperty, value);
    }

    public double EndSpacing
    {
        get => (double)GetValue(EndSpacingProperty);
        set => SetValue(EndSpacingProperty, value);
    }

    public static bool GetFills(DependencyObject element) => (bool)element.GetValue(FillsProperty);

    public static void SetFills(DependencyObject element, bool value) => element.SetValue(FillsProperty, value);

    public static bool GetIsFilled(DependencyObject element) => (bool)element.GetValue(IsFilledProperty);

    // Requests a fresh measure when the slot the panel sits in has been squeezed, so the
    // fill does not stay stretched against a viewport that has since shrunk. Ignored while
    // measuring, when nothing fills, or once the retry cap for the current inputs is reached.
    internal void OnSlotSqueezed()
    {
        // Two squeezes per distinct minimum/viewport pair at most; the counter resets in
        // MeasureStack only when those inputs change.
        if (_measuring || _filled is null || _squeezeRetries >= 2)
        {
            return;
        }

        _squeezeRetries++;
        InvalidateMeasure();
    }

    protected override Size MeasureOverride(Size constraint)
    {
        // Guards OnSlotSqueezed so a squeeze raised from inside measure does not queue another
        // measure.
        _measuring = true;
        try
        {
            return MeasureStack(constraint);
        }
        finally
        {
            _measuring = false;
        }
    }

    private Size MeasureStack(Size constraint)
    {
        // Children get unbounded height so DesiredSize is their natural height, which is the floor
        // the fill never goes below.
        var childConstraint = new Size(constraint.Width, double.PositiveInfinity);
        var width = 0d;
        var others = 0d;
        UIElement? filled = null;

        if (IsFillEnabled)
        {
            // Only the first matching child fills; later children marked Fills stay at their
            // natural height.
            foreach (UIElement candidate in InternalChildren)
            {
                if (candidate is not null
                    && candidate.Visibility != Visibility.Collapsed
                    && GetFills(candidate))
                {
                    filled = candidate;
                    break;
                }
            }
        }

        foreach (UIElement candidate in InternalChildren)
        {
            // Written only on change so unaffected children do not get redundant property
            // notifications.
            if (candidate is not null && GetIsFilled(candidate) != (candidate == filled))
            {
                candidate.SetValue(IsFilledPropertyKey, candidate == filled);
            }
        }

        _filled = filled;
        foreach (UIElement child in InternalChildren)
        {
            if (child is null)
            {
                continue;
            }
            child.Measure(childConstraint);
            width = Math.Max(width, child.DesiredSize.Width);
            if (child != _filled)
            {
                // The filled child's height is excluded here because the space left for it is
                // computed from the others.
                others += child.DesiredSize.Height;
            }
        }

        if (_filled is null)
        {
            // Nothing to fill: a plain stack with the trailing spacing.
            return new Size(width, others + EndSpacing);
        }

        // The natural height becomes the minimum; the viewport can only enlarge it.
        _filledHeight = _filled.DesiredSize.Height;

        var viewportHeight = AttachViewer()?.ViewportHeight ?? double.NaN;
        // NaN never equals itself, so while no viewer is found the retry count resets on every
        // measure.
        if (!_filledHeight.Equals(_lastMinimum) || !viewportHeight.Equals(_lastViewport))
        {
            _lastMinimum = _filledHeight;
            _lastViewport = viewportHeight;
            _squeezeRetries = 0;
        }

        // The fill height is rounded down to a whole pixel so that it never exceeds the
        // viewport by a fraction and produces a spurious pixel of overflow.
        var viewer = AttachViewer();
        if (viewer is not null && viewer.ViewportHeight > 0)
        {
            // The panel's own margins and the other children's heights come out of the viewport
            // first. Example: viewport 600.7, margins 10 and 10, others 200 gives floor(380.7) =
            // 380.
            var basis = Math.Floor(viewer.ViewportHeight - Margin.Top - Margin.Bottom - others);
            if (basis > _filledHeight)
            {
                // Re-measured at the final height so the child lays out against the space it will
                // be arranged into.
                _filled.Measure(new Size(constraint.Width, basis));
                _filledHeight = basis;
            }
        }

        return new Size(width, others + _filledHeight);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        var y = 0d;
        foreach (UIElement child in InternalChildren)
        {
            if (child is null)
            {
                continue;
            }
            // Must match the height used in measure, or the filled child would be arranged at its
            // natural size.
            var height = child == _filled ? _filledHeight : child.DesiredSize.Height;
            child.Arrange(new Rect(0, y, finalSize.Width, height));
            y += height;
        }
        return finalSize;
    }

    /// <summary>
    /// Binds lazily because the ancestor ScrollViewer exists only once the panel is in the visual
    /// tree; the handler is attached at most once until DetachViewer.
    /// </summary>
    private ScrollViewer? AttachViewer()
    {
        if (_viewer is null)
        {
            var viewer = VisualTreeSearch.FindAncestor<ScrollViewer>(this);
            if (viewer is not null)
            {
                _viewer = viewer;
                viewer.ScrollChanged += OnScrollChanged;
            }
        }
        return _viewer;
    }

    private void DetachViewer()
    {
        if (_viewer is not null)
        {
            // Unhooked on unload so the ScrollViewer does not keep the panel alive through the
            // handler.
            _viewer.ScrollChanged -= OnScrollChanged;
            _viewer = null;
        }
    }

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // Only the attached ScrollViewer's own viewport height change matters.
        if (ReferenceEquals(e.OriginalSource, _viewer) && e.ViewportHeightChange != 0)
        {
            InvalidateMeasure();
        }
    }
}
