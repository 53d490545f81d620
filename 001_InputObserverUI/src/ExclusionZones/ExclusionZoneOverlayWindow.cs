/*
 * Shows one exclusion zone as a borderless, transparent, topmost window that the user can drag and
 * resize with the native Windows move and size loop. A window-procedure hook makes the whole
 * surface act as a caption with resize edges. During a drag, each proposed rectangle goes through
 * the list view model, and whatever bounds the zone then holds are written back so Windows shows
 * only that geometry. Outside a drag, a change to the zone's bounds repositions the window, and a
 * change to its description or active flag restyles it. The hook is added once the native handle
 * exists, and it is removed on close along with the zone subscription.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Localization;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.ExclusionZones
{
    // One movable/resizable overlay per exclusion zone.
    internal sealed class ExclusionZoneOverlayWindow : Window
    {
        private const int EdgeGrab = 6;
        private const int WmNcCalcSize = 0x0083;
        private const int WmNcLButtonDblClk = 0x00A3;
        private const int WmDpiChanged = 0x02E0;

        private readonly ExclusionZoneListViewModel _list;
        private readonly Action _closeAll;
        private readonly Border _frame;
        private readonly TextBlock _label;
        private readonly Button _doneButton;
        private HwndSource? _source;
        /// <summary>
        /// True between WM_ENTERSIZEMOVE and WM_EXITSIZEMOVE, while Windows itself is positioning
        /// the window.
        /// </summary>
        private bool _inSizeMove;
        /// <summary>
        /// Zone bounds captured when a drag starts; ResizeZone receives them with every live sizing
        /// step.
        /// </summary>
        private PixelRect _sizeMoveStart;

        public ExclusionZoneOverlayWindow(ExclusionZoneModel zone, ExclusionZoneListViewModel list, Action closeAll)
        {
            Zone = zone;
            _list = list;
            _closeAll = closeAll;

            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ResizeMode = ResizeMode.NoResize;
            SetResourceReference(FontFamilyProperty, "UiFontFamily");
            ShowInTaskbar = false;
            // Showing the overlay does not take focus away from the current window.
            ShowActivated = false;
            Topmost = true;
            Title = zone.Description;

            _label = new TextBlock
            {
                TextTrimming = TextTrimming.CharacterEllipsis,
                TextAlignment = TextAlignment.Center,
                FontWeight = FontWeights.SemiBold,
                Margin = new Thickness(6, 0, 6, 6),
            };
            _label.SetResourceReference(TextBlock.ForegroundProperty, "Text");

            var done = new Button
            {
                Content = Strings.ExclusionZonesOverlayDone,
                Padding = new Thickness(12, 3, 12, 3),
                HorizontalAlignment = HorizontalAlignment.Center,
                Cursor = Cursors.Hand,
                Focusable = false,
            };
            _doneButton = done;
            done.Click += (_, _) => _closeAll();

            var center = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            center.Children.Add(_label);
            center.Children.Add(_doneButton);
            _frame = new Border { Child = center, BorderThickness = new Thickness(2) };
            _frame.SetResourceReference(Border.BorderBrushProperty, "Accent");
            Content = _frame;

            SourceInitialized += OnSourceInitialized;
            // Activating an overlay, for example by clicking it, makes its zone the list's
            // selected zone.
            Activated += (_, _) => _list.SelectedZone = Zone;
            KeyDown += (_, e) => { if (e.Key == Key.Escape) _closeAll(); };
            SizeChanged += (_, _) => UpdateChrome();
            Zone.PropertyChanged += OnZonePropertyChanged;
            // Unsubscribing here stops the zone model from calling into a closed window.
            Closed += (_, _) =>
            {
                Zone.PropertyChanged -= OnZonePropertyChanged;
                _source?.RemoveHook(WndProc);
            };
            UpdateLook(list.SelectedZone == zone);
        }

        public ExclusionZoneModel Zone { get; }

        public void UpdateLook(bool isSelected)
        {
            _label.Text = Bidi.Name(Zone.Description);
            Title = Zone.Description;
            _frame.BorderThickness = new Thickness(isSelected ? 3 : 2);
            // Falls back to SteelBlue when the Accent resource is missing or is not a solid brush;
            // Color is a struct, so setting its alpha does not alter the resource.
            var accent = (TryFindResource("Accent") as SolidColorBrush)?.Color ?? Colors.SteelBlue;
            // An active and selected zone gets alpha 110, an active unselected zone gets 80, and
            // an inactive zone gets 45 whether or not it is selected.
            accent.A = (byte)(Zone.Active ? (isSelected ? 110 : 80) : 45);
            _frame.Background = new SolidColorBrush(accent);
        }

        private void UpdateChrome()
        {
            // The Done button appears only when the window is at least 90 by 56 device-independent
            // units, and the label only when it is at least 24 high.
            _doneButton.Visibility = ActualWidth >= 90 && ActualHeight >= 56
                ? Visibility.Visible : Visibility.Collapsed;
            _label.Visibility = ActualHeight >= 24 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnSourceInitialized(object? sender, EventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            _source = HwndSource.FromHwnd(hwnd);
            // Attached here because the handle only exists from SourceInitialized onward; all
            // hit-testing and drag handling depend on this hook.
            _source?.AddHook(WndProc);

            // Appear in Alt+Tab.
            var exStyle = ScreenNativeMethods.GetWindowLongPtr(hwnd, ScreenNativeMethods.GWL_EXSTYLE);
            // OR-ing the flag keeps every extended style bit that is already set.
            ScreenNativeMethods.SetWindowLongPtr(hwnd, ScreenNativeMethods.GWL_EXSTYLE,
                exStyle | ScreenNativeMethods.WS_EX_APPWINDOW);

            // The first positioning happens here, because ApplyBounds does nothing while _source
            // is null.
            ApplyBounds();
        }

        private void OnZonePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ExclusionZoneModel.Bounds))
            {
                // Skipped during a drag, since ConstrainLive already hands the accepted rectangle
                // back to Windows through the message.
                if (!_inSizeMove) ApplyBounds();
            }
            else if (e.PropertyName is nameof(ExclusionZoneModel.Description) or nameof(ExclusionZoneModel.Active))
            {
                UpdateLook(_list.SelectedZone == Zone);
            }
        }

        private void ApplyBounds()
        {
            if (_source is null) return;
            var rect = Zone.Bounds;
            // Zone bounds are passed as raw pixels to SetWindowPos, bypassing WPF's Left and Top;
            // SWP_NOACTIVATE keeps focus where it is.
            ScreenNativeMethods.SetWindowPos(_source.Handle, ScreenNativeMethods.HWND_TOPMOST, rect.X, rect.Y,
                rect.Width, rect.Height, ScreenNativeMethods.SWP_NOACTIVATE);
        }

        private nint WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
        {
            switch (msg)
            {
                case ScreenNativeMethods.WM_NCHITTEST:
                    handled = true;
                    // Returning a hit-test code lets Windows run its native move and resize loops
                    // on this borderless window.
                    return HitTest(hwnd, lParam);

                case WmNcCalcSize:
                    handled = true;   // no non-client area
                    return nint.Zero;

                case ScreenNativeMethods.WM_GETMINMAXINFO:
                    SetMinTrackSize(lParam);
                    handled = true;
                    return nint.Zero;

                case WmNcLButtonDblClk:
                    handled = true;   // no maximize on caption double-click
                    return nint.Zero;

                case ScreenNativeMethods.WM_ENTERSIZEMOVE:
                    _inSizeMove = true;
                    _sizeMoveStart = Zone.Bounds;
                    // Falls through with handled left false, so default processing still runs.
                    break;

                case ScreenNativeMethods.WM_MOVING:
                    ConstrainLive(lParam, sizing: false);
                    handled = true;
                    // Returning TRUE tells Windows the rectangle at lParam has been processed and
                    // should be used.
                    return 1;

                case ScreenNativeMethods.WM_SIZING:
                    ConstrainLive(lParam, sizing: true);
                    handled = true;
                    return 1;

                case ScreenNativeMethods.WM_EXITSIZEMOVE:
                    _inSizeMove = false;
                    // Snaps the window to the zone's final accepted bounds once the drag ends.
                    ApplyBounds();
                    break;

                case WmDpiChanged:
                    // Marked handled so WPF does not rescale the window to the new DPI.
                    handled = true;   // keep the zone's pixel bounds across DPI changes
                    ApplyBounds();
                    return nint.Zero;
            }

            return nint.Zero;
        }

        private void ConstrainLive(nint lParam, bool sizing)
        {
            // lParam points to the proposed window rectangle in screen pixels.
            var rect = Marshal.PtrToStructure<ScreenNativeMethods.RECT>(lParam);
            var proposed = PixelRect.FromEdges(rect.Left, rect.Top, rect.Right, rect.Bottom);
            if (sizing)
            {
                // Whatever the view model leaves in Zone.Bounds afterwards is treated as the
                // accepted rectangle.
                _list.ResizeZone(Zone, proposed, _sizeMoveStart);
            }
            else
            {
                _list.MoveZone(Zone, proposed);
            }
            var accepted = Zone.Bounds;
            // Overwriting the proposal makes Windows draw the accepted rectangle, so a rejected
            // step leaves the window matching the zone.
            Marshal.StructureToPtr(new ScreenNativeMethods.RECT
            {
                Left = accepted.X,
                Top = accepted.Y,
                Right = accepted.Right,
                Bottom = accepted.Bottom
            }, lParam, false);
        }

        private static void SetMinTrackSize(nint lParam)
        {
            var info = Marshal.PtrToStructure<ScreenNativeMethods.MINMAXINFO>(lParam);
            // The same minimum applies to width and height.
            info.ptMinTrackSize.X = ExclusionZoneGeometry.MinSize;
            info.ptMinTrackSize.Y = ExclusionZoneGeometry.MinSize;
            Marshal.StructureToPtr(info, lParam, false);
        }

        private int HitTest(nint hwnd, nint lParam)
        {
            // Screen coordinates are packed as signed 16-bit values; the short cast keeps negative
            // positions on monitors to the left of or above the primary one, so a low word of
            // 0xFFF6 gives x = -10.
            short x = unchecked((short)(lParam & 0xFFFF));
            short y = unchecked((short)((lParam >> 16) & 0xFFFF));
            ScreenNativeMethods.GetWindowRect(hwnd, out var r);

            if (_doneButton.IsVisible)
            {
                // PointFromScreen converts pixels into window units; a point on the Done button
                // returns HTCLIENT so the click reaches the button instead of starting a drag.
                var p = PointFromScreen(new Point(x, y));
                var doneRect = _doneButton.TransformToAncestor(this)
                    .TransformBounds(new Rect(_doneButton.RenderSize));
                if (doneRect.Contains(p)) return ScreenNativeMethods.HTCLIENT;
            }

            // Right and Bottom are exclusive, hence the <= on those sides: with Left 100 and Right
            // 300, x from 100 to 105 is the left edge and x from 294 to 299 is the right edge, six
            // pixels each.
            bool left = x - r.Left < EdgeGrab, right = r.Right - x <= EdgeGrab,
                 top = y - r.Top < EdgeGrab, bottom = r.Bottom - y <= EdgeGrab;
            // Corners are tested before single edges so that diagonal resizing takes priority.
            if (top && left) return ScreenNativeMethods.HTTOPLEFT;
            if (top && right) return ScreenNativeMethods.HTTOPRIGHT;
            if (bottom && left) return ScreenNativeMethods.HTBOTTOMLEFT;
            if (bottom && right) return ScreenNativeMethods.HTBOTTOMRIGHT;
            if (top) return ScreenNativeMethods.HTTOP;
            if (bottom) return ScreenNativeMethods.HTBOTTOM;
            if (left) return ScreenNativeMethods.HTLEFT;
            if (right) return ScreenNativeMethods.HTRIGHT;
            // Everywhere else counts as the caption, so dragging the body moves the zone.
            return ScreenNativeMethods.HTCAPTION;
        }
    }
}
