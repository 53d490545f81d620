/*
 * Hosts the exclusion-zone page. The constructor hands the view model its localized name and note
 * formats before binding to it, and the parameterless constructor pulls that view model from the
 * app's service provider. While loaded, the view tracks its nearest ancestor ScrollViewer and
 * resizes the preview to a share of that viewer's height, dropping the subscription on unload. The
 * same file holds a monitor enumerator over the Win32 display API, which orders the monitors and
 * numbers them from 1, and a one-way converter that negates a number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Input.Observer.Config.Core;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.Model;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.ExclusionZones;

public partial class ExclusionZonesView : UserControl
{
    /// <summary>
    /// Fraction of the surrounding scroll viewport's height the preview
    /// may occupy.
    /// </summary>
    private const double PreviewViewportShare = 0.6;

    /// <summary>
    /// Default 320, which is also the floor that UpdatePreviewHeight enforces.
    /// </summary>
    public static readonly DependencyProperty PreviewHeightProperty =
        DependencyProperty.Register(nameof(PreviewHeight), typeof(double), typeof(ExclusionZonesView), new PropertyMetadata(320d));

    /// <summary>
    /// Held only between Loaded and Unloaded, so the SizeChanged handler can be detached from the
    /// same instance it was attached to.
    /// </summary>
    private ScrollViewer? _scroller;

    public ExclusionZonesView(ExclusionZonesPageViewModel viewModel)
    {
        ViewModel = viewModel;
        // The formats are assigned before the XAML is loaded and before the view model becomes the
        // DataContext.
        viewModel.GroupsNoteFormat = Strings.ExclusionZonesGroupsNoteFormat;
        viewModel.List.NewZoneNameFormat = Strings.ExclusionZonesNewZoneNameFormat;
        viewModel.List.CopyNameFormat = Strings.ActionEditorCopyNameFormat;
        InitializeComponent();
        DataContext = viewModel;

        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    /// <summary>Parameterless constructor resolving the view model from the app's services.</summary>
    public ExclusionZonesView()
        : this(((App)Application.Current).Services.GetRequiredService<ExclusionZonesPageViewModel>())
    {
    }

    public ExclusionZonesPageViewModel ViewModel { get; }

    public double PreviewHeight
    {
        get => (double)GetValue(PreviewHeightProperty);
        set => SetValue(PreviewHeightProperty, value);
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // The lookup runs on every Loaded, because Unloaded clears it; with no ScrollViewer
        // ancestor the preview keeps its current height.
        _scroller = FindScroller();
        if (_scroller is not null)
        {
            _scroller.SizeChanged += OnScrollerSizeChanged;
            // Sizes the preview at once rather than waiting for the first resize.
            UpdatePreviewHeight();
        }
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        if (_scroller is not null)
        {
            _scroller.SizeChanged -= OnScrollerSizeChanged;
            _scroller = null;
        }
    }

    private void OnScrollerSizeChanged(object sender, SizeChangedEventArgs e)
    {
        UpdatePreviewHeight();
    }

    private void UpdatePreviewHeight()
    {
        if (_scroller is not null)
        {
            // For example, a 700-pixel viewport gives floor(420) = 420, while a 400-pixel one
            // gives 240, which is raised to the 320 minimum.
            PreviewHeight = Math.Max(320, Math.Floor(_scroller.ActualHeight * PreviewViewportShare));
        }
    }

    private ScrollViewer? FindScroller()
    {
        // Walks up the visual tree and returns the closest ScrollViewer, or null once the root is
        // passed.
        for (DependencyObject? parent = VisualTreeHelper.GetParent(this);
            parent is not null;
            parent = VisualTreeHelper.GetParent(parent))
        {
            if (parent is ScrollViewer scroller)
            {
                return scroller;
            }
        }

        return null;
    }
}

/// <summary>
/// Native monitor layout: positions in physical screen pixels, the
/// primary monitor flagged (Win32 MONITORINFO).
/// </summary>
internal sealed class NativeMonitorLayoutService : IMonitorLayoutService
{
    public IReadOnlyList<MonitorInfo> GetMonitors()
    {
        // Collects each monitor's full bounds and primary flag from the callback, then orders them
        // afterwards.
        List<(PixelRect Bounds, bool IsPrimary)> found = [];
        // The callback runs once per monitor, and returning true keeps the enumeration going; a
        // monitor whose GetMonitorInfoW call fails is skipped.
        _ = Interop.ScreenNativeMethods.EnumDisplayMonitors(
            nint.Zero,
            nint.Zero,
            (nint monitor, nint _, ref Interop.ScreenNativeMethods.RECT _, nint _) =>
            {
                // cbSize must hold the struct size before GetMonitorInfoW will fill the struct.
                Interop.ScreenNativeMethods.MONITORINFO info = new()
                {
                    cbSize = System.Runtime.InteropServices.Marshal.SizeOf<Interop.ScreenNativeMethods.MONITORINFO>(),
                };
                if (Interop.ScreenNativeMethods.GetMonitorInfoW(monitor, ref info))
                {
                    Interop.ScreenNativeMethods.RECT rect = info.rcMonitor;
                    // rcMonitor is the whole monitor area in virtual-screen coordinates, converted
                    // here from edge form.
                    found.Add((
                        PixelRect.FromEdges(rect.Left, rect.Top, rect.Right, rect.Bottom),
                        (info.dwFlags & 1u) != 0)); // MONITORINFOF_PRIMARY
                }

                return true;
            },
            nint.Zero);

        // Primary first, then by X, then by Y. For example, a primary at X 0 with others at X
        // -1920 and 1920 are numbered 1 (primary), 2 (at -1920) and 3 (at 1920).
        return found
            .OrderByDescending(m => m.IsPrimary)
            .ThenBy(m => m.Bounds.X)
            .ThenBy(m => m.Bounds.Y)
            .Select((m, index) => new MonitorInfo(index + 1, m.Bounds, m.IsPrimary))
            .ToList();
    }
}

/// <summary>Minus the number bound; moves the preview by the virtual desktop's left and top.</summary>
public sealed class NegateConverter : IValueConverter
{
    /// <summary>
    /// The value is converted using the binding culture, so a bound 1920 becomes -1920.
    /// </summary>
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => -System.Convert.ToDouble(value, culture);

    /// <summary>
    /// One-way only; any write-back throws.
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
}
