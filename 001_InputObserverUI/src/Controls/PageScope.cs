using System.Windows;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Inherited attached property carrying the page object a control belongs to.
/// </summary>
public static class PageScope
{
    /// <summary>
    /// Inherits lets a value set once on a page root reach every descendant that does not set its
    /// own.
    /// </summary>
    public static readonly DependencyProperty PageProperty =
        DependencyProperty.RegisterAttached(
            "Page",
            typeof(object),
            typeof(PageScope),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

    public static object? GetPage(DependencyObject element) => element.GetValue(PageProperty);

    public static void SetPage(DependencyObject element, object? value) => element.SetValue(PageProperty, value);
}
