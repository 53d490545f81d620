/*
 * Severity levels for a message dialog: information, warning, or error.
 */
namespace Input.Observer.UI.Dialogs;

public enum MessageDialogKind
{
    Information,
    Warning,
    Error,
}
