/*
 * Binds to the element's own PageScope.PageProperty value, optionally continuing into a sub-path.
 */
using System.Windows;
using System.Windows.Data;
namespace Input.Observer.UI.Controls;
public sealed class PageBinding : Binding
{
    public PageBinding() : this(string.Empty)
    {
    }
    public PageBinding(string path)
    {
        // An empty path binds the page value itself; "Title" becomes "(0).Title", reading Title
        // from it.
        Path = path.Length == 0
            ? new PropertyPath("(0)", PageScope.PageProperty)
            : new PropertyPath($"(0).{path}", PageScope.PageProperty);
        RelativeSource = RelativeSource.Self;
    }
}
