/*
 * A search-and-pick list for the catalog's builtin steps, which hides the advanced ones. Refresh
 * filters by the search text through BuiltinBrowserFilter and selects the first hit. Keyboard,
 * double-click and button input all lead to Pick, which raises Picked with the selected builtin,
 * while Escape raises Cancelled. Open places a browser in a light-dismiss popup under an anchor
 * element. It closes the popup on either event and puts keyboard focus in the search box once the
 * popup has opened.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Input.Observer.Config.Core.Steps;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

/// <summary>Browser zum Übernehmen fertiger Schritte mit Suche.</summary>
public partial class BuiltinBrowser : UserControl {
    /// <summary>
    /// Null or empty area names fall back to the localized "other area" label.
    /// </summary>
    public static readonly IValueConverter AreaNameConverter = new FuncConverter(value => (value as string) is { Length: > 0 } name ? name : Strings.BuiltinBrowserOtherArea);

    /// <summary>
    /// Visible only when the friendly name differs from the plain name, so the same name is never
    /// shown twice.
    /// </summary>
    public static readonly IValueConverter FriendlyNameVisibilityConverter = new FuncConverter(value => value is BuiltinBrowserItem item && item.Builtin.FriendlyName != item.Builtin.Name ? Visibility.Visible : Visibility.Collapsed);

    private readonly IBuiltinCatalog _catalog;

    public BuiltinBrowser(IBuiltinCatalog catalog, string pickLabel) {
        _catalog = catalog;
        // InitializeComponent must run before PickButton, SearchBox and ResultsList are touched
        // below.
        InitializeComponent();
        PickButton.Content = pickLabel;
        Refresh();
    }

    public event EventHandler<BuiltinInfo>? Picked;

    public event EventHandler? Cancelled;

    /// <summary>
    /// Closing because the user clicked outside the popup (StaysOpen is false) raises neither
    /// event, so the picked callback only runs on a real pick, and only cancelling returns focus to
    /// the anchor.
    /// </summary>
    public static void Open(FrameworkElement anchor, IBuiltinCatalog catalog, string pickLabel, Action<BuiltinInfo> picked) {
        BuiltinBrowser browser = new BuiltinBrowser(catalog, pickLabel);
        Popup popup = new Popup {
            PlacementTarget = anchor,
            Placement = PlacementMode.Bottom,
            VerticalOffset = 4,
            StaysOpen = false,
            AllowsTransparency = true,
            Child = browser
        };
        browser.Picked += (_, builtin) => {
            popup.IsOpen = false;
            picked(builtin);
        };
        browser.Cancelled += (_, _) => {
            popup.IsOpen = false;
            anchor.Focus();
        };
        // Focus is set once the popup is open, so typing goes straight into the search field.
        popup.Opened += (_, _) => Keyboard.Focus(browser.SearchBox);
        popup.IsOpen = true;
    }

    /// <summary>
    /// Refills the list from the catalog with the builtins the search matches — the advanced ones
    /// stay hidden — and selects the first, so Enter picks it.
    /// </summary>
    private void Refresh() {
        IReadOnlyList<BuiltinBrowserItem> items = BuiltinBrowserFilter.Filter(
            _catalog.Builtins.Where(b => !b.IsAdvanced), _catalog.ResolveArea, SearchBox.Text);
        ResultsList.ItemsSource = items;
        ResultsList.SelectedIndex = items.Count > 0 ? 0 : -1;
        CountText.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.BuiltinBrowserCountFormat, items.Count);
        SearchPlaceholder.Visibility = SearchBox.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        // An empty result list leaves the selection at -1 and disables the button.
        PickButton.IsEnabled = Selected != null;
    }

    private BuiltinInfo? Selected => (ResultsList.SelectedItem as BuiltinBrowserItem)?.Builtin;

    /// <summary>
    /// Does nothing when no item is selected, so Enter on an empty list is a no-op.
    /// </summary>
    private void Pick() {
        if (Selected is { } builtin) {
            Picked?.Invoke(this, builtin);
        }
    }

    private void OnSearchChanged(object sender, TextChangedEventArgs e) {
        Refresh();
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
        // The Signature element shows details for the selected builtin; null clears it.
        Signature.Builtin = Selected;
        PickButton.IsEnabled = Selected != null;
        if (ResultsList.SelectedItem is { } item) {
            ResultsList.ScrollIntoView(item);
        }
    }

    /// <summary>
    /// Up and Down move the list selection while focus stays in the search box; at either end the
    /// guard fails and the key is left unhandled.
    /// </summary>
    private void OnSearchKeyDown(object sender, KeyEventArgs e) {
        switch (e.Key) {
            case Key.Enter:
                Pick();
                e.Handled = true;
                break;
            case Key.Escape:
                Cancelled?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
                break;
            case Key.Down when ResultsList.SelectedIndex < ResultsList.Items.Count - 1:
                ResultsList.SelectedIndex += 1;
                e.Handled = true;
                break;
            case Key.Up when ResultsList.SelectedIndex > 0:
                ResultsList.SelectedIndex -= 1;
                e.Handled = true;
                break;
        }
    }

    private void OnResultsKeyDown(object sender, KeyEventArgs e) {
        if (e.Key == Key.Enter) {
            Pick();
            e.Handled = true;
        } else if (e.Key == Key.Escape) {
            Cancelled?.Invoke(this, EventArgs.Empty);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Picks only when the double-click lands inside an item container, not on empty list space.
    /// </summary>
    private void OnResultsDoubleClick(object sender, MouseButtonEventArgs e) {
        if (ItemsControl.ContainerFromElement(ResultsList, (DependencyObject)e.OriginalSource) is ListBoxItem) {
            Pick();
        }
    }

    private void OnPickClick(object sender, RoutedEventArgs e) {
        Pick();
    }

    /// <summary>
    /// Wraps a delegate as a one-way converter; ConvertBack throws, so it only suits one-way
    /// bindings.
    /// </summary>
    private sealed class FuncConverter : IValueConverter {
        private readonly Func<object?, object?> _convert;

        public FuncConverter(Func<object?, object?> convert) {
            _convert = convert;
        }

        public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {
            return _convert(value);
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
