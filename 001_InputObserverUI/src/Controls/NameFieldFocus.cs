using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Marks a page's name box, so a list's New can put the caret there for the new item's name.
/// </summary>
public static class NameFieldFocus
{
    public static readonly DependencyProperty IsNameFieldProperty = DependencyProperty.RegisterAttached(
        "IsNameField", typeof(bool), typeof(NameFieldFocus), new PropertyMetadata(false));

    public static bool GetIsNameField(DependencyObject element) => (bool)element.GetValue(IsNameFieldProperty);

    public static void SetIsNameField(DependencyObject element, bool value) => element.SetValue(IsNameFieldProperty, value);

    /// <summary>Focuses the page's visible name box and selects its text; a page without one is left alone.</summary>
    public static void Focus(UserControl page)
    {
        if (page.FindDescendant<TextBox>(box => GetIsNameField(box) && box.IsVisible) is { } box)
        {
            box.Focus();
            box.SelectAll();
        }
    }
}
