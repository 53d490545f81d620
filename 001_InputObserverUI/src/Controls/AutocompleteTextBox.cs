using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A text box that offers the <see cref="Suggestions"/> containing the typed text in a list below
/// it (those starting with it first). Up and Down move through the list, Enter or a click takes the
/// selected suggestion, Escape closes the list.
/// </summary>
public class AutocompleteTextBox : TextBox
{
    public static readonly DependencyProperty SuggestionsProperty = DependencyProperty.Register(
        nameof(Suggestions), typeof(IEnumerable<string>), typeof(AutocompleteTextBox),
        new PropertyMetadata(null));

    private readonly Popup _popup;
    private readonly ListBox _list;
    private bool _accepting;

    public AutocompleteTextBox()
    {
        _list = new ListBox { Focusable = false, MaxHeight = 200 };
        _list.SetResourceReference(BackgroundProperty, "Surface");
        _list.SetResourceReference(ForegroundProperty, "Text");
        _list.PreviewMouseLeftButtonUp += (_, _) => Accept();
        _popup = new Popup
        {
            Child = _list,
            PlacementTarget = this,
            Placement = PlacementMode.Bottom,
            StaysOpen = false,
        };
        _popup.SetBinding(Popup.MinWidthProperty, new System.Windows.Data.Binding(nameof(ActualWidth)) { Source = this });
    }

    /// <summary>The texts offered while typing.</summary>
    public IEnumerable<string>? Suggestions
    {
        get => (IEnumerable<string>?)GetValue(SuggestionsProperty);
        set => SetValue(SuggestionsProperty, value);
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        if (_accepting)
            return;

        string typed = Text.Trim();
        List<string> matches = typed.Length == 0
            ? []
            : (Suggestions ?? [])
                .Where(s => s.Contains(typed, StringComparison.CurrentCultureIgnoreCase)
                            && !string.Equals(s, typed, StringComparison.CurrentCultureIgnoreCase))
                .OrderBy(s => s.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase) ? 0 : 1)
                .ToList();
        _list.ItemsSource = matches;
        _list.SelectedIndex = matches.Count > 0 ? 0 : -1;
        _popup.IsOpen = matches.Count > 0 && IsKeyboardFocusWithin;
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (_popup.IsOpen)
        {
            switch (e.Key)
            {
                case Key.Down:
                    _list.SelectedIndex = Math.Min(_list.SelectedIndex + 1, _list.Items.Count - 1);
                    _list.ScrollIntoView(_list.SelectedItem);
                    e.Handled = true;
                    return;
                case Key.Up:
                    _list.SelectedIndex = Math.Max(_list.SelectedIndex - 1, 0);
                    _list.ScrollIntoView(_list.SelectedItem);
                    e.Handled = true;
                    return;
                case Key.Enter:
                    Accept();
                    e.Handled = true;
                    return;
                case Key.Escape:
                    _popup.IsOpen = false;
                    e.Handled = true;
                    return;
            }
        }

        base.OnPreviewKeyDown(e);
    }

    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnLostKeyboardFocus(e);
        _popup.IsOpen = false;
    }

    private void Accept()
    {
        if (_list.SelectedItem is not string chosen)
            return;

        _accepting = true;
        try
        {
            Text = chosen;
            CaretIndex = chosen.Length;
        }
        finally
        {
            _accepting = false;
        }

        _popup.IsOpen = false;
        Focus();
    }
}
