/*
 * Page-level Escape hook; the bool reports whether the page consumed the key.
 */
namespace Input.Observer.UI;

public interface IPageEscapeHandler
{
    bool HandleEscape();
}
