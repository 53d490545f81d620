/*
 * The purpose for which a password dialog is opened: set, change, or enter.
 */
namespace Input.Observer.UI.Dialogs;

public enum PasswordDialogMode
{
    Set,
    Change,
    Enter,
}
